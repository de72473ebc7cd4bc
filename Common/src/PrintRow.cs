using System.Collections.Generic;
using System.Drawing;

namespace Common
{
    /// <summary>
    /// 打印行：PrintHelper 逐行打印的一行，含行高、画刷、四边线和各列
    /// </summary>
    public class PrintRow
    {
        public int Height { get; set; }
        public Brush Brush { get; set; } = Brushes.Black;
        public List<PrintColumn> Columns { get; set; } = new List<PrintColumn>();
        public LineStye TopLine { get; set; }
        public LineStye BottomLine { get; set; }
        public LineStye LeftLine { get; set; }
        public LineStye RightLine { get; set; }
    }

    /// <summary>
    /// 打印列：一行中的一格文本
    /// </summary>
    public class PrintColumn
    {
        public string Value { get; set; }
        public Font Font { get; set; } = SystemFonts.DefaultFont;
        public Brush Brush { get; set; } = Brushes.Black;
        public int Width { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public LineStye TopLine { get; set; }
        public LineStye BottomLine { get; set; }
        public LineStye LeftLine { get; set; }
        public LineStye RightLine { get; set; }
    }

    public enum LineStye { None, Solid, Dot, Bold }

    public enum TextAlignment { Left, Center, Right }
}
