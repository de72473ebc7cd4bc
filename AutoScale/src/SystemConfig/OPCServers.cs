/*
 * Loads connection settings once, in a static constructor that runs on first use of the class: OPC
 * UA servers from OPCUADeviceService.xml, MQTT values from MQTT.ini into MQTTSetting, and Redis
 * device services from BucketService.xml. Each XML file is read as a three-level tree of services,
 * groups and items, with every child node treated as the next level whatever its name. The loaders
 * are independent and each logs its own errors, so a bad file leaves its list partly filled while
 * the others still load.
 */
using ControllerLib.Business.Component;
using Common;
using System;
using System.Collections.Generic;
using System.Xml;
using Opc.Ua.Reference.Client.Device;
using RedisService.DeviceItem;

namespace AutoScale.SystemConfig
{
    public class OPCServers
    {
        /// <summary>
        /// Both lists are non-null after loading, since each is created before its file is opened;
        /// after a read error a list holds whatever was parsed.
        /// </summary>
        public static List<Server> opcServices;
        public static List<DeviceService> RedisServices;

        static OPCServers()
        {
            InitDeviceSetting();
            // MQTT is loaded between the two XML files, and its failure does not stop the Redis
            // services from loading.
            InitMQTTSetting();
            InitRedisSetting();
        }
        private static void InitDeviceSetting()
        {
            try
            {
                opcServices = new List<Server>();
                XmlDocument xmldoc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                // Comment nodes would otherwise appear in ChildNodes and be treated as groups or
                // items, which would fail because they carry no attributes.
                settings.IgnoreComments = true;//忽略文档里面的注释　　　　　　
                using (XmlReader reader = XmlReader.Create(Common.FilesOperation.AssemblyDirectory + "\\OPCUADeviceService.xml", settings))
                xmldoc.Load(reader);
                XmlElement xmlele = xmldoc.DocumentElement;
                // Matches Server elements at any depth below the root, not only direct children.
                XmlNodeList xmllist = xmlele.GetElementsByTagName("Server");
                xmldoc = null;
                Server server = null;
                foreach (XmlNode xmlnode in xmllist)
                {
                    // Reset for each server, so a server without ChannelName still prefixes its
                    // NodeIds with a lone dot.
                    string ChannelName = "";
                    server = new Server();
                    server.Groups = new List<Opc.Ua.Reference.Client.Device.Group>();
                    if (xmlnode.Attributes["url"] != null)
                        server.url = xmlnode.Attributes["url"].Value;
                    if (xmlnode.Attributes["Name"] != null)
                        server.Name = xmlnode.Attributes["Name"].Value;
                    if (xmlnode.Attributes["ChannelName"] != null)
                        ChannelName = xmlnode.Attributes["ChannelName"].Value;
                    // Numeric attributes go through int.Parse; a non-numeric value throws and ends
                    // the whole file, keeping what was added before.
                    if (xmlnode.Attributes["Num"] != null)
                        server.Num = int.Parse(xmlnode.Attributes["Num"].Value);
                    if (xmlnode.Attributes["CommType"] != null)
                        server.CommType = int.Parse(xmlnode.Attributes["CommType"].Value);
                    // byte.Parse accepts only 0 to 255, so "256" throws like any other bad number.
                    if (xmlnode.Attributes["DeviceNo"] != null)//设备编号
                        server.DeviceNo = byte.Parse(xmlnode.Attributes["DeviceNo"].Value);
                    
                    // The server is added before its groups are read, so after a later parse error
                    // it stays in the list with only some of its groups.
                    opcServices.Add(server);
                    // With comments ignored and whitespace dropped by XmlDocument's default, the
                    // children of a Server are its elements, each read as a group.
                    XmlNodeList childlist = ((XmlElement)xmlnode).ChildNodes;
                    Opc.Ua.Reference.Client.Device.Group group = null;
                    foreach (XmlNode childnode in childlist)
                    {
                        group = new Opc.Ua.Reference.Client.Device.Group();
                        group.Items = new List<Opc.Ua.Reference.Client.Device.Item>();
                        if (childnode.Attributes["Num"] != null)
                            group.Num = int.Parse(childnode.Attributes["Num"].Value);
                        if (childnode.Attributes["Name"] != null)
                            group.Name = childnode.Attributes["Name"].Value;
                        server.Groups.Add(group);
                        XmlNodeList childlist1 = ((XmlElement)childnode).ChildNodes;
                        Opc.Ua.Reference.Client.Device.Item item = null;
                        foreach (XmlNode childnode1 in childlist1)
                        {
                            item = new Opc.Ua.Reference.Client.Device.Item();
                            if (childnode1.Attributes["Path"] != null)
                                item.Path = childnode1.Attributes["Path"].Value;
                            if (childnode1.Attributes["NodeId"] != null)
                                item.NodeId = string.Format(childnode1.Attributes["NodeId"].Value, ChannelName + ".");
                            if (childnode1.Attributes["ClientHandle"] != null)
                                item.ClientHandle = int.Parse(childnode1.Attributes["ClientHandle"].Value);
                            if (childnode1.Attributes["ServerHandle"] != null)
                                item.ServerHandle = int.Parse(childnode1.Attributes["ServerHandle"].Value);
                            if (childnode1.Attributes["DecimalDigit"] != null)
                                item.DecimalDigit = int.Parse(childnode1.Attributes["DecimalDigit"].Value);
                            if (childnode1.Attributes["SamplingInterval"] != null)
                                item.SamplingInterval = int.Parse(childnode1.Attributes["SamplingInterval"].Value);
                            if (childnode1.Attributes["Byte"] != null)
                                item.Byte = int.Parse(childnode1.Attributes["Byte"].Value);
                            if (childnode1.Attributes["Name"] != null)
                                item.Name = childnode1.Attributes["Name"].Value;
                            if (childnode1.Attributes["Type"] != null)
                                item.Type = childnode1.Attributes["Type"].Value;
                            if (childnode1.Attributes["LanguageCode"] != null)
                                item.LanguageCode = childnode1.Attributes["LanguageCode"].Value;
                            if (childnode1.Attributes["Description"] != null)
                                item.Description = childnode1.Attributes["Description"].Value;//设备地址描述
                            // Items keep file order; no attribute is required, so an item with
                            // none gets default values.
                            group.Items.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the caller sees a partly filled or empty opcServices
                // rather than an exception.
                Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.WPF);
            }
        }
        private static void InitRedisSetting()
        {
            try
            {
                // Follows the same pattern as the OPC UA loader, on DeviceService elements and
                // their groups and items.
                RedisServices = new List<DeviceService>();
                XmlDocument xmldoc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释　　　　　　
                using (XmlReader reader = XmlReader.Create(Common.FilesOperation.AssemblyDirectory + "\\BucketService.xml", settings))
                xmldoc.Load(reader);
                XmlElement xmlele = xmldoc.DocumentElement;
                XmlNodeList xmllist = xmlele.GetElementsByTagName("DeviceService");
                xmldoc = null;
                DeviceService server = null;
                foreach (XmlNode xmlnode in xmllist)
                {
                    server = new DeviceService();
                    server.Groups = new List<RedisService.DeviceItem.Group>();
                    if (xmlnode.Attributes["IP"] != null)
                        server.IP = xmlnode.Attributes["IP"].Value;
                    // DBIndex must be an integer; a bad value throws and stops the Redis file at
                    // this service.
                    if (xmlnode.Attributes["DBIndex"] != null)
                        server.DBIndex = int.Parse(xmlnode.Attributes["DBIndex"].Value);
                    if (xmlnode.Attributes["Name"] != null)
                        server.Name = xmlnode.Attributes["Name"].Value;
                    // LineNo is kept as text, unlike the numeric attributes.
                    if (xmlnode.Attributes["LineNo"] != null)
                        server.LineNo = xmlnode.Attributes["LineNo"].Value;
                    // This service is also added before its groups, so a later error leaves it
                    // partly filled.
                    RedisServices.Add(server);
                    XmlNodeList childlist = ((XmlElement)xmlnode).ChildNodes;
                    RedisService.DeviceItem.Group group = null;
                    foreach (XmlNode childnode in childlist)
                    {
                        group = new RedisService.DeviceItem.Group();
                        group.Items = new List<RedisService.DeviceItem.Item>();
                        if (childnode.Attributes["Num"] != null)
                            group.Num = int.Parse(childnode.Attributes["Num"].Value);
                        if (childnode.Attributes["Name"] != null)
                            group.Name = childnode.Attributes["Name"].Value;
                        server.Groups.Add(group);
                        XmlNodeList childlist1 = ((XmlElement)childnode).ChildNodes;
                        RedisService.DeviceItem.Item item = null;
                        foreach (XmlNode childnode1 in childlist1)
                        {
                            item = new RedisService.DeviceItem.Item();
                            // Redis items carry only ClientHandle, Name, Key and Description;
                            // other attributes are ignored.
                            if (childnode1.Attributes["ClientHandle"] != null)
                                item.ClientHandle = int.Parse(childnode1.Attributes["ClientHandle"].Value);
                            if (childnode1.Attributes["Name"] != null)
                                item.Name = childnode1.Attributes["Name"].Value;
                            if (childnode1.Attributes["Key"] != null)
                                item.Key = childnode1.Attributes["Key"].Value;
                            if (childnode1.Attributes["Description"] != null)
                                item.Description = childnode1.Attributes["Description"].Value;//设备地址描述
                            group.Items.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.WPF);
            }
        }
        private static void InitMQTTSetting()
        {
            try
            {
                // Every value comes from MQTT.ini in the same directory as the two XML files,
                // split into two sections, MQTT and HMI_Rubber_MQTT.
                string filepath = Common.FilesOperation.AssemblyDirectory + "\\MQTT.ini";
                MQTTSetting.IP = INIHelper.Read("MQTT", "IP", filepath);
                // Keys are read in file order, so a missing or non-numeric port throws here.
                // Everything after it stays unassigned: the password, user, format, topic and the
                // entire second section.
                MQTTSetting.port = int.Parse(INIHelper.Read("MQTT", "port", filepath));
                MQTTSetting.pwd = INIHelper.Read("MQTT", "pwd", filepath);
                MQTTSetting.uid = INIHelper.Read("MQTT", "uid", filepath);
                MQTTSetting.format = INIHelper.Read("MQTT", "format", filepath);
                MQTTSetting.SubTopic = INIHelper.Read("MQTT", "SubTopic", filepath);

                // IsUse is true only for exactly "1", so a value such as "true" leaves this
                // connection flagged off.
                MQTTSetting.HMI_Rubber_MQTT_Config.IsUse = INIHelper.Read("HMI_Rubber_MQTT", "IsUse", filepath) == "1";
                MQTTSetting.HMI_Rubber_MQTT_Config.IP = INIHelper.Read("HMI_Rubber_MQTT", "IP", filepath);
                // A bad port here leaves the pwd, uid, format and SubTopic of this section unset,
                // while the main section is already filled.
                MQTTSetting.HMI_Rubber_MQTT_Config.port = int.Parse(INIHelper.Read("HMI_Rubber_MQTT", "port", filepath));
                MQTTSetting.HMI_Rubber_MQTT_Config.pwd = INIHelper.Read("HMI_Rubber_MQTT", "pwd", filepath);
                MQTTSetting.HMI_Rubber_MQTT_Config.uid = INIHelper.Read("HMI_Rubber_MQTT", "uid", filepath);
                MQTTSetting.HMI_Rubber_MQTT_Config.format = INIHelper.Read("HMI_Rubber_MQTT", "format", filepath);
                MQTTSetting.HMI_Rubber_MQTT_Config.SubTopic = INIHelper.Read("HMI_Rubber_MQTT", "SubTopic", filepath);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.WPF);
            }
        }
    }
}
