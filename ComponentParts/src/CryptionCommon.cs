/*
 * Hashes strings to hex MD5 digests and converts text to and from Base64 DES ciphertext. Encrypt
 * and Decrypt share one static IV and both build the key from the first eight characters of the
 * key string, so both sides need the same key prefix.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ComponentParts
{
    public class CryptionCommon
    {
        private static byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
        /// <summary>
        /// Returns 32 lowercase hex characters, because each of the 16 digest bytes becomes two
        /// through "x2" (byte 0x0A gives "0a").
        /// </summary>
        public static string MD5(string inStr)
        {
            var md5Encrypt = new MD5CryptoServiceProvider();
            var inputBuff = Encoding.GetEncoding("GB2312").GetBytes(inStr);
            byte[] md5Out = md5Encrypt.ComputeHash(inputBuff);
            string result = "";
            for (int i = 0; i < md5Out.Length; i++)
            {
                result += md5Out[i].ToString("x2");
            }
            return result;
        }
        public static string Encrypt(string Key, string str)
        {
            // The key string needs at least eight characters or Substring throws, and those
            // characters must encode to exactly eight UTF-8 bytes, which DES needs; any non-ASCII
            // character makes more.
            byte[] myKey = Encoding.UTF8.GetBytes(Key.Substring(0, 8));
            byte[] myIV = IV;
            byte[] myStr = Encoding.UTF8.GetBytes(str);
            var mydes = new DESCryptoServiceProvider();
            var ms = new MemoryStream();
            var cStream = new CryptoStream(ms, mydes.CreateEncryptor(myKey, myIV), CryptoStreamMode.Write);
            cStream.Write(myStr, 0, myStr.Length);
            // The final block is padded up to eight bytes, so a 5-byte input gives 8 cipher bytes
            // and 12 Base64 characters.
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(ms.ToArray());
        }

        public static string Decrypt(string Key, string DecryptStr)
        {
            byte[] myKey = Encoding.UTF8.GetBytes(Key.Substring(0, 8));
            byte[] myIV = IV;
            byte[] myStr = Convert.FromBase64String(DecryptStr);
            var mydes = new DESCryptoServiceProvider();
            var ms = new MemoryStream();
            var cStream = new CryptoStream(ms, mydes.CreateDecryptor(myKey, myIV), CryptoStreamMode.Write);
            cStream.Write(myStr, 0, myStr.Length);
            cStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(ms.ToArray());
        }


    }
}
