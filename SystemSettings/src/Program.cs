using System;
using System.Windows.Forms;

namespace SystemSettings
{
    static class Program
    {
        /// <summary>
        /// 程序入口：数据维护主画面
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
