/*
 * Wraps one serial port. The constructor configures it, Open and Close switch it on and off, and
 * SendData writes bytes or text while it is open. Incoming bytes are handled on the SerialPort
 * event thread by Com_DataReceived, which gathers a burst, drops any byte listed in RemoveBytes
 * and raises DataReceived with bytes and stringReceived with text. Close raises a flag that makes
 * the receive handler return at once, and only Open lowers it, so data is delivered again only
 * after Open is called. Every failure is logged and swallowed, so callers see only a false return
 * or nothing.
 */
using Opc.Ua.Reference.Client.Device;
using Opc.Ua.Reference.Client.Event;
using Opc.Ua.Reference.Client.Log;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Opc.Ua.Reference.Client
{
    public class ZJRs232:IDisposable
    {
        /// <summary>
        /// Set true while the receive handler runs and reset to false in its finally block.
        /// </summary>
        bool m_IsReceiving = false;//数据接收状态
        /// <summary>
        /// Held by the receive handler while it reads, so Close waits for a running burst.
        /// </summary>
        private readonly object m_ReceiveLock = new object();
        public  SerialPort ComDevice;

        /// <summary>
        /// Raised by Close before the port shuts and lowered by Open; while raised,
        /// Com_DataReceived returns without reading.
        /// </summary>
        bool m_IsTryToClosePort = false;//是否正在尝试关闭串口

        /// <summary>
        /// 去除的字节码
        /// </summary>
        private byte[] RemoveBytes { get; set; }

        /// <summary>
        /// 接收读取时间间隔 ms
        /// </summary> 
        private int SleepTime { get; set; }

        /// <summary>
        /// If building the port throws, the error is logged and ComDevice stays null; later
        /// SendData and Open calls then fail inside their catch blocks and return false. A null
        /// RemoveBytes filters nothing, and SleepTime defaults to 50 ms.
        /// </summary>
        public ZJRs232(string PortName, int BaudRate, Parity Parity, int DataBits, StopBits StopBits, byte[] RemoveBytes = null, int SleepTime = 50)
        {
            try
            {
                this.RemoveBytes = RemoveBytes;
                this.SleepTime = SleepTime;
                ComDevice = new System.IO.Ports.SerialPort(PortName, BaudRate, Parity, DataBits, StopBits);
                ComDevice.PortName = PortName;
                ComDevice.BaudRate = BaudRate;
                ComDevice.Parity = Parity;
                ComDevice.DataBits = DataBits;
                ComDevice.ReadTimeout = 50;
                // Used only by ReadLine and WriteLine; the methods here use Read and Write, which
                // ignore it.
                ComDevice.NewLine = "\r";
                ComDevice.DataReceived += Com_DataReceived;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.System);
            }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data">字节码</param>
        /// <returns></returns>
        public bool SendData(byte[] data)
        {
            try
            {
                // Gives false without writing when the port is closed, and false after logging
                // when the write throws, so true only means the bytes were handed to the port.
                if (ComDevice.IsOpen)
                {
                    try
                    {
                        ComDevice.Write(data, 0, data.Length);
                        return true;
                    }
                    catch (System.Exception ex)
                    {
                        Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.System);
                        return false;
                    }
                }
                else { return false; }
            }
            catch (System.Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.System);
                return false;
            }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data">文本</param>
        /// <returns></returns>
        public bool SendData(string data)
        {
            try
            {
                // Text is encoded with the port's Encoding, which for SerialPort defaults to
                // ASCII, so characters outside ASCII go out as '?'.
                if (ComDevice.IsOpen)
                {
                    try
                    {
                        ComDevice.Write(data);
                        return true;
                    }
                    catch (System.Exception ex)
                    {
                        Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.System);
                        return false;
                    }
                }
                else { return false; }
            }
            catch (System.Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.System);
                return false;
            }
        }

        //串口数据接收事件
        public event Event.ReceiveEvent.DataReceivedHandler DataReceived;

        //串口数据接收事件
        public event Event.ReceiveEvent.stringReceivedHandler stringReceived;

        /// <summary>
        /// After the first read it sleeps SleepTime ms and keeps reading while more bytes have
        /// arrived, so a reply split over several events becomes one array. With SleepTime 50,
        /// bytes arriving less than 50 ms apart are joined, and the burst ends at the first 50 ms
        /// pause with nothing waiting. An event fired for bytes an earlier run already took finds
        /// BytesToRead at 0 and does nothing.
        /// </summary>
        void Com_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {

            if (m_IsTryToClosePort) return;
            System.Threading.Monitor.Enter(m_ReceiveLock);
            m_IsReceiving = true;
            try
            {
                if (m_IsTryToClosePort) return;
                SerialPort sp = ((SerialPort)sender);

                List<byte> lstBuffer = new List<byte>();
                if (sp.BytesToRead > 0)
                {
                    byte[] recByte = new byte[sp.BytesToRead];
                    sp.Read(recByte, 0, recByte.Length);
                    lstBuffer.AddRange(recByte);

                    System.Threading.Thread.Sleep(SleepTime);
                    while (sp.BytesToRead > 0)
                    {
                        recByte = new byte[sp.BytesToRead];
                        sp.Read(recByte, 0, recByte.Length);
                        lstBuffer.AddRange(recByte);
                        System.Threading.Thread.Sleep(SleepTime);
                    }

                    if (DataReceived != null)
                    {
                        List<byte> lstDest = new List<byte>();
                        foreach (byte item in lstBuffer)
                        {
                            // Every listed byte is dropped wherever it occurs, not only at the
                            // ends; RemoveBytes {0x0D} turns 31 0D 32 into 31 32.
                            if (RemoveBytes != null && RemoveBytes.Contains(item)) continue;
                            lstDest.Add(item);
                        }
                        DataReceived(this, lstDest.ToArray());
                    }

                    //把字节码转换成文本
                    if (stringReceived != null)
                    {
                        // The text is rebuilt from the raw buffer and filtered the same way, so
                        // both handlers see the same bytes.
                        StringBuilder sb = new StringBuilder();
                        foreach (byte item in lstBuffer)
                        {
                            if (RemoveBytes != null && RemoveBytes.Contains(item)) continue;
                            // Each byte becomes the char with the same code, so 0x41 gives 'A' and
                            // bytes above 0x7F map one to one onto U+0080 to U+00FF; no multi-byte
                            // decoding takes place.
                            sb.Append(((char)item));
                        }

                        stringReceived(this, sb.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.System);
            }
            finally
            {
                m_IsReceiving = false;
                System.Threading.Monitor.Exit(m_ReceiveLock);
            }
        }

        public bool Open()
        {
            
            try
            {
                // Lowered before opening so data arriving right after Open is processed. The
                // method returns true when the port was already open, and false when Open throws,
                // for example when the port is absent or in use.
                m_IsTryToClosePort = false;
                if (!ComDevice.IsOpen)
                {
                    ComDevice.Open();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.System);
                
                return false;
            }
        }
        public void Close()
        {
            try
            {
                // Raised before Close so that a receive event firing during shutdown returns early
                // instead of reading a closing port.
                m_IsTryToClosePort = true;
                lock (m_ReceiveLock)
                if (ComDevice.IsOpen)
                {
                    ComDevice.Close();
                     
                }
            }
            catch (Exception ex)
            {
                Log.Log.GetIns().WriteErrorLog(ex, Log.Log.LogType.System);
            }
        }

        /// <summary>
        /// Dispose and the finalizer both call Close; once the port is closed, further calls only
        /// raise the flag again.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        ~ZJRs232()
        {
            Close();
        }
    }

}
