using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common;
using dbHelper;
using Tests.Db;

namespace Tests.Forms
{
    /// <summary>A fresh database, the settings the menu forms read, and helpers that drive a form as its user would.</summary>
    public abstract class FormsTestBase : IDisposable
    {
        protected readonly string cs = Catalog.Fresh();
        protected readonly DB db;
        /// <summary>The program's settings (App.config appSettings) as the shell hands them to the forms.</summary>
        protected readonly Dictionary<string, string> cfg = Settings();
        internal static Dictionary<string, string> Settings()
        {
            var settings = ("LineNo=1;ScaleType=P;UseAutomaticControl=N;CommType=0;BU_Code=C1;MachineID=1;PackingScaleExist=N;"
            + "RubberScaleExist=N;MESExist=N;FormulaNeedVerify=N;TransferDataToERP=N;DataCollectionUseMysql=N;AllowDeleteFormula=Y;UseConstantTempMixing=N;"
            + "HighMixerORBanburyMixer=0;IntegratedDbMode=N;UseElectValvePosit=N;FoolProofing=N-1-N-0;UseModbusInterface=N;HighLowMixerConfig=N-N-1-N;"
            + "BasicInfoStoragePC=Y;AutoCheckScaleParam=N-20,10-0.5;FingerConfig=N-N;ShowFormulaName=Y;ShowPartName=Y;FanSupplySystem=N;LEDboard=N;"
            + "LEDboardIP=127.0.0.1;DecimalDigit=2-2-2-2;LanguageDB=;WeighingType=1;MultiLanguageUseXml=N;Language=zh-CN;DBIP=127.0.0.1;BlankingWay=Y")
            .Split(';').Select(kv => kv.Split('=')).ToDictionary(kv => kv[0], kv => kv[1]);
            settings["connstring"] = "Data Source={0};Initial Catalog=AMMWS;Connect Timeout={1}";
            settings["WorkOrderCompletionPath"] = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
            return settings;
        }
        protected readonly Dictionary<string, Hashtable> langs = new Dictionary<string, Hashtable>();
        protected readonly Dictionary<string, Hashtable> formLangs = new Dictionary<string, Hashtable>();
        protected readonly Dictionary<string, string> user = new Dictionary<string, string> { { "UserName", "op1" } };
        /// <summary>Texts of the message boxes closed while a handler ran.</summary>
        protected readonly List<string> messages = new List<string>();

        protected FormsTestBase()
        {
            db = new DB(cs);
            Veltevex.ImportPath = cfg["WorkOrderCompletionPath"];   // as a FrmTemp4 form sets it from WorkOrderCompletionPath
            Veltevex.MachineID = "1"; Veltevex.BU_Code = "C1"; Veltevex.Language = "zh-CN";
            Veltevex.IntegratedDbMode = false; Veltevex.BasicInfoStoragePC = true; Veltevex.MESExist = false;
            Veltevex.AppConfigList = new List<object>();
        }

        /// <summary>Loads the shipped word tables and form-word mapping (Xml\) as the shell does.</summary>
        protected static void Shipped(Dictionary<string, Hashtable> words, Dictionary<string, Hashtable> mapping)
        {
            var ml = new global::MenuRole.MultiLanguage.MultilingualSetting();
            foreach (var kv in ml.GetMultilingual()) words[kv.Key] = kv.Value;
            foreach (var kv in (Dictionary<string, Hashtable>)ml.Action("")) mapping[kv.Key] = kv.Value;
        }

        /// <summary>Shows the form (its Load runs) and keeps it open for the test.</summary>
        protected T Open<T>(T form) where T : Form
        {
            Run(() => { form.Show(); Application.DoEvents(); });
            opened.Add(form);
            return form;
        }
        private readonly List<Form> opened = new List<Form>();

        /// <summary>Calls a handler of the form (a menu item or button click), closing any message box it shows;
        /// a dialog it opens is handed to onDialog, which fills it and closes it.</summary>
        protected void Click(object form, string handler, Action<Form> onDialog = null)
        {
            Run(() => Call(form, handler), onDialog);
        }

        /// <summary>Clicks the named button of the form, as Click calls a handler.</summary>
        protected void Press(Form form, string button, Action<Form> onDialog = null)
        {
            Run(() => form.Controls.Find(button, true).OfType<Button>().Single().PerformClick(), onDialog);
        }

        /// <summary>Calls a handler of the form directly (inside a dialog handler, where message boxes are already closed).</summary>
        protected static void Call(object form, string handler)
        {
            MethodInfo m = form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            m.Invoke(form, m.GetParameters().Length == 0 ? null : new object[] { form, EventArgs.Empty });
        }

        /// <summary>Runs the action while a timer closes each message box (keeping its text), hands the first other
        /// dialog to onDialog and closes any further one; a failure inside onDialog is thrown here.</summary>
        private void Run(Action action, Action<Form> onDialog = null)
        {
            Exception failure = null;
            var handled = new List<Form>();
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !handled.Contains(f)).ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text == null && onDialog != null)
                    {
                        var h = onDialog; onDialog = null; handled.Add(f);
                        f.BeginInvoke(new Action(() =>
                        {
                            try { h(f); } catch (Exception ex) { failure = ex; }
                            if (!f.IsDisposed && f.DialogResult == DialogResult.None) f.Close();   // a refused dialog stays open
                        }));
                        continue;
                    }
                    messages.Add(text == null ? f.GetType().Name : (string)text.GetValue(f));
                    f.DialogResult = DialogResult.Yes;   // a question is answered Yes; a Yes/No box can't be closed
                    f.Close();
                }
            };
            t.Start();
            try { action(); } finally { t.Stop(); t.Dispose(); }
            if (failure != null) throw failure;
        }

        /// <summary>Saves a dialog as its OK button does.</summary>
        protected static void Ok(Form dialog)
        {
            if (((FormSystem.Forms.frm_DialogBase)dialog).Save()) dialog.DialogResult = DialogResult.OK;
        }

        protected static DataGridView Grid(Form form, string name)
        {
            return form.Controls.Find(name, true).OfType<DataGridView>().Single();
        }

        public void Dispose()
        {
            foreach (Form f in opened) f.Dispose();
        }
    }
}
