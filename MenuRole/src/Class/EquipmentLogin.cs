/*
 * Logs a user in from hardware: a card read on a serial port or a face-recognition result. The
 * host calls Action with MI9901 or MI9902 to start listening on the configured device. When the
 * device later reports an identity, the handler checks it through B_Login and loads that user's
 * permitted menus through B_Menu and MenuCommon. It then stores the user number in the login
 * dictionary and raises the Login callback with the menu list. Unknown identities get a message
 * box whose text comes from the language tables.
 */
using ComponentParts;
using FaceLoginFunc;
using FilesOperation;
using MenuRole.BLL;
using MenuRole.Common;
using MenuRole.Menu;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows;

namespace MenuRole.Class
{
    /// <summary>
    /// 设备登录
    /// </summary>
    [Export(typeof(IActionCompose))]
    [ExportMetadata("name", new string[] { "MI9901", "MI9902" })]
    public class EquipmentLogin : IActionCompose
    {
        /// <summary>
        /// 系统配置
        /// </summary>
        Dictionary<string, string> SystemConfig;
        /// <summary>
        /// 用户登录信息
        /// </summary>
        IDictionary<string, string> dicLoginUser;
        /// <summary>
        /// 带参数的回调事件
        /// </summary>
        IComposeEvent.ActionParamsEventArgs backEvent;
        /// <summary>
        /// 卡号
        /// </summary>       
        private Rs232 Rs232CardNo;

        /// <summary>
        /// 人脸
        /// </summary>
        private CheckFace checkFace;
        /// <summary>
        /// 多语言
        /// </summary>
        protected Dictionary<string, System.Collections.Hashtable> dicLanguages;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="SystemConfig"></param>
        /// <param name="dicLoginUser"></param>
        /// <param name="dicLanguages"></param>
        /// <param name="backEvent">回调事件</param>
        [ImportingConstructor]
        public EquipmentLogin([Import("SystemConfig")] Dictionary<string, string> SystemConfig,
            [Import("LoginUser")]Dictionary<string, string> dicLoginUser,
            [Import("Languages")] Dictionary<string, System.Collections.Hashtable> dicLanguages,
            [Import("BackEvent")] IComposeEvent.ActionParamsEventArgs backEvent)
        {
            // All four values come from the MEF container by contract name. The dictionaries are
            // held by reference, so writes to dicLoginUser reach every holder of that same object.
            this.SystemConfig = SystemConfig;
            this.backEvent = backEvent;
            this.dicLoginUser = dicLoginUser;
            this.dicLanguages = dicLanguages;
        }

        /// <summary>
        /// 委托动作
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override object Action(params object[] args)
        {
            try
            {
                // A missing or null first argument returns at once. A code other than the two
                // exported names falls through the switch and does nothing.
                if (!(args != null && args.Count() > 0) || args[0] == null)
                    return string.Empty;
                switch (args[0].ToString())
                {
                    case "MI9901":
                        InitLoadCardNo();
                        break;
                    case "MI9902":
                        InitLoadFace();
                        break;
                }
                return string.Empty;
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
                return string.Empty;
            }
        }
        /// <summary>
        /// 通过读卡登录
        /// </summary>
        private void InitLoadCardNo()
        {
            try
            {
                if (SystemConfig != null && SystemConfig.ContainsKey("CardNoCOM"))
                {
                    // CardNoCOM holds five comma-separated fields: port, baud rate, parity, data
                    // bits and stop bits. For example "COM3,9600,0,8,1" gives COM3 at 9600 baud,
                    // and parity 0 casts to Parity.None. Any other field count leaves the reader
                    // unset.
                    string[] CardNs232Para = SystemConfig["CardNoCOM"].ToString().Split(',');
                    if (CardNs232Para.Count() == 5)
                    {
                        Rs232CardNo = new Rs232();
                        Rs232CardNo.DataReceived += Rs232CardNo_DataReceived;
                        // The Rs232 is created and subscribed before these arguments are parsed. A
                        // non-numeric field makes int.Parse throw, so the reader is never opened
                        // and the error is logged.
                        Rs232CardNo.Open(CardNs232Para[0], int.Parse(CardNs232Para[1]), (Parity)int.Parse(CardNs232Para[2]), int.Parse(CardNs232Para[3]), (StopBits)int.Parse(CardNs232Para[4]));
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
            }
        }
        // Runs on a thread-pool thread, because Rs232 raises its event with BeginInvoke.
        private void Rs232CardNo_DataReceived(object sender, byte[] data)
        {
            try
            {
                // Decodes with the system ANSI code page, then strips a trailing line feed and
                // then a carriage return. "12345\r\n" becomes "12345", but "12345\n\r" leaves
                // "12345\n".
                string cardNo = Encoding.Default.GetString(data).TrimEnd('\n').TrimEnd('\r');
                if (cardNo != null)
                {
                    B_Login loginService = new B_Login(SystemConfig);
                    if (loginService.CheckCardIfMatch(cardNo))
                    {
                        // Both the login name and the login number are set to the user number
                        // found for this card.
                        string userNo = loginService.GetUserByCardNo(cardNo);
                        B_Menu menuService = new B_Menu(SystemConfig);
                        DataTable dtMenu = menuService.GetAuthorityMenu(userNo);
                        MenuCommon menuCommon = new MenuCommon();
                        List<MenuParamModel> lstMenu = menuCommon.GetLoginAuthMenuList(dtMenu);
                        if (dicLoginUser != null)
                        {
                            // Each key is overwritten if present and added if not, so the
                            // dictionary always ends with both keys.
                            if (dicLoginUser.ContainsKey("UserName"))
                                dicLoginUser["UserName"] = userNo;
                            else
                                dicLoginUser.Add("UserName", userNo);
                            if (dicLoginUser.ContainsKey("UserNo"))
                                dicLoginUser["UserNo"] = userNo;
                            else
                                dicLoginUser.Add("UserNo", userNo);
                        }
                        // The host receives the action name Login and the menu list. With no
                        // callback imported, the user is recorded but nothing else happens.
                        backEvent?.Invoke("Login", lstMenu);
                    }
                    else
                    {
                        // Uses text W1326 from the active language, or the built-in Chinese
                        // message if none; {0} is filled with the card number.
                        string info = GetWordByCode("W1326", "[{0}]的卡号信息尚未录入！");
                        MessageBox.Show(string.Format(info, cardNo));
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
            }
        }
        /// <summary>
        /// 通过人脸登录
        /// </summary>
        private void InitLoadFace()
        {
            try
            {
                if (SystemConfig != null && SystemConfig.ContainsKey("FaceNoPort"))
                {
                    // FaceNoPort must be an integer, or int.Parse throws and the error is logged.
                    // Results arrive later through ReceiveMsg.
                    int port = int.Parse(SystemConfig["FaceNoPort"]);
                    checkFace = new CheckFace("", port);
                    checkFace.ReceiveMsg += CheckFace_ReceiveMsg; 
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
            }
        }
        private void CheckFace_ReceiveMsg(string msg)
        {
            try
            {
                // The expected message form is faceNo|userNo (the first part is compared with the
                // user's FaceNo). Anything without exactly one separator is ignored and shows no message.
                string[] faceMsgs = msg.Split('|');
                if (faceMsgs != null && faceMsgs.Count() == 2)
                {
                    string imgPath = faceMsgs[0];
                    string userNo = faceMsgs[1];
                    B_Login loginService = new B_Login(SystemConfig);
                    // The face check uses both the user number and the face number. On
                    // success the same menu loading and login steps as the card path follow.
                    if (loginService.CheckFaceIfMatch(userNo, imgPath))
                    {
                        B_Menu menuService = new B_Menu(SystemConfig);
                        DataTable dtMenu = menuService.GetAuthorityMenu(userNo);
                        MenuCommon menuCommon = new MenuCommon();
                        List<MenuParamModel> lstMenu = menuCommon.GetLoginAuthMenuList(dtMenu);
                        if (dicLoginUser != null)
                        {
                            if (dicLoginUser.ContainsKey("UserName"))
                                dicLoginUser["UserName"] = userNo;
                            else
                                dicLoginUser.Add("UserName", userNo);
                            if (dicLoginUser.ContainsKey("UserNo"))
                                dicLoginUser["UserNo"] = userNo;
                            else
                                dicLoginUser.Add("UserNo", userNo);
                        }
                        backEvent?.Invoke("Login", lstMenu);
                    }
                    else
                    {
                        string info = GetWordByCode("W1325", "[{0}]的人脸信息尚未录入！");
                        MessageBox.Show(string.Format(info, userNo));
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 根据文字编号获取多语言中的文字
        /// </summary>
        /// <param name="wordCode">文字编号</param>
        /// <param name="msg">错误提示</param>
        /// <returns></returns>
        public string GetWordByCode(string wordCode, string msg)
        {
            try
            {
                // Lookup order: the Language entry of SystemConfig picks a table in dicLanguages,
                // and that table gives the text for wordCode. If any step is missing, for example
                // Language "en" whose table lacks W1326, msg is returned unchanged.
                string sys_language = SystemConfig != null && SystemConfig.ContainsKey("Language") ? SystemConfig["Language"] : string.Empty;
                if (!string.IsNullOrEmpty(sys_language) && dicLanguages != null && dicLanguages.Count > 0 && dicLanguages.ContainsKey(sys_language))
                {
                    Hashtable hashLanguages = dicLanguages[sys_language];
                    if (hashLanguages == null || !(hashLanguages.Count > 0))
                        return msg;

                    // A key that is present with a null value also falls back to msg.
                    return hashLanguages.ContainsKey(wordCode) && hashLanguages[wordCode] != null ? hashLanguages[wordCode].ToString() : msg;
                }
                else
                    return msg;
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.Error);
                return msg;
            }
        }
    }
}
