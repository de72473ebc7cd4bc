/*
 * Holds a static list of key/value XMLConfig pairs and a static string. Getconfig has an empty
 * body and reads nothing.
 */
using MIMETIA.Interface;
using System.Collections.Generic;

namespace Opc.Ua.Reference.Client.Config
{
    public class NetConfig
    {
        private static List<XMLConfig> xMLConfigs = new List<XMLConfig>();
        public static string abc = "";

        public void Getconfig() 
        {
        }
    }

    public class XMLConfig
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
