/*
 * Installs, starts and stops a Windows service whose executable sits in a BackExe folder under
 * Veltevex.AssemblyDirectory. ServiceInstall does nothing unless that executable exists. If no
 * service of that name is registered, it installs and starts it. Otherwise it stops the service,
 * waits up to 30 seconds while the stop is pending, and starts it again. StartService and
 * StopService act only from the Stopped and Running states, and log failures instead of throwing.
 */
using System;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using SystemSettings.Common;

namespace SystemSettings.BLL
{
    /// <summary>
    /// windows服务类
    /// </summary>
    public class WindowsServiceHelper
    {
        public void ServiceInstall(string serviceName, string ServiceExeName)
        {
            try
            {
                // The file name is appended to the folder with a backslash, so ServiceExeName must
                // be a bare file name.
                string serviceFilePath = Veltevex.AssemblyDirectory + @"\BackExe\" + ServiceExeName;
                // If the executable is missing, the method returns without installing or logging
                // anything.
                if (System.IO.File.Exists(serviceFilePath))
                {
                    if (!IsServiceExisted(serviceName))
                    {
                        InstallService(serviceFilePath);
                        this.StartService(serviceName);
                    }
                    else
                    {
                        //修改后重启服务
                        this.StopService(serviceName);
                        using (ServiceController control = new ServiceController(serviceName))
                        {
                            // StopService only requests the stop, and StartService starts only
                            // from Stopped, so the wait keeps the restart from being skipped. If
                            // the stop is still pending after 30 seconds, WaitForStatus throws
                            // TimeoutException, which is logged, and the service is not started
                            // again.
                            if (control.Status == ServiceControllerStatus.StopPending)
                            {
                                control.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                            }
                        }
                        this.StartService(serviceName);
                    }
                }
            }
            catch (Exception exp)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(exp, FilesOperation.Log.LogType.管理);
            }
        }

        /// <summary>  
        /// 判断服务是否已经安装
        /// </summary>  
        /// <param name="serviceName">服务名</param>  
        /// <returns>true 已安装；false 未安装</returns>  
        public bool IsServiceExisted(string serviceName)
        {
            try
            {
                // Lists the services on the local machine. The name comparison below is exact and
                // case-sensitive.
                ServiceController[] services = ServiceController.GetServices();

                if (services.Count() > 0)
                {
                    var tempServices = from s in services.AsEnumerable() where s.ServiceName == serviceName select s;
                    if (tempServices != null && tempServices.ToList().Count() > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception exp)
            {

                FilesOperation.Log.GetIns().WriteErrorLog(exp, FilesOperation.Log.LogType.管理);
                return false;
            }
        }

        /// <summary>
        /// install
        /// </summary>
        /// <param name="serviceFilePath">serverFilePath</param>
        private void InstallService(string serviceFilePath)
        {
            // Runs the installer classes inside the executable. Install and then Commit use the
            // same savedState dictionary. Exceptions are not caught here and reach the caller's
            // handler.
            using (AssemblyInstaller installer = new AssemblyInstaller())
            {
                installer.UseNewContext = true;
                //path : ExeFile.exe的路径
                installer.Path = serviceFilePath;
                IDictionary savedState = new Hashtable();
                //安装服务
                installer.Install(savedState);
                installer.Commit(savedState);
            }
        }

        /// <summary>
        /// uninstall
        /// </summary>
        /// <param name="serviceFilePath">serverFilePath</param>
        private void UninstallService(string serviceFilePath)
        {
            using (AssemblyInstaller installer = new AssemblyInstaller())
            {
                installer.UseNewContext = true;
                //path : ExeFile.exe的路径
                installer.Path = serviceFilePath;
                // Uninstall is called with a null saved state.
                installer.Uninstall(null);
            }
        }

        /// <summary>
        /// start
        /// </summary>
        /// <param name="serviceName">serverName</param>
        public void StartService(string serviceName)
        {
            try
            {
                //开启服务
                using (ServiceController control = new ServiceController(serviceName))
                {
                    // A service in any other state, such as StartPending or Paused, is left alone.
                    // Start returns without waiting for Running.
                    if (control.Status == ServiceControllerStatus.Stopped)
                    {
                        control.Start();
                    }
                }
            }
            catch (Exception exp)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(exp, FilesOperation.Log.LogType.管理);
            }
        }

        /// <summary>
        /// stoped
        /// </summary>
        /// <param name="serviceName">serverName</param>
        public void StopService(string serviceName)
        {
            try
            {
                //关闭服务
                using (ServiceController control = new ServiceController(serviceName))
                {
                    // Only a Running service is asked to stop, and the call returns before the
                    // service reaches Stopped.
                    if (control.Status == ServiceControllerStatus.Running)
                    {
                        control.Stop();
                    }
                }
            }
            catch (Exception exp)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(exp, FilesOperation.Log.LogType.管理);
            }
        }
    }
}
