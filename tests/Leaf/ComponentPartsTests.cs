using System;
using System.Collections;
using System.Collections.Generic;
using ComponentParts;
using Xunit;

namespace Tests.Leaf
{
    public class ComponentPartsTests
    {
        [Fact]
        public void SettingsCipherRoundTrips()
        {
            string cipher = CryptionCommon.Encrypt("12345678", "Data Source={0};Initial Catalog=AMMWS");
            Assert.NotEqual("Data Source={0};Initial Catalog=AMMWS", cipher);
            Assert.Equal("Data Source={0};Initial Catalog=AMMWS", CryptionCommon.Decrypt("12345678", cipher));
        }

        [Fact]
        public void DictionaryExRaisesValueChangedOnAddAndOnChangeOnly()
        {
            var dic = new DictionaryEx<string, Hashtable>();
            var raised = new List<object>();
            dic.ValueChanged += (s, e) => raised.Add(s);
            var ht = new Hashtable();
            dic.Add("BucketStock", ht);
            dic["BucketStock"] = ht;
            dic["BucketStock"] = new Hashtable();
            Assert.Equal(new object[] { "BucketStock", "BucketStock" }, raised.ToArray());
        }
    }
}
