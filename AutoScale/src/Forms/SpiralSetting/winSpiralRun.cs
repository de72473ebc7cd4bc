/*
 * Manual screw discharge as a WPF window (MI0506): for each host scale (Num 1..n, one per ScaleType
 * letter) the bool run items of its SpiralRun group, switched and written like the channel enables.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using ComponentParts;
using AutoScale.Forms.ScaleConfig;

namespace AutoScale.Forms.SpiralSetting
{
    public class winSpiralRun : IWindowCompose
    {
        public winSpiralRun(Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
        {
            Host(this, new frmSpiralRun(dicConfig, dicLanguages, dicFormLanguages));
        }

        /// <summary>
        /// 在WPF窗口中显示窗体,窗口关闭时关闭窗体
        /// </summary>
        internal static void Host(System.Windows.Window window, Form form)
        {
            window.Title = form.Text;
            window.Width = 600;
            window.Height = 480;
            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            window.Content = new WindowsFormsHost() { Child = form };
            window.Loaded += (s, e) => form.Show();
            window.Closed += (s, e) => form.Close();
        }

        private class frmSpiralRun : frmSessionTabs
        {
            public frmSpiralRun(Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
            {
                Name = "winSpiralRun";
                Text = "手动放液";
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
            }

            protected override void AddTabs()
            {
                int count = dicConfig.ContainsKey("ScaleType") && dicConfig["ScaleType"] != null ? dicConfig["ScaleType"].Length : 1;
                for (int i = 1; i <= System.Math.Max(count, 1); i++)
                    AddTab("tabScale" + i, i.ToString(), new UCChannelSwitchEnable(OpcuaSession, GetServer(i), "SpiralRun"));
            }
        }
    }
}
