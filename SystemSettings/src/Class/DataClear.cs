/*
 * Checks the size of the AMMWS database every half hour on a background task and, once it reaches
 * 8192 MB, asks the user whether to open the DBDataClear clean-up form. MEF builds the class from
 * the shared configuration, login-user and language dictionaries, and those same dictionaries are
 * handed on to the form. The host starts the loop by calling Action once. GetWordByCode turns
 * message codes into the configured language and falls back to the built-in Chinese text.
 */
using ComponentParts;
using FilesOperation;
using SystemSettings.BLL;
using SystemSettings.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SystemSettings.Class
{
    /// <summary>
    /// Exported as an IActionCompose with metadata name "MI9904", the value MEF imports can select
    /// this action by.
    /// </summary>
    [Export(typeof(IActionCompose))]
    [ExportMetadata("name", "MI9904")]
    public class DataClear : IActionCompose
    {
        #region 字段
        /// <summary>
        /// 系统配置信息
        /// </summary>
        private Dictionary<string, string> SystemConfig;
        /// <summary>
        /// 登录用户
        /// </summary>
        private Dictionary<string, string> dicLoginUser;
        /// <summary>
        /// 语言
        /// </summary>
        protected Dictionary<string, Hashtable> dicLanguages;

        /// <summary>
        /// Holds the latest result of getAMMWSSize, replaced on every pass of the loop: one row per
        /// file of the AMMWS database, with its name and size in MB.
        /// </summary>
        private DataTable dtSize = new DataTable();
        #endregion 字段

        #region 构造函数
        [ImportingConstructor]
        public DataClear(
            [Import("SystemConfig")] Dictionary<string, string> SystemConfig,
            [Import("LoginUser")] Dictionary<string, string> dicLoginUser,
                [Import("Languages")]Dictionary<string, Hashtable> dicLanguages)
        {
            this.SystemConfig = SystemConfig;
            this.dicLoginUser = dicLoginUser;
            this.dicLanguages = dicLanguages;
            // 009's DB connects on these; set here as FrmTemp.fromInitialize does, since the shell opens no 009 form first
            if (SystemConfig.ContainsKey("connstring")) Veltevex.ConnString = SystemConfig["connstring"];
            if (SystemConfig.ContainsKey("DBIP")) Veltevex.DBIP = SystemConfig["DBIP"];
        }

        #endregion 构造函数
        #region 函数

        #region IActionCompose接口函数

        /// <summary>
        /// 调用方法
        /// </summary>
        /// <param name="args">方法参数</param>
        /// <returns>方法结果</returns>
        public override object Action(params object[] args)
        {
            try
            {
                // The loop runs on a task so that Action returns at once. The surrounding
                // try/catch only covers creating and starting the task; an exception thrown
                // inside one pass of the loop is logged there and the loop carries on.
                Task t = new Task(() =>
                {
                    // Never exits on its own; each pass queries the size, may prompt, then waits.
                    while (true)
                    {
                        try
                        {
                        dtSize = new B_DBDataClear().getAMMWSSize();

                        if (dtSize.Rows.Count > 0)
                        {
                            // Picks the row whose name is exactly "AMMWS" and reads its second
                            // column, the size in MB. When no such row exists, the size counts as
                            // 0 for this pass.
                            var dr = dtSize.AsEnumerable().Where(w => w.Field<string>("name") == "AMMWS").FirstOrDefault();
                            var size = dr == null ? 0 : decimal.Parse(dr[1].ToString());
                            // Example: a file of 1,048,576 pages gives 1,048,576 × 8192 / 1024 /
                            // 1024 = 8192 MB, which reaches the threshold and shows the prompt.
                            if (size >= 8192)
                            {
                                if (MessageBox.Show(GetWordByCode("W1396", "资料库信息文件过大，请清理历史记录！未清理可能导致数据保存失败、设备无法正常运行!"), GetWordByCode("A601", "提示"), MessageBoxButtons.OKCancel) == DialogResult.OK)
                                {
                                    DBDataClear frm = new DBDataClear(this.SystemConfig, this.dicLoginUser, dicLanguages);

                                    // ShowDialog blocks this loop until the form closes, so the
                                    // next half-hour wait only starts afterwards.
                                    frm.ShowDialog();
                                }
                            }

                        }

                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }

                        Thread.Sleep(1800000); //半个小时
                    }


                });
                t.Start();
                // The caller gets an empty string whether or not the task started.
                return string.Empty;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return string.Empty;
            }
        }


        /// <summary>
        /// 获取状态栏、弹出提示对话框页面语言
        /// </summary>
        /// <param name="wordCode">分类代码：页面Name+控件Name+"_"+格式化索引，如:frmSetUser+lb_UserNo+1</param>
        /// <returns></returns>
        public string GetWordByCode(string wordCode, string msg)
        {
            try
            {
                // Reads the language key from the system configuration; a missing dictionary or
                // key gives an empty string, which falls through to msg.
                string language = this.SystemConfig != null && this.SystemConfig.ContainsKey("Language") ? SystemConfig["Language"] : string.Empty;
                if (!string.IsNullOrEmpty(language) && this.dicLanguages != null && this.dicLanguages.Count > 0)
                {
                    if (this.dicLanguages.ContainsKey(language))
                    {
                        Hashtable h = this.dicLanguages[language];
                        if (h != null && h.Count > 0)
                        {
                            // Only a non-null entry for the exact code is used. For example,
                            // language "en" with code "W1396" returns dicLanguages["en"]["W1396"];
                            // any gap along the way returns msg as passed.
                            if (h.ContainsKey(wordCode) && h[wordCode] != null)
                            {
                                return h[wordCode].ToString();
                            }
                            else
                            {
                                return msg;
                            }
                        }
                        else
                        {
                            return msg;
                        }
                    }
                    else
                    {
                        return msg;
                    }
                }
                else
                {
                    return msg;
                }
            }
            catch (Exception ex)
            {
                // Any failure during the lookup is logged, and the caller still gets the fallback
                // text.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return msg;
            }

        }




        #endregion IActionCompose接口函数



        #endregion 函数

    }
}
