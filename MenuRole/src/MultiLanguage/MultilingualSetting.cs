/*
 * Reads language resources and form word mappings from the Xml folder beside the assembly, and is
 * exported through MEF as an IActionCompose part named "Multilingual". GetMultilingual builds one
 * word table per resource file, keyed by language code. Action builds, for each form, a table from
 * control name to word code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using ComponentParts;
using FilesOperation;
using MenuRole.Common;

namespace MenuRole.MultiLanguage {
    [Export(typeof(IActionCompose))]
    [ExportMetadata("name", "Multilingual")]
    public class MultilingualSetting : IActionCompose {
        public MultilingualSetting() : base() {
        }

        public override Dictionary<string, Hashtable> GetMultilingual() {
            try {
                Dictionary<string, Hashtable> dic = new Dictionary<string, Hashtable>();
                string strLanguage = string.Empty;
                FileInfo fi = null;
                var fileInfos = Directory.GetFiles(FingerprintSettings.AssemblyDirectory + "\\Xml\\");
                foreach (var fileInfo in fileInfos) {
                    fi = new FileInfo(fileInfo);
                    if (fi.Name.StartsWith("Resources")) {
                        // The language key is the five characters after the first dot, so
                        // "Resources.ab-CD.xml" gives "ab-CD". A shorter remainder makes Substring
                        // throw, and the whole load then returns null.
                        strLanguage = fi.Name.Substring(fi.Name.IndexOf('.') + 1, 5);
                        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                        xmlDoc.Load(fileInfo);
                        var xmlRoot = xmlDoc.ChildNodes[0];
                        var xmlNodeList = xmlRoot.ChildNodes;
                        var ht = new Hashtable();
                        // Only sys:String and x:Static children of the first node are read, and
                        // x:Static keys map to an empty string. A repeated key makes Hashtable.Add
                        // throw, which also ends in a null result.
                        foreach (System.Xml.XmlNode xn in xmlNodeList) {
                            if (xn.Name == "sys:String") {
                                ht.Add(xn.Attributes["x:Key"].Value, xn.InnerText);
                            } else if (xn.Name == "x:Static") {
                                ht.Add(xn.Attributes["x:Key"].Value, string.Empty);
                            }
                        }

                        dic.Add(strLanguage, ht);
                    }
                }

                return dic;
            }
            catch (Exception ex) {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SysLog);
                // On any failure, callers get null rather than a partial dictionary.
                return null;
            }
        }

        /// <summary>
        /// Returns an empty dictionary when FormWordLanguageMapping.xml is absent. On a read error
        /// it returns the forms added before the failure. Each child of Root needs a Name
        /// attribute, and each of that child's children needs ControlName and WordCode attributes.
        /// </summary>
        public override object Action(params object[] args) {
            Dictionary<string, Hashtable> dic = new Dictionary<string, Hashtable>();
            try {
                string xmlMapping = FingerprintSettings.AssemblyDirectory + "\\Xml\\FormWordLanguageMapping.xml";
                if (File.Exists(xmlMapping)) {
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.Load(xmlMapping);
                    var xmlRoot = xmlDoc.SelectSingleNode(@"Root");
                    Hashtable hashtable = null;
                    foreach (System.Xml.XmlNode xn in xmlRoot.ChildNodes) {
                        hashtable = new Hashtable();
                        foreach (System.Xml.XmlNode child in xn.ChildNodes) {
                            hashtable.Add(child.Attributes["ControlName"].Value, child.Attributes["WordCode"].Value);
                        }

                        dic.Add(xn.Attributes["Name"].Value, hashtable);
                    }
                }
            }
            catch (Exception ex) {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SysLog);
            }

            return dic;
        }
    }
}
