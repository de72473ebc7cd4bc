/*
 * Gives the program one shared helper object for number-base and hex text conversions, ASCII text
 * to and from hex, string splitting and reversal, XML deep copy, DES string encryption with hex
 * output, MD5 hashing, inch, centimetre and pixel arithmetic, a decimal-number test and a
 * two-digit LRC checksum. The object holds no fields, so its calls are independent, except that
 * the array overload of ConvertStringToASCII relies on SplitLength to swap character pairs. Most
 * of the conversion, split, reverse, clone and number-test code runs inside a try that logs
 * through Log.GetIns().WriteErrorLog with LogType.System and returns a fallback such as "0", 0, ""
 * or default(T). The DES, MD5, byte-to-hex, unit and LRC methods have no catch, so their failures
 * reach the caller.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Text;
using System.Management;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Common
{
    /// <summary>
    /// 方法类
    /// </summary>
    public class Function
    {
        /// <summary>
        /// 获取方法类实例
        /// </summary>
        /// <returns></returns>
        public static Function GetIns()
        {
            // Every caller shares the one instance made by the static initializer below, and since
            // the class has no instance fields, sharing it carries no state.
            return _instance;
        }
        private static Function _instance = new Function();

        #region 进制转换
        /// <summary>
        /// 转换方式：十进制Int转与Length长度相对应的十六进制string
        /// </summary>
        /// <param name="intValue"></param>
        /// <param name="Length"></param>
        /// <returns></returns>
        public string Convert10To16(int intValue, int Length)
        {
            // Starts as "0" so that the default branch and the catch can pad it to Length zeros,
            // e.g. Length 6 gives "000000".
            string strValue = "0";
            try
            {
                switch (Length)
                {
                    case 4:
                        // Casting to short keeps only the low 16 bits, so four hex digits always
                        // suffice: 300 gives "012C", -1 gives "FFFF", and 70000 gives "1170".
                        strValue = ((short)intValue).ToString(string.Format("X{0}", Length));
                        break;
                    case 8:
                        // Negative values print as 32-bit two's complement, e.g. -2 gives
                        // "FFFFFFFE", while 300 gives "0000012C".
                        strValue = intValue.ToString(string.Format("X{0}", 8));
                        break;
                    default:
                        // Any Length other than 4 or 8 yields only zeros, not a conversion of
                        // intValue.
                        strValue = strValue.PadLeft(Length, '0');
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                strValue = strValue.PadLeft(Length, '0');
            }
            return strValue;
        }

        /// <summary>
        /// 转换方式：十进制Int转与Length长度二进制string
        /// </summary>
        /// <param name="intValue"></param>
        /// <param name="Length"></param>
        /// <returns></returns>
        public string Convert10To2(int intValue, int Length)
        {
            try
            {
                // PadLeft only widens, so a binary form longer than Length comes back whole, and
                // negatives give all 32 two's-complement digits; 5 with Length 8 gives "00000101".
                return Convert.ToString(intValue, 2).PadLeft(Length, '0');
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                return "0";
            }
        }

        /// <summary>
        /// 将十六进制转换成二进制，并且进行位数补全（高位补0）
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public string Convert16To2(string strValue)
        {
            try
            {
                uint intValue = 0;
                // Only four- and eight-digit hex strings are parsed; any other length leaves
                // intValue at 0, so "ABC" returns twelve zeros.
                switch (strValue.Length)
                {
                    case 4:
                        intValue = Convert.ToUInt16(strValue, 16);
                        break;
                    case 8:
                        intValue = Convert.ToUInt32(strValue, 16);
                        break;
                }
                // Each hex digit becomes four bits: "00FF" parses to 255, and its "11111111" is
                // padded to sixteen digits. The uint goes through the long overload, so values
                // from 0x80000000 up still print without a sign.
                return Convert.ToString(intValue, 2).PadLeft(strValue.Length * 4, '0');
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                // Invalid hex text such as "00G1" ends up here and returns "0" rather than a
                // padded string.
                return "0";
            }
        }

        /// <summary>
        /// 转换方式：二进制字符串转十进制数值
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public int Convert2To10(string strValue)
        {
            try
            {
                // A full 32-digit string starting with 1 is read as two's complement and returns a
                // negative number; more than 32 digits or non-binary characters fall to the catch
                // and return 0.
                return Convert.ToInt32(strValue, 2);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                return 0;
            }
        }

        /// <summary>
        /// 转换方式：十进制Int转二进制再转Int
        /// </summary>
        /// <param name="intValue"></param>
        /// <returns></returns>
        public int Convert10To2To10(int intValue)
        {
            try
            {
                // Round-trips through base-2 text, which gives back the same value for any int,
                // negatives included, because both directions use 32-bit two's complement.
                return Convert.ToInt32(Convert.ToString(intValue, 2), 2);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                return 0;
            }
        }

        /// <summary>
        /// 转换方式：十六进制转十进制数值
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public int Convert16To10(string strValue)
        {
            try
            {
                int intValue = 0;
                // The length picks the width: four digits are read as a signed 16-bit value and
                // widened, so "FFFF" gives -1 and "8000" gives -32768; eight digits are read as
                // signed 32-bit, so "FFFFFFFF" gives -1; any other length returns 0.
                switch (strValue.Length)
                {
                    case 4:
                        intValue = Convert.ToInt16(strValue, 16);
                        break;
                    case 8:
                        intValue = Convert.ToInt32(strValue, 16);
                        break;
                }
                return intValue;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                // Parses "0" in base 16, which is 0.
                return Convert.ToInt32("0", 16);
            }
        }

        /// <summary>
        /// 转换方式：字节转十六进制字符串（取前 Length 个字节）
        /// </summary>
        public string byteToHexString(byte[] bytes, int Length)
        {
            // Reads bytes 0 to Length-1 with no catch, so a Length past the array end throws to
            // the caller; {0x0A, 0x1B} with Length 2 gives "0A1B".
            return BitConverter.ToString(bytes, 0, Length).Replace("-", "");
        }

        /// <summary>
        /// 转换方式：ASCII转String
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public string ConvertASCIIToString(string strValue)
        {
            string strtemp = "";
            try
            {
                //得到需要分成几段
                int Count = (int)Math.Ceiling(double.Parse(strValue.Length.ToString()) / double.Parse("2"));
                // Each group holds two hex digits, so "414" gives the groups "41" and "4", and the
                // last one is read as the single digit 0x04.
                string[] result = new string[Count];
                //把源数组里每两个字符放到心的字符串里
                for (int i = 0; i < strValue.Length; i++)
                {
                    // i / 2 sends characters 0 and 1 to group 0, characters 2 and 3 to group 1,
                    // and so on; += on a null slot starts it from an empty string.
                    result[i / 2] += strValue[i].ToString();
                }
                //建立byte值这里很重要
                byte[] bs = new byte[result.Length];
                //将每一个ASCII码放到字节里
                for (int i = 0; i < result.Length; i++)
                {
                    // Each group is parsed as base 16, and a non-hex character throws, so the
                    // catch returns "". ASCIIEncoding turns bytes above 0x7F into '?', so "4142"
                    // gives "AB" but "C8" gives "?". Empty input gives no groups and an empty
                    // result.
                    bs[i] = (byte)Convert.ToInt32(result[i], 16);
                }
                //将转换以后的结果放到String变量里这样就完成了转换。
                strtemp = new ASCIIEncoding().GetString(bs);
                return strtemp;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                return strtemp;
            }
        }

        /// <summary>
        /// 转换方式：String转ASCII
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="Length"></param>
        /// <returns></returns>
        public string ConvertStringToASCII(string strValue, int Length)
        {
            string strtemp = "";
            try
            {
                // Characters outside ASCII encode as '?' (0x3F), and each byte then becomes two
                // uppercase hex digits.
                byte[] value = new ASCIIEncoding().GetBytes(strValue);
                StringBuilder sbValue = new StringBuilder();
                for (int i = 0; i < value.Length; i++)
                {
                    sbValue.AppendFormat("{0:X2}", value[i]);
                }
                // Zeros go on the left and only widen the text: "AB" with Length 6 gives "004142",
                // while Length 2 still returns "4142".
                strtemp = sbValue.ToString().PadLeft(Length, '0');
                return strtemp;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                return strtemp;
            }
        }

        /// <summary>
        /// 转换方式：String[]转ASCII[] 且Step长度
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="Length"></param>
        /// <param name="Step"></param>
        /// <returns></returns>
        public string[] ConvertStringToASCII(string[] strValue, int Length, int Step)
        {
            // Sized for Step output pieces per input string; if an input fails, the catch returns
            // this array with the later slots still null.
            string[] strResult = new string[strValue.Length * Step];
            try
            {
                string strTemp = "";
                for (int n = 0; n < strValue.Length; n++)
                {
                    // SplitLength returns two-character pieces with each pair's characters
                    // reversed, so joining them swaps every adjacent pair: "ABCD" becomes "BADC",
                    // and an odd "ABC" becomes "BA C" because the last piece is padded with a
                    // space.
                    string[] strArr = SplitLength(strValue[n], 2);
                    string strSource = "";
                    foreach (string str in strArr)
                    {
                        strSource += str;
                    }

                    byte[] value = new ASCIIEncoding().GetBytes(strSource);
                    StringBuilder sbValue = new StringBuilder();
                    for (int i = 0; i < value.Length; i++)
                    {
                        sbValue.AppendFormat("{0:X2}", value[i]);
                    }
                    // The hex of the swapped text is padded on the right with zeros to fill
                    // exactly Step pieces; longer hex is cut off, because the Substring calls read
                    // only the first Length * Step digits.
                    strTemp = sbValue.ToString().PadRight(Length * Step, '0');
                    for (int m = 0; m < Step; m++)
                    {
                        // With Length 4 and Step 3, "BADC" has the hex "42414443", which pads to
                        // "424144430000" and yields "4241", "4443" and "0000".
                        strResult[n * Step + m] = strTemp.Substring(m * Length, Length);
                    }
                }
                return strResult;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                return strResult;
            }
        }

        /// <summary>
        /// 转换方式：反转字符串
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public string UpSideDown(string strValue)
        {
            string strtemp = "";
            try
            {
                // Walks from the last UTF-16 unit to the first; a null input throws here, is
                // logged, and "" is returned.
                for (int i = strValue.Length - 1; i >= 0; i--)
                {
                    strtemp += strValue[i].ToString();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
            return strtemp;
        }

        /// <summary>
        /// 转换方式：分割字符串至数组
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public string[] SplitLength(string strValue, int count)
        {
            // The array size is the ceiling of length / count, e.g. 5 characters with count 2
            // gives 3 slots. This line is outside the try, so a null string or a count of 0 throws
            // to the caller.
            string[] strArr = new string[int.Parse(Math.Ceiling(decimal.Parse(strValue.Length.ToString()) / decimal.Parse(count.ToString())).ToString())];
            try
            {
                // The characters are round-tripped through Encoding.Default before splitting, so
                // any it cannot represent are replaced.
                char[] value = Encoding.Default.GetChars(Encoding.Default.GetBytes(strValue));
                int n = 0;
                for (int i = 0; i < value.Length; i++)
                {
                    if (n < strArr.Length)
                    {
                        // Each character is prepended, so a full piece holds its characters in
                        // reverse order: "ABCDE" with count 2 builds "BA", "DC" and "E".
                        if (strArr[n] == null || strArr[n].Length < count)
                        {
                            strArr[n] = value[i].ToString() + strArr[n];
                        }
                        else
                        {
                            // A full piece moves n to the next slot before the character is
                            // prepended there.
                            n++;
                            strArr[n] = value[i].ToString() + strArr[n];
                        }
                    }
                }
                for (int i = 0; i < strArr.Length; i++)
                {
                    // A short last piece is padded on the left with spaces, so "E" becomes " E";
                    // an empty input yields an empty array.
                    strArr[i] = strArr[i].PadLeft(count);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
            return strArr;
        }

        /// <summary>
        /// 转换方式：用序列化和反序列化生成的字符串调用的对象（深度复制）
        /// </summary>
        /// <param name="RealObject"></param>
        /// <returns></returns>
        public T Clone<T>(T RealObject)
        {
            try
            {
                // Serializes into memory and rewinds before reading back, so the copy is a new
                // object graph built only from the public state that XmlSerializer writes; types
                // it cannot handle fail and return default(T).
                using (Stream stream = new MemoryStream())
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(stream, RealObject);
                    stream.Seek(0, SeekOrigin.Begin);
                    return (T)serializer.Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                return default(T);
            }
        }
        #endregion

        #region 加解密
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="pToEncrypt"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public string DESEncrypt(string pToEncrypt, string sKey)
        {
            // Both Key and IV come from the ASCII bytes of sKey, so sKey must be exactly 8
            // characters for DES; other lengths throw to the caller, since this method has no
            // catch.
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            //把字符串放到byte数组中
            byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);
            //建立加密对象的密钥和偏移量
            des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            //创建其支持存储区为内存的流
            MemoryStream ms = new MemoryStream();
            //创建加密流
            ICryptoTransform transform = des.CreateEncryptor();
            CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write);
            //向流中写入数据
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock must run before ms is read, because it encrypts the last padded
            // block; a 5-byte input gives one 8-byte block, or 16 hex characters.
            cs.FlushFinalBlock();
            // Disposing the CryptoStream also closes ms, but MemoryStream.ToArray still works on a
            // closed stream.
            cs.Dispose();
            transform.Dispose();
            des.Dispose();
            //获取加密后的字符串
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                // The ciphertext is returned as uppercase hex, two characters per byte, which is
                // the form DESDecrypt parses.
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="pToDecrypt"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public string DESDecrypt(string pToDecrypt, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // Hex pairs are read from left to right; an odd trailing character is dropped by the
            // division, and a non-hex pair throws.
            byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
            for (int x = 0; x < pToDecrypt.Length / 2; x++)
            {
                int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }
            //建立加密对象的密钥和偏移量
            des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            //创建其支持存储区为内存的流
            MemoryStream ms = new MemoryStream();
            //创建解密流
            ICryptoTransform transform = des.CreateDecryptor();
            CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write);
            //向流中写入数据
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // A wrong key or altered text typically fails the padding check here and throws a
            // CryptographicException to the caller.
            cs.FlushFinalBlock();
            cs.Dispose();
            transform.Dispose();
            des.Dispose();
            // Decodes with Encoding.Default, matching DESEncrypt, so text round-trips only when
            // both run under the same default encoding.
            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }

        /// <summary>
        /// 生成密钥
        /// </summary>
        /// <returns></returns>
        public string GenerateKey()
        {
            // DES.Create draws a fresh random key on each call, and its eight bytes become an
            // eight-character string that fits the sKey parameter above.
            DESCryptoServiceProvider desCrypto = (DESCryptoServiceProvider)DES.Create();
            //每字节取低7位，使密钥字符串经ASCII编码后得回同一密钥
            return new string(Array.ConvertAll(desCrypto.Key, b => (char)(b & 0x7F)));
        }
        #endregion

        #region MD5加密
        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public string GetMd5(string strValue)
        {
            // Hashes the UTF-8 bytes of strValue and returns the 16-byte digest as 32 uppercase
            // hex characters; a null strValue throws to the caller.
            MD5 md5 = MD5.Create();
            string md5value = "";
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(strValue));//计算所指定字节数组的哈希值
            for (int i = 0; i < hash.Length; i++)
            {
                md5value += hash[i].ToString("x2");
            }
            return md5value.ToUpper();
        }
        #endregion

        #region 单位数学运算【cm、寸、点】
        /// <summary>
        /// 寸转cm
        /// </summary>
        /// <param name="decimalIn">寸</param>
        /// <returns></returns>
        public decimal ConvertInToCm(decimal decimalIn)
        {
            // Uses 2.54 cm per inch: 2 in gives 5.08 cm.
            return decimalIn * decimal.Parse("2.54".ToString());
        }

        /// <summary>
        /// cm转寸
        /// </summary>
        /// <param name="decimalCm">厘米</param>
        /// <returns></returns>
        public decimal ConvertCmToIn(decimal decimalCm)
        {
            // Divides by 2.54: 5.08 cm gives 2 in.
            return decimalCm / decimal.Parse("2.54".ToString());
        }

        /// <summary>
        /// 寸转像素
        /// </summary>
        /// <param name="decimalIn"></param>
        /// <returns></returns>
        public decimal ConvertInToPixel(decimal decimalIn)
        {
            // Uses 72 pixels per inch: 1.5 in gives 108.
            return decimalIn * decimal.Parse("72".ToString());
        }

        /// <summary>
        /// 像素转寸
        /// </summary>
        /// <param name="decimalPixel"></param>
        /// <returns></returns>
        public decimal ConvertPixelToIn(decimal decimalPixel)
        {
            // Divides by 72: 144 pixels give 2 in.
            return decimalPixel / decimal.Parse("72".ToString());
        }
        #endregion

        #region　判断字符串是否是数字
        /// <summary>
        /// 判断字符串是否是数字
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool isNumberic(string message)
        {
            try
            {
                // Accepts digits with an optional fraction: "12" and "12.5" pass, while "-1",
                // ".5", "5." and "1e3" fail; a null message throws inside the try and yields
                // false.
                System.Text.RegularExpressions.Regex r = new Regex("^\\d+(\\.\\d+)?$");
                if (r.IsMatch(message))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                return false;
            }
        }
        #endregion

        #region 校验计算方法
        /// <summary>
        /// LRC校验 反后位+1
        /// </summary>
        /// <param name="ASCIIValue"></param>
        /// <returns></returns>
        public char[,] CheckSumLRC(char[,] ASCIIValue)
        {
            // The result stays as two '\0' characters unless the input has exactly two columns.
            char[,] CheckLRC = new char[1, 2];
            if (ASCIIValue.GetLength(1) == 2)
            {
                string strLowStr = "";
                string strHightStr = "";
                int IntSum = 0;
                // Columns are walked low digit first (J = 1), so the carry from the low-nibble sum
                // is added into the high-nibble sum.
                for (int J = ASCIIValue.GetLength(1) - 1; J >= 0; J--)
                {
                    for (int I = 0; I < ASCIIValue.GetLength(0); I++)
                    {
                        // Each char must be a single hex digit; anything else throws to the
                        // caller, as there is no catch.
                        IntSum = IntSum + int.Parse(ASCIIValue[I, J].ToString(), System.Globalization.NumberStyles.HexNumber);
                    }
                    if (J == 1)
                    {
                        strLowStr = (IntSum % 16).ToString("X");
                        // Keeps the carry in IntSum so that the high column adds onto it.
                        IntSum = IntSum / 16;
                    }
                    else
                    {
                        strHightStr = (IntSum % 16).ToString("X");
                    }
                }
                // The two digits hold the byte sum modulo 256, and ~x + 1 masked to 0xFF is its
                // two's-complement negation. Rows "12" and "34" sum to 0x46, giving 0xBA, which is
                // returned as 'B' and 'A'.
                int IntLRC = (~int.Parse(strHightStr + strLowStr, System.Globalization.NumberStyles.HexNumber) + 1) & 0xFF;
                CheckLRC[0, 0] = IntLRC.ToString("X2")[0];
                CheckLRC[0, 1] = IntLRC.ToString("X2")[1];
            }
            return CheckLRC;
        }
        #endregion
    }
}
