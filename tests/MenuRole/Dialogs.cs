using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.MenuRole
{
    /// <summary>
    /// Drives the WinForms jobs under test: answers Yes to the message boxes they show (keeping their texts) and
    /// hands every other modal dialog to an answer, once, closing it afterwards.
    /// </summary>
    static class Dialogs
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static List<string> Run(Action body, Action<Form> answer = null)
        {
            var messages = new List<string>();
            var seen = new HashSet<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (!f.Modal || !seen.Add(f)) continue;
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add(string.Join("|", f.GetType().GetFields(Any).Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f))));
                        f.DialogResult = DialogResult.Yes;
                    }
                    else if (answer != null)
                        f.BeginInvoke(new Action(() =>
                        {
                            answer(f);
                            if (!f.IsDisposed && f.Visible) f.Close();
                        }));
                }
            };
            timer.Start();
            try { body(); }
            finally { timer.Dispose(); }
            return messages;
        }

        public static object Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, Any).Invoke(o, args);

        public static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, Any).GetValue(o);

        public static void Set(object o, string field, object value) => o.GetType().GetField(field, Any).SetValue(o, value);
    }
}
