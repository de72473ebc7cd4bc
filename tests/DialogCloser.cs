using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

// The tests share the simulated PLCs, the stand-in's catalog folder and the WinForms message loop: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Tests
{
    /// <summary>
    /// No one answers a message box in a test run: every one a form shows, and the test does not close, is printed and closed,
    /// so a job that reports an error fails its test instead of hanging the run.
    /// </summary>
    internal static class DialogCloser
    {
        private static System.Threading.Timer timer;
        private static readonly System.Collections.Generic.Dictionary<Form, DateTime> seen = new System.Collections.Generic.Dictionary<Form, DateTime>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Start()
        {
            timer = new System.Threading.Timer(_ =>
            {
                try
                {
                    // A test that answers its own boxes gets 5 s to do so first.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        if (!seen.ContainsKey(box)) seen[box] = DateTime.Now;
                        else if ((DateTime.Now - seen[box]).TotalSeconds >= 5)
                            box.BeginInvoke(new Action(() => { Console.WriteLine("MessageBox: " + string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text)) + " " + box.Text); box.Close(); }));
                }
                catch (InvalidOperationException) { }
            }, null, 500, 500);
        }
    }
}
