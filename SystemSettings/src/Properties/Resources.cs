using System.Drawing;

namespace SystemSettings.Properties
{
    /// <summary>
    /// 程序资源
    /// </summary>
    internal static class Resources
    {
        /// <summary>处理中图片（空白占位图）</summary>
        internal static Bitmap process => new Bitmap(280, 24);
    }
}
