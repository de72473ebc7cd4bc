/*
 * Drives fingerprint enrollment for one user through the fingerprint ActiveX control. Load builds
 * the business object and starts InitLoadSensor, which connects the reader on a background worker
 * and, once connected, reloads every stored template from b_Login into the engine's in-memory
 * cache at fpcHandle. The register button starts an enrollment of FingerprintSettings.EnrollCount
 * presses, and the control then raises image, feature and enroll events to handlers attached at
 * connect time. A finished template is matched against the cache, and only an unmatched one is
 * saved to the store and added to the cache under the ID the store returns.
 */
using MenuRole.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MenuRole.BLL;
using MenuRole.Model;

namespace MenuRole.Forms
{
    class ConfigList
    {
        public string ConfigValue { get; set; }
        public string ConfigName { get; set; }
    }
    public partial class frm_FingerRegister : frm_template
    {
        /// <summary>
        /// Handle of the engine's template cache, created at each successful connect and shared by
        /// every cache call; the helper methods take a parameter of the same name, which hides this
        /// field inside them.
        /// </summary>
        private int fpcHandle = 0;
        /// <summary>
        /// Created in Load only when configuration is present; while it is null, template loading
        /// and enroll results are ignored.
        /// </summary>
        private B_Login b_Login;
        private DataTable dtRegedFingerTemp;
        /// <summary>
        /// Maps each stored FingerFPID to its template string; rebuilt from scratch on every reload
        /// so rows no longer in the store do not linger.
        /// </summary>
        private Dictionary<int, string> dicRegedFingerTemp = new Dictionary<int, string>();

        /// <summary>
        /// Raised with no arguments, only after a finger is saved both to the store and to the
        /// cache.
        /// </summary>
        public delegate void delAddUserFinger();
        public event delAddUserFinger EAddUserFinger;

        public frm_FingerRegister(Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLangs)
        {
            InitializeComponent();
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLangs;
        }

        /// <summary>
        /// The displayed text joins number and name, while Tag keeps the bare user number that
        /// OnEnroll saves; the two-argument constructor leaves Tag unset.
        /// </summary>
        public frm_FingerRegister(Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLangs, string UserNo, string UserName)
        {
            InitializeComponent();
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLangs;

            txtUserNo.Text = UserNo + "-" + UserName;
            txtUserNo.Tag = UserNo;
        }

        private void frm_FingerRegister_Load(object sender, EventArgs e)
        {
            try
            {
                // Without configuration no business object is made and the sensor is not connected
                // at load; the connect button remains the only way to try.
                if (dicConfig != null && dicConfig.Count > 0)
                {
                    b_Login = new B_Login(dicConfig);

                    // This shared flag gates drawing in the image handler; nothing in this form
                    // clears it.
                    FingerprintSettings.IsFingerRegister = true;
                    InitLoadSensor();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void frm_FingerRegister_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops the engine so the reader is released when the form closes.
            axZKFPEngX1.EndEngine();
        }

        private void btnConnectSensor_Click(object sender, EventArgs e)
        {
            try
            {
                InitLoadSensor();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            try
            {
                // An enrollment still in progress is cancelled before a new one begins with the
                // configured press count.
                if (axZKFPEngX1.IsRegister)
                {
                    axZKFPEngX1.CancelEnroll();
                }
                axZKFPEngX1.EnrollCount = FingerprintSettings.EnrollCount;
                axZKFPEngX1.BeginEnroll();

                string wordValue = GetWordByCode("W1182", "指纹登记开始,请按压{0}次指纹");
                lblMsg.Text = string.Format(wordValue, FingerprintSettings.EnrollCount);

                // The button stays disabled until OnEnroll handles the result or a reconnect
                // succeeds.
                btnRegister.Enabled = false;                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void axZKFPEngX1_OnImageReceived(object sender, AxZKFPEngXControl.IZKFPEngXEvents_OnImageReceivedEvent e)
        {
            try
            {
                if (!FingerprintSettings.IsFingerRegister) return;

                // Draws straight onto the picture box's device context, so the image is not stored
                // in the PictureBox's Image property.
                Graphics g = this.pictureBox1.CreateGraphics();
                int imagehdc = g.GetHdc().ToInt32();

                axZKFPEngX1.PrintImageAt(imagehdc,
                    0,
                    0,
                    axZKFPEngX1.ImageWidth,
                    axZKFPEngX1.ImageHeight);

                // The HDC is released before the Graphics is disposed; the engine draws at full
                // image size from the top-left corner.
                g.ReleaseHdc();
                g.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void axZKFPEngX1_OnFeatureInfo(object sender, AxZKFPEngXControl.IZKFPEngXEvents_OnFeatureInfoEvent e)
        {
            try
            {
                // Feedback is shown only during an enrollment; feature events outside one change
                // nothing.
                if (axZKFPEngX1.IsRegister)
                {
                    lblMsg.Text = "";
                    string loginfo = string.Empty;
                    // The minimum accepted quality is reapplied from the settings on every feature
                    // event.
                    axZKFPEngX1.LowestQuality = FingerprintSettings.LowestQuality;
                    int vs = axZKFPEngX1.LastQuality;

                    // A zero aQuality is treated as an accepted press and reports progress; any
                    // other value shows the low-quality message. Example: EnrollCount 3 and
                    // EnrollIndex 2 give arguments 3, 2 and "1", so placeholder {1} shows 2 and
                    // {2} shows 1.
                    if (e.aQuality == 0)
                    {
                        string wordValue = GetWordByCode("W1183", "已登记{1}次,需再按指纹{2}次");
                        loginfo = string.Format(wordValue, axZKFPEngX1.EnrollCount,
                        axZKFPEngX1.EnrollCount - (axZKFPEngX1.EnrollIndex - 1),
                        (axZKFPEngX1.EnrollIndex-1).ToString());
                    }
                    else
                    {
                        loginfo = GetWordByCode("W1176", "当前指纹质量不合格");
                    }

                    lblMsg.Text = loginfo;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void axZKFPEngX1_OnEnroll(object sender, AxZKFPEngXControl.IZKFPEngXEvents_OnEnrollEvent e)
        {
            try
            {
                // Without a business object the result cannot be saved, so the event is dropped
                // and the register button is not re-enabled.
                if (b_Login == null) return;

                lblMsg.Text = "";
                if (e.actionResult)
                {
                    // The "10" argument matches the engine version set in FingerSensorConnect.
                    string fingerTemp = axZKFPEngX1.GetTemplateAsStringEx("10");
                    if (fingerTemp.Length > 0)
                    {
                        // The new template is checked against every cached template; -1 is taken
                        // as no match, any other value as the FPID of the finger already on file.
                        int fingerFPID = IdentificationInFPCacheDB(fpcHandle, fingerTemp);
                        if (fingerFPID == -1)
                        {
                            UserFingerModel m = new UserFingerModel();
                            m.UserNo = Convert.ToString(txtUserNo.Tag);
                            m.FingerTemplate = fingerTemp;
                            m.Notes = txtNotes.Text.Trim();
                            int fingerFPID10 = 0;
                            // The store assigns the new FingerFPID; the same ID keys the template
                            // in the cache so a repeat of this finger during the session is
                            // refused without a reload.
                            bool r1 = m.UserNo != "" && b_Login.AddUserFinger(m, ref fingerFPID10);
                            bool r2 = r1 && AddRegTemplateStrToFPCacheDB(fpcHandle, fingerFPID10, fingerTemp);
                            // Success needs both the stored row and the cache entry; only then are
                            // the notes cleared and EAddUserFinger raised.
                            if (r1 && r2)
                            {
                                txtNotes.Text = "";
                                if (EAddUserFinger != null)
                                    EAddUserFinger();

                                string wordValue = GetWordByCode("W1185", "登记成功");
                                MessageBox.Show(wordValue);
                               
                            }
                            else
                            {
                                string wordValue = GetWordByCode("W1186", "登记失败");
                                MessageBox.Show(wordValue);
                            }
                        }
                        else
                        {                            
                            string userNo = b_Login.GetUserByFingerFPID(fingerFPID);

                            string wordValue = GetWordByCode("W1187", "当前指纹已登记,用户编号[{0}],指纹编号[{1}]");
                            MessageBox.Show(string.Format(wordValue, userNo, fingerFPID));
                        }
                    }
                    else
                    {
                        string wordValue = GetWordByCode("W1188", "登记失败,指纹模板为空");
                        MessageBox.Show(wordValue);
                    }
                    
                }
                else
                {
                    // A false actionResult means the presses did not combine into one template;
                    // the count in the message comes from the settings.
                    string wordValue = GetWordByCode("W1184", "登记失败,{0}次登记的指纹不一致");
                    MessageBox.Show(string.Format(wordValue, FingerprintSettings.EnrollCount));
                }

                // Reached after every handled outcome, success or not, so a new enrollment can be
                // started.
                btnRegister.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void InitLoadSensor()
        {
            try
            {
                bool isSensorConnect = false;
                lblMsg.Text = "";

                // The connect runs on a worker thread; isSensorConnect is a local captured by both
                // lambdas to carry the result back.
                BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        isSensorConnect = FingerSensorConnect();
                    };

                    worker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {

                        // Skipped when the form has no window handle, for example after it was
                        // closed; nothing is loaded then.
                        if (this != null && this.IsHandleCreated)
                        {
                            // Buttons flip so only one action is offered: connect when the reader
                            // failed, register when it succeeded.
                            this.Invoke(new Action(()=> {
                                if (!isSensorConnect)
                                {
                                    lblMsg.Text = GetWordByCode("W1174", "指纹设备连接失败");
                                    btnConnectSensor.Enabled = true;
                                    btnRegister.Enabled = false;
                                }
                                else
                                {
                                    lblMsg.Text = GetWordByCode("W1173", "指纹设备连接成功");
                                    btnConnectSensor.Enabled = false;
                                    btnRegister.Enabled = true;
                                }
                            }));
                            
                            //连接成功后,加载指纹库
                            if (!isSensorConnect) return;
                            // Templates are reloaded only after a successful connect, because
                            // FingerSensorConnect has just recreated the cache handle.
                            GetRegedFingerTemp();
                            AddAllRegTemplateToFPCacheDB(dicRegedFingerTemp);
                        }
                        
                        // The worker disposes itself once its completion work is done, whether or
                        // not templates were loaded.
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void GetRegedFingerTemp()
        {
            try
            {
                if (b_Login == null) return;

                dicRegedFingerTemp = new Dictionary<int, string>();

                // Reads the stored fingers; each row must carry FingerFPID and FingerTemplate
                // columns.
                dtRegedFingerTemp = b_Login.GetUserFingers("");
                if (dtRegedFingerTemp.Rows.Count > 0)
                {
                    foreach (DataRow drFingerTemp in dtRegedFingerTemp.Rows)
                    {
                        // A duplicate or non-numeric FingerFPID throws, which is caught below and
                        // leaves the dictionary holding only the rows before it.
                        dicRegedFingerTemp.Add(Convert.ToInt32(drFingerTemp["FingerFPID"].ToString()), drFingerTemp["FingerTemplate"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);                
            }
        }
        
        #region 指纹识别

        private bool FingerSensorConnect()
        {
            bool isSensorConnect = false;
            try
            {
                // Any engine left from an earlier connect is ended first, so InitEngine starts
                // from a stopped engine.
                axZKFPEngX1.EndEngine();

                axZKFPEngX1.FakeFunOn = 1;
                // InitEngine returning 0 is treated as success; any other value ends the engine
                // and reports failure.
                if (axZKFPEngX1.InitEngine() == 0)
                {
                    axZKFPEngX1.FPEngineVersion = "10";

                    fpcHandle = axZKFPEngX1.CreateFPCacheDB();

                    // The three event handlers are attached here, after a successful start, not in
                    // the designer.
                    axZKFPEngX1.OnImageReceived += new AxZKFPEngXControl.IZKFPEngXEvents_OnImageReceivedEventHandler(this.axZKFPEngX1_OnImageReceived);
                    axZKFPEngX1.OnFeatureInfo += new AxZKFPEngXControl.IZKFPEngXEvents_OnFeatureInfoEventHandler(this.axZKFPEngX1_OnFeatureInfo);
                    axZKFPEngX1.OnEnroll += new AxZKFPEngXControl.IZKFPEngXEvents_OnEnrollEventHandler(this.axZKFPEngX1_OnEnroll);

                    isSensorConnect = true;
                }
                else
                {
                    axZKFPEngX1.EndEngine();
                    isSensorConnect = false;
                }
            }
            catch
            {
                isSensorConnect = false;
            }

            return isSensorConnect;
        }

        private bool AddAllRegTemplateToFPCacheDB(Dictionary<int, string> dicFingerTemp)
        {
            bool IsAdd = false;

            try
            {
                // The cache is freed and recreated before refilling so it holds exactly the
                // templates in the dictionary.
                axZKFPEngX1.FreeFPCacheDB(fpcHandle);
                fpcHandle = axZKFPEngX1.CreateFPCacheDB();

                foreach (int key in dicFingerTemp.Keys)
                {
                    // Stops at the first template the engine rejects; an empty dictionary leaves
                    // the result false.
                    IsAdd = AddRegTemplateToFPCacheDB(fpcHandle, key, dicFingerTemp[key]);
                    if (!IsAdd) break;
                }
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.showMsg);
                return IsAdd;
            }

            return IsAdd;
        }

        private bool AddRegTemplateToFPCacheDB(int fpcHandle, int FPID, string sRegTemplate)
        {
            bool result = false;
            try
            {
                // Stored strings are decoded with DecodeTemplate1 before adding; the control's
                // return of 1 counts as success.
                result = 1 == axZKFPEngX1.AddRegTemplateToFPCacheDB(fpcHandle, FPID,
                    axZKFPEngX1.DecodeTemplate1(sRegTemplate));
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.showMsg);
                return result;
            }

            return result;
        }

        private bool AddRegTemplateStrToFPCacheDB(int fpcHandle, int FPID, string sRegTemplate)
        {
            bool result = false;
            try
            {
                // Unlike the bulk loader, the template string is passed as is; this path adds a
                // freshly enrolled finger.
                result = 1 == axZKFPEngX1.AddRegTemplateStrToFPCacheDB(fpcHandle, FPID, sRegTemplate);
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.showMsg);
                return result;
            }

            return result;
        }

        private bool RemoveRegTemplateFromFPCacheDB(int fpcHandle, int FPID)
        {
            try
            {
                // Returns true only when the control reports 1; exceptions are logged and turn
                // into false.
                return 1 == axZKFPEngX1.RemoveRegTemplateFromFPCacheDB(fpcHandle, FPID);                
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.showMsg);
                return false;
            }            
        }

        private int IdentificationInFPCacheDB(int fpcHandle, string sTemplate)
        {
            try
            {
                // FPID and maxFPIDCount are passed by reference, and their values afterwards are
                // not read; only the return value reaches the caller.
                int FPID = 1;
                int maxFPIDCount = 8;
                int result = axZKFPEngX1.IdentificationInFPCacheDB(fpcHandle, axZKFPEngX1.DecodeTemplate1(sTemplate),
                    ref maxFPIDCount, ref FPID);

                return result;
            }
            catch (Exception ex)
            {
                FilesOperation.Log.GetIns().WriteErrorLog(ex, FilesOperation.Log.LogType.showMsg);
                // An exception is logged and -1 is returned.
                return -1;
            }
        }

        #endregion
    }
}
