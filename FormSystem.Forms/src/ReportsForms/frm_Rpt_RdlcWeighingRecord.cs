/*
 * Shows weighing records as a report whose columns are built at run time from the data table
 * rather than fixed in the report file. The Load handler reformats weigh times. ModifyRdlc then
 * loads WeighingRecord.rdlc as XML, renames each data column to a random four-letter name and has
 * SetRdlcColumn clone a template field, column, header cell and detail cell for it. After that,
 * ModifyRdlc sizes the title box, hides the template column and freezes the header row.
 * GetRdlcStream turns the edited XML into a stream that the viewer loads, and the renamed table is
 * bound as the dataset.
 */
using FormSystem.Forms.frmTemplates;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace FormSystem.Forms.ReportsForms
{
    public class frm_Rpt_RdlcWeighingRecord : FrmTemp4
    {
        #region 控件
        private ReportViewer reportViewer1;

        #endregion
        #region 成员变量
        /// <summary>
        /// 称量记录数据
        /// </summary>
        private DataTable dtWeighing = null;
        /// <summary>
        /// 记录列名
        /// </summary>
        private Dictionary<string, string> colNames = new Dictionary<string, string>();   //DataTable属性不区分大小写
        /// <summary>
        /// 记录语言列
        /// </summary>
        private Dictionary<string, string> colTitle = new Dictionary<string, string>();   //DataTable属性不区分大小写
        /// <summary>
        /// This instance remembers every name it issues, so all columns of this report get distinct
        /// names.
        /// </summary>
        ReportViewCommon reportViewCommon = new ReportViewCommon();    //中间类 
        private System.ComponentModel.IContainer components = null;
        #endregion
        /// <summary>
        /// Leaves dtWeighing null. The Load handler reads its rows, so a form that is shown must be
        /// built through the constructor below.
        /// </summary>
        public frm_Rpt_RdlcWeighingRecord()
        {
            InitializeComponent();
        }
        public frm_Rpt_RdlcWeighingRecord(DataTable pDtWeighing, Dictionary<string, string> dicConfig,
             Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
        {
            InitializeComponent();
            this.dicConfig = dicConfig;
            this.dicFormLanguages = dicFormLanguages;
            this.dicLanguages = dicLanguages;
            dtWeighing = pDtWeighing;
            SetFormSize();
        }

        #region 加载报表信息
        /// <summary>
        /// 加载报表信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_Rpt_RdlcWeighingRecord_Load(object sender, EventArgs e)
        {
            this.showStyle(this.Controls);
            this.Text = LanguageTips("frm_Rpt_WeighingRecord", "frm_Rpt_WeighingRecord", "称量记录查询");
            string ctime = DateTime.Now.ToString("yyMMddHHmmss");

            for (int intRow = 0; intRow < this.dtWeighing.Rows.Count; intRow++)
            {
                // Converts each weigh time to text at minute precision. A DBNull cell turns into
                // an empty string in this check and is skipped, so Convert.ToDateTime never sees
                // it. If the column is typed DateTime, the text is parsed back on assignment and
                // only the seconds are lost. A string column keeps the formatted text.
                if (dtWeighing.Columns.Contains("WeighTime") && dtWeighing.Rows[intRow]["WeighTime"] != null && dtWeighing.Rows[intRow]["WeighTime"].ToString() != "")
                    this.dtWeighing.Rows[intRow]["WeighTime"] = Convert.ToDateTime(dtWeighing.Rows[intRow]["WeighTime"]).ToString("yyyy-MM-dd HH:mm");
            }

            // 调用之前初始化的方法，构造新rdlc XML
            XmlDocument modifiedXml = ModifyRdlc(this.dtWeighing);


            //报表
            using (Stream modifiedStream = GetRdlcStream(modifiedXml))
            {
                this.reportViewer1.Messages = new ReportViewMessageClass();
                this.reportViewer1.LocalReport.DisplayName = this.Text + ctime;
                // The definition comes from the edited XML rather than a path. It must be loaded
                // before SetParameters, which checks parameter names against it.
                this.reportViewer1.LocalReport.LoadReportDefinition(modifiedStream);
                this.reportViewer1.LocalReport.DataSources.Clear();
                // The table is bound after ModifyRdlc renamed its columns, so its four-letter
                // names match the Fields the edited definition declares. WeighingRecord must match
                // the template's dataset name.
                this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("WeighingRecord", this.dtWeighing));
                this.reportViewer1.SetDisplayMode(DisplayMode.Normal);
                this.reportViewer1.ZoomMode = ZoomMode.PageWidth;
                this.reportViewer1.ZoomPercent = 100;

                // Only the title is passed here. The column captions were written straight into
                // the header cells by SetRdlcColumn.
                ReportParameter[] rptParams = new ReportParameter[]{
                    new ReportParameter("PTitle",this.Text)
                };
                this.reportViewer1.LocalReport.SetParameters(rptParams);
                this.reportViewer1.RefreshReport();
            }

        }
        #endregion
        #region 调整查询记录的报表列
        /// <summary>
        /// 调整查询记录的报表列
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private XmlDocument ModifyRdlc(DataTable dt)
        {
            #region  创建新报表，设置列         
            // 加载现有的 RDLC XML 文档，rdlc文档中设置位置信息
            XmlDocument xmlDoc = new XmlDocument();
            // The template must hold one field, one column, one column member, and a header row
            // and a detail row with one cell each. SetRdlcColumn clones these first entries for
            // every data column.
            xmlDoc.Load(Common.Veltevex.AssemblyDirectory + "/Forms/Reports/" + "WeighingRecord.rdlc");

            foreach (DataColumn dataColumn in dt.Columns)
            {
                // Caption is read before the rename because an unset Caption falls back to
                // ColumnName. Read afterwards, an uncaptioned column would show its random name as
                // its header.
                string colTitle = dataColumn.Caption;

                //把列名改为字母
                dataColumn.ColumnName = reportViewCommon.GetColName(4);
                string colName = dataColumn.ColumnName;

                // Each call appends one field, one column and one pair of cells. The report
                // therefore ends up with the template column followed by one column per data
                // column, in table order.
                SetRdlcColumn(xmlDoc, colName, colTitle);

            }

            //计算report宽度是否超过,打印幅面
            double dcolCount = 0;
            XmlNodeList tablecolXmlNodes = xmlDoc.GetElementsByTagName("TablixColumns");
            for (int i = 0; i < tablecolXmlNodes.Count; i++)
            {
                XmlNode tablecolXmlNode = tablecolXmlNodes[i];
                // Starting at j = 1 skips the template column, which is hidden below. Each child's
                // text is its width, and only a cm suffix is stripped before parsing. For example,
                // three added columns of 2.5cm each sum to 7.5.
                for (int j = 1; j < tablecolXmlNode.ChildNodes.Count; j++)
                {
                    string strColumnWidth = tablecolXmlNode.ChildNodes[j].InnerText;
                    if (!string.IsNullOrEmpty(strColumnWidth))
                        dcolCount += Convert.ToDouble(strColumnWidth.Replace("cm", ""));
                }

            }

            //更新文本框的宽度
            XmlNodeList textBoxXmlNodes = xmlDoc.GetElementsByTagName("Textbox");
            foreach (XmlNode node in textBoxXmlNodes)
            {
                // Textbox1's sixth child receives the summed width, so that box spans the visible
                // columns. The template's child order must put that value at index 5.
                if (node.Attributes["Name"].Value == "Textbox1" && node.ChildNodes[5] != null)
                {
                    node.ChildNodes[5].InnerText = dcolCount.ToString() + "cm";
                }
            }

            //处理隐藏列的情况，rdlc报表中添加了首行，不循环，所以不用-1
            XmlNodeList vNodeList = xmlDoc.GetElementsByTagName("TablixColumnHierarchy");
            // Node2 is the first column member, which belongs to the template column. Visibility
            // is appended to it, and Hidden is then written into Node2.FirstChild. This works only
            // if the template member has no children beforehand, so that Visibility becomes its
            // first child and Hidden=true hides the column.
            XmlNode Node2 = vNodeList.Item(0).FirstChild.FirstChild;
            XmlElement v3 = xmlDoc.CreateElement("Visibility", xmlDoc.DocumentElement.NamespaceURI);
            Node2.AppendChild(v3);
            XmlElement v4 = xmlDoc.CreateElement("Hidden", xmlDoc.DocumentElement.NamespaceURI);
            Node2.FirstChild.AppendChild(v4);
            Node2.FirstChild.FirstChild.InnerText = "true";  

            //添加页面冻结
            XmlNodeList rNodeList = xmlDoc.GetElementsByTagName("TablixRowHierarchy");
            // FixedData and RepeatOnNewPage on the first row member keep the header row in view
            // while scrolling and repeat it on each printed page.
            XmlElement v1 = xmlDoc.CreateElement("FixedData", xmlDoc.DocumentElement.NamespaceURI);
            v1.InnerText = "true";
            rNodeList.Item(0).FirstChild.FirstChild.AppendChild(v1);
            v1 = xmlDoc.CreateElement("RepeatOnNewPage", xmlDoc.DocumentElement.NamespaceURI);
            v1.InnerText = "true";
            rNodeList.Item(0).FirstChild.FirstChild.AppendChild(v1);

            #endregion
            return xmlDoc;
        }
        /// <summary>
        /// 添加列
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="colName"></param>
        /// <param name="colTitle"></param>
        private void SetRdlcColumn(XmlDocument xmlDoc, string colName, string colTitle)
        {
            #region 10.17已修改
            XmlNodeList fieldsXmlNodes = xmlDoc.GetElementsByTagName("Fields");
            // Clones the first Field and gives it the column's name. Its first child is taken as
            // the DataField, so the field reads the table column of the same four-letter name.
            XmlNode fieldsXmlNode = fieldsXmlNodes.Item(0).FirstChild.CloneNode(true);
            fieldsXmlNode.Attributes["Name"].Value = colName;
            fieldsXmlNode.FirstChild.InnerText = colName;
            fieldsXmlNodes.Item(0).AppendChild(fieldsXmlNode);

            XmlNodeList tablecolXmlNodes = xmlDoc.GetElementsByTagName("TablixColumns");
            XmlNode tablecolXmlNode = tablecolXmlNodes.Item(0).FirstChild;
            XmlNode cloneTablecolXmlNode = tablecolXmlNode.CloneNode(true);
            tablecolXmlNodes.Item(0).AppendChild(cloneTablecolXmlNode);

            XmlNodeList tablecolHXmlNodes = xmlDoc.GetElementsByTagName("TablixColumnHierarchy");
            XmlNode tablecolHXmlNode = tablecolHXmlNodes.Item(0).FirstChild.FirstChild;
            // The column members are cloned before ModifyRdlc adds the hidden flag to the template
            // member, so the added columns stay visible. Each clone also keeps the template
            // column's width.
            XmlNode cloneTablecolHXmlNode = tablecolHXmlNode.CloneNode(true);
            tablecolHXmlNodes.Item(0).FirstChild.AppendChild(cloneTablecolHXmlNode);

            XmlNodeList tableRowsXmlNodes = xmlDoc.GetElementsByTagName("TablixRows");
            //第2行的节点，为列头
            XmlNode tablerow2XmlNode = tableRowsXmlNodes.Item(0).FirstChild.ChildNodes[1];
            //第一列复制起始位置
            XmlNode tableRowCellXmlNode = tablerow2XmlNode.FirstChild;
            // For the header cell, the first cell of the first row is cloned. Its textbox is
            // renamed colName plus T so that it differs from the detail textbox named colName,
            // since report item names must be unique.
            XmlNode cloneTableRowCellXmlNode = tableRowCellXmlNode.CloneNode(true);
            //第一个tablixcell的textbox框节点，获取值
            XmlNode tableRowCellValuesXmlNode = cloneTableRowCellXmlNode.FirstChild.ChildNodes[0];
            tableRowCellValuesXmlNode.Attributes["Name"].Value = colName + "T";
            XmlNode tempXmlNode = tableRowCellValuesXmlNode.ChildNodes.Cast<XmlNode>()
                .Where(item => item.Name == "Paragraphs").FirstOrDefault();
            // The path Paragraphs, Paragraph, TextRuns, TextRun, Value must match the template's
            // layout. The column caption becomes the header text.
            tempXmlNode.FirstChild.FirstChild.FirstChild.FirstChild.InnerText = colTitle;

            (tableRowCellValuesXmlNode.ChildNodes.Cast<XmlNode>()
                .Where(item => item.Name == "rd:DefaultName").FirstOrDefault()).InnerText =
                colName + "T";
            tablerow2XmlNode.AppendChild(cloneTableRowCellXmlNode);

            //第3行为内容行
            XmlNode tablerow3XmlNode = tableRowsXmlNodes.Item(0).ChildNodes[1].ChildNodes[1];
            XmlNode tableRowCellXmlNode2 = tablerow3XmlNode.FirstChild;
            XmlNode cloneColXmlNode = tableRowCellXmlNode2.CloneNode(true);
            XmlNode cloneColValuesXmlNode = cloneColXmlNode.FirstChild.ChildNodes[0];
            cloneColValuesXmlNode.Attributes["Name"].Value = colName;

            XmlNode cloneTempXmlNode = cloneColValuesXmlNode.ChildNodes.Cast<XmlNode>()
                .Where(item => item.Name == "Paragraphs").FirstOrDefault();
            // For a column named abcd, the detail cell gets the expression =Fields!abcd.Value,
            // which ties it to the field added above.
            cloneTempXmlNode.FirstChild.FirstChild.FirstChild.FirstChild.InnerText =
                String.Format("=Fields!{0}.Value", colName);

            (cloneColValuesXmlNode.ChildNodes.Cast<XmlNode>()
                .Where(item => item.Name == "rd:DefaultName").FirstOrDefault()).InnerText =
                colName;

            tablerow3XmlNode.AppendChild(cloneColXmlNode);


            #endregion
        }
        /// <summary>
        /// xmlDoc转换为Stream
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        private Stream GetRdlcStream(XmlDocument xmlDoc)
        {
            Stream s1 = new MemoryStream();  //内存流，将XML文档保存到内存流中
            // XmlSerializer writes the document's XML into the memory stream. Rewinding to
            // position 0 lets LoadReportDefinition read from the start. The caller owns the stream
            // and disposes it.
            XmlSerializer xs = new XmlSerializer(typeof(XmlDocument));  //创建序列类对象，传入要序列化类型的Type
            xs.Serialize(s1, xmlDoc);  //将XML文档保存在创建的内存流中
            s1.Position = 0L;   //内存流开始位置从0算 
            return s1; //返回流  
        }
        #endregion

        #region 释放资源。
        /// <summary>
        /// 释放资源。
        /// </summary>
        /// <param name="disposing"></param>
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 设计器产生的代码，初始化报表视图控件
        /// <summary>
        /// 设计器产生的代码，初始化报表视图控件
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
            this.reportViewer1.Location = new System.Drawing.Point(0, 25);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.ServerReport.BearerToken = null;
            this.reportViewer1.Size = new System.Drawing.Size(721, 412);
            this.reportViewer1.TabIndex = 1;

            //
            //frm_Rpt_RdlcWeighingRecord
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(721, 437);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_RdlcWeighingRecord";
            this.Text = "称量记录查询";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new EventHandler(frm_Rpt_RdlcWeighingRecord_Load);
            this.Controls.SetChildIndex(reportViewer1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

}
