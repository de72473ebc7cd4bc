/*
 * Holds three separate helpers: an INI file reader and writer over the Win32 profile-string
 * functions, a set of process-wide fingerprint settings, and a serial-port wrapper. Rs232 is the
 * part EquipmentLogin uses. Open configures and opens a SerialPort, and the port's data event
 * reads the buffered bytes and raises this class's own DataReceived event. Close or Dispose stops
 * further reads. A flag shared by Open, Close and the receive handler makes data that arrives once
 * a close is requested get dropped.
 */
using FilesOperation;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace MenuRole.Common
{
    /// <summary>
    /// 访问ini文件的类
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// Public and mutable, so assigning it sends later reads and writes to another file.
        /// </summary>
        public string path;
        /// <summary>
        /// Declared with string parameters and the default charset, so strings are marshalled as
        /// ANSI.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section,string key,string val,string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section,string key,string def, StringBuilder retVal,int size,string filePath);
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="INIPath">文件路径</param>
        public IniFile(string INIPath)
        {
            path = INIPath;
        }
        /// <summary>
        /// 写INI文件
        /// </summary>
        /// <param name="Section">项目名称(如 [TypeName] )</param>
        /// <param name="Key">键</param>
        /// <param name="Value">值</param>
        public void IniWriteValue(string Section,string Key,string Value)
        {
            // The API creates the section and key when missing; its returned status is discarded
            // here.
            WritePrivateProfileString(Section, Key, Value, this.path);
        }
        /// <summary>
        /// 读取INI文件
        /// </summary>
        /// <param name="Section">项目名称(如 [TypeName] )</param>
        /// <param name="Key">键</param>
        public string IniReadValue(string Section,string Key)
        {
            // Reads into a 255-character buffer. A missing key, section or file yields the empty
            // default, and a longer value comes back cut to fit the buffer.
            StringBuilder temp = new StringBuilder(255);
            int i = GetPrivateProfileString(Section, Key, "", temp, 255, this.path);
            return temp.ToString();
        }
    }

    /// <summary>
    /// All members are static, so the whole process shares one set of values and any assignment
    /// changes them for every reader.
    /// </summary>
    public class FingerprintSettings
    {
        /// <summary>
        /// 是否启用指纹机
        /// </summary>
        public static bool IsUseFinger = false;
        /// <summary>
        /// 是否指纹登录
        /// </summary>
        public static bool IsFingerLogin = false;
        /// <summary>
        /// 是否指纹录入
        /// </summary>
        public static bool IsFingerRegister = false;
        /// <summary>
        /// 录入次数
        /// </summary>
        public static int EnrollCount = 3;
        /// <summary>
        /// 录入质量
        /// </summary>
        public static int LowestQuality = 60;

        public static string AssemblyDirectory
        {
            get
            {
                // Same computation as ConfigSetting.AssemblyDirectory: the file URI of this
                // assembly turned into a local folder path.
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }
    }

    /// <summary>
    /// 串口通讯类
    /// </summary>
    public class Rs232 : IDisposable
    {
        /// <summary>
        /// 串口对象
        /// </summary>
        private System.IO.Ports.SerialPort ComDevice;
        /// <summary>
        /// 是否正在接收数据
        /// </summary>
        private bool m_IsReceiving = false;
        /// <summary>
        /// 是否准备关闭串口
        /// </summary>
        private bool m_IsTryToClosePort = false;

        /// <summary>
        /// 构造函数，初始化串口
        /// </summary>
        public Rs232()
        {
            try
            {
                // If creating the port fails, ComDevice stays null. Later methods then fail inside
                // their own try blocks and return false or just log.
                ComDevice = new System.IO.Ports.SerialPort();
                // The handler is attached once here. Open and Close never detach it, so one port
                // object and one subscription serve every reopen.
                ComDevice.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(Com_DataReceived);
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Web);
            }
        }

        /// <summary>
        /// rs232 打开
        /// </summary>
        /// <param name="PortName">端口名称</param>
        /// <param name="BaudRate">波特率</param>
        /// <param name="Parity">校验位</param>
        /// <param name="DataBits">数据位</param>
        /// <param name="StopBits">停止位</param>
        /// <returns></returns>
        public bool Open(string PortName, int BaudRate, System.IO.Ports.Parity Parity, int DataBits, System.IO.Ports.StopBits StopBits)
        {
            try
            {
                // Closing first lets Open be called again with new settings, because SerialPort
                // refuses a PortName change while open. Close also sets m_IsTryToClosePort, which
                // is cleared below only after configuration.
                Close();

                // Configure
                ComDevice.PortName = PortName;
                ComDevice.BaudRate = BaudRate;
                ComDevice.Parity = Parity;
                ComDevice.DataBits = DataBits;
                // Reads wait at most 500 ms before timing out.
                ComDevice.ReadTimeout = 500;

                // Cleared before opening so the receive handler accepts data as soon as the port
                // is open.
                m_IsTryToClosePort = false;

                //Open
                if (!ComDevice.IsOpen)
                {
                    ComDevice.Open();
                }
                // true means the port is open. Any failure, such as a missing or busy port, is
                // logged and returns false.
                return true;
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Web);
                return false;
            }
        }


        /// <summary>
        /// rs232 关闭
        /// </summary>
        public void Close()
        {
            try
            {
                // Set before closing so an already queued data event returns without reading. It
                // stays set until the next Open.
                m_IsTryToClosePort = true;
                //Close
                if (ComDevice.IsOpen)
                {
                    ComDevice.Close();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Web);
            }

        }

        /// <summary>
        /// Rs232 发送数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SendData(byte[] data)
        {
            try
            {
                if (ComDevice.IsOpen)
                {
                    try
                    {
                        // Writes the whole array. A null array or a write timeout ends in the
                        // inner catch and returns false.
                        ComDevice.Write(data, 0, data.Length);
                        return true;
                    }
                    catch (Exception e)
                    {
                        Log.GetIns().WriteErrorLog(e, Log.LogType.Web);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Web);
                return false;
            }
        }

        public bool SendData(string data)
        {
            try
            {
                if (ComDevice.IsOpen)
                {
                    try
                    {
                        // SerialPort.Write(string) encodes the text with the port's Encoding,
                        // which is ASCII unless changed.
                        ComDevice.Write(data);
                        return true;
                    }
                    catch (Exception e)
                    {
                        Log.GetIns().WriteErrorLog(e, Log.LogType.Web);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Web);
                return false;
            }
        }

        //定义数据接收的异步事件
        /// <summary>
        /// 定义数据字节接收的异步事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        public delegate void ByteDataReceivedHandler(object sender, byte[] data);
        public event ByteDataReceivedHandler DataReceived;
        /// <summary>
        /// 接收Rs232的字符串形式数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        public delegate void StringDataReceivedHandler(object sender, string data);
        /// <summary>
        /// 数据接收处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Com_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // Data is ignored while a close is pending.
            if (m_IsTryToClosePort)
            {
                return;
            }
            m_IsReceiving = true;
            try
            {
                // The event fires on a port worker thread as soon as some bytes arrive. Waiting 50
                // ms lets more of the same message reach the buffer, so a card number sent in two
                // bursts can be read as one array.
                System.Threading.Thread.Sleep(50);
                System.IO.Ports.SerialPort cp = (System.IO.Ports.SerialPort)sender;
                // Reads only what is buffered right now. Bytes arriving later raise another event
                // and come as a separate array, which may also be empty.
                byte[] data = new byte[cp.BytesToRead];
                cp.Read(data, 0, data.Length);

                if (DataReceived != null)
                {
                    // BeginInvoke runs the subscriber on a thread-pool thread, so this handler
                    // returns without waiting and subscribers do not run on the UI thread.
                    DataReceived.BeginInvoke(this, data, null, null);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Web);
            }
            finally
            {
                // Cleared even when reading fails.
                m_IsReceiving = false;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Dispose and the finalizer both go through Close, which checks IsOpen, so calling
            // both closes the port only once.
            this.Close();
        }

        ~Rs232()
        {
            this.Close();
        }
    }
}
