/*
 * Lays out and prints a table of rows on GDI+ pages through a WinForms PrintDocument. Header rows
 * stack down from the top margin, footer rows stack up from the bottom margin, and body rows fill
 * the space between. Callers fill the three row lists and set the page options, then call Print or
 * PrintPreview; both run the BeginPrint, PrintPage and EndPrint handlers wired in the constructor.
 * BeginPrint copies the stored options into the document's page settings, PrintPage draws one page
 * and uses the shared linesPrinted counter to resume where the previous page stopped, and EndPrint
 * resets that counter. Each cell and each whole row can carry its own top, bottom, left and right
 * border, and cell text is aligned left, centered or right, and centered vertically when it is
 * shorter than its row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace Common
{
    /// <summary>
    /// Holds the page options and row lists for one table printout and owns the PrintDocument whose
    /// events do the drawing. The body row counter is set back to 0 at the end of each job, so one
    /// instance can be printed or previewed more than once.
    /// </summary>
    public class PrintHelper
    {
        /// <summary>
        /// The document used by Print, the preview dialog and the page setup dialog; its event
        /// handlers are attached once, in the constructor.
        /// </summary>
        private PrintDocument printDocument;
        /// <summary>
        /// Created anew in each BeginPrint; PrintPage adds one to its Rows for every extra page a
        /// job needs, so BeginPrint has to have run before PrintPage touches it.
        /// </summary>
        private PrintPreviewControl printPreviewControl;
        /// <summary>
        /// Bound to printDocument in the constructor, so rendering the preview raises the same
        /// print events as real printing.
        /// </summary>
        private PrintPreviewDialog printPreviewDialog;
        /// <summary>
        /// Recreated in each BeginPrint, attached to printDocument and set to show metric units.
        /// </summary>
        private PageSetupDialog pageSetupDialog;

        /// <summary>
        /// Index in Rows of the next body row to draw. It keeps its value between PrintPage calls
        /// of one job so that each page continues where the last stopped, and it is set back to 0
        /// after the last page and again in EndPrint.
        /// </summary>
        private int linesPrinted = 0;
        private bool landscape = false;
        /// <summary>
        /// Copied into the document's default page settings only in BeginPrint, so a change takes
        /// effect at the next Print or PrintPreview rather than at once.
        /// </summary>
        public bool Landscape
        {
            get
            {
                return landscape;
            }
            set
            {
                landscape = value;
            }
        }

        /// <summary>
        /// Default of 25 on each side, in the hundredths of an inch that System.Drawing.Printing
        /// uses, which is a quarter inch; PrintPage takes every coordinate from the MarginBounds
        /// these margins produce.
        /// </summary>
        private Margins margins = new Margins(25, 25, 25, 25);
        /// <summary>
        /// Handed to the page settings in BeginPrint; header, footer and body rows all lie inside
        /// these margins.
        /// </summary>
        public Margins Margins
        {
            get
            {
                return margins;
            }
            set
            {
                margins = value;
            }
        }
        
        /// <summary>
        /// Paper width in hundredths of an inch (the default 900 is 9 inches), combined with Height
        /// into a custom PaperSize in BeginPrint.
        /// </summary>
        private int width = 900;
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        /// <summary>
        /// Paper height in hundredths of an inch. In portrait, the default 550 with 25 margins puts
        /// MarginBounds between 25 and 525 vertically, and the header, body and footer must all fit
        /// in that span.
        /// </summary>
        private int height = 550;
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }
       
        /// <summary>
        /// Filled in the constructor from the document's current PrinterSettings and written back
        /// to the page settings' printer in BeginPrint.
        /// </summary>
        private string printerName = "";
        public string PrinterName
        {
            get
            {
                return printerName;
            }
            set
            {
                printerName = value;
            }
        }

        /// <summary>
        /// Rows drawn at the top of every page, first row topmost; their summed Height is reserved
        /// above the body.
        /// </summary>
        public List<PrintRow> HeaderRows { get; set; }

        /// <summary>
        /// Rows drawn at the bottom of every page. The last row sits on the bottom margin and
        /// earlier ones stack above it, so on paper they read in list order.
        /// </summary>
        public List<PrintRow> FooterRows { get; set; }

        /// <summary>
        /// Body rows, laid out one below another and split across pages wherever the next row would
        /// cross into the footer area.
        /// </summary>
        public List<PrintRow> Rows { get; set; }

      
        /// <summary>
        /// Attaches the three print event handlers, points the preview dialog at the document and
        /// starts with empty row lists.
        /// </summary>
        public PrintHelper()
        {
            printDocument = new PrintDocument();
            // The options and row lists are read only in these handlers (and the draw methods they
            // call), so the events have to be attached before Print or PrintPreview runs.
            printDocument.BeginPrint += new PrintEventHandler(printDocument_BeginPrint);
            printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
            printDocument.EndPrint += new PrintEventHandler(printDocument_EndPrint);

            printPreviewDialog = new PrintPreviewDialog();
            printPreviewDialog.Document = printDocument;

            // The lists start empty rather than null. This lets Print and PrintPreview pass their
            // null checks and lets DrawHeader and DrawFooter loop over zero rows.
            HeaderRows = new List<PrintRow>();
            FooterRows = new List<PrintRow>();
            Rows = new List<PrintRow>();
            //设置默认打印机
            printerName = printDocument.PrinterSettings.PrinterName;
        }
        /// <summary>
        /// 获取本地打印机
        /// </summary>
        /// <returns></returns>
        private List<string> GetLocalPrinters()
        {
            // Collects the names of the installed printers, adding each name only once.
            List<string> _ret = new List<string>();
            foreach (var sPrint in PrinterSettings.InstalledPrinters)
            {
                // Names are compared by their string form, so a repeated entry in the system list
                // is kept once.
                if (!_ret.Contains(sPrint.ToString()))
                {
                    _ret.Add(sPrint.ToString());
                }
            }
            return _ret;
        }

        /// <summary>
        /// Appends a body row; rows print in the order they were added.
        /// </summary>
        public void AddRows(PrintRow printRow)
        {
            Rows.Add(printRow);
        }

        /// <summary>
        /// Appends a row to the header block drawn at the top of each page.
        /// </summary>
        public void AddHeaderRows(PrintRow printRow)
        {
            HeaderRows.Add(printRow);
        }

        /// <summary>
        /// Appends a footer row; the most recently added one ends up at the very bottom of the
        /// page.
        /// </summary>
        public void AddFooterRows(PrintRow printRow)
        {
            FooterRows.Add(printRow);
        }

        /// <summary>
        /// Sends the table to the printer. PrintDocument.Print raises BeginPrint, then PrintPage
        /// once per page until HasMorePages is false, then EndPrint.
        /// </summary>
        public void Print()
        {

            try
            {
                // Returns without printing when the body or header list has been set to null. The
                // constructor creates both, so this happens only after a caller replaces a list
                // through its setter.
                if (Rows == null)
                    return;

                if (HeaderRows == null)
                    return;

                if (HeaderRows == null)
                    return;

                printDocument.Print();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Opens the preview dialog. While rendering, the dialog runs the same BeginPrint,
        /// PrintPage and EndPrint handlers as Print, so the preview lays out its pages with the
        /// same code.
        /// </summary>
        public void PrintPreview()
        {
            try
            {
                // Same null guards as Print: nothing is shown if Rows or HeaderRows is null.
                if (Rows == null)
                    return;

                if (HeaderRows == null)
                    return;

                if (HeaderRows == null)
                    return;

                // Modal: returns only after the user closes the preview window.
                printPreviewDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs at the start of every print or preview job and pushes the stored options into
        /// printDocument's DefaultPageSettings, so settings changed between jobs apply to the next
        /// one.
        /// </summary>
        private void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            // Set before the paper size and margins so that the page bounds PrintPage receives
            // follow the chosen orientation.
            printDocument.DefaultPageSettings.Landscape = Landscape;

            // printDialog.Document is printDocument itself, so the assignments below change the
            // document's own default page settings. This method does not show the dialog.
            PrintDialog printDialog = new PrintDialog();
            printDialog.Document = printDocument;
            // Gives the page settings the stored printer name, which by default is the one read in
            // the constructor.
            printDialog.Document.DefaultPageSettings.PrinterSettings.PrinterName = PrinterName;
            // The PaperSize name is only a label; the size comes from Width and Height in
            // hundredths of an inch, so 900 by 550 gives a 9 by 5.5 inch page.
            printDialog.Document.DefaultPageSettings.PaperSize = new PaperSize("Default", Width, Height);
            // The page settings take the stored Margins, and MarginBounds in PrintPage is derived
            // from them.
            printDialog.Document.DefaultPageSettings.Margins = Margins;
            printDialog.AllowCurrentPage = true;
            printDialog.AllowPrintToFile = true;
            printDialog.AllowSomePages = true;


            // A fresh control for each job starts from its default Rows value, and PrintPage adds
            // one for each page after the first.
            printPreviewControl = new PrintPreviewControl();
            printPreviewControl.Document = printDocument;
            // With OriginAtMargins false, the Graphics origin is not moved to the margin, so the
            // page code adds MarginBounds.Left and Top to every coordinate itself.
            printDocument.OriginAtMargins = false;
            pageSetupDialog = new PageSetupDialog();
            pageSetupDialog.Document = printDocument;
            pageSetupDialog.EnableMetric = true;
        }

        /// <summary>
        /// Draws one page: the header block, the footer block, then as many body rows as fit
        /// between them, starting at linesPrinted. Each call advances linesPrinted past the rows it
        /// drew and sets HasMorePages when rows remain.
        /// </summary>
        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // leftMargin is the x where every body row and its first cell begin.
            int leftMargin = Convert.ToInt32(e.MarginBounds.Left);
            int topMargin = Convert.ToInt32(e.MarginBounds.Top);
            // Header and footer are drawn on every page before the body, each measured from the
            // margin edges rather than from the local topMargin.
            DrawHeader(e);
            DrawFooter(e);
            // bottomMargin starts at the lower margin edge and is pulled up below by the height of
            // the footer block.
            int bottomMargin = e.MarginBounds.Bottom;

            // Moves the body's top below the header block; for example, MarginBounds.Top 25 and
            // two header rows of 20 give a body starting at 65.
            if (HeaderRows != null)
            {
                topMargin = topMargin + HeaderRows.Sum(p=>p.Height);
            }

            // Raises the body's lower limit above the footer block; for example, Bottom 525 with
            // one 20-high footer row gives 505.
            if (FooterRows != null)
            {
                bottomMargin = bottomMargin - FooterRows.Sum(p => p.Height);
            }

            //逐行的打印
            while (linesPrinted < Rows.Count)
            {
                // Cells are laid out left to right from the margin, each starting where the
                // previous cell's Width ended.
                int thisLeftMargin = leftMargin;
                // A row whose Columns is null still gets its row-level borders and still takes up
                // its Height.
                if (Rows[linesPrinted].Columns != null)
                {
                    // Columns are visited in list order, which is their left-to-right order on the
                    // page.
                    foreach (var column in Rows[linesPrinted].Columns)
                    {
                        //计算每列的高度和宽度，以便于文本显示的时候的对齐方式
                        int nHeight = (int)e.Graphics.MeasureString(string.Format("{0}", column.Value), column.Font).Height;
                        // Text size comes from MeasureString with the cell's font and is truncated
                        // to whole units by the int cast (a width of 37.8 becomes 37). The same
                        // two values drive both the vertical and horizontal offsets below.
                        int nWidth = (int)e.Graphics.MeasureString(string.Format("{0}", column.Value), column.Font).Width;

                        //设定上辺线
                        if (column.TopLine == LineStye.None)
                        {

                        }
                        else if (column.TopLine == LineStye.Solid)
                        {
                            // Cell borders use a pen made from the cell's own Brush. Solid and Dot
                            // are 1 wide, Bold is a 4-wide solid line, and None draws nothing. The
                            // top border runs along topMargin across the cell's Width.
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Solid;
                            pen.Width = 1F;
                            e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin + column.Width, topMargin);
                        }
                        else if (column.TopLine == LineStye.Dot)
                        {
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Dot;
                            pen.Width = 1F;
                            e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin + column.Width, topMargin);
                        }
                        else if (column.TopLine == LineStye.Bold)
                        {
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Solid;
                            pen.Width = 4F;
                            // A 4-wide pen is centered on the edge, so a Bold line reaches about
                            // two units into the neighbouring row or cell.
                            e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin + column.Width, topMargin);
                        }

                        //设定下辺線
                        if (column.BottomLine == LineStye.None)
                        {

                        }
                        else if (column.BottomLine == LineStye.Solid)
                        {
                            // The bottom border sits at topMargin plus the row's Height, the same
                            // y as the next row's top edge.
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Solid;
                            pen.Width = 1F;
                            e.Graphics.DrawLine(pen, thisLeftMargin, topMargin + Rows[linesPrinted].Height, thisLeftMargin + column.Width, topMargin + Rows[linesPrinted].Height);
                        }
                        else if (column.BottomLine == LineStye.Dot)
                        {
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Dot;
                            pen.Width = 1F;
                            e.Graphics.DrawLine(pen, thisLeftMargin, topMargin + Rows[linesPrinted].Height, thisLeftMargin + column.Width, topMargin + Rows[linesPrinted].Height);
                        }
                        else if (column.BottomLine == LineStye.Bold)
                        {
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Solid;
                            pen.Width = 4F;
                            e.Graphics.DrawLine(pen, thisLeftMargin, topMargin + Rows[linesPrinted].Height, thisLeftMargin + column.Width, topMargin + Rows[linesPrinted].Height);
                        }

                        //设定左辺線
                        if (column.LeftLine == LineStye.None)
                        {

                        }
                        else if (column.LeftLine == LineStye.Solid)
                        {
                            // The left border runs down the cell's left x for the full height of
                            // the row.
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Solid;
                            pen.Width = 1F;
                            e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin, topMargin + Rows[linesPrinted].Height);
                        }

                        else if (column.LeftLine == LineStye.Dot)
                        {
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Dot;
                            pen.Width = 1F;
                            e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin, topMargin + Rows[linesPrinted].Height);
                        }
                        else if (column.LeftLine == LineStye.Bold)
                        {
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Solid;
                            pen.Width = 4F;
                            e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin, topMargin + Rows[linesPrinted].Height);
                        }

                        //设定右辺線
                        if (column.RightLine == LineStye.None)
                        {

                        }
                        else if (column.RightLine == LineStye.Solid)
                        {
                            // The right border at thisLeftMargin plus Width has the same x as the
                            // next cell's left border, so adjoining cells can both draw that edge.
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Solid;
                            pen.Width = 1F;
                            e.Graphics.DrawLine(pen, thisLeftMargin + column.Width, topMargin, thisLeftMargin + column.Width, topMargin + Rows[linesPrinted].Height);
                        }
                        else if (column.RightLine == LineStye.Dot)
                        {
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Dot;
                            pen.Width = 1F;
                            e.Graphics.DrawLine(pen, thisLeftMargin + column.Width, topMargin, thisLeftMargin + column.Width, topMargin + Rows[linesPrinted].Height);
                        }
                        else if (column.RightLine == LineStye.Bold)
                        {
                            Pen pen = new Pen(column.Brush);
                            pen.DashStyle = DashStyle.Solid;
                            pen.Width = 4F;
                            e.Graphics.DrawLine(pen, thisLeftMargin + column.Width, topMargin, thisLeftMargin + column.Width, topMargin + Rows[linesPrinted].Height);
                        }

                        //当内容的高度不小于行的高度时
                        if (nHeight >= Rows[linesPrinted].Height)
                        {
                            // Text at least as tall as the row is drawn from the row's top edge
                            // with no vertical offset.
                            switch (column.TextAlignment)
                            {
                                // Left alignment starts the text at the cell's left edge.
                                case TextAlignment.Left: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin, new StringFormat());
                                    break;
                                case TextAlignment.Center:
                                    // Centering applies only when the text is narrower than the
                                    // cell; otherwise the text starts at the left edge, as with
                                    // Left.
                                    if (nWidth >= column.Width)
                                    {
                                        e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin, new StringFormat());
                                    }
                                    else
                                    {
                                        // Half the spare width rounded down: a 100-wide cell and
                                        // 37-wide text give floor(63 / 2) = 31. The branch
                                        // requires nWidth < Width, so the value is positive and
                                        // equals plain integer division.
                                        int nEW = int.Parse(Math.Floor(double.Parse((column.Width - nWidth).ToString()) / double.Parse("2")).ToString());
                                        e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + nEW, topMargin, new StringFormat());
                                    }
                                    break;
                                // Right alignment makes the text end at the cell's right edge by
                                // starting it Width minus the text width to the right of the
                                // cell's left x. When the text is wider than the cell, that
                                // difference is negative and the start moves left of the cell.
                                case TextAlignment.Right: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + (column.Width - nWidth), topMargin, new StringFormat());
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            //列高度减去字的高度除以2（相当于要打印的文本在列中需要的间隔即：空格的高度），把该值给打印上
                            int nEH = int.Parse(Math.Floor(double.Parse((Rows[linesPrinted].Height - nHeight).ToString()) / double.Parse("2")).ToString());

                            // nEH is half the row's spare height rounded down; for example, row
                            // Height 30 and text height 18 give 6, which centers the text
                            // vertically. It is positive because this branch requires nHeight <
                            // Height.
                            switch (column.TextAlignment)
                            {
                                //列高度减去字的高度除以2（相当于要打印的文本在列中需要的间隔即：空格的高度），把该值给打印上
                                case TextAlignment.Left: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin + nEH, new StringFormat());
                                    break;
                                case TextAlignment.Center:
                                    if (nWidth >= column.Width)
                                    {
                                        e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin + nEH, new StringFormat());
                                    }
                                    else
                                    {
                                        // Same horizontal centering as the taller-text branch,
                                        // with the vertical offset nEH added to y.
                                        int nYN = column.Width - nWidth;
                                        int nEW = int.Parse(Math.Floor(double.Parse(nYN.ToString()) / double.Parse("2")).ToString());
                                        e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + nEW, topMargin + nEH, new StringFormat());
                                    }
                                    break;
                                case TextAlignment.Right: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + (column.Width - nWidth), topMargin + nEH, new StringFormat());
                                    break;
                                default:
                                    break;
                            }
                        }

                        // Moves x on to the next cell by this cell's Width.
                        thisLeftMargin += column.Width;
                    }
                }

                //设定上辺线
                if (Rows[linesPrinted].TopLine == LineStye.None)
                {
                }
                else if (Rows[linesPrinted].TopLine == LineStye.Solid)
                {
                    // Row borders span the whole printable width, from leftMargin to
                    // MarginBounds.Right, whatever the cells' total width, and use the row's Brush
                    // rather than a cell's.
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, e.MarginBounds.Right, topMargin);
                }
                else if (Rows[linesPrinted].TopLine == LineStye.Dot)
                {
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, e.MarginBounds.Right, topMargin);
                }
                else if (Rows[linesPrinted].TopLine == LineStye.Bold)
                {
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, e.MarginBounds.Right, topMargin);
                }

                //设定下辺線
                if (Rows[linesPrinted].BottomLine == LineStye.None)
                {

                }
                else if (Rows[linesPrinted].BottomLine == LineStye.Solid)
                {
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    // The row's bottom border is at topMargin plus Height, the y where the next
                    // row begins.
                    e.Graphics.DrawLine(pen, leftMargin, topMargin + Rows[linesPrinted].Height, e.MarginBounds.Right, topMargin + Rows[linesPrinted].Height);
                }
                else if (Rows[linesPrinted].BottomLine == LineStye.Dot)
                {
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin + Rows[linesPrinted].Height, e.MarginBounds.Right, topMargin + Rows[linesPrinted].Height);
                }
                else if (Rows[linesPrinted].BottomLine == LineStye.Bold)
                {
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin + Rows[linesPrinted].Height, e.MarginBounds.Right, topMargin + Rows[linesPrinted].Height);
                }

                //设定左辺線
                if (Rows[linesPrinted].LeftLine == LineStye.None)
                {

                }
                else if (Rows[linesPrinted].LeftLine == LineStye.Solid)
                {
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    // The row's left border is on the left margin, the same x as the first cell's
                    // left edge.
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, leftMargin, topMargin + Rows[linesPrinted].Height);
                }
                else if (Rows[linesPrinted].LeftLine == LineStye.Dot)
                {
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, leftMargin, topMargin + Rows[linesPrinted].Height);
                }
                else if (Rows[linesPrinted].LeftLine == LineStye.Bold)
                {
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, leftMargin, topMargin + Rows[linesPrinted].Height);
                }

                //设定右辺線
                if (Rows[linesPrinted].RightLine == LineStye.None)
                {

                }
                else if (Rows[linesPrinted].RightLine == LineStye.Solid)
                {
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    // The row's right border is on the right margin line. It lands on the last
                    // cell's right edge only when the cell widths add up to the printable width.
                    e.Graphics.DrawLine(pen, e.MarginBounds.Right, topMargin, e.MarginBounds.Right, topMargin + Rows[linesPrinted].Height);
                }
                else if (Rows[linesPrinted].RightLine == LineStye.Dot)
                {
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, e.MarginBounds.Right, topMargin, e.MarginBounds.Right, topMargin + Rows[linesPrinted].Height);
                }
                else if (Rows[linesPrinted].RightLine == LineStye.Bold)
                {
                    Pen pen = new Pen(Rows[linesPrinted].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, e.MarginBounds.Right, topMargin, e.MarginBounds.Right, topMargin + Rows[linesPrinted].Height);
                }

                // Moves y to the next row and advances linesPrinted in the same expression, so the
                // check below looks at the row that would come next.
                topMargin = topMargin + Rows[linesPrinted++].Height;

                //当页面的高度即纸张的高度 减去 行的高度即 打印主体里的高度
                if (linesPrinted < Rows.Count && topMargin + Rows[linesPrinted].Height > bottomMargin)
                {
                    //当有多页时
                    e.HasMorePages = true;
                    // Reached when the next row would end below the body's limit. The check runs
                    // after a row is drawn, so the first row on a page is drawn even if it is
                    // taller than the space. Example: with a body from 65 to 505 and 30-high rows,
                    // a page holds 14 rows, because after 14 rows y is 485 and 485 + 30 exceeds
                    // 505.
                    printPreviewControl.Rows = printPreviewControl.Rows + 1;
                    // Returning keeps linesPrinted, so the next PrintPage call resumes with the
                    // row that did not fit.
                    return;
                }
            }
            //Always reset back to zero
            linesPrinted = 0;
            //Setting to false will print one sheet of paper
            e.HasMorePages = false;
        }

        /// <summary>
        /// Runs when a job finishes and clears linesPrinted, so the next Print or preview starts
        /// from the first body row.
        /// </summary>
        private void printDocument_EndPrint(object sender, PrintEventArgs e)
        {
            linesPrinted = 0;
        }

        /// <summary>
        /// Draws every header row stacked downward from MarginBounds.Top, using the same cell and
        /// row drawing rules as the body rows in PrintPage. It starts at the top margin on each
        /// call, so the block repeats on every page. Each header row must have a non-null Columns
        /// list.
        /// </summary>
        private void DrawHeader(PrintPageEventArgs e)
        {
            int leftMargin = Convert.ToInt32(e.MarginBounds.Left);
            int topMargin = Convert.ToInt32(e.MarginBounds.Top);
            // If there are HeaderRows
            // Print them now
            foreach (PrintRow header in HeaderRows)
            {
                // Each header row restarts at the left margin; its cells then step right by their
                // Width.
                int thisLeftMargin = leftMargin;
                foreach (PrintColumn column in header.Columns)
                {
                    //計算每列的高度和寬度，已便於文本顯示的時候的對齊方式
                    int nHeight = (int)e.Graphics.MeasureString(string.Format("{0}", column.Value), column.Font).Height;
                    // Measured size of the cell text, truncated to whole units, used by the
                    // alignment below.
                    int nWidth = (int)e.Graphics.MeasureString(string.Format("{0}", column.Value), column.Font).Width;

                    //設定上辺線
                    if (column.TopLine == LineStye.None)
                    {

                    }
                    else if (column.TopLine == LineStye.Solid)
                    {
                        // Header cell borders follow the body's pen rules: the cell's Brush, 1
                        // wide for Solid and Dot, 4 wide for Bold.
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 1F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin + column.Width, topMargin);
                    }
                    else if (column.TopLine == LineStye.Dot)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Dot;
                        pen.Width = 1F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin + column.Width, topMargin);
                    }
                    else if (column.TopLine == LineStye.Bold)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 4F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin + column.Width, topMargin);
                    }

                    //設定下辺線
                    if (column.BottomLine == LineStye.None)
                    {

                    }
                    else if (column.BottomLine == LineStye.Solid)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 1F;
                        // A header cell's bottom edge is topMargin plus the header row's Height.
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin + header.Height, thisLeftMargin + column.Width, topMargin + header.Height);
                    }
                    else if (column.BottomLine == LineStye.Dot)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Dot;
                        pen.Width = 1F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin + header.Height, thisLeftMargin + column.Width, topMargin + header.Height);
                    }
                    else if (column.BottomLine == LineStye.Bold)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 4F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin + header.Height, thisLeftMargin + column.Width, topMargin + header.Height);
                    }

                    //設定左辺線
                    if (column.LeftLine == LineStye.None)
                    {

                    }
                    else if (column.LeftLine == LineStye.Solid)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 1F;
                        // The cell's vertical edges span the header row's full Height.
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin, topMargin + header.Height);
                    }

                    else if (column.LeftLine == LineStye.Dot)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Dot;
                        pen.Width = 1F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin, topMargin + header.Height);
                    }
                    else if (column.LeftLine == LineStye.Bold)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 4F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin, topMargin + header.Height);
                    }

                    //設定右辺線
                    if (column.RightLine == LineStye.None)
                    {

                    }
                    else if (column.RightLine == LineStye.Solid)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 1F;
                        e.Graphics.DrawLine(pen, thisLeftMargin + column.Width, topMargin, thisLeftMargin + column.Width, topMargin + header.Height);
                    }
                    else if (column.RightLine == LineStye.Dot)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Dot;
                        pen.Width = 1F;
                        e.Graphics.DrawLine(pen, thisLeftMargin + column.Width, topMargin, thisLeftMargin + column.Width, topMargin + header.Height);
                    }
                    else if (column.RightLine == LineStye.Bold)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 4F;
                        e.Graphics.DrawLine(pen, thisLeftMargin + column.Width, topMargin, thisLeftMargin + column.Width, topMargin + header.Height);
                    }

                    //当内容的高度不小于标题行的高度时
                    if (nHeight >= header.Height)
                    {
                        // Text at least as tall as the header row is drawn at the row's top with
                        // no vertical centering.
                        switch (column.TextAlignment)
                        {
                            case TextAlignment.Left: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin, new StringFormat());
                                break;
                            case TextAlignment.Center:
                                if (nWidth >= column.Width)
                                {
                                    e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin, new StringFormat());
                                }
                                else
                                {
                                    // Floor of half the spare width; for example, a 120-wide cell
                                    // and 50-wide text give 35.
                                    int nEW = int.Parse(Math.Floor(double.Parse((column.Width - nWidth).ToString()) / double.Parse("2")).ToString());
                                    e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + nEW, topMargin, new StringFormat());
                                }
                                break;
                            case TextAlignment.Right: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + (column.Width - nWidth), topMargin, new StringFormat());
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        //1個字的高度除以2（即建行的中線），列高度減去字的高度除以2（相當於要列印的文本在列中的時候需要的間隔即：空格的高度），把相加後的值給列印上
                        int nEH = int.Parse(Math.Floor(double.Parse((header.Height - nHeight).ToString()) / double.Parse("2")).ToString());

                        // Shorter text gets the vertical offset nEH, half the unused height
                        // rounded down; for example, Height 25 and text height 14 give 5.
                        switch (column.TextAlignment)
                        {
                            //1個字的高度除以2（即建行的中線），列高度減去字的高度除以2（相當於要列印的文本在列中的時候需要的間隔即：空格的高度），把相加後的值給列印上
                            case TextAlignment.Left: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin + nEH, new StringFormat());
                                break;
                            case TextAlignment.Center:
                                if (nWidth >= column.Width)
                                {
                                    e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin + nEH, new StringFormat());
                                }
                                else
                                {
                                    int nYN = column.Width - nWidth;
                                    int nEW = int.Parse(Math.Floor(double.Parse(nYN.ToString()) / double.Parse("2")).ToString());
                                    e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + nEW, topMargin + nEH, new StringFormat());
                                }
                                break;
                            // Right-aligned header text ends at the cell's right edge.
                            case TextAlignment.Right: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + (column.Width - nWidth), topMargin + nEH, new StringFormat());
                                break;
                            default:
                                break;
                        }
                    }

                    thisLeftMargin += column.Width;
                }

                //設定上辺線
                if (header.TopLine == LineStye.None)
                {
                }
                else if (header.TopLine == LineStye.Solid)
                {
                    // Header row borders run across the full width between the margins, using the
                    // row's Brush.
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, e.MarginBounds.Right, topMargin);
                }
                else if (header.TopLine == LineStye.Dot)
                {
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, e.MarginBounds.Right, topMargin);
                }
                else if (header.TopLine == LineStye.Bold)
                {
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, e.MarginBounds.Right, topMargin);
                }

                //設定下辺線
                if (header.BottomLine == LineStye.None)
                {
                }
                else if (header.BottomLine == LineStye.Solid)
                {
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    // The header row's bottom line lands where the next header row, or the body,
                    // begins.
                    e.Graphics.DrawLine(pen, leftMargin, topMargin + header.Height, e.MarginBounds.Right, topMargin + header.Height);
                }
                else if (header.BottomLine == LineStye.Dot)
                {
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin + header.Height, e.MarginBounds.Right, topMargin + header.Height);
                }
                else if (header.BottomLine == LineStye.Bold)
                {
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin + header.Height, e.MarginBounds.Right, topMargin + header.Height);
                }

                //設定左辺線
                if (header.LeftLine == LineStye.None)
                {

                }
                else if (header.LeftLine == LineStye.Solid)
                {
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, leftMargin, topMargin + header.Height);
                }
                else if (header.LeftLine == LineStye.Dot)
                {
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, leftMargin, topMargin + header.Height);
                }
                else if (header.LeftLine == LineStye.Bold)
                {
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, leftMargin, topMargin + header.Height);
                }

                //設定右辺線
                if (header.RightLine == LineStye.None)
                {
                }
                else if (header.RightLine == LineStye.Solid)
                {
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, e.MarginBounds.Right, topMargin, e.MarginBounds.Right, topMargin + header.Height);
                }
                else if (header.RightLine == LineStye.Dot)
                {
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, e.MarginBounds.Right, topMargin, e.MarginBounds.Right, topMargin + header.Height);
                }
                else if (header.RightLine == LineStye.Bold)
                {
                    Pen pen = new Pen(header.Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, e.MarginBounds.Right, topMargin, e.MarginBounds.Right, topMargin + header.Height);
                }

                // Moves down by this header's Height. After the loop the block ends at Top plus
                // the summed heights, the same value PrintPage uses as the body's starting y.
                topMargin = topMargin + header.Height;
            }
        }

        /// <summary>
        /// Draws the footer rows upward from MarginBounds.Bottom, walking the list from its last
        /// entry to its first. Here topMargin holds the bottom edge of the row being drawn, and
        /// each row occupies the band from topMargin minus its Height down to topMargin. The block
        /// therefore ends at Bottom minus the summed heights, which is the limit PrintPage gives
        /// the body. Each footer row must have a non-null Columns list.
        /// </summary>
        private void DrawFooter(PrintPageEventArgs e)
        {
            int leftMargin = Convert.ToInt32(e.MarginBounds.Left);
            int topMargin = Convert.ToInt32(e.MarginBounds.Bottom);
            // Example: rows A (Height 20) then B (Height 15) with Bottom 525 put B at 510 to 525
            // and A at 490 to 510.
            for (int i = FooterRows.Count - 1; i >= 0; i--)
            {

                int thisLeftMargin = leftMargin;
                foreach (PrintColumn column in FooterRows[i].Columns)
                {
                    int nHeight = (int)e.Graphics.MeasureString(string.Format("{0}", column.Value), column.Font).Height;
                    // Text size is measured and truncated as in the header and body.
                    int nWidth = (int)e.Graphics.MeasureString(string.Format("{0}", column.Value), column.Font).Width;

                    //設定上辺線
                    if (column.TopLine == LineStye.None)
                    {

                    }
                    else if (column.TopLine == LineStye.Solid)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 1F;
                        // A footer cell's top edge is the row's bottom y minus its Height.
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin - FooterRows[i].Height, thisLeftMargin + column.Width, topMargin - FooterRows[i].Height);
                    }
                    else if (column.TopLine == LineStye.Dot)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Dot;
                        pen.Width = 1F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin - FooterRows[i].Height, thisLeftMargin + column.Width, topMargin - FooterRows[i].Height);
                    }
                    else if (column.TopLine == LineStye.Bold)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 4F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin - FooterRows[i].Height, thisLeftMargin + column.Width, topMargin - FooterRows[i].Height);
                    }

                    //設定下辺線
                    if (column.BottomLine == LineStye.None)
                    {

                    }
                    else if (column.BottomLine == LineStye.Solid)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 1F;
                        // The cell's bottom edge is topMargin itself.
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin + column.Width, topMargin);
                    }
                    else if (column.BottomLine == LineStye.Dot)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Dot;
                        pen.Width = 1F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin + column.Width, topMargin);
                    }
                    else if (column.BottomLine == LineStye.Bold)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 4F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin, thisLeftMargin + column.Width, topMargin);
                    }

                    //設定左辺線
                    if (column.LeftLine == LineStye.None)
                    {

                    }
                    else if (column.LeftLine == LineStye.Solid)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 1F;
                        // Vertical cell edges run from the row's top y down to topMargin.
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin - FooterRows[i].Height, thisLeftMargin, topMargin);
                    }

                    else if (column.LeftLine == LineStye.Dot)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Dot;
                        pen.Width = 1F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin - FooterRows[i].Height, thisLeftMargin, topMargin);
                    }
                    else if (column.LeftLine == LineStye.Bold)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 4F;
                        e.Graphics.DrawLine(pen, thisLeftMargin, topMargin - FooterRows[i].Height, thisLeftMargin, topMargin);
                    }

                    //設定右辺線
                    if (column.RightLine == LineStye.None)
                    {

                    }
                    else if (column.RightLine == LineStye.Solid)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 1F;
                        e.Graphics.DrawLine(pen, thisLeftMargin + column.Width, topMargin - FooterRows[i].Height, thisLeftMargin + column.Width, topMargin);
                    }
                    else if (column.RightLine == LineStye.Dot)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Dot;
                        pen.Width = 1F;
                        e.Graphics.DrawLine(pen, thisLeftMargin + column.Width, topMargin - FooterRows[i].Height, thisLeftMargin + column.Width, topMargin);
                    }
                    else if (column.RightLine == LineStye.Bold)
                    {
                        Pen pen = new Pen(column.Brush);
                        pen.DashStyle = DashStyle.Solid;
                        pen.Width = 4F;
                        e.Graphics.DrawLine(pen, thisLeftMargin + column.Width, topMargin - FooterRows[i].Height, thisLeftMargin + column.Width, topMargin);
                    }



                    //当内容的高度不小于页脚行的高度时
                    if (nHeight >= FooterRows[i].Height)
                    {
                        // Text at least as tall as the row starts at the row's top y, not at
                        // topMargin.
                        switch (column.TextAlignment)
                        {
                            case TextAlignment.Left: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin - FooterRows[i].Height, new StringFormat());
                                break;
                            case TextAlignment.Center:
                                if (nWidth >= column.Width)
                                {
                                    e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin - FooterRows[i].Height, new StringFormat());
                                }
                                else
                                {
                                    // Half the spare width rounded down; for example, an 80-wide
                                    // cell and 30-wide text give 25.
                                    int nEW = int.Parse(Math.Floor(double.Parse((column.Width - nWidth).ToString()) / double.Parse("2")).ToString());
                                    e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + nEW, topMargin - FooterRows[i].Height, new StringFormat());
                                }
                                break;
                            case TextAlignment.Right: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + (column.Width - nWidth), topMargin - FooterRows[i].Height, new StringFormat());
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        //1個字的高度除以2（即建行的中線），列高度減去字的高度除以2（相當於要列印的文本在列中的時候需要的間隔即：空格的高度），把相加後的值給列印上
                        int nEH = int.Parse(Math.Floor(double.Parse((FooterRows[i].Height - nHeight).ToString()) / double.Parse("2")).ToString());

                        // nEH is added to the row's top y, so shorter text is centered in the band
                        // from topMargin minus Height to topMargin; for example, Height 20 and
                        // text height 14 give 3.
                        switch (column.TextAlignment)
                        {
                            //1個字的高度除以2（即建行的中線），列高度減去字的高度除以2（相當於要列印的文本在列中的時候需要的間隔即：空格的高度），把相加後的值給列印上
                            case TextAlignment.Left: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin - FooterRows[i].Height + nEH, new StringFormat());
                                break;
                            case TextAlignment.Center:
                                if (nWidth >= column.Width)
                                {
                                    e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin, topMargin - FooterRows[i].Height + nEH, new StringFormat());
                                }
                                else
                                {
                                    int nYN = column.Width - nWidth;
                                    int nEW = int.Parse(Math.Floor(double.Parse(nYN.ToString()) / double.Parse("2")).ToString());
                                    e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + nEW, topMargin - FooterRows[i].Height + nEH, new StringFormat());
                                }
                                break;
                            // Right alignment starts the text Width minus the text width to the
                            // right of the cell's left edge.
                            case TextAlignment.Right: e.Graphics.DrawString(column.Value, column.Font, column.Brush, thisLeftMargin + (column.Width - nWidth), topMargin - FooterRows[i].Height + nEH, new StringFormat());
                                break;
                            default:
                                break;
                        }
                    }

                    thisLeftMargin += column.Width;
                }

                //設定上辺線
                if (FooterRows[i].TopLine == LineStye.None)
                {

                }
                else if (FooterRows[i].TopLine == LineStye.Solid)
                {
                    // Footer row borders span from the left to the right margin using the row's
                    // Brush; the top line is at the row's upper y.
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin - FooterRows[i].Height, e.MarginBounds.Right, topMargin - FooterRows[i].Height);
                }
                else if (FooterRows[i].TopLine == LineStye.Dot)
                {
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin - FooterRows[i].Height, e.MarginBounds.Right, topMargin - FooterRows[i].Height);
                }
                else if (FooterRows[i].TopLine == LineStye.Bold)
                {
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin - FooterRows[i].Height, e.MarginBounds.Right, topMargin - FooterRows[i].Height);
                }

                //設定下辺線
                if (FooterRows[i].BottomLine == LineStye.None)
                {
                }
                else if (FooterRows[i].BottomLine == LineStye.Solid)
                {
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    // The bottom line sits on topMargin, which for the last footer row is
                    // MarginBounds.Bottom.
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, e.MarginBounds.Right, topMargin);
                }
                else if (FooterRows[i].BottomLine == LineStye.Dot)
                {
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, e.MarginBounds.Right, topMargin);
                }
                else if (FooterRows[i].BottomLine == LineStye.Bold)
                {
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin, e.MarginBounds.Right, topMargin);
                }

                //設定左辺線
                if (FooterRows[i].LeftLine == LineStye.None)
                {

                }
                else if (FooterRows[i].LeftLine == LineStye.Solid)
                {
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    // The row's left and right edges run the full Height of the footer row.
                    e.Graphics.DrawLine(pen, leftMargin, topMargin - FooterRows[i].Height, leftMargin, topMargin);
                }
                else if (FooterRows[i].LeftLine == LineStye.Dot)
                {
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin - FooterRows[i].Height, leftMargin, topMargin);
                }
                else if (FooterRows[i].LeftLine == LineStye.Bold)
                {
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, leftMargin, topMargin - FooterRows[i].Height, leftMargin, topMargin);
                }

                //設定右辺線
                if (FooterRows[i].RightLine == LineStye.None)
                {

                }
                else if (FooterRows[i].RightLine == LineStye.Solid)
                {
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, e.MarginBounds.Right, topMargin - FooterRows[i].Height, e.MarginBounds.Right, topMargin);
                }
                else if (FooterRows[i].RightLine == LineStye.Dot)
                {
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Dot;
                    pen.Width = 1F;
                    e.Graphics.DrawLine(pen, e.MarginBounds.Right, topMargin - FooterRows[i].Height, e.MarginBounds.Right, topMargin);
                }
                else if (FooterRows[i].RightLine == LineStye.Bold)
                {
                    Pen pen = new Pen(FooterRows[i].Brush);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 4F;
                    e.Graphics.DrawLine(pen, e.MarginBounds.Right, topMargin - FooterRows[i].Height, e.MarginBounds.Right, topMargin);
                }

                // Steps up by this row's Height, so the previous row in the list is drawn directly
                // above.
                topMargin = topMargin - FooterRows[i].Height;
            }
        }
    }
}
