using System;
using System.Collections.Generic;
using System.IO;
using Common;
using ControllerModel;
using Xunit;

namespace Tests.Leaf
{
    public class CommonTests
    {
        [Fact]
        public void LogWritesTheErrorIntoTodaysFileOfItsType()
        {
            string dir = Path.Combine(Path.GetTempPath(), "logtest" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Log.GetIns(dir).WriteErrorLog(new InvalidOperationException("scale offline"), Log.LogType.Redis);
            string[] files = Directory.GetFiles(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log", SearchOption.AllDirectories);
            Assert.Single(files);
            Assert.Contains("Redis", files[0]);
            Assert.Contains("scale offline", File.ReadAllText(files[0]));
        }

        [Fact]
        public void GeneratedKeysEncryptAndDecryptWithTheirFullBytes()
        {
            var f = new Function();
            string text = "level-1 \u79f0\u91cf";
            int lost = 0;
            for (int i = 0; i < 50; i++)
            {
                string key = f.GenerateKey();
                lost += key.Split('?').Length - 1;
                Assert.Equal(text, f.DESDecrypt(f.DESEncrypt(text, key), key));
            }
            Assert.True(lost < 40, lost + " of 400 key bytes were lost");   // ~3 by chance; without the full bytes about 200
        }

        [Fact]
        public void ManualScaleConfigReadsItsXmlSection()
        {
            string old = XMLHelper.ConfigFile;
            XMLHelper.ConfigFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Config.xml");
            try
            {
                var model = new ManualScaleConfigModel();
                model.GetManualScaleConfigs();
                Assert.Equal(0m, model.ZeroUpperlimit);

                XMLHelper.SaveXMLNodesValue("ManualScaleConfig", new Dictionary<string, string>
                {
                    { "ZeroUpperlimit", "0.5" }, { "ZeroLowerlimit", "-0.5" }, { "ZeroStableTimes", "3" },
                    { "WeightStableTimes", "4" }, { "IsManualTare", "Y" }
                });
                model.GetManualScaleConfigs();
                Assert.Equal(0.5m, model.ZeroUpperlimit);
                Assert.Equal(-0.5m, model.ZeroLowerlimit);
                Assert.Equal(3m, model.ZeroStableTimes);
                Assert.Equal(4m, model.WeightStableTimes);
                Assert.True(model.IsManualTare);
            }
            finally { XMLHelper.ConfigFile = old; }
        }
    }
}
