/*
 * Hosts the station's live display under a role-filtered menu, and turns menu clicks into modal
 * dialogs, WPF windows or action parts. The constructor collects part paths from the XML menu tree
 * and adds the ControllerDisplay to gMain. On load, a separate STA thread first runs the database
 * capacity check on the UI thread and then queues the login form. Login, logout and language
 * results come back through FormPartsComplete and ClassPartsComplete, which rebuild
 * GlobalParams.authList and the menu and then tell AutoScaleCompose what happened. Names raised
 * through GlobalParams.dicGlobalEvent are forwarded to the display, and both the close button and
 * the exit menu refuse to end the process while the machine is started, discharging or paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using ComponentParts;
using static ComponentParts.IComposeEvent;
using AutoScale.ComposeParts;
using AutoScale.CommonClass;
using FormSystem.Forms;
using MenuRole.Forms;
using MenuRole.Class;
using FilesOperation;
using ControllerLib.Business.Component;

namespace AutoScale
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The display placed in gMain. Login, logout, language, F8 and global-event notifications
        /// all go to it. Every use checks it for null, because the constructor can fail before it
        /// is assigned.
        /// </summary>
        ControllerCompose AutoScaleCompose;
        /// <summary>
        /// Worker thread started from Window_Loaded. It runs the capacity check and then queues the
        /// login form, doing all UI work through the dispatcher.
        /// </summary>
        System.Threading.Thread threadLogin;
        ArrayList arrLog = new ArrayList();
        /// <summary>
        /// Set only when the capacity check finds entries under VerifyCapacity, and kept here
        /// afterwards. Otherwise it stays null.
        /// </summary>
        SystemSettings.Class.DataClear dataClear =null;
        /// <summary>
        /// Part containers created by LoadForms, LoadWindows and LoadClass. ClassParts is the one
        /// searched by EquipmentLogin and Validation; while it is null, both of those return
        /// without doing anything.
        /// </summary>
        AddInFormParts FormParts;
        AddInWindowParts WindowParts;
        AddInClassParts ClassParts;
        public MainWindow()
        {
            InitializeComponent();

            try
            {
                // Subscribed before the display exists. An event raised in between still reaches
                // GlobalEvent_ValueChanged, which skips forwarding while AutoScaleCompose is null.
                GlobalParams.dicGlobalEvent.ValueChanged += new EventHandler(GlobalEvent_ValueChanged);
                //加载类
                GlobalParams.partPathList = GetPartsPath();
                LoadForms();
                LoadWindows();
                LoadClass();

                //加载界面
                AutoScaleCompose = new ControllerDisplay();
                // The path list is built first because the part containers later read
                // GlobalParams.partPathList. The display becomes the only child of gMain, in row 1
                // below the menu. If ControllerDisplay were not a UIElement, the cast would throw
                // and the catch below would log it.
                gMain.Children.Add((UIElement)AutoScaleCompose);
                // Set explicitly so that code reaching the window through
                // Application.Current.MainWindow gets this instance.
                Application.Current.MainWindow = this;
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the window still opens even if the display or the
                // part paths are missing.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }

        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //加载菜单参数
                mainMenu.xmlMenuList = GlobalParams.xmlMenuList;
                // The menu data and the click callback must be in place before login, because a
                // login result calls MenuRefsh, which asks mainMenu for the filtered rights list.
                mainMenu.dicConfig=GlobalParams.dicConfig;
                mainMenu.dicLanguages=GlobalParams.dicLanguages;
                mainMenu.dicLoginUser=GlobalParams.dicLoginUser;
                // MenuClick is the single handler for every menu entry. The menu passes it the
                // clicked item's tag, which carries MenuNo and Type.
                mainMenu.MenuClick = MenuClick;
                //加载登录窗口
                threadLogin = new System.Threading.Thread(InitoLoadThread);
                // Apartment state can only be set before Start. The thread itself creates no UI
                // and hands both of its steps to the dispatcher.
                threadLogin.SetApartmentState(System.Threading.ApartmentState.STA);
                // Start is called without an argument, so obj in InitoLoadThread receives null.
                threadLogin.Start();
                
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 启动加载
        /// </summary>
        /// <param name="obj"></param>
        private void InitoLoadThread(object obj)
        {
            // The order matters. verifyDatabaseSize blocks this thread on Dispatcher.Invoke until
            // the clean-up action has returned on the UI thread, so the login form is queued only
            // after that point.
            try
            {
                //校验数据库大小是否需要清除历史数据
                verifyDatabaseSize();
                //登陆
                LoginThread();

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 登陆
        /// </summary>
        private void LoginThread()
        {
            try
            {
                // BeginInvoke returns at once, so the worker thread finishes while the login form
                // is built later on the UI thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        //刷卡、人脸登录
                        EquipmentLogin(new MenuControl.MenuItemTag() { MenuNo = "MI9901" });
                        EquipmentLogin(new MenuControl.MenuItemTag() { MenuNo = "MI9902" });
                        // The login form reports back through FormPartsComplete. On a "Login"
                        // result, that method rebuilds the menu for the user and then tells the
                        // display.
                        frm_LoginComboBox fl = new frm_LoginComboBox(GlobalParams.dicConfig,GlobalParams.dicLanguages,GlobalParams.dicLoginUser, new ActionParamsEventArgs(FormPartsComplete));
                        // Shown modeless and TopMost, so it stays above the main window while this
                        // lambda continues and closes the loading window.
                        fl.TopMost = true;
                        fl.Show();
                        // The loading window, when one was set, is closed only after the login
                        // form is shown, so a window stays on screen throughout the switch.
                        if (GlobalParams.loading != null)
                        {
                            GlobalParams.loading.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
                    }

                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 监听器值修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GlobalEvent_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    // The sender object itself is the key, and its ToString gives the event name.
                    // The four named cases and the default all forward that name to the display,
                    // so every non-null sender reaches Event_ValueChanged; a null sender is
                    // ignored.
                    switch (sender.ToString())
                    {
                        case "WorkingParameter"://1.修改配方后配方下发刷新机台
                        case "BucketStock"://2.下高后刷新缸体数量
                        case "RefreshWorkOrderList"://3.刷新任务列表
                        case "UpdateWorkOrderBatch"://4.刷新记录

                            if(AutoScaleCompose!=null)
                                AutoScaleCompose.Event_ValueChanged(sender.ToString ());
                            break;
                        default:
                            if (AutoScaleCompose != null)
                                AutoScaleCompose.Event_ValueChanged(sender.ToString());
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 窗体加载完毕时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 设备登录
        /// </summary>
        private void EquipmentLogin(MenuControl.MenuItemTag menuItem)
        {
            // Finds the first class part whose MEF metadata "name" matches the menu number. It
            // records that part in GlobalParams.EquipmentComposes under the number, then runs its
            // Action with the number. It does nothing when ClassParts or its list is null, or when
            // no part matches.
            try
            {
                if (ClassParts != null && ClassParts.ext_ConfigPartLists != null)
                {
                    foreach (Lazy<IActionCompose, IDictionary<string, object>> config in ClassParts.ext_ConfigPartLists)
                    {
                        IDictionary<string, object> dicConfig = config.Metadata;
                        // The metadata must contain "name". A missing key throws
                        // KeyNotFoundException, which the catch both shows and logs. IsParts
                        // accepts either one name or an array of names.
                        var isPart = IsParts(dicConfig["name"], menuItem.MenuNo);
                        if (isPart)
                        {
                            Lazy<IActionCompose> lazy = config;
                            if (lazy != null)
                            {
                                // Lazy.Value creates the part on first access and returns that
                                // same instance afterwards, so clicking the same entry again
                                // reuses one part object.
                                IActionCompose localCompose = lazy.Value;
                                //配置界面集合
                                GlobalParams.EquipmentComposes.Add(new KeyValuePair<string, IActionCompose>(menuItem.MenuNo, localCompose));
                                if (localCompose != null)
                                {
                                    localCompose.Action(menuItem.MenuNo);
                                }
                                // Returns after the first match, so later parts that carry the
                                // same menu number are never run.
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike most handlers here, errors are also shown to the operator as a message
                // box.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 校验数据库大小是否需要清除历史数据
        /// </summary>
        private void verifyDatabaseSize()
        {
            try
            {
                // Invoke is synchronous: the calling worker thread waits here until this block has
                // finished on the UI thread.
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    try
                    {
                        //校验配置文件里参数错误数量是否小于配置参数
                        if (GlobalParams.dicConfig != null && GlobalParams.dicConfig.ContainsKey("VerifyCapacity"))
                        {
                            // Only the number of non-empty comma-separated entries is checked
                            // here; what they mean is left to DataClear. For example, "a,b" gives
                            // 2 entries and runs the clean-up, while "," gives none because of
                            // RemoveEmptyEntries, so the step is skipped.
                            string[] arrsVerify = GlobalParams.dicConfig["VerifyCapacity"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (arrsVerify.Count() > 0)
                            {
                                // Runs through its IActionCompose interface with an empty
                                // argument, on the UI thread, while the worker waits.
                                dataClear = new SystemSettings.Class.DataClear(GlobalParams.dicConfig, 
                                    GlobalParams.dicLoginUser,
                                    GlobalParams.dicLanguages);
                                ((IActionCompose)dataClear).Action("");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 数据库容量监控(MI9904):首次登录后启动一次,启动时已按VerifyCapacity启动的除外
        /// </summary>
        private void StartDataClear()
        {
            if (dataClear == null && !GlobalParams.EquipmentComposes.Any(c => c.Key == "MI9904"))
                EquipmentLogin(new MenuControl.MenuItemTag() { MenuNo = "MI9904" });
        }

        /// <summary>
        /// 权限验证
        /// </summary>
        private void Validation(MenuControl.MenuItemTag menuItem)
        {
            try
            {
                // Looks up the first class part whose metadata "name" matches the menu number,
                // records it in GlobalParams.EquipmentComposes and runs Action with that number. A
                // missing "name" key or an error in the part is shown to the operator and logged.
                if (ClassParts != null && ClassParts.ext_ConfigPartLists != null)
                {
                    foreach (Lazy<IActionCompose, IDictionary<string, object>> config in ClassParts.ext_ConfigPartLists)
                    {
                        IDictionary<string, object> dicConfig = config.Metadata;
                        var isPart = IsParts(dicConfig["name"], menuItem.MenuNo);
                        if (isPart)
                        {
                            Lazy<IActionCompose> lazy = config;
                            if (lazy != null)
                            {
                                // The first read of Value creates the part, and later reads return
                                // the same instance.
                                IActionCompose localCompose = lazy.Value;
                                //配置界面集合
                                GlobalParams.EquipmentComposes.Add(new KeyValuePair<string, IActionCompose>(menuItem.MenuNo, localCompose));
                                if (localCompose != null)
                                {
                                    localCompose.Action(menuItem.MenuNo);
                                }
                                // Only the first matching part runs, and the pair is recorded even
                                // if Action then throws.
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// Set when an Alt or F4 key goes down and cleared only when an Alt key is released.
        /// Window_PreviewKeyDown reads it to swallow F4.
        /// </summary>
        bool AltKeyDown = false;
        /// <summary>
        /// 菜单单击
        /// </summary>
        /// <param name="menuItem"></param>
        private void MenuClick(MenuControl.MenuItemTag menuItem)
        {
            try
            {
                // A null item or an empty MenuNo is ignored. Type picks the kind of target: 1
                // opens a Windows Forms dialog, 2 runs an action part and 4 opens a WPF window.
                // Any other type, or a number with no case, does nothing.
                if (menuItem == null || string.IsNullOrEmpty(menuItem.MenuNo)) return;
                if (menuItem.Type==1)
                {
                    // Every dialog is opened with ShowDialog, so this handler does not return
                    // until the operator closes it. Most dialogs receive the config, the language
                    // dictionaries and the login user. If a form did not derive from Form, the
                    // cast would throw InvalidCastException, which the catch shows and logs.
                    switch (menuItem.MenuNo)
                    {
                        case "MI0101":
                            //物料设置
                            IFormManageCompose frm1 = new frm_Materials(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm1).ShowDialog(); break;
                        case "MI0102":
                            //物料罐体关联
                            IFormManageCompose frm2 = new frm_MaterialAndTanks(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm2).ShowDialog(); break;
                        case "MI0103":
                            //添加配方
                            IFormManageCompose frm3 = new frm_Formula(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm3).ShowDialog(); break;
                        case "MI0109":
                            //配方组设置
                            IFormManageCompose frm4 = new frm_FormulaGroup(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm4).ShowDialog(); break;
                        case "MI0104":
                            //组别信息
                            IFormManageCompose frm5 = new frm_Groups(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm5).ShowDialog(); break;
                        case "MI0105":
                            //班次时间设置
                            IFormManageCompose frm6 = new frm_Shifts(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm6).ShowDialog(); break;
                        // Re-login reuses the start-up login form, this time modally. A successful
                        // login again comes back through FormPartsComplete and rebuilds the menu
                        // for the new user.
                        case "MI0106":
                            //重新登录
                            IFormManageCompose frm7 = new frm_LoginComboBox(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicLoginUser, new ActionParamsEventArgs(FormPartsComplete)); ((System.Windows.Forms.Form)frm7).ShowDialog(); break;
                        case "MI0201":
                            //物料条码打印
                            IFormManageCompose frm8 = new frm_MaterialBarcode(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm8).ShowDialog(); break;
                        // The stock dialogs also receive GlobalParams.dicGlobalEvent, the same
                        // object whose ValueChanged event this window subscribed to in the
                        // constructor.
                        case "MI0202":
                            //入库处理
                            IFormManageCompose frm9 = new frm_TankStorageAdd(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser, GlobalParams.dicGlobalEvent); ((System.Windows.Forms.Form)frm9).ShowDialog(); break;
                        case "MI0203":
                            //称重桶库存调整
                            IFormManageCompose frm10 = new frm_BucketStockAdjust(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser, GlobalParams.dicGlobalEvent); ((System.Windows.Forms.Form)frm10).ShowDialog(); break;
                        // The work order dialog also receives GlobalParams.authList, the list that
                        // MenuRefsh clears and refills in place on each login or logout.
                        case "MI0301":
                            //任务管理
                            IFormManageCompose frm11 = new frm_WorkOrder(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.authList, GlobalParams.dicGlobalEvent,GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm11).ShowDialog(); break;
                        case "MI0302":
                            //多缸料选择
                            IFormManageCompose frm12 = new frm_MultiTankChoice(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicGlobalEvent); ((System.Windows.Forms.Form)frm12).ShowDialog(); break;
                        case "MI0303":
                            //在线调整工艺
                            IFormManageCompose frm13 = new frm_WorkingParameterModify(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser, GlobalParams.dicGlobalEvent); ((System.Windows.Forms.Form)frm13).ShowDialog();break;
                        case "MI0401":
                            //生产批次报表
                            IFormManageCompose frm14 = new frm_Rpt_WeighingRecord(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm14).ShowDialog(); break;
                        case "MI0403":
                            //错投补料统计表
                            IFormManageCompose frm15 = new frm_Rpt_ErrorLog(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm15).ShowDialog(); break;
                        case "MI0405":
                            //生产批次日志
                            IFormManageCompose frm16 = new frm_Rpt_WorkOrderBatch(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm16).ShowDialog(); break;
                        case "MI0406":
                            //返工复称报表
                            IFormManageCompose frm17 = new frm_Rpt_WeighingRecheckRecord(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm17).ShowDialog(); break;
                        case "MI0407":
                            //物料消耗统计
                            IFormManageCompose frm18 = new frm_Rpt_MaterialConsumption(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm18).ShowDialog(); break;
                        case "MI0408":
                            //物料入库管理
                            IFormManageCompose frm19 = new frm_Rpt_MaterialStoring(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm19).ShowDialog(); break;
                        case "MI0409":
                            //数据报表
                            IFormManageCompose frm20 = new frm_Rpt_DataAnalyse(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm20).ShowDialog(); break;
                        case "MI0411":
                            //自动校正记录
                            IFormManageCompose frm21 = new frm_Rpt_AutoCalibrateRecord(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm21).ShowDialog(); break;
                        case "MI0412":
                            //操作记录报表
                            IFormManageCompose frm22 = new frm_Rpt_OperationLog(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm22).ShowDialog(); break;
                        case "MI0413":
                            //生产统计
                            IFormManageCompose frm23 = new frm_Rpt_ProductionStatistics(GlobalParams.dicConfig, GlobalParams.dicLoginUser, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm23).ShowDialog(); break;
                        case "MI0501":
                            //修改密码
                            IFormManageCompose frm24 = new frm_UserChangePassword(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm24).ShowDialog(); break;
                        case "MI0503":
                            //设备参数设置
                            IFormManageCompose frm25 = new AutoScale.Forms.ScaleConfig.frm_DeviceParameterSetting(GlobalParams.dicConfig,GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm25).ShowDialog(); break;
                        case "MI0504":
                            //工厂参数设置
                            IFormManageCompose frm26 = new AutoScale.Forms.ScaleConfig.frm_FactoryParameterSetting(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm26).ShowDialog(); break;
                        // The system parameter dialog receives GlobalParams.GetExpiryDateDog
                        // wrapped in ActionReturnEventArgs as a callback.
                        case "MI0505":
                            //系统参数
                            IFormManageCompose frm27 = new frm_FactoryConfig2(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, new ActionReturnEventArgs(GlobalParams.GetExpiryDateDog)); ((System.Windows.Forms.Form)frm27).ShowDialog(); break;
                        case "MI0508":
                            //备份恢复
                            IFormManageCompose frm28 = new SystemSettings.PCDataBackRestore(GlobalParams.dicConfig, GlobalParams.dicLoginUser, GlobalParams.dicLanguages); ((System.Windows.Forms.Form)frm28).ShowDialog(); break;
                        case "MI0509":
                            //数据清理
                            IFormManageCompose frm29 = new SystemSettings.DBDataClear(GlobalParams.dicConfig, GlobalParams.dicLoginUser, GlobalParams.dicLanguages); ((System.Windows.Forms.Form)frm29).ShowDialog(); break;
                        case "MI0510":
                            //报表模板
                            IFormManageCompose frm30 = new frm_ReportView(GlobalParams.dicConfig,GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm30).ShowDialog(); break;
                        case "MI0511":
                            //卸料参数
                            IFormManageCompose frm31 = new AutoScale.Forms.ScaleConfig.frm_BlowDownParameterSetting(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm31).ShowDialog(); break;
                        case "MI0512":
                            //缸体配置
                            IFormManageCompose frm32 = new frm_TanksConfig(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm32).ShowDialog(); break;
                        // MI0513 opens nothing. The user and role entries below it use numbers
                        // that begin with MI0513.
                        case "MI0513":
                            break;
                        // User and user-group maintenance receive FormPartsComplete, the same
                        // callback the login form uses.
                        case "MI051301":
                            //用户维护
                            IFormManageCompose frm33 = new frm_User(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicLoginUser, new ActionParamsEventArgs(FormPartsComplete)); ((System.Windows.Forms.Form)frm33).ShowDialog(); break;
                        case "MI051302":
                            //用户组维护
                            IFormManageCompose frm34 = new frm_UserGroup(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicLoginUser, new ActionParamsEventArgs(FormPartsComplete)); ((System.Windows.Forms.Form)frm34).ShowDialog(); break;
                        case "MI051303":
                            //配置组赋权用户
                            IFormManageCompose frm35 = new frm_UserGroupMapping(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm35).ShowDialog(); break;
                        case "MI051304":
                            //配置用户赋权组
                            IFormManageCompose frm36 = new frm_GroupAuthUser(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm36).ShowDialog(); break;
                        case "MI051305":
                            //员工指纹操作
                            IFormManageCompose frm37 = new frm_UserFingerManage(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicLoginUser); ((System.Windows.Forms.Form)frm37).ShowDialog(); break;
                        case "MI051306":
                            //角色初始化
                            IFormManageCompose frm38 = new frm_RoleInit(GlobalParams.dicConfig, GlobalParams.dicLoginUser, GlobalParams.dicLanguages); ((System.Windows.Forms.Form)frm38).ShowDialog(); break;
                        case "MI051307":
                            //菜单权限
                            IFormManageCompose frm39 = new frm_Menu(); ((System.Windows.Forms.Form)frm39).ShowDialog(); break;
                        case "MI0514":
                            //检定称台
                            IFormManageCompose frm40 = new AutoScale.Forms.ScaleConfig.frmCheckScale(GlobalParams.dicConfig); ((System.Windows.Forms.Form)frm40).ShowDialog(); break;
                        case "MI0515"://绞龙参数
                            IFormManageCompose frm41 = new AutoScale.Forms.ScaleConfig.frm_ScrewParameterSetting(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm41).ShowDialog(); break;
                        case "MI0516"://称重桶参数
                            IFormManageCompose frm42 = new frm_BucketParamSetting(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm42).ShowDialog(); break;
                        case "MI0517"://机台配置
                            // AppConfig is created and shown as a plain Form, without going
                            // through IFormManageCompose.
                            System.Windows.Forms.Form frm43 = new AutoScale.Forms.MachineConfig.AppConfig(); frm43.ShowDialog(); break;
                        case "MI0518"://投料流程设置
                            IFormManageCompose frm44 = new AutoScale.Forms.ScaleConfig.frm_FeedingParameterSetting(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm44).ShowDialog(); break;
                        case "MI0519":
                            IFormManageCompose frm45 = new AutoScale.Forms.ScaleConfig.frm_ChannelSwitchEnable(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((System.Windows.Forms.Form)frm45).ShowDialog(); break;
                    }
                }
                else if (menuItem.Type == 2)
                {
                    switch (menuItem.MenuNo)
                    {
                        // All seven language numbers go to one part, which receives the menu
                        // number unchanged in Action. Its result is handled as
                        // "MultilingualSettings" in ClassPartsComplete.
                        case "MI050201":
                        case "MI050202":
                        case "MI050203":
                        case "MI050204":
                        case "MI050205":
                        case "MI050206":
                        case "MI050207":
                            //多语言设置
                            IActionCompose localCompose = new MultilingualSettingsParts(GlobalParams.dicConfig, new ActionParamsEventArgs(ClassPartsComplete));
                            if (localCompose != null)
                            {
                                localCompose.Action(menuItem.MenuNo);
                            }
                            break;
                        case "MI0107":
                            //注销用户
                            IActionCompose localCompose1 = new LogOutParts(GlobalParams.dicConfig, GlobalParams.dicLoginUser, new ActionParamsEventArgs(ClassPartsComplete));
                            if (localCompose1 != null)
                            {
                                localCompose1.Action("logOut");
                            }
                            break;
                        case "MI0108":
                            //关闭系统
                            IActionCompose localCompose2 = new SignOutParts(new ActionParamsEventArgs(ClassPartsComplete));
                            if (localCompose2 != null)
                            {
                                localCompose2.Action("Exit");
                            }
                            break;
                        default:
                            Validation(menuItem);
                            break;
                    }
                }
                else if (menuItem.Type == 4)
                {
                    switch (menuItem.MenuNo)
                    {
                        // Type 4 entries are WPF windows, opened modally with Window.ShowDialog
                        // after the cast to Window.
                        case "MI0506":
                            //手动放液
                            IWindowCompose frm1 = new AutoScale.Forms.SpiralSetting.winSpiralRun(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((Window)frm1).ShowDialog(); break;
                        case "MI0507":
                            //绞龙参数
                            IWindowCompose frm2 = new AutoScale.Forms.SpiralSetting.winSpiralSetting(GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages); ((Window)frm2).ShowDialog(); break;

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 元素名称匹配
        /// </summary>
        /// <param name="metadataName"></param>
        /// <param name="menuNo"></param>
        /// <returns></returns>
        private bool IsParts(object metadataName, string menuNo)
        {
            try
            {
                // A single string name must equal menuNo exactly, including case.
                if (metadataName is string && metadataName.ToString() == menuNo)
                {
                    return true;
                }
                else if (metadataName is string[])
                {
                    // An array name matches when any element equals menuNo. For example, with
                    // {"MI0503","MI0504"} and "MI0504", IndexOf returns 1, so the result is true.
                    // A null name or any other type gives false.
                    string[] arry = metadataName as string[];
                    if (Array.IndexOf(arry, menuNo) < 0)
                        return false;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
                return false;
            }
        }

        /// <summary>
        /// 加载界面组件完成事件
        /// </summary>
        /// <param name="args"></param>
        private void FormPartsComplete(params object[] args)
        {
            try
            {
                // args[0] names the result. For "Login", args[1] is expected to hold the new menu
                // list; the as-cast gives null if it holds some other type.
                if (args != null && args.Count() > 0 && args[0] != null)
                {
                    switch (args[0].ToString())
                    {
                        case "Login":
                            List<MenuParamModel> newLoginMenuList = args[1] as List<MenuParamModel>;
                            // The menu is rebuilt before the display is told, so
                            // GlobalParams.authList already holds the new rights when the display
                            // receives "Login".
                            MenuRefsh(newLoginMenuList);
                            if (AutoScaleCompose != null)
                            {
                                AutoScaleCompose.Action("Login");
                            }
                            StartDataClear();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 加载类库完成事件
        /// </summary>
        /// <param name="args"></param>
        private void ClassPartsComplete(params object[] args)
        {
            try
            {
                if (args != null && args.Count() > 0 && args[0] != null)
                {
                    switch (args[0].ToString())
                    {
                        // Logout mirrors login: it rebuilds the menu from the list in args[1],
                        // then sends "Logout" to the display.
                        case "LogOut":
                            List<MenuParamModel> newLogOutMenuList = args[1] as List<MenuParamModel>;
                            MenuRefsh(newLogOutMenuList);
                            if (AutoScaleCompose != null)
                            {
                                AutoScaleCompose.Action("Logout");
                            }
                            break;
                        case "Exit":
                            // Started, discharging and paused all count as running. In those
                            // states exit is refused, showing resource A602 or the built-in text.
                            if (MachineAttribute.SystemButtonRun == CommonControl.SRunEnum.STARTED || MachineAttribute.SystemButtonRun == CommonControl.SRunEnum.DISCHARGE
                        || MachineAttribute.SystemButtonRun == CommonControl.SRunEnum.PAUSED)
                            {
                                MessageBox.Show(Application.Current.TryFindResource("A602") == null ? "机台正在运转,无法退出" : Application.Current.TryFindResource("A602").ToString());
                            }
                            else
                            {
                                // A603 supplies the question and A601 the caption. When a lookup
                                // gives null, the built-in text is used instead.
                                MessageBoxResult dr = MessageBox.Show(Application.Current.TryFindResource("A603") == null ? "确认退出系统" : Application.Current.TryFindResource("A603").ToString() + "?",
                                Application.Current.TryFindResource("A601") == null ? "提示" : Application.Current.TryFindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                                if (dr == MessageBoxResult.Yes)
                                {
                                    if (AutoScaleCompose != null)
                                    {
                                        AutoScaleCompose.Action("Exit");
                                    }
                                    // After the display has handled "Exit", Environment.Exit ends
                                    // the process directly instead of closing the window.
                                    Environment.Exit(0);
                                }
                            }
                            break;
                        case "MultilingualSettings":
                            //多语言设置
                            mainMenu.UpdateMenu(GlobalParams.authList);
                            if (AutoScaleCompose != null)
                            {
                                AutoScaleCompose.IChangeLanguage();
                            }
                            break;
                        case "Login":
                            // This case is queued to the dispatcher, so the refresh runs on the UI
                            // thread after the current call returns. args is captured by the
                            // lambda for later use.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    List<MenuParamModel> newMenuList = args[1] as List<MenuParamModel>;
                                    MenuRefsh(newMenuList);
                                    if (AutoScaleCompose != null)
                                    {
                                        AutoScaleCompose.Action("Login");
                                    }
                                    StartDataClear();
                                }
                                catch (Exception ex)
                                {
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
                                }
                            }));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 菜单刷新
        /// </summary>
        private void MenuRefsh(List<MenuParamModel> authModelList)
        {
            try
            {
                // When GlobalParams.authList is null, nothing happens here, not even a menu
                // redraw.
                if (GlobalParams.authList != null)
                {
                    //切换用户后刷新
                    GlobalParams.authList.Clear();
                    // The list is cleared and refilled in place rather than replaced. That keeps
                    // the one list object that was handed to frm_WorkOrder and to the part
                    // containers.
                    List<MenuParamModel> newAuthList = mainMenu.GetAuthList(authModelList);
                    foreach (MenuParamModel mpm in newAuthList)
                    {
                        GlobalParams.authList.Add(mpm);
                    }
                    // The menu is redrawn from the refilled list, so entries the new user lacks
                    // disappear from it.
                    mainMenu.UpdateMenu(GlobalParams.authList);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 获取组件路径
        /// </summary>
        /// <returns></returns>
        private List<KeyValuePair<string, int>> GetPartsPath()
        {
            // Always returns a list. It stays empty when the XML menu list is null or empty, or
            // when an error is logged.
            List<KeyValuePair<string, int>> partsPathList = new List<KeyValuePair<string, int>>();
            try
            {
                if (GlobalParams.xmlMenuList != null && GlobalParams.xmlMenuList.Count > 0)
                {
                    GetPathList(GlobalParams.xmlMenuList, partsPathList);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
            return partsPathList;
        }

        /// <summary>
        /// 获取路径
        /// </summary>
        /// <param name="menuList"></param>
        private void GetPathList(List<MenuParamModel> menuList, List<KeyValuePair<string, int>> partsPathList)
        {
            try
            {
                // Depth-first: a node's children are visited before its own path is added, so
                // deeper entries come earlier in the list.
                foreach (MenuParamModel model in menuList)
                {
                    if (model.menuParamModels != null && model.menuParamModels.Count > 0)
                    {
                        GetPathList(model.menuParamModels, partsPathList);
                    }
                    if (!string.IsNullOrEmpty(model.MenuPath))
                    {
                        // Pairs are compared by both path and type. One path listed with types 1
                        // and 2 gives two entries, while a repeat of the same pair is kept only
                        // once.
                        KeyValuePair<string, int> kvp = new KeyValuePair<string, int>(model.MenuPath, (int)model.Type);
                        if (!partsPathList.Contains(kvp)) partsPathList.Add(kvp);
                    }
                }
            }
            catch (Exception ex)
            {
                // An error stops only the current level. The caller's loop continues with its next
                // node.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 加载界面组件
        /// </summary>
        private void LoadForms()
        {
            try
            {
                // Form parts report results to FormPartsComplete, the same callback as the login
                // form, and also receive GlobalParams.GetExpiryDateDog.
                FormParts = new AddInFormParts(GlobalParams.partPathList, GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser, GlobalParams.authList, new ActionParamsEventArgs(FormPartsComplete), GlobalParams.dicGlobalEvent, GlobalParams.GetExpiryDateDog);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 加载窗体组件
        /// </summary>
        private void LoadWindows()
        {
            try
            {
                // Window parts also report to FormPartsComplete and share the same path list,
                // rights list and global event object.
                WindowParts = new AddInWindowParts(GlobalParams.partPathList, GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser, GlobalParams.authList, new ActionParamsEventArgs(FormPartsComplete), GlobalParams.dicGlobalEvent);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        /// <summary>
        /// 加载类库
        /// </summary>
        private void LoadClass()
        {
            try
            {

                // Class parts report to ClassPartsComplete. This container's ext_ConfigPartLists
                // is the list that EquipmentLogin and Validation search.
                ClassParts = new AddInClassParts(GlobalParams.partPathList, GlobalParams.dicConfig, GlobalParams.dicLanguages, GlobalParams.dicFormLanguages, GlobalParams.dicLoginUser, GlobalParams.authList, new ActionParamsEventArgs(ClassPartsComplete), GlobalParams.dicGlobalEvent);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
            }
        }

        #region 键盘事件
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so
            // this picks the key that was actually pressed.
            Key key = (e.Key == Key.System ? e.SystemKey : e.Key);
            if (key == Key.LeftAlt || key == Key.RightAlt || key == Key.F4)
            {
                // F4 sets the flag as well, so F4 pressed on its own is also marked handled below.
                // The flag then stays set until an Alt key is released.
                AltKeyDown = true;
            }

            //屏蔽Alt+F4直接退出程序
            if (key == Key.F4 && AltKeyDown)
            {
                e.Handled = true;
            }
            //扫码枪触发事件
            if (key == Key.F8)
            {
                // F8 is forwarded to the display as "InputBarcode". The key is not marked handled,
                // so it still reaches the focused control.
                if (AutoScaleCompose != null)
                {
                    AutoScaleCompose.Action("InputBarcode");
                }
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            Key key = (e.Key == Key.System ? e.SystemKey : e.Key);
            // Only releasing Alt clears the flag; releasing F4 leaves it unchanged.
            if (key == Key.LeftAlt || key == Key.RightAlt)
            {
                AltKeyDown = false;
            }
        }
        #endregion

        /// <summary>
        /// 窗体关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Closing is cancelled while the machine is started, discharging or paused, with
                // the same check and message as the Exit menu path.
                if (MachineAttribute.SystemButtonRun == CommonControl.SRunEnum.STARTED || MachineAttribute.SystemButtonRun == CommonControl.SRunEnum.DISCHARGE
                    || MachineAttribute.SystemButtonRun == CommonControl.SRunEnum.PAUSED)
                {
                    MessageBox.Show(Application.Current.TryFindResource("A602") == null ? "机台正在运转,无法退出" : Application.Current.TryFindResource("A602").ToString());
                    e.Cancel = true;
                }
                else
                {
                    // On Yes, the display handles "Exit" and the process ends at once. On any
                    // other answer, closing is cancelled and the window stays open.
                    MessageBoxResult dr = MessageBox.Show(Application.Current.TryFindResource("A603") == null ? "确认退出系统" : Application.Current.TryFindResource("A603").ToString() + "?",
                    Application.Current.TryFindResource("A601") == null ? "提示" : Application.Current.TryFindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (dr == MessageBoxResult.Yes)
                    {
                        if (AutoScaleCompose != null)
                        {
                            AutoScaleCompose.Action("Exit");
                        }
                        Environment.Exit(0);
                    }
                    else e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                // If the check or the prompt throws, the error is logged and the process ends
                // anyway, so a failure here never leaves the window unable to close.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Sys);
                Environment.Exit(0);
            }
        }
    }
}
