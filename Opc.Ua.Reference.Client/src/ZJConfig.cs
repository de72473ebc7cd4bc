/*
 * Reads each Device element from SubView.xml in the assembly directory. For each device it keeps,
 * it builds a device object and the matching protocol sub-server, stores both in lists, and
 * records the device's initial operation flags in ZJConf.ini. DeviceType picks the Fatek, Modbus
 * or RealTime implementation. Dispose later walks the same lists, first clearing each device's
 * first flag and then disposing each sub-server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIMETIA.Interface;
using System.Xml;
using Opc.Ua.Reference.Client.Log;
using Opc.Ua.Reference.Client.Device;

namespace Opc.Ua.Reference.Client
{
    public class ZJConfig : IOpcuaConfig, IDisposable
    {
        /// <summary>
        /// Filled only by GetDevice. Dispose reads it back to clear OperationFlag[0] on every
        /// device it created.
        /// </summary>
        internal List<ISubDevice> subDevices = new List<ISubDevice>();
        private List<SubServer> subServers = new List<SubServer>();

        public ZJConfig()
        {
            // An index of 0 makes GetDevice keep every device in the file.
            GetDevice(0);
        }

        public ZJConfig(Server server)
        {
            // Keeps only the device whose DeviceNo equals server.DeviceNo. A value of 0 keeps all
            // of them, the same as the parameterless constructor.
            GetDevice(server.DeviceNo);
        }

        /// <summary>
        /// Appends to both lists without clearing them, so a second call adds the matching devices
        /// again. Any exception, such as a missing file or an unparsable number, is logged and ends
        /// the loop; devices handled before the error stay in the lists.
        /// </summary>
        public void GetDevice(int DeviceIndex)
        {
            try
            {
                string iniPath = MIMETIA.Interface.Log.FilesOperation.AssemblyDirectory + "\\ZJConf.ini";

                XmlDocument sDoc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                XmlReader reader = XmlReader.Create(MIMETIA.Interface.Log.FilesOperation.AssemblyDirectory + "\\SubView.xml", settings);
                try
                {
                    sDoc.Load(reader);
                }
                finally
                {
                    // The document is fully loaded into sDoc at this point, so closing the reader
                    // leaves nodeList usable.
                    reader.Close();
                }
                XmlElement rootElem = sDoc.DocumentElement;
                XmlNodeList nodeList = rootElem.GetElementsByTagName("Device");

                foreach (XmlNode nodeM in nodeList)
                {
                    XmlElement childElemM = (XmlElement)nodeM;

                    XmlAttribute DeviceTypeM = childElemM.GetAttributeNode("DeviceType");
                    // Elements without a DeviceType attribute are skipped entirely and get no INI
                    // entry.
                    if (DeviceTypeM != null)
                    {
                        int DeviceType = int.Parse(childElemM.GetAttribute("DeviceType"));
                        // DeviceNo must parse as a byte (0 to 255). A missing or out-of-range
                        // value throws, which ends processing of all remaining devices.
                        byte DeviceNo = byte.Parse(childElemM.GetAttribute("DeviceNo"));
                        // Example: with DeviceIndex 3, only the element with DeviceNo 3 is kept.
                        // With 0, every element is kept.
                        if (DeviceIndex == 0 || DeviceIndex == DeviceNo)
                        {
                            SubServer subServer;
                            switch (DeviceType)
                            {
                                case 0:
                                    // OperationFlag starts with only index 0 set, matching the
                                    // string written to the INI below. Each device gets its own
                                    // lock object.
                                    var subD = new MIMETIA.Fatek.Device()
                                    {
                                        OperationFlag = new bool[10] { true, false, false, false, false, false, false, false, false, false },
                                        DeviceType = DeviceType,
                                        lockAOperation = new object()
                                    };
                                    if (childElemM.GetAttributeNode("Name") != null) subD.Name = childElemM.GetAttribute("Name");
                                    if (childElemM.GetAttributeNode("DeviceNo") != null) subD.DeviceNo = byte.Parse(childElemM.GetAttribute("DeviceNo"));
                                    subServer = new MIMETIA.Fatek.SubServer(subD);
                                    subServers.Add(subServer);
                                    subDevices.Add(subD);

                                    // Writes under section DeviceOperationFlag, keyed by device
                                    // number. Two elements with the same DeviceNo write to the
                                    // same key, and the second write overwrites the first.
                                    MIMETIA.Interface.Helper.INIHelper.Write("DeviceOperationFlag", DeviceNo.ToString(), "1,0,0,0,0,0,0,0,0,0", iniPath);
                                    break;
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                case 5:
                                case 6:
                                case 21:
                                case 22:
                                case 23:
                                case 24:
                                case 25:
                                    // DeviceTypes 1 to 6 and 21 to 25 all use the Modbus
                                    // implementation.
                                    var subM = new MIMETIA.Modbus.Device()
                                    {
                                        OperationFlag = new bool[10] { true, false, false, false, false, false, false, false, false, false },
                                        DeviceType = DeviceType,
                                        lockAOperation = new object()
                                    };
                                    if (childElemM.GetAttributeNode("Name") != null) subM.Name = childElemM.GetAttribute("Name");
                                    if (childElemM.GetAttributeNode("DeviceNo") != null) subM.DeviceNo = byte.Parse(childElemM.GetAttribute("DeviceNo"));
                                    subServer = new MIMETIA.Modbus.SubServer(subM);
                                    subServers.Add(subServer);
                                    subDevices.Add(subM);

                                    MIMETIA.Interface.Helper.INIHelper.Write("DeviceOperationFlag", DeviceNo.ToString(), "1,0,0,0,0,0,0,0,0,0", iniPath);
                                    break;
                                case 10:
                                    // DeviceType 10 uses the RealTime implementation.
                                    var subR = new MIMETIA.RealTime.Device()
                                    {
                                        OperationFlag = new bool[10] { true, false, false, false, false, false, false, false, false, false },
                                        DeviceType = DeviceType,
                                        lockAOperation = new object()
                                    };
                                    if (childElemM.GetAttributeNode("Name") != null) subR.Name = childElemM.GetAttribute("Name");
                                    if (childElemM.GetAttributeNode("DeviceNo") != null) subR.DeviceNo = byte.Parse(childElemM.GetAttribute("DeviceNo"));
                                    subServer = new MIMETIA.RealTime.SubServer(subR);
                                    subServers.Add(subServer);
                                    subDevices.Add(subR);

                                    MIMETIA.Interface.Helper.INIHelper.Write("DeviceOperationFlag", DeviceNo.ToString(), "1,0,0,0,0,0,0,0,0,0", iniPath);
                                    break;
                                // Types 7, 8 and 9, and any type not listed, create nothing and
                                // write nothing to the INI.
                                case 7:
                                case 8:
                                case 9:
                                    break;

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is not rethrown, so construction finishes with whatever was added
                // before the failure.
                Log.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 释放方法
        /// </summary>
        public void Dispose()
        {
            // All flags are cleared before any sub-server is disposed. The lists are not emptied,
            // so calling Dispose again disposes the same sub-servers a second time.
            try
            {
                foreach (var item in subDevices)
                {
                    // The length check skips an empty flag array, which has no index 0.
                    if (item.OperationFlag.Count() > 0)
                    {
                        item.OperationFlag[0] = false;
                        System.Collections.ArrayList templist = new System.Collections.ArrayList();
                        templist.Add("item.OperationFlag:释放");
                        Log.Log.GetIns().WriteReadmeLog(templist, Log.Log.LogType.Handshake, "Devices");
                    }
                }
                foreach (var subServer in subServers)
                {
                    subServer.Dispose();
                    System.Collections.ArrayList templist = new System.Collections.ArrayList();
                    templist.Add("SubServer:释放");
                    Log.Log.GetIns().WriteReadmeLog(templist, Log.Log.LogType.Handshake, "Devices");
                }
            }
            catch (Exception e)
            {
                // An exception here stops the loop, so later sub-servers are not disposed.
                Log.Log.GetIns().WriteErrorLog(e);
            }
        }
    }
}
