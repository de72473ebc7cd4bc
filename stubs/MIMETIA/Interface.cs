/*
 * Stand-in for the MIMETIA (ZJ) PLC board driver's interface library, which can't be had here:
 * the device and node contracts that 015's ZJConfig, ZJGroup and ZJSubscription use, the driver's
 * helpers, and SubServer, here a simulated device (see SubServer below).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;

namespace MIMETIA.Interface
{
    /// <summary>
    /// 设备：运行标志 OperationFlag[0]，跟踪日志 OperationFlag[1]；Timeout、ScanRate 单位毫秒
    /// </summary>
    public interface ISubDevice
    {
        string Name { get; set; }
        byte DeviceNo { get; set; }
        bool[] OperationFlag { get; set; }
        int Timeout { get; set; }
        int ScanRate { get; set; }
        IEnumerable<ISubNode> SubItems { get; }
        IEnumerable<ISubNode> SystemItems { get; }
    }

    /// <summary>
    /// 节点：NodeId 不大于 65500 为数据点，65501 起为系统点；Read/Write 置 true 为请求，驱动完成后清除
    /// </summary>
    public interface ISubNode
    {
        int NodeId { get; }
        object Value { get; set; }
        TypeCode DataType { get; }
        bool Read { get; set; }
        bool Write { get; set; }
        object WriteValue { get; set; }
        long WritePriority { get; set; }
        long ReadTimeSpan { get; set; }
        long WriteTimeSpan { get; set; }
        long ReadTimeline { get; set; }
        long ReadInterval { get; set; }
        long Timestamp { get; set; }
        byte StationNo { get; set; }
    }

    public class SubNode : ISubNode
    {
        public int NodeId { get; set; }
        public object Value { get; set; }
        public TypeCode DataType { get; set; }
        public bool Read { get; set; }
        private volatile bool write, writeValueSet;
        private object writeValue;
        public bool Write { get { return write; } set { if (value) writeValueSet = false; write = value; } }
        public object WriteValue { get { return writeValue; } set { writeValue = value; writeValueSet = true; } }
        /// <summary>WriteValue was put after Write was last set: the write request is complete</summary>
        public bool WriteValueSet { get { return writeValueSet; } }
        public long WritePriority { get; set; }
        public long ReadTimeSpan { get; set; }
        public long WriteTimeSpan { get; set; }
        public long ReadTimeline { get; set; }
        public long ReadInterval { get; set; }
        public long Timestamp { get; set; }
        public byte StationNo { get; set; }
    }

    /// <summary>
    /// The device fields that ZJConfig sets (Fatek, Modbus and RealTime devices derive from it).
    /// </summary>
    public class SubDevice : ISubDevice
    {
        public string Name { get; set; }
        public byte DeviceNo { get; set; }
        public int DeviceType { get; set; }
        public bool[] OperationFlag { get; set; }
        public object lockAOperation { get; set; }
        public int Timeout { get; set; }
        public int ScanRate { get; set; }
        public List<ISubNode> Nodes { get; } = new List<ISubNode>();
        public IEnumerable<ISubNode> SubItems => Nodes.FindAll(n => n.NodeId <= 65500);
        public IEnumerable<ISubNode> SystemItems => Nodes.FindAll(n => n.NodeId >= 65501);
    }

    /// <summary>
    /// Simulated device: its nodes, Timeout and ScanRate come from the device's own element in
    /// SubView.xml (&lt;Device DeviceNo=".." Timeout="ms" ScanRate="ms"&gt;&lt;Node NodeId=".."
    /// DataType="Int16" Value=".."/&gt;...). While OperationFlag[0] is set, a thread serves the
    /// flags every 10 ms (Write: Value = WriteValue, then Write off, once the caller has put
    /// WriteValue, which it does after setting Write; Read: Read off, Value being the device memory)
    /// and stamps the system nodes with the time (ms since 1970, local).
    /// </summary>
    public abstract class SubServer : IDisposable
    {
        private readonly SubDevice device;
        private bool disposed;

        protected SubServer(SubDevice device)
        {
            this.device = device;
            device.Timeout = 1000;
            device.ScanRate = 100;
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(Log.FilesOperation.AssemblyDirectory, "SubView.xml"));
            foreach (XmlElement e in doc.GetElementsByTagName("Device"))
            {
                if (e.GetAttribute("DeviceNo") != device.DeviceNo.ToString()) continue;
                if (e.HasAttribute("Timeout")) device.Timeout = int.Parse(e.GetAttribute("Timeout"));
                if (e.HasAttribute("ScanRate")) device.ScanRate = int.Parse(e.GetAttribute("ScanRate"));
                foreach (XmlElement n in e.GetElementsByTagName("Node"))
                {
                    TypeCode type = (TypeCode)Enum.Parse(typeof(TypeCode), n.GetAttribute("DataType"));
                    string value = n.HasAttribute("Value") ? n.GetAttribute("Value") : type == TypeCode.Boolean ? "False" : "0";
                    device.Nodes.Add(new SubNode { NodeId = int.Parse(n.GetAttribute("NodeId")), DataType = type, Value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture) });
                }
            }
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (!disposed)
            {
                if (device.OperationFlag[0])
                {
                    lock (device.lockAOperation)
                    {
                        long now = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalMilliseconds;
                        foreach (ISubNode node in device.Nodes)
                        {
                            if (node.Write && ((SubNode)node).WriteValueSet) { node.Value = node.WriteValue; node.Write = false; }
                            if (node.Read) node.Read = false;
                            if (node.NodeId >= 65501) node.Timestamp = now;
                        }
                    }
                }
                Thread.Sleep(10);
            }
        }

        public virtual void Dispose()
        {
            disposed = true;
        }
    }
}

namespace MIMETIA.Interface.Helper
{
    public static class INIHelper
    {
        public static void Write(string section, string key, string value, string path)
        {
            Common.INIHelper.Write(section, key, value, path);
        }
    }
}

namespace MIMETIA.Interface.Log
{
    public static class FilesOperation
    {
        /// <summary>
        /// 驱动程序集所在目录（程序目录，不随影像复制）
        /// </summary>
        public static string AssemblyDirectory => Path.GetDirectoryName(new Uri(typeof(FilesOperation).Assembly.CodeBase).LocalPath);
    }
}
