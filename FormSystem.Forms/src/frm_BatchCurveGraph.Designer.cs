namespace FormSystem.Forms
{
    partial class frm_BatchCurveGraph
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine1 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.txtCurrentCursorX = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnSubtract = new System.Windows.Forms.Button();
            this.cbCurrent = new System.Windows.Forms.CheckBox();
            this.cbPower = new System.Windows.Forms.CheckBox();
            this.cbTemperature = new System.Windows.Forms.CheckBox();
            this.cbSpeed = new System.Windows.Forms.CheckBox();
            this.cbPressure = new System.Windows.Forms.CheckBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.chartCurveGraph = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartCurveGraph)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.lblTotal);
            this.panel1.Controls.Add(this.txtCurrentCursorX);
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.btnSubtract);
            this.panel1.Controls.Add(this.cbCurrent);
            this.panel1.Controls.Add(this.cbPower);
            this.panel1.Controls.Add(this.cbTemperature);
            this.panel1.Controls.Add(this.cbSpeed);
            this.panel1.Controls.Add(this.cbPressure);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1465, 62);
            this.panel1.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.ForeColor = System.Drawing.Color.DarkGreen;
            this.label5.Location = new System.Drawing.Point(731, 23);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(103, 12);
            this.label5.TabIndex = 3;
            this.label5.Text = "Moment Select:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTotal
            // 
            this.lblTotal.AutoSize = true;
            this.lblTotal.Location = new System.Drawing.Point(1087, 23);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(17, 12);
            this.lblTotal.TabIndex = 6;
            this.lblTotal.Text = "/0";
            // 
            // txtCurrentCursorX
            // 
            this.txtCurrentCursorX.Location = new System.Drawing.Point(1010, 19);
            this.txtCurrentCursorX.Name = "txtCurrentCursorX";
            this.txtCurrentCursorX.Size = new System.Drawing.Size(61, 21);
            this.txtCurrentCursorX.TabIndex = 5;
            // 
            // btnAdd
            // 
            this.btnAdd.AutoSize = true;
            this.btnAdd.Location = new System.Drawing.Point(1122, 18);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(27, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = ">>";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnSubtract
            // 
            this.btnSubtract.AutoSize = true;
            this.btnSubtract.Location = new System.Drawing.Point(960, 18);
            this.btnSubtract.Name = "btnSubtract";
            this.btnSubtract.Size = new System.Drawing.Size(27, 23);
            this.btnSubtract.TabIndex = 4;
            this.btnSubtract.Text = "<<";
            this.btnSubtract.UseVisualStyleBackColor = true;
            this.btnSubtract.Click += new System.EventHandler(this.btnSubtract_Click);
            // 
            // cbCurrent
            // 
            this.cbCurrent.AutoSize = true;
            this.cbCurrent.Checked = true;
            this.cbCurrent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCurrent.Location = new System.Drawing.Point(576, 21);
            this.cbCurrent.Name = "cbCurrent";
            this.cbCurrent.Size = new System.Drawing.Size(48, 16);
            this.cbCurrent.TabIndex = 3;
            this.cbCurrent.Text = "电流";
            this.cbCurrent.UseVisualStyleBackColor = true;
            this.cbCurrent.CheckedChanged += new System.EventHandler(this.cbCurrent_CheckedChanged);
            // 
            // cbPower
            // 
            this.cbPower.AutoSize = true;
            this.cbPower.Checked = true;
            this.cbPower.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPower.Location = new System.Drawing.Point(476, 21);
            this.cbPower.Name = "cbPower";
            this.cbPower.Size = new System.Drawing.Size(48, 16);
            this.cbPower.TabIndex = 3;
            this.cbPower.Text = "功率";
            this.cbPower.UseVisualStyleBackColor = true;
            this.cbPower.CheckedChanged += new System.EventHandler(this.cbPower_CheckedChanged);
            // 
            // cbTemperature
            // 
            this.cbTemperature.AutoSize = true;
            this.cbTemperature.Checked = true;
            this.cbTemperature.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTemperature.Location = new System.Drawing.Point(378, 21);
            this.cbTemperature.Name = "cbTemperature";
            this.cbTemperature.Size = new System.Drawing.Size(48, 16);
            this.cbTemperature.TabIndex = 3;
            this.cbTemperature.Text = "温度";
            this.cbTemperature.UseVisualStyleBackColor = true;
            this.cbTemperature.CheckedChanged += new System.EventHandler(this.cbTemperature_CheckedChanged);
            // 
            // cbSpeed
            // 
            this.cbSpeed.AutoSize = true;
            this.cbSpeed.Checked = true;
            this.cbSpeed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSpeed.Location = new System.Drawing.Point(278, 21);
            this.cbSpeed.Name = "cbSpeed";
            this.cbSpeed.Size = new System.Drawing.Size(48, 16);
            this.cbSpeed.TabIndex = 3;
            this.cbSpeed.Text = "转速";
            this.cbSpeed.UseVisualStyleBackColor = true;
            this.cbSpeed.CheckedChanged += new System.EventHandler(this.cbSpeed_CheckedChanged);
            // 
            // cbPressure
            // 
            this.cbPressure.AutoSize = true;
            this.cbPressure.Checked = true;
            this.cbPressure.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPressure.Location = new System.Drawing.Point(176, 21);
            this.cbPressure.Name = "cbPressure";
            this.cbPressure.Size = new System.Drawing.Size(48, 16);
            this.cbPressure.TabIndex = 3;
            this.cbPressure.Text = "压力";
            this.cbPressure.UseVisualStyleBackColor = true;
            this.cbPressure.CheckedChanged += new System.EventHandler(this.cbPressure_CheckedChanged);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.White;
            this.btnExport.Location = new System.Drawing.Point(14, 14);
            this.btnExport.Margin = new System.Windows.Forms.Padding(4);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(100, 31);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "导出";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // chartCurveGraph
            // 
            this.chartCurveGraph.AntiAliasing = System.Windows.Forms.DataVisualization.Charting.AntiAliasingStyles.None;
            chartArea1.AxisX.IsLabelAutoFit = false;
            chartArea1.AxisX.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            stripLine1.BackColor = System.Drawing.Color.Red;
            stripLine1.StripWidth = 1D;
            chartArea1.AxisX.StripLines.Add(stripLine1);
            chartArea1.AxisX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold);
            chartArea1.AxisY.IsLabelAutoFit = false;
            chartArea1.AxisY.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            chartArea1.BackColor = System.Drawing.Color.White;
            chartArea1.CursorX.IsUserEnabled = true;
            chartArea1.CursorX.LineColor = System.Drawing.Color.DarkBlue;
            chartArea1.CursorX.LineWidth = 2;
            chartArea1.InnerPlotPosition.Auto = false;
            chartArea1.InnerPlotPosition.Height = 90.55851F;
            chartArea1.InnerPlotPosition.Width = 95F;
            chartArea1.InnerPlotPosition.X = 5F;
            chartArea1.InnerPlotPosition.Y = 2.23404F;
            chartArea1.Name = "ChartArea1";
            chartArea1.Position.Auto = false;
            chartArea1.Position.Height = 94F;
            chartArea1.Position.Width = 75F;
            chartArea1.Position.X = 4F;
            this.chartCurveGraph.ChartAreas.Add(chartArea1);
            this.chartCurveGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.BackColor = System.Drawing.Color.White;
            legend1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            legend1.IsDockedInsideChartArea = false;
            legend1.IsTextAutoFit = false;
            legend1.Name = "Legend1";
            legend1.Position.Auto = false;
            legend1.Position.Height = 60F;
            legend1.Position.Width = 20F;
            legend1.Position.X = 80F;
            legend1.Position.Y = 3F;
            legend1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chartCurveGraph.Legends.Add(legend1);
            this.chartCurveGraph.Location = new System.Drawing.Point(0, 87);
            this.chartCurveGraph.Margin = new System.Windows.Forms.Padding(4);
            this.chartCurveGraph.Name = "chartCurveGraph";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.IsVisibleInLegend = false;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chartCurveGraph.Series.Add(series1);
            this.chartCurveGraph.Size = new System.Drawing.Size(1465, 643);
            this.chartCurveGraph.TabIndex = 8;
            this.chartCurveGraph.Text = "CurveGraph";
            title1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            this.chartCurveGraph.Titles.Add(title1);
            // 
            // frm_BatchCurveGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Linen;
            this.ClientSize = new System.Drawing.Size(1465, 730);
            this.Controls.Add(this.chartCurveGraph);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_BatchCurveGraph";
            this.ShowIcon = false;
            this.Text = "frm_BatchCurveGraph";
            this.Load += new System.EventHandler(this.frm_BatchCurveGraph_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.chartCurveGraph, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartCurveGraph)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.TextBox txtCurrentCursorX;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnSubtract;
        private System.Windows.Forms.CheckBox cbCurrent;
        private System.Windows.Forms.CheckBox cbPower;
        private System.Windows.Forms.CheckBox cbTemperature;
        private System.Windows.Forms.CheckBox cbSpeed;
        private System.Windows.Forms.CheckBox cbPressure;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartCurveGraph;
    }
}
