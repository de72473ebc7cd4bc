/*
 * Describes one label print job and sends it to a printer through native functions exported by
 * TSCLib.dll. A caller fills the PrintBarcode properties and then calls TSCBarcodePrint. That
 * method opens the printer named by PrintName and applies the page settings, or fixed defaults
 * when none are given. It then clears the buffer and queues every text entry and then every
 * barcode entry, in list order. Finally it prints with PrintQty and closes the port. BaseTSCPrint
 * exposes each DLL export as a static extern method returning int, and the print method ignores
 * those results.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Common
{
    //列印一維條碼
    public class PrintBarcode
    {
        public String StationName { get; set; }    //發行站別
        public String PrintName { get; set; }  //印表機名稱
        public int PrintQty { get; set; }    //列印數量
        /// <summary>
        /// When left null, TSCBarcodePrint uses a fixed set of setup strings instead.
        /// </summary>
        public PrintSetup printSetup { get; set; }    //設置
        /// <summary>
        /// A null list is skipped, so a label can carry only text, only barcodes, or neither.
        /// </summary>
        public List<PrintWord> printWords { get; set; }    //文字
        public List<PrintCode> printCodes { get; set; }    //條碼
        public List<PrintCodeType> printCodeTypes { get; set; }    //條碼結構

        public PrintBarcode()
        {

        }

        /// <summary>
        /// The call order is kept fixed: open the port, then setup, then clearbuffer, then the
        /// drawing calls, then printlabel, and closeport last.
        /// </summary>
        public void TSCBarcodePrint()
        {
            try
            {
                // PrintName goes straight in as the port argument, so it must name a printer the
                // DLL can open.
                BaseTSCPrint.openport(PrintName);

                if (printSetup != null)
                {
                    BaseTSCPrint.setup(printSetup.Width, printSetup.Height, printSetup.Speed, printSetup.Density, printSetup.Sensor, printSetup.Vertical, printSetup.Pchar);
                }
                else
                {
                    // These defaults follow the same parameter order as the PrintSetup fields
                    // passed in the branch above.
                    BaseTSCPrint.setup("76", "38", "4", "8", "0", "3", "0");
                }

                BaseTSCPrint.clearbuffer();

                if (printWords != null)
                {
                    foreach (var item in printWords)
                    {
                        // Only the int layout fields plus FaceName and Content reach windowsfont,
                        // so Text and Key have no effect on the printed label.
                        BaseTSCPrint.windowsfont(item.X, item.Y, item.FontHeight, item.Rotation, item.FontStype, item.FontUnderLine, item.FaceName, item.Content);
                    }
                }

                if (printCodes != null)
                {
                    foreach (var item in printCodes)
                    {
                        // PrintCode values are passed as strings without conversion, so each must
                        // already be in the form the DLL expects; Text is not sent.
                        BaseTSCPrint.barcode(item.X, item.Y, item.CodeType, item.Height, item.Readable, item.Rotation, item.Narrow, item.Wide, item.Code);
                    }
                }

                // PrintQty is converted to text because every printlabel argument is a string; a
                // PrintQty of 3 is sent as "3".
                BaseTSCPrint.printlabel("1", PrintQty.ToString());

                BaseTSCPrint.closeport();
            }
            catch
            {
                // A bare throw rethrows the original exception with its stack trace, so any
                // failure reaches the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Each field matches one setup parameter, in the same order and as a string.
        /// </summary>
        public class PrintSetup
        {
            public String Width { get; set; }
            public String Height { get; set; }
            public String Speed { get; set; }
            public String Density { get; set; }
            public String Sensor { get; set; }
            public String Vertical { get; set; }
            public String Pchar { get; set; }
        }

        /// <summary>
        /// The int fields line up with the int parameters of windowsfont.
        /// </summary>
        public class PrintWord
        {
            public int X { get; set; }
            public int Y { get; set; }
            public int FontHeight { get; set; }
            public int Rotation { get; set; }
            public int FontStype { get; set; }
            public int FontUnderLine { get; set; }
            public String FaceName { get; set; }
            public String Content { get; set; }
            public String Text { get; set; }
            public String Key { get; set; }
        }

        public class PrintCode
        {
            public String X { get; set; }
            public String Y { get; set; }
            public String CodeType { get; set; }
            public String Height { get; set; }
            public String Readable { get; set; }
            public String Rotation { get; set; }
            public String Narrow { get; set; }
            public String Wide { get; set; }
            public String Text { get; set; }
            public String Code { get; set; }
        }

        public class PrintCodeType
        {
            public int Order { get; set; }
            public Boolean ValidFlag { get; set; }
            public Boolean BarcodeFlag { get; set; }
            public int Length { get; set; }
            public String Format { get; set; }
            public String Type { get; set; }
            public String Text { get; set; }
        }
    }

    //Level One API 
    public class BaseTSCPrint
    {
        /// <summary>
        /// Each extern binds the TSCLib.dll export of the same name, so a missing DLL surfaces as
        /// DllNotFoundException on the first call.
        /// </summary>
        [DllImport("TSCLib.dll", EntryPoint = "openport")]
        public static extern int openport(String port);
        [DllImport("TSCLib.dll", EntryPoint = "closeport")]
        public static extern int closeport();
        [DllImport("TSCLib.dll", EntryPoint = "about")]
        public static extern int about();
        [DllImport("TSCLib.dll", EntryPoint = "setup")]
        public static extern int setup(String width, String height, String speed, String density, String sensor, String vertical, String pchar);
        [DllImport("TSCLib.dll", EntryPoint = "clearbuffer")]
        public static extern int clearbuffer();
        [DllImport("TSCLib.dll", EntryPoint = "barcode")]
        public static extern int barcode(String x, String y, String codeType, String height, String readable, String rotation, String narrow, String wide, String code);
        [DllImport("TSCLib.dll", EntryPoint = "printerfont")]
        public static extern int printerfont(String x, String y, String fontName, String rotation, String xmul, String ymul, String content);
        [DllImport("TSCLib.dll", EntryPoint = "windowsfont")]
        public static extern int windowsfont(int x, int y, int fontHeight, int rotation, int fontStyle, int fontUnderline, String faceName, String content);
        [DllImport("TSCLib.dll", EntryPoint = "sendcommand")]
        public static extern int sendcommand(String command);
        [DllImport("TSCLib.dll", EntryPoint = "downloadpcx")]
        public static extern int downloadpcx(String a, String b);
        [DllImport("TSCLib.dll", EntryPoint = "printlabel")]
        public static extern int printlabel(String a, String b);
        [DllImport("TSCLib.dll", EntryPoint = "formfeed")]
        public static extern int formfeed();
        [DllImport("TSCLib.dll", EntryPoint = "nobackfeed")]
        public static extern int nobackfeed();
    }
}
