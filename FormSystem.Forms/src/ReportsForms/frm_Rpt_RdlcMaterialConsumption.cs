/*
 * Shows material consumption with one report column per data column, building the layout at run
 * time. Load first rounds numeric cells in place. ModifyRdlc then loads MaterialConsumption.rdlc
 * as XML, renames every DataTable column and calls SetRdlcColumn to add a matching field, width,
 * column member, header cell and data cell for it, then hides the template column and widens the
 * title box. GetRdlcStream hands the edited XML to LoadReportDefinition, and the renamed table is
 * bound afterwards, so the report's field names and the table's column names agree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Common;
using FormSystem.Forms.frmTemplates;
using Microsoft.Reporting.WinForms;

namespace FormSystem.Forms.ReportsForms
{
    public class frm_Rpt_RdlcMaterialConsumption : FrmTemp4
    {
        private ReportViewer reportViewer1;
        private DataTable dtOrderCost = null;
        ReportViewCommon reportViewCommon = new ReportViewCommon();
        private System.ComponentModel.IContainer components = null;

        public frm_Rpt_RdlcMaterialConsumption()
        {
            InitializeComponent();
        }

        public frm_Rpt_RdlcMaterialConsumption(DataTable pDtOrderCost, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
        {
            InitializeComponent();
            dtOrderCost = pDtOrderCost;
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;
            SetFormSize();
        }

        private void frm_Rpt_RdlcMaterialConsumption_Load(object sender, EventArgs e)
        {
            showStyle(this.Controls);
            this.Text = LanguageTips("frm_Rpt_MaterialConsumption", "frm_Rpt_MaterialConsumption", "原料耗用统计");
            string datetime = System.DateTime.Now.ToString("yyMMddHHmmss");

            // Every cell that reportViewCommon.IsNumber accepts is rounded to two decimals, in
            // place on the caller's table, and DBNull cells are skipped. Math.Round on decimals
            // rounds halves to even, so 2.345 becomes 2.34 and 2.355 becomes 2.36.
            for (int i = 0; i < dtOrderCost.Rows.Count; i++)
            {
                for (int j = 0; j < dtOrderCost.Columns.Count; j++)
                {
                    if (dtOrderCost.Rows[i][j] == DBNull.Value)
                    {
                        continue;
                    }

                    if (reportViewCommon.IsNumber(dtOrderCost.Rows[i][j].ToString()))
                    {
                        dtOrderCost.Rows[i][j] = System.Math.Round(Convert.ToDecimal(dtOrderCost.Rows[i][j]), 2);
                    }
                }
            }

            // ModifyRdlc renames the table's columns, so the data source below must be added after
            // this call.
            var xmlDoc = ModifyRdlc(dtOrderCost);

            using (var stream = GetRdlcStream(xmlDoc))
            {
                reportViewer1.LocalReport.DisplayName = this.Text + datetime;
                reportViewer1.LocalReport.LoadReportDefinition(stream);
                reportViewer1.LocalReport.DataSources.Clear();

                reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("MaterialConsumption", dtOrderCost));
                reportViewer1.Messages = new ReportViewMessageClass();//报表后面的字眼
                reportViewer1.SetDisplayMode(DisplayMode.Normal);
                reportViewer1.ZoomMode = ZoomMode.Percent;
                reportViewer1.ZoomPercent = 100;
                // Only the title is passed as a parameter, because the column headers are written
                // into the layout itself.
                ReportParameter[] rps = new ReportParameter[1];
                ReportParameter rp = new ReportParameter("PTitle", this.Text);
                rps[0] = rp;
                reportViewer1.LocalReport.SetParameters(rps);
                reportViewer1.RefreshReport();
            }
        }

        /// <summary>
        /// The column loop must run before the template column is hidden: SetRdlcColumn clones that
        /// column's member, and a clone taken after hiding would carry the hidden flag too.
        /// </summary>
        private XmlDocument ModifyRdlc(DataTable dt)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(Veltevex.AssemblyDirectory + "/Forms/Reports/MaterialConsumption.rdlc");

            foreach (DataColumn item in dt.Columns)
            {
                // The caption becomes the header text, and DataColumn.Caption returns the column
                // name when no caption was set.
                string oldColName = item.Caption;
                // The name returned by GetColName(4) becomes both the report field name and the
                // name in the cell's value expression.
                item.ColumnName = reportViewCommon.GetColName(4);
                string newColName = item.ColumnName;

                SetRdlcColumn(xmlDoc, newColName, oldColName);
            }

            //生成rdlc列时，从第二列开始加进去，会导致宽度超长的问题，所以需要重新计算宽度，最后设置Textbox1的宽度=所有列宽之和
            double startWidth = 0;
            // Sums the widths of all TablixColumn entries except the first, which is the template
            // column hidden below, stripping "cm" before parsing. For example, three added 2.5cm
            // columns give 7.5.
            var nodes = xmlDoc.GetElementsByTagName("TablixColumns");
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = nodes[i];
                for (int j = 1; j < node.ChildNodes.Count; j++)
                {
                    var textWidth = node.ChildNodes[j].InnerText;
                    if (!string.IsNullOrEmpty(textWidth))
                        startWidth += Convert.ToDouble(textWidth.Replace("cm", ""));
                }
            }
            // Textbox1's sixth child gets the sum, such as "7.5cm". The XmlNodeList indexer yields
            // null when a textbox has fewer than six children, so those textboxes are skipped.
            var nodes2 = xmlDoc.GetElementsByTagName("Textbox");
            foreach (XmlNode node in nodes2)
            {
                if (node.Attributes["Name"].Value == "Textbox1" && node.ChildNodes[5] != null)
                {
                    node.ChildNodes[5].InnerText = startWidth + "cm";
                }
            }

            // Hides the template column by appending Visibility to the first column member, then
            // adding Hidden under item1.FirstChild and setting it to true. This reaches the new
            // Visibility only if the member had no children before.
            var nodeCln = xmlDoc.GetElementsByTagName("TablixColumnHierarchy");
            var item1 = nodeCln.Item(0).FirstChild.FirstChild;
            XmlElement elem2 = xmlDoc.CreateElement("Visibility", xmlDoc.DocumentElement.NamespaceURI);
            item1.AppendChild(elem2);
            XmlElement elem3 = xmlDoc.CreateElement("Hidden", xmlDoc.DocumentElement.NamespaceURI);
            item1.FirstChild.AppendChild(elem3);
            item1.FirstChild.FirstChild.InnerText = "true";

            // Marks the first row member, which is the header row, with FixedData and
            // RepeatOnNewPage, so it stays visible while scrolling and repeats on each printed
            // page.
            var nodeRow = xmlDoc.GetElementsByTagName("TablixRowHierarchy");
            XmlElement elem4 = xmlDoc.CreateElement("FixedData", xmlDoc.DocumentElement.NamespaceURI);
            elem4.InnerText = "true";
            nodeRow.Item(0).FirstChild.FirstChild.AppendChild(elem4);
            XmlElement elem5 = xmlDoc.CreateElement("RepeatOnNewPage", xmlDoc.DocumentElement.NamespaceURI);
            elem5.InnerText = "true";
            nodeRow.Item(0).FirstChild.FirstChild.AppendChild(elem5);
            return xmlDoc;
        }

        /// <summary>
        /// Adds one column by cloning the first entry of each layout part and appending the clone:
        /// a Fields entry named colName, a TablixColumn with the template width, a column member, a
        /// header cell in the first row and a data cell in the second. Each part must already hold
        /// one entry, and each row's cells must sit at child index 1.
        /// </summary>
        private void SetRdlcColumn(XmlDocument xmlDoc, string colName, string colTitle)
        {
            //字段集
            var nodeFdl = xmlDoc.GetElementsByTagName("Fields");
            var nodeField = nodeFdl.Item(0).FirstChild.CloneNode(true);
            nodeField.Attributes["Name"].Value = colName;
            nodeField.FirstChild.InnerText = colName;
            nodeFdl.Item(0).AppendChild(nodeField);

            //每一列的宽度
            var nodeTC = xmlDoc.GetElementsByTagName("TablixColumns");
            var node_TC = nodeTC.Item(0).FirstChild;
            var node_NewTC = node_TC.CloneNode(true);
            nodeTC.Item(0).AppendChild(node_NewTC);

            //打印模式中：选项：只有一列：跨越重复边框
            var nodesTCH = xmlDoc.GetElementsByTagName("TablixColumnHierarchy");
            var nodeTCH = nodesTCH.Item(0).FirstChild.FirstChild;
            var nodeTCH_New = nodeTCH.CloneNode(true);
            nodesTCH.Item(0).FirstChild.AppendChild(nodeTCH_New);

            var nodesTR = xmlDoc.GetElementsByTagName("TablixRows");
            var nodeTR = nodesTR.Item(0).FirstChild.ChildNodes[1];
            var node_TR = nodeTR.FirstChild;
            var node_NewTr = node_TR.CloneNode(true);
            var node_TRPara = node_NewTr.FirstChild.ChildNodes[0];
            // The header textbox takes colName plus "T" so that its name differs from the data
            // textbox of the same column.
            node_TRPara.Attributes["Name"].Value = colName + "T";
            //文字显示区
            var node_TRParaChild = node_TRPara.ChildNodes.Cast<XmlNode>().Where(item => item.Name == "Paragraphs").FirstOrDefault();
            // Four FirstChild steps go from Paragraphs down to the first text run's value, which
            // receives the header text.
            node_TRParaChild.FirstChild.FirstChild.FirstChild.FirstChild.InnerText = colTitle;
            //生成域时的名称
            var node_TRParaChild_DefaultName = node_TRPara.ChildNodes.Cast<XmlNode>().Where(item => item.Name == "rd:DefaultName").FirstOrDefault();
            node_TRParaChild_DefaultName.InnerText = colName + "T";
            nodeTR.AppendChild(node_NewTr);

            var nodesTRChain = xmlDoc.GetElementsByTagName("TablixRows");
            var nodeTRChain = nodesTRChain.Item(0).ChildNodes[1].ChildNodes[1];
            var node_TRChain = nodeTRChain.FirstChild;
            var node_NewTRChain = node_TRChain.CloneNode(true);
            var node_TRParaChain = node_NewTRChain.FirstChild.ChildNodes[0];
            node_TRParaChain.Attributes["Name"].Value = colName;
            //文字显示区
            var node_TRParaChainChild = node_TRParaChain.ChildNodes.Cast<XmlNode>().Where(item => item.Name == "Paragraphs").FirstOrDefault();
            // A column named Qty gives the expression "=Fields!Qty.Value".
            node_TRParaChainChild.FirstChild.FirstChild.FirstChild.FirstChild.InnerText = string.Format("=Fields!{0}.Value", colName);
            //生成域时的名称
            var node_TRParaChainChild_DefaultName = node_TRParaChain.ChildNodes.Cast<XmlNode>().Where(item => item.Name == "rd:DefaultName").FirstOrDefault();
            node_TRParaChainChild_DefaultName.InnerText = colName;
            nodeTRChain.AppendChild(node_NewTRChain);
        }

        /// <summary>
        /// Serializes the document into a memory stream and rewinds it to position 0 so the loader
        /// reads from the start. The caller's using block disposes the stream.
        /// </summary>
        private Stream GetRdlcStream(XmlDocument xmlDoc)
        {
            //stream that the rdlc report definition is loaded into
            Stream stream = new MemoryStream();
            var serializer = new XmlSerializer(typeof(XmlDocument));
            serializer.Serialize(stream, xmlDoc);
            stream.Position = 0;
            return stream;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Index 0 docks last, so the filling viewer covers only the space that the base form's
        /// controls leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.SuspendLayout();
            // 
            // reportViewer1
            // 
            this.reportViewer1.AutoSize = true;
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer1.DocumentMapWidth = 1;
            this.reportViewer1.Location = new System.Drawing.Point(0, 25);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.ServerReport.BearerToken = null;
            this.reportViewer1.Size = new System.Drawing.Size(858, 533);
            this.reportViewer1.TabIndex = 1;
            // 
            // frm_Rpt_RdlcMaterialConsumption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(858, 558);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_RdlcMaterialConsumption";
            this.Text = "原料耗用统计";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_Rpt_RdlcMaterialConsumption_Load);
            this.Controls.SetChildIndex(this.reportViewer1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
