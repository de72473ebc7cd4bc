/*
 * Plots one batch's recorded curves on a chart. Each measurement has its own table with XValues
 * (seconds), YValues, ValueIndex, ProcessName and ProcessType columns. HasDataSource must run
 * before the form loads: it fetches the tables, drops repeated neighbouring X readings, renumbers
 * ValueIndex and picks dtMaxData, the table that reaches the largest X, which then drives every
 * cursor lookup. On load, btnQuery_Click builds the series, legend title, grids and stage strip
 * lines, then puts the cursor at the start. Dragging, the step buttons, the text box and the check
 * boxes all move the cursor through chartCurveGraph_CursorPositionChanging, which snaps to a
 * recorded sample and labels each shown series.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FormSystem.Forms.frmTemplates;
using FormSystem.BLL.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;


namespace FormSystem.Forms
{
    public partial class frm_BatchCurveGraph : FrmTemp3
    {
        /// <summary>
        /// Chart series, one per curve. Under Common.Veltevex.UseHighMixerControl only TemperatureSeries
        /// and CurrentSeries are created and the other three stay null, so every use of them sits
        /// behind that same flag.
        /// </summary>
        Series PressureSeries;
        Series SpeedSeries;
        Series TemperatureSeries;
        Series PowerSeries;
        Series CurrentSeries;

        /// <summary>
        /// Curve tables as returned by GetCurveValues, after SetLang and DeletebyXRepeat. Their
        /// rows are numbered 0..n-1 in ValueIndex, and the cursor code finds rows by that column.
        /// </summary>
        DataTable dtPressure;
        DataTable dtSpeed;
        DataTable dtTemperature;
        DataTable dtPower;
        DataTable dtCurrent;
        /// <summary>
        /// Points at whichever curve table reaches the largest XValues. Its XValues are the only
        /// positions the cursor can settle on, and its ValueIndex is then applied to all the other
        /// tables.
        /// </summary>
        DataTable dtMaxData;

        /// <summary>
        /// Rebuilt from dicConfig in Load, HasDataSource and SetTemperatureLable, each time with
        /// the same connection-string formatting.
        /// </summary>
        B_Rpt_DataCollection brd;

        /// <summary>
        /// English defaults for captions and chart texts. Initialize_Param replaces them with
        /// translations, and the series names and legend texts are built from sPressure through
        /// sCurrent, so these must be set before Initialize_chartCurveGraph runs.
        /// </summary>
        string sConstantTemperatureMixing = "Constant temperature mixing:";
        string sBeginTime = "Begin time:";
        string sEndTime = "Finish time:";
        string sLowestTemperature = "Lowest temperature:";
        string sHighestTemperature = "Highest temperature:";
        string sPressure = "Pressure";
        string sSpeed = "Speed";
        string sTemperature = "Temperature";
        string sPower = "Power";
        string sCurrent = "Current";
        string sWorkOrderNo = "W/O No:";
        string sBatchNo = "Batch:";
        string sFormulaNo = "Formula No:";
        string sFormulaName = "Formula Name:";
        /// <summary>
        /// Header block built in Initialize_chartCurveGraph from the begin time and the batch
        /// identity; it is the base of the legend title.
        /// </summary>
        string sMainInfo = "";

        /// <summary>
        /// 是否恒温调色
        /// </summary>
        bool bConstantTemperature = false;
        /// <summary>
        /// Summary of the constant-temperature phase, filled by SetTemperatureLable, in seconds and
        /// degrees. The two ...Time fields hold X positions that the cursor handler uses to pin
        /// markers on the lowest and highest readings.
        /// </summary>
        decimal ConstantBeginTime = 0;
        decimal ConstantEndTime = 0;
        decimal ConstantLowestTemperature = 0;
        decimal ConstantHighestTemperature = 0;
        decimal ConstantLowestTemperatureTime = 0;
        decimal ConstantHighestTemperatureTime = 0;

        /// <summary>
        /// Translated name of the series whose table became dtMaxData; set in HasDataSource.
        /// </summary>
        string MaxDataSeriesName = "";

        string WorkOrderNo = "";
        string FormulaNo = "";
        string FormulaName = "";
        int Batch = 0;
        /// <summary>
        /// X of the last accepted cursor position. The step buttons search dtMaxData for it, and
        /// the check-box handlers replay it.
        /// </summary>
        int CurrentCursorX = 0;
        /// <summary>
        /// Marker size and shape applied to the highlighted sample of each series.
        /// </summary>
        int MarkerSize = 5;
        MarkerStyle MarkerStyle = MarkerStyle.Circle;
        /// <summary>
        /// Largest row count among the loaded tables after de-duplication. It bounds the stage scan
        /// and the forward step, and it scales the strip width.
        /// </summary>
        int iCount = 0;
        /// <summary>
        /// Largest XValues over all loaded tables. The cursor is clamped to it and lblTotal shows
        /// it.
        /// </summary>
        int MaxXValue = 0;

        /// <summary>
        /// Largest YValues across the tables, used to size the Y grid as 5 * ceil(max/100).
        /// </summary>
        decimal maxYValue = 1;

        /// <summary>
        /// Maps the X of the last sample of each process stage to that stage's translated name;
        /// each entry becomes one red strip line.
        /// </summary>
        Dictionary<int, string> DicStripLine = new Dictionary<int, string>();

        /// <summary>
        /// Builds only the controls and the form size. No work order is set, so HasDataSource
        /// returns false for a form made this way.
        /// </summary>
        public frm_BatchCurveGraph()
        {
            InitializeComponent();

            SetFormSize();
        }

        /// <summary>
        /// Stores the batch identity and the dictionaries before SetLanguage and Initialize_Param,
        /// because both read translations through them right away.
        /// </summary>
        public frm_BatchCurveGraph(string sWorkOrder, int iBatch, string sFormulaNo, string sFormulaName, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
        {
            InitializeComponent();

            this.WorkOrderNo = sWorkOrder;
            this.Batch = iBatch;
            this.FormulaNo = sFormulaNo;
            this.FormulaName = sFormulaName;
            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;

            SetLanguage();
            Initialize_Param();
            SetFormSize();
        }

        /// <summary>
        /// Loads translated captions for the check boxes and chart texts, keeping an English
        /// default wherever LanguageTips returns it. Any exception is shown in a message box, and
        /// the strings not yet reached keep their earlier values.
        /// </summary>
        private void Initialize_Param()
        {
            try
            {
                this.cbPressure.Text = this.sPressure = LanguageTips(this.Name, "W0577", "Pressure");
                this.cbSpeed.Text = this.sSpeed = LanguageTips(this.Name, "W0578", "Speed");
                this.cbTemperature.Text = this.sTemperature = LanguageTips(this.Name, "W0579", "Temperature");
                this.cbPower.Text = this.sPower = LanguageTips(this.Name, "W0580", "Power");
                this.cbCurrent.Text = this.sCurrent = LanguageTips(this.Name, "W0581", "Current");
                this.sWorkOrderNo = LanguageTips(this.Name, "label1", "W/O No:");
                this.sBatchNo = LanguageTips(this.Name, "label2", "Batch:");
                this.sFormulaNo = LanguageTips(this.Name, "label4", "Formula No:");
                this.sFormulaName = LanguageTips(this.Name, "label6", "Formula Name:");

                this.sConstantTemperatureMixing = LanguageTips(this.Name, "W0885", "Constant temperature mixing:");
                // The English defaults already end with a colon, so only a translated text gets
                // one appended: a translation "Begin" becomes "Begin:". The same rule repeats for
                // the four texts below.
                if (this.sConstantTemperatureMixing != "Constant temperature mixing:")
                {
                    this.sConstantTemperatureMixing = LanguageTips(this.Name, "W0885", "Constant temperature mixing:") + ":";
                }

                this.sBeginTime = LanguageTips(this.Name, "W0750", "Begin time:");
                if (this.sBeginTime != "Begin time:")
                {
                    this.sBeginTime = LanguageTips(this.Name, "W0750", "Begin time:") + ":";
                }

                this.sEndTime = LanguageTips(this.Name, "W0751", "Finish time:");
                if (this.sEndTime != "Finish time:")
                {
                    this.sEndTime = LanguageTips(this.Name, "W0751", "Finish time:") + ":";
                }

                this.sLowestTemperature = LanguageTips(this.Name, "W0946", "Lowest temperature:");
                if (this.sLowestTemperature != "Lowest temperature:")
                {
                    this.sLowestTemperature = LanguageTips(this.Name, "W0946", "Lowest temperature:") + ":";
                }

                this.sHighestTemperature = LanguageTips(this.Name, "W0947", "Highest temperature:");
                if (this.sHighestTemperature != "Highest temperature:")
                {
                    this.sHighestTemperature = LanguageTips(this.Name, "W0947", "Highest temperature:") + ":";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds the legend title and the empty series. It reads dtMaxData's first row, so
        /// HasDataSource must have returned true first. It also runs SetTemperatureLable, which
        /// sets bConstantTemperature before btnQuery_Click reads it.
        /// </summary>
        private void Initialize_chartCurveGraph()
        {
            // The XTimes of the first dtMaxData row is shown as the batch begin time.
            sMainInfo = sBeginTime + dtMaxData.Rows[0]["XTimes"].ToString() + Environment.NewLine +
                        sWorkOrderNo + WorkOrderNo + Environment.NewLine +
                        sBatchNo + Batch + Environment.NewLine +
                        sFormulaNo + FormulaNo + Environment.NewLine +
                        sFormulaName + FormulaName + Environment.NewLine;

            // SetTemperatureLable appends the constant-temperature block when such a phase exists
            // and otherwise hands back sMainInfo unchanged.
            string tempTitle = SetTemperatureLable(sMainInfo);
            this.chartCurveGraph.Legends[0].Title = tempTitle;   //图标题内容
            this.chartCurveGraph.Legends[0].TitleAlignment = StringAlignment.Near;

            // Removes every series, including the placeholder Series1, so only the curves built
            // below remain. The series names come from the translated captions, and the chart
            // needs them to be distinct.
            this.chartCurveGraph.Series.Clear();
            
            int BorderWidth = 1;

            // Pressure, speed and power are created only when the high-mixer setting is off; the
            // cursor and toggle code test the flag the same way.
            if (!Common.Veltevex.UseHighMixerControl)
            {
                PressureSeries = new Series(sPressure);
                PressureSeries.BorderWidth = BorderWidth;  //比例尺粗细
                PressureSeries.Color = System.Drawing.Color.FromArgb(0x0, 0x33, 0xFF);  //自定义颜色
                PressureSeries.ChartType = SeriesChartType.Line;
                this.chartCurveGraph.Series.Add(PressureSeries);

                SpeedSeries = new Series(sSpeed);
                SpeedSeries.BorderWidth = BorderWidth;  //比例尺粗细
                SpeedSeries.Color = System.Drawing.Color.FromArgb(0x33, 0xFF, 0x33);  //自定义颜色
                SpeedSeries.ChartType = SeriesChartType.Line;
                this.chartCurveGraph.Series.Add(SpeedSeries);

                PowerSeries = new Series(sPower);
                PowerSeries.BorderWidth = BorderWidth;  //比例尺粗细
                PowerSeries.Color = System.Drawing.Color.FromArgb(0x66, 0xFF, 0xFF);  //自定义颜色
                PowerSeries.ChartType = SeriesChartType.Line;
                this.chartCurveGraph.Series.Add(PowerSeries);
            }

            TemperatureSeries = new Series(sTemperature);
            TemperatureSeries.BorderWidth = BorderWidth;  //比例尺粗细
            TemperatureSeries.Color = System.Drawing.Color.FromArgb(0xFF, 0x0, 0x0);  //自定义颜色
            TemperatureSeries.ChartType = SeriesChartType.Line;
            this.chartCurveGraph.Series.Add(TemperatureSeries);

            CurrentSeries = new Series(sCurrent);
            CurrentSeries.BorderWidth = BorderWidth;  //比例尺粗细
            CurrentSeries.Color = System.Drawing.Color.FromArgb(0xFF, 0x3C, 0x9D);  //自定义颜色
            CurrentSeries.ChartType = SeriesChartType.Line;
            this.chartCurveGraph.Series.Add(CurrentSeries);

            // An interval of 1 keeps user-chosen positions whole, which the handler needs because
            // it parses the new position as an int.
            this.chartCurveGraph.ChartAreas[0].CursorX.IsUserEnabled = true;
            this.chartCurveGraph.ChartAreas[0].CursorX.Interval = 1;
            this.chartCurveGraph.ChartAreas[0].AxisX.Title = "(s)";
            this.chartCurveGraph.ChartAreas[0].CursorX.Position = 0;
            this.chartCurveGraph.ChartAreas[0].CursorX.LineWidth = 1;
            // Every cursor move, by mouse or by the calls in this class, goes through this
            // handler.
            this.chartCurveGraph.CursorPositionChanging += new EventHandler<CursorEventArgs>(chartCurveGraph_CursorPositionChanging);
        }   
    
        /// <summary>
        /// Picks the data-access object, hides the three curves that are not built under the
        /// high-mixer setting, then calls btnQuery_Click directly to draw the chart.
        /// </summary>
        private void frm_BatchCurveGraph_Load(object sender, EventArgs e)
        {
            showStyle(this.Controls);

            if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
            {
                // The "connstring" entry is a format string filled with DBIP and a fixed "15".
                // Without both keys, the parameterless constructor is used.
                brd = new B_Rpt_DataCollection(string.Format(dicConfig["connstring"], dicConfig["DBIP"], "15"));
            }
            else
            {
                brd = new B_Rpt_DataCollection();
            }

            if (Common.Veltevex.UseHighMixerControl)
            {
                this.cbPressure.Visible = false;
                this.cbSpeed.Visible = false;
                this.cbPower.Visible = false;
            }

            this.chartCurveGraph.ChartAreas[0].Visible = true;

            btnQuery_Click(null, null);
        }

        /// <summary>
        /// Moves the cursor to the recorded sample nearest the requested X and refreshes markers,
        /// point labels and legend values. Other methods call it directly with a new
        /// CursorEventArgs and a null or empty sender, so it never reads the sender.
        /// </summary>
        void chartCurveGraph_CursorPositionChanging(object sender, CursorEventArgs e)
        {
            // NewPosition is a double. Parsing its text as an int works for whole positions, which
            // the interval of 1 and every caller supply.
            int Position = int.Parse(e.NewPosition.ToString());

            // Past the last reading, the position is clamped and the handler runs again with
            // MaxXValue, so the snap and the relabelling are done for the clamped value.
            if (Position > MaxXValue)
            {
                e.NewPosition = MaxXValue;
                CursorEventArgs eMaxXValue = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, MaxXValue);
                chartCurveGraph_CursorPositionChanging(null, eMaxXValue);
                return;
            }

            // ValueIndex of the dtMaxData row nearest Position, found by GetPositionIndex when no
            // row matches exactly.
            int PointValueIndex = GetPositionIndex(Position);

            if (PointValueIndex < 0)
            {
                // A negative index leaves the cursor at the last accepted position.
                this.chartCurveGraph.ChartAreas[0].CursorX.Position = CurrentCursorX;
                e.NewPosition = CurrentCursorX;
                return;
            }

            // Clears every marker and label first, so only the current sample stays highlighted.
            // Each series is reset through a list copy of its points.
            if (!Common.Veltevex.UseHighMixerControl)
            {
                PressureSeries.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                PressureSeries.Points.ToList().ForEach(P => P.Label = "");
                PressureSeries.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);
                SpeedSeries.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                SpeedSeries.Points.ToList().ForEach(P => P.Label = "");
                SpeedSeries.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);
                PowerSeries.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                PowerSeries.Points.ToList().ForEach(P => P.Label = "");
                PowerSeries.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);
            }

            TemperatureSeries.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
            TemperatureSeries.Points.ToList().ForEach(P => P.Label = "");
            TemperatureSeries.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);

            CurrentSeries.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
            CurrentSeries.Points.ToList().ForEach(P => P.Label = "");
            CurrentSeries.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);

            DataRow[] drs = null;

            // The same ValueIndex is looked up in every table, so each series highlights its Nth
            // remaining sample. Those samples line up in time only where the tables share X
            // values.
            string sqlExpress = "ValueIndex=" + PointValueIndex;

            drs = dtMaxData.Select(sqlExpress);
            // Position becomes the X of the snapped row: a request of 11 between readings at 10
            // and 12 ends at 12.
            Position = int.Parse(drs[0]["XValues"].ToString());

            if (!Common.Veltevex.UseHighMixerControl)
            {
                drs = dtPressure.Select(sqlExpress);
                // A curve that is unchecked, or has no row at this index, shows ":0" in the legend
                // and gets no marker.
                if (cbPressure.Checked && dtPressure != null && drs != null && drs.Length > 0)
                {
                    PressureSeries.LegendText = sPressure + ":" + drs[0]["YValues"].ToString();
                    // ValueIndex equals the point's place in the series because DataBind added the
                    // points in the same row order that DeletebyXRepeat numbered.
                    PressureSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].MarkerSize = MarkerSize;
                    PressureSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].MarkerStyle = MarkerStyle;
                    PressureSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].Label = drs[0]["YValues"].ToString();
                    PressureSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                }
                else
                {
                    PressureSeries.LegendText = sPressure + ":0";
                }

                // Speed follows the same pattern as pressure.
                drs = dtSpeed.Select(sqlExpress);
                if (cbSpeed.Checked && dtSpeed != null && drs != null && drs.Length > 0)
                {
                    SpeedSeries.LegendText = sSpeed + ":" + drs[0]["YValues"].ToString();
                    SpeedSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].MarkerSize = MarkerSize;
                    SpeedSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].MarkerStyle = MarkerStyle;
                    SpeedSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].Label = drs[0]["YValues"].ToString();
                    SpeedSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                }
                else
                {
                    SpeedSeries.LegendText = sSpeed + ":0";
                }

                // During a constant-temperature phase, the lowest and highest readings stay marked
                // on the temperature curve with an "X,Y" label, whatever the cursor position. Each
                // time is first mapped through dtMaxData to a ValueIndex.
                if (this.bConstantTemperature)
                {
                    DataRow[] c_drs = null;
                    string c_sqlExpress = "";

                    int c_PointValueIndex = 0;
                    // XValues is read as int elsewhere, so this decimal has no fraction and its
                    // text parses as an int.
                    c_PointValueIndex = GetPositionIndex(int.Parse(ConstantLowestTemperatureTime.ToString()));
                    c_sqlExpress = "ValueIndex=" + c_PointValueIndex;
                    c_drs = dtTemperature.Select(c_sqlExpress);
                    if (c_drs != null && c_drs.Length > 0)
                    {
                        TemperatureSeries.Points[int.Parse(c_drs[0]["ValueIndex"].ToString())].MarkerSize = this.MarkerSize;
                        TemperatureSeries.Points[int.Parse(c_drs[0]["ValueIndex"].ToString())].MarkerStyle = this.MarkerStyle;
                        TemperatureSeries.Points[int.Parse(c_drs[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                        TemperatureSeries.Points[int.Parse(c_drs[0]["ValueIndex"].ToString())].LabelForeColor = Color.DarkBlue;
                        TemperatureSeries.Points[int.Parse(c_drs[0]["ValueIndex"].ToString())].Label = c_drs[0]["XValues"].ToString() + "," + c_drs[0]["YValues"].ToString();
                    }
                    c_PointValueIndex = GetPositionIndex(int.Parse(ConstantHighestTemperatureTime.ToString()));
                    c_sqlExpress = "ValueIndex=" + c_PointValueIndex;
                    c_drs = dtTemperature.Select(c_sqlExpress);
                    if (c_drs != null && c_drs.Length > 0)
                    {
                        TemperatureSeries.Points[int.Parse(c_drs[0]["ValueIndex"].ToString())].MarkerSize = this.MarkerSize;
                        TemperatureSeries.Points[int.Parse(c_drs[0]["ValueIndex"].ToString())].MarkerStyle = this.MarkerStyle;
                        TemperatureSeries.Points[int.Parse(c_drs[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                        TemperatureSeries.Points[int.Parse(c_drs[0]["ValueIndex"].ToString())].LabelForeColor = Color.DarkBlue;
                        TemperatureSeries.Points[int.Parse(c_drs[0]["ValueIndex"].ToString())].Label = c_drs[0]["XValues"].ToString() + "," + c_drs[0]["YValues"].ToString();
                    }
                }


                // Power follows the same pattern as pressure.
                drs = dtPower.Select(sqlExpress);
                if (cbPower.Checked && dtPower != null && drs != null && drs.Length > 0)
                {
                    PowerSeries.LegendText = sPower + ":" + drs[0]["YValues"].ToString();
                    PowerSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].MarkerSize = MarkerSize;
                    PowerSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].MarkerStyle = MarkerStyle;
                    PowerSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].Label = drs[0]["YValues"].ToString();
                    PowerSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                }
                else
                {
                    PowerSeries.LegendText = sPower + ":0";
                }
            }

            // Temperature and current are handled outside the flag because they exist in both
            // layouts. The cursor's temperature marker is set after the constant-phase ones, so
            // when they share a point its label wins.
            drs = dtTemperature.Select(sqlExpress);
            if (cbTemperature.Checked && dtTemperature != null && drs != null && drs.Length > 0)
            {
                TemperatureSeries.LegendText = sTemperature + ":" + drs[0]["YValues"].ToString();
                TemperatureSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].MarkerSize = MarkerSize;
                TemperatureSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].MarkerStyle = MarkerStyle;
                TemperatureSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].Label = drs[0]["YValues"].ToString();
                TemperatureSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
            }
            else
            {
                TemperatureSeries.LegendText = sTemperature + ":0";
            }

            // Current follows the same pattern as temperature.
            drs = dtCurrent.Select(sqlExpress);
            if (cbCurrent.Checked && dtCurrent != null && drs != null && drs.Length > 0)
            {
                CurrentSeries.LegendText = sCurrent + ":" + drs[0]["YValues"].ToString();
                CurrentSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].MarkerSize = MarkerSize;
                CurrentSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].MarkerStyle = MarkerStyle;
                CurrentSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].Label = drs[0]["YValues"].ToString();
                CurrentSeries.Points[int.Parse(drs[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
            }
            else
            {
                CurrentSeries.LegendText = sCurrent + ":0";
            }

            // The snapped X is stored, shown in the text box, and written back to both the cursor
            // and the event, so the chart does not move to the raw request.
            CurrentCursorX = Position;
            txtCurrentCursorX.Text = CurrentCursorX.ToString();

            this.chartCurveGraph.ChartAreas[0].CursorX.Position = CurrentCursorX;
            e.NewPosition = CurrentCursorX;
        }

        /// <summary>
        /// Loads the five curve tables for the batch and derives iCount, MaxXValue and dtMaxData.
        /// Returns false when there is no work order, when the batch is below 1, or when every
        /// loaded table is empty. Exceptions from the queries are rethrown to the caller.
        /// </summary>
        public bool HasDataSource()
        {
            try
            {
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                {
                    brd = new B_Rpt_DataCollection(string.Format(dicConfig["connstring"], dicConfig["DBIP"], "15"));
                }
                else
                {
                    brd = new B_Rpt_DataCollection();
                }

                // This check comes after brd is built, so brd is replaced even when the result is
                // false.
                if (string.IsNullOrEmpty(this.WorkOrderNo) || this.Batch < 1)
                { return false; }

                // The last argument of GetCurveValues follows Common.Veltevex.DataCollectionUseMysql;
                // the two branches differ only there. All five tables are loaded in both layouts.
                if (Common.Veltevex.DataCollectionUseMysql)
                {
                    dtPressure = brd.GetCurveValues("Pressure", this.WorkOrderNo, this.Batch.ToString(), true);
                    SetLang(dtPressure);
                    dtSpeed = brd.GetCurveValues("Speed", this.WorkOrderNo, this.Batch.ToString(), true);
                    SetLang(dtSpeed);
                    dtTemperature = brd.GetCurveValues("Temperature", this.WorkOrderNo, this.Batch.ToString(), true);
                    SetLang(dtTemperature);
                    dtPower = brd.GetCurveValues("Power", this.WorkOrderNo, this.Batch.ToString(), true);
                    SetLang(dtPower);
                    dtCurrent = brd.GetCurveValues("Current", this.WorkOrderNo, this.Batch.ToString(), true);
                    SetLang(dtCurrent);
                }
                else
                {
                    dtPressure = brd.GetCurveValues("Pressure", this.WorkOrderNo, this.Batch.ToString(), false);
                    SetLang(dtPressure);
                    dtSpeed = brd.GetCurveValues("Speed", this.WorkOrderNo, this.Batch.ToString(), false);
                    SetLang(dtSpeed);
                    dtTemperature = brd.GetCurveValues("Temperature", this.WorkOrderNo, this.Batch.ToString(), false);
                    SetLang(dtTemperature);
                    dtPower = brd.GetCurveValues("Power", this.WorkOrderNo, this.Batch.ToString(),false);
                    SetLang(dtPower);
                    dtCurrent = brd.GetCurveValues("Current", this.WorkOrderNo, this.Batch.ToString(),false);
                    SetLang(dtCurrent);
                }

                // Duplicates must be gone before rows are counted and before the ValueIndex column
                // is relied on.
                this.DeletebyXRepeat();

                if (!Common.Veltevex.UseHighMixerControl)
                {
                    // iCount is the largest row count across the tables, which may differ from
                    // dtMaxData's own row count.
                    iCount = dtPressure.Rows.Count;

                    if (iCount < dtSpeed.Rows.Count) iCount = dtSpeed.Rows.Count;
                    if (iCount < dtTemperature.Rows.Count) iCount = dtTemperature.Rows.Count;
                    if (iCount < dtPower.Rows.Count) iCount = dtPower.Rows.Count;
                    if (iCount < dtCurrent.Rows.Count) iCount = dtCurrent.Rows.Count;
                    // When every table is empty after de-duplication, there is nothing to draw.
                    if (iCount < 1)
                    {
                        return false;
                    }

                    // Max needs an int XValues column. An empty table gives int.MinValue, so any
                    // table with rows replaces it.
                    this.MaxXValue = dtPressure.AsEnumerable().Max(r => (int?)r.Field<int>("XValues")) ?? int.MinValue;
                    // Pressure is the first candidate. A later table replaces it only with a
                    // strictly larger X, so ties keep the earlier table in the order pressure,
                    // speed, temperature, power, current.
                    dtMaxData = dtPressure;
                    MaxDataSeriesName = sPressure;

                    int c_MaxXValue = dtSpeed.AsEnumerable().Max(r => (int?)r.Field<int>("XValues")) ?? int.MinValue;
                    if (this.MaxXValue < c_MaxXValue)
                    {
                        this.MaxXValue = c_MaxXValue;
                        dtMaxData = dtSpeed;
                        MaxDataSeriesName = sSpeed;
                    }
                    c_MaxXValue = dtTemperature.AsEnumerable().Max(r => (int?)r.Field<int>("XValues")) ?? int.MinValue;
                    if (this.MaxXValue < c_MaxXValue)
                    {
                        this.MaxXValue = c_MaxXValue;
                        dtMaxData = dtTemperature;
                        MaxDataSeriesName = sTemperature;
                    }
                    c_MaxXValue = dtPower.AsEnumerable().Max(r => (int?)r.Field<int>("XValues")) ?? int.MinValue;
                    if (this.MaxXValue < c_MaxXValue)
                    {
                        this.MaxXValue = c_MaxXValue;
                        dtMaxData = dtPower;
                        MaxDataSeriesName = sPower;
                    }
                    c_MaxXValue = dtCurrent.AsEnumerable().Max(r => (int?)r.Field<int>("XValues")) ?? int.MinValue;
                    if (this.MaxXValue < c_MaxXValue)
                    {
                        this.MaxXValue = c_MaxXValue;
                        dtMaxData = dtCurrent;
                        MaxDataSeriesName = sCurrent;
                    }
                }
                else
                {
                    // Under the high-mixer setting, only temperature and current are counted.
                    iCount = dtTemperature.Rows.Count;

                    if (iCount < dtCurrent.Rows.Count) iCount = dtCurrent.Rows.Count;

                    if (iCount < 1)
                    {
                        return false;
                    }

                    // Temperature is the first candidate, so it wins a tie with current.
                    this.MaxXValue = dtTemperature.AsEnumerable().Max(r => (int?)r.Field<int>("XValues")) ?? int.MinValue;
                    dtMaxData = dtTemperature;
                    MaxDataSeriesName = sTemperature;

                    int c_MaxXValue = dtCurrent.AsEnumerable().Max(r => (int?)r.Field<int>("XValues")) ?? int.MinValue;
                    if (this.MaxXValue < c_MaxXValue)
                    {
                        this.MaxXValue = c_MaxXValue;
                        dtMaxData = dtCurrent;
                        MaxDataSeriesName = sCurrent;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes each row whose XValues text equals that of the row just before it, keeping the
        /// first of each run, then renumbers ValueIndex from 0. For example, X values 0,1,1,2
        /// scanned from the end lose the second 1, leaving 0,1,2 with indexes 0,1,2. Only
        /// neighbours are compared, so equal X values that are not adjacent both stay.
        /// </summary>
        private void DeletebyXRepeat()
        {
            try
            {                
                if (!Common.Veltevex.UseHighMixerControl)
                {
                    // Walking backwards keeps the indexes of rows not yet visited valid after
                    // RemoveAt.
                    for (int i = dtPressure.Rows.Count - 1; i > 0; i--)
                    {
                        if (dtPressure.Rows[i]["XValues"].ToString() == dtPressure.Rows[i - 1]["XValues"].ToString())
                        {
                            dtPressure.Rows.RemoveAt(i);
                        }
                    }
                    // Renumbering makes ValueIndex equal the row position, which the cursor
                    // lookups and the DataBind order rely on.
                    for (int i = 0; i < dtPressure.Rows.Count; i++)
                    {
                        dtPressure.Rows[i]["ValueIndex"] = i;
                    }
                    for (int i = dtSpeed.Rows.Count - 1; i > 0; i--)
                    {
                        if (dtSpeed.Rows[i]["XValues"].ToString() == dtSpeed.Rows[i - 1]["XValues"].ToString())
                        {
                            dtSpeed.Rows.RemoveAt(i);
                        }
                    }
                    for (int i = 0; i < dtSpeed.Rows.Count; i++)
                    {
                        dtSpeed.Rows[i]["ValueIndex"] = i;
                    }
                    for (int i = dtPower.Rows.Count - 1; i > 0; i--)
                    {
                        if (dtPower.Rows[i]["XValues"].ToString() == dtPower.Rows[i - 1]["XValues"].ToString())
                        {
                            dtPower.Rows.RemoveAt(i);
                        }
                    }
                    for (int i = 0; i < dtPower.Rows.Count; i++)
                    {
                        dtPower.Rows[i]["ValueIndex"] = i;
                    }
                }

                for (int i = dtTemperature.Rows.Count - 1; i > 0; i--)
                {
                    if (dtTemperature.Rows[i]["XValues"].ToString() == dtTemperature.Rows[i - 1]["XValues"].ToString())
                    {
                        dtTemperature.Rows.RemoveAt(i);
                    }
                }
                for (int i = 0; i < dtTemperature.Rows.Count; i++)
                {
                    dtTemperature.Rows[i]["ValueIndex"] = i;
                }



                for (int i = dtCurrent.Rows.Count - 1; i > 0; i--)
                {
                    if (dtCurrent.Rows[i]["XValues"].ToString() == dtCurrent.Rows[i - 1]["XValues"].ToString())
                    {
                        dtCurrent.Rows.RemoveAt(i);
                    }
                }
                for (int i = 0; i < dtCurrent.Rows.Count; i++)
                {
                    dtCurrent.Rows[i]["ValueIndex"] = i;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
       
        /// <summary>
        /// Draws the chart from the tables HasDataSource filled; nothing here reloads data. The
        /// work runs inside frmWaitingBox's callback and is sent to the UI thread with Invoke
        /// because it touches controls.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            var frm = new SystemSettings.frmWaitingBox((obj, args) =>
            {
                this.Invoke(new Action(() =>
                {
                    // Must run first: it creates the series bound below and sets
                    // bConstantTemperature, which is read further down.
                    Initialize_chartCurveGraph();

                    // Shows the last X after the position box, for example "/900".
                    this.lblTotal.Text = "/" + MaxXValue.ToString(); ;

                    int c_stripLineWidth = 0;

                    if (!Common.Veltevex.UseHighMixerControl)
                    {
                        // Marks the last sample of each process stage. For ProcessName values
                        // A,A,B,B,B in 5 rows, i=1 adds X[1]→A at the change, and i=3
                        // (rows-2) adds X[3]→B for the final stage. Add throws if an X key
                        // repeats.
                        for (int i = 0; i < dtPressure.Rows.Count - 1; i++)
                        {
                            if ((dtPressure.Rows[i]["ProcessName"].ToString() != dtPressure.Rows[i + 1]["ProcessName"].ToString())
                                || i == dtPressure.Rows.Count - 2)
                            {
                                DicStripLine.Add(int.Parse(dtPressure.Rows[i]["XValues"].ToString()), dtPressure.Rows[i]["ProcessName"].ToString());
                            }
                        }

                        // The Y grid spacing is 5 * ceil(maxY/100) over all curves: a maximum of
                        // 237.5 gives ceil(2.375)=3 and a spacing of 15. Field<decimal> needs
                        // YValues to be a decimal column.
                        maxYValue = dtPressure.AsEnumerable().Max(r => (decimal?)r.Field<decimal>("YValues")) ?? 0;
                        decimal tempYValues=1;
                        tempYValues = dtSpeed.AsEnumerable().Max(r => (decimal?)r.Field<decimal>("YValues")) ?? 0;
                        if (maxYValue < tempYValues)
                            maxYValue = tempYValues;

                        tempYValues = dtTemperature.AsEnumerable().Max(r => (decimal?)r.Field<decimal>("YValues")) ?? 0;
                        if (maxYValue < tempYValues)
                            maxYValue = tempYValues;

                        tempYValues = dtPower.AsEnumerable().Max(r => (decimal?)r.Field<decimal>("YValues")) ?? 0;
                        if (maxYValue < tempYValues)
                            maxYValue = tempYValues;

                        tempYValues = dtCurrent.AsEnumerable().Max(r => (decimal?)r.Field<decimal>("YValues")) ?? 0;
                        if (maxYValue < tempYValues)
                            maxYValue = tempYValues;

                        c_stripLineWidth = 5 * int.Parse(Math.Ceiling(maxYValue / 100).ToString());
                    }
                    else
                    {
                        // The same stage scan runs over the temperature table, since pressure is
                        // not plotted in this layout.
                        for (int i = 0; i < dtTemperature.Rows.Count - 1; i++)
                        {
                            if ((dtTemperature.Rows[i]["ProcessName"].ToString() != dtTemperature.Rows[i + 1]["ProcessName"].ToString())
                                || i == dtTemperature.Rows.Count - 2)
                            {
                                DicStripLine.Add(int.Parse(dtTemperature.Rows[i]["XValues"].ToString()), dtTemperature.Rows[i]["ProcessName"].ToString());
                            }
                        }

                        maxYValue = dtTemperature.AsEnumerable().Max(r => (decimal?)r.Field<decimal>("YValues")) ?? 0;
                        decimal tempYValues = 1;
                        

                        tempYValues = dtCurrent.AsEnumerable().Max(r => (decimal?)r.Field<decimal>("YValues")) ?? 0;
                        if (maxYValue < tempYValues)
                            maxYValue = tempYValues;

                        c_stripLineWidth = 5 * int.Parse(Math.Ceiling(maxYValue / 100).ToString());
                    }
                  

                    // Both axes are pinned at 0; the maxima are left to the chart's automatic
                    // scaling.
                    this.chartCurveGraph.ChartAreas[0].AxisX.Minimum = 0;
                    this.chartCurveGraph.ChartAreas[0].AxisY.Minimum = 0;

                    this.chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.Enabled = true;
                    // The X grid spacing grows by 20 for every full 100 seconds, using integer
                    // division: a MaxXValue of 250 gives 20*(1+2)=60.
                    this.chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.Interval = 20 * (1 + MaxXValue / 100);
                    this.chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
                    this.chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.Enabled = true;
                    this.chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.Interval = c_stripLineWidth;
                    this.chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;

                    if (!Common.Veltevex.UseHighMixerControl)
                    {
                        // Points are bound in row order, so point n matches the row whose
                        // ValueIndex is n.
                        PressureSeries.Points.DataBind(dtPressure.AsEnumerable(), "XValues", "YValues", "");
                        SpeedSeries.Points.DataBind(dtSpeed.AsEnumerable(), "XValues", "YValues", "");
                        PowerSeries.Points.DataBind(dtPower.AsEnumerable(), "XValues", "YValues", "");
                    }

                    TemperatureSeries.Points.DataBind(dtTemperature.AsEnumerable(), "XValues", "YValues", "");
                    CurrentSeries.Points.DataBind(dtCurrent.AsEnumerable(), "XValues", "YValues", "");

                    // Clears the preset strip line and any earlier ones before the stage markers
                    // are added.
                    chartCurveGraph.ChartAreas[0].AxisX.StripLines.Clear();

                    for (int i = 0; i < DicStripLine.Count; i++)
                    {
                        StripLine stripLine = new StripLine();

                        stripLine.BackColor = Color.Red;

                        // The width scales with the sample count, so 1000 samples give 2 units.
                        // Subtracting half the width centres the strip on the stage's X, and with
                        // no Interval set the strip is drawn once.
                        stripLine.StripWidth = 0.002 * iCount;
                        stripLine.Text = DicStripLine.ElementAt(i).Value;
                        stripLine.IntervalOffset = DicStripLine.ElementAt(i).Key - (stripLine.StripWidth / 2);
                        stripLine.ForeColor = Color.Green;
                        stripLine.TextOrientation = TextOrientation.Horizontal;
                        stripLine.TextAlignment = StringAlignment.Far;
                        chartCurveGraph.ChartAreas[0].AxisX.StripLines.Add(stripLine);
                    }

                    // A one-unit yellow strip centred on ConstantBeginTime marks where the
                    // constant-temperature phase starts. That start may have been moved later by
                    // the setting time in SetTemperatureLable.
                    if (this.bConstantTemperature)
                    {
                        StringAlignment alignment = StringAlignment.Center;
                        Color backcolor = Color.Yellow;
                        StripLine stripLine = new StripLine();

                        stripLine.BackColor = backcolor;
                        stripLine.StripWidth = 1;
                        stripLine.IntervalOffset = double.Parse(this.ConstantBeginTime.ToString()) - (stripLine.StripWidth / 2);
                        stripLine.ForeColor = Color.Green;
                        stripLine.TextOrientation = TextOrientation.Horizontal;
                        stripLine.TextAlignment = alignment;
                        chartCurveGraph.ChartAreas[0].AxisX.StripLines.Add(stripLine);
                    }

                    // Starts the cursor at X 0, which the handler snaps to the first recorded
                    // sample.
                    CursorEventArgs eStart = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, 0);
                    chartCurveGraph_CursorPositionChanging(null, eStart);

                    // The chart and the cursor caption are made visible only after drawing is
                    // done.
                    if (!chartCurveGraph.Visible)
                    {
                        chartCurveGraph.Visible = true;
                    }
                    if (!label5.Visible)
                    {
                        label5.Visible = true;
                    }
                }
              ));
            }
            );
        }
       
        /// <summary>
        /// Saves the chart as an image in the format given by the file name's extension. The folder
        /// under Common.Veltevex.ImportPath is created on demand and is the dialog's starting folder.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            String SaveFilePath = Common.Veltevex.ImportPath + @"\BatchCurve\";

            if (!Directory.Exists(SaveFilePath))
            {
                Directory.CreateDirectory(SaveFilePath);
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.InitialDirectory = SaveFilePath;
            saveFileDialog.Filter = "Jpeg files (*.Jpeg)|*.Jpeg|Bmp files (*.Bmp)|*.Bmp|Png files (*.Png)|*.Png|Tiff files (*.Tiff)|*.Tiff";  //设置文件类型  

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string FileName = saveFileDialog.FileName.ToString();
                // The name is split at the last dot and the extension's case is normalised, so
                // "a.png" is saved as "a.Png". An extension outside the four listed matches no
                // case, and nothing is written.
                string text = FileName.Substring(0, FileName.LastIndexOf("."));
                string ExtensionName = FileName.Substring(FileName.LastIndexOf(".") + 1);

                switch (ExtensionName.ToUpper())
                {
                    case "JPEG":
                        this.chartCurveGraph.SaveImage(text + ".Jpeg", ChartImageFormat.Jpeg);
                        break;
                    case "BMP":
                        this.chartCurveGraph.SaveImage(text + ".Bmp", ChartImageFormat.Bmp);
                        break;
                    case "PNG":
                        this.chartCurveGraph.SaveImage(text + ".Png", ChartImageFormat.Png);
                        break;
                    case "TIFF":
                        this.chartCurveGraph.SaveImage(text + ".Tiff", ChartImageFormat.Tiff);
                        break;
                }
            }
        }
       
        /// <summary>
        /// Adds or removes the pressure series when its box changes, then replays the cursor at
        /// CurrentCursorX to refresh markers and legend values. If this change would leave all five
        /// boxes unchecked, the box is ticked again. That nested change finds the series still
        /// present and does nothing, so one curve always stays shown.
        /// </summary>
        private void cbPressure_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Under the high-mixer setting, the hidden pressure, speed and power boxes keep
                // their preset Checked state, and this test counts them.
                if (!cbPressure.Checked && !cbTemperature.Checked && !cbPower.Checked && !cbSpeed.Checked && !cbCurrent.Checked)
                {
                    cbPressure.Checked = true;
                    SetXLable();
                    return;
                }

                // Series are added and removed rather than hidden. A re-added series goes to the
                // end of the collection, which changes its place in the legend.
                if (cbPressure.Checked && !this.chartCurveGraph.Series.Contains(PressureSeries))
                {
                    this.chartCurveGraph.Series.Add(PressureSeries);
                    SetXLable();

                    CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, eCurso);
                }
                else if (!cbPressure.Checked && this.chartCurveGraph.Series.Contains(PressureSeries))
                {
                    this.chartCurveGraph.Series.Remove(PressureSeries);
                    SetXLable();

                    CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, eCurso);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
      
        /// <summary>
        /// Same toggle pattern as cbPressure_CheckedChanged, applied to the speed series.
        /// </summary>
        private void cbSpeed_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!cbPressure.Checked && !cbTemperature.Checked && !cbPower.Checked && !cbSpeed.Checked && !cbCurrent.Checked)
                {
                    cbSpeed.Checked = true;
                    SetXLable();
                    return;
                }

                if (cbSpeed.Checked && !this.chartCurveGraph.Series.Contains(SpeedSeries))
                {
                    this.chartCurveGraph.Series.Add(SpeedSeries);
                    SetXLable();

                    CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, eCurso);
                }
                else if (!cbSpeed.Checked && this.chartCurveGraph.Series.Contains(SpeedSeries))
                {
                    this.chartCurveGraph.Series.Remove(SpeedSeries);
                    SetXLable();

                    CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, eCurso);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
       
        /// <summary>
        /// Same toggle pattern, applied to the temperature series. The constant-phase markers stay
        /// on its points while it is removed, and they show again when it returns.
        /// </summary>
        private void cbTemperature_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!cbPressure.Checked && !cbTemperature.Checked && !cbPower.Checked && !cbSpeed.Checked && !cbCurrent.Checked)
                {
                    cbTemperature.Checked = true;
                    SetXLable();
                    return;
                }

                if (cbTemperature.Checked && !this.chartCurveGraph.Series.Contains(TemperatureSeries))
                {
                    this.chartCurveGraph.Series.Add(TemperatureSeries);
                    SetXLable();

                    CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, eCurso);
                }
                else if (!cbTemperature.Checked && this.chartCurveGraph.Series.Contains(TemperatureSeries))
                {
                    this.chartCurveGraph.Series.Remove(TemperatureSeries);
                    SetXLable();

                    CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, eCurso);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
       
        /// <summary>
        /// Same toggle pattern, applied to the power series.
        /// </summary>
        private void cbPower_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!cbPressure.Checked && !cbTemperature.Checked && !cbPower.Checked && !cbSpeed.Checked && !cbCurrent.Checked)
                {
                    cbPower.Checked = true;
                    SetXLable();
                    return;
                }

                if (cbPower.Checked && !this.chartCurveGraph.Series.Contains(PowerSeries))
                {
                    this.chartCurveGraph.Series.Add(PowerSeries);
                    SetXLable();

                    CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, eCurso);
                }
                else if (!cbPower.Checked && this.chartCurveGraph.Series.Contains(PowerSeries))
                {
                    this.chartCurveGraph.Series.Remove(PowerSeries);
                    SetXLable();

                    CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, eCurso);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
       
        /// <summary>
        /// Same toggle pattern, applied to the current series.
        /// </summary>
        private void cbCurrent_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!cbPressure.Checked && !cbTemperature.Checked && !cbPower.Checked && !cbSpeed.Checked && !cbCurrent.Checked)
                {
                    cbCurrent.Checked = true;
                    SetXLable();
                    return;
                }

                if (cbCurrent.Checked && !this.chartCurveGraph.Series.Contains(CurrentSeries))
                {
                    this.chartCurveGraph.Series.Add(CurrentSeries);
                    SetXLable();

                    CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, eCurso);
                }
                else if (!cbCurrent.Checked && this.chartCurveGraph.Series.Contains(CurrentSeries))
                {
                    this.chartCurveGraph.Series.Remove(CurrentSeries);
                    SetXLable();

                    CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, eCurso);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 设置X轴标签
        /// </summary>
        private void SetXLable()
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Recomputes the Y grid spacing from the checked curves only, with the same 5 *
        /// ceil(max/100) rule: checked maxima of 80 and 150 give ceil(1.5)=2 and a spacing of 10.
        /// maxYValue restarts from 0 here.
        /// </summary>
        private void SetYInterval()
        {
            try
            {
                decimal YValues = 0;
                maxYValue = 0;

                if (cbPressure.Checked)
                {
                    YValues = dtPressure.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                    if (maxYValue < YValues)
                        maxYValue = YValues;
                }
                if (cbTemperature.Checked)
                {
                    YValues = dtTemperature.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                    if (maxYValue < YValues)
                        maxYValue = YValues;
                }
                if (cbPower.Checked)
                {
                    YValues = dtPower.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                    if (maxYValue < YValues)
                        maxYValue = YValues;
                }
                if (cbSpeed.Checked)
                {
                    YValues = dtSpeed.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                    if (maxYValue < YValues)
                        maxYValue = YValues;
                }

                if (cbCurrent.Checked)
                {
                    YValues = dtCurrent.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                    if (maxYValue < YValues)
                        maxYValue = YValues;
                }

                int c_stripLineWidth = 5 * int.Parse(Math.Ceiling(maxYValue / 100).ToString());

                this.chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.Interval = c_stripLineWidth;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Finds the constant-temperature phase, the rows whose ProcessType is 12, and appends its
        /// begin and finish times and its lowest and highest temperatures to MainInfo. It sets the
        /// Constant... fields and bConstantTemperature, which the strip lines and cursor markers
        /// use.
        /// </summary>
        private string SetTemperatureLable(string MainInfo)
        {
            try
            {
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"]!=null && dicConfig["DBIP"]!=null)
                {
                    brd = new B_Rpt_DataCollection(string.Format(dicConfig["connstring"], dicConfig["DBIP"], "15"));
                }
                else
                {
                    brd = new B_Rpt_DataCollection();
                }

                if (dtTemperature == null || dtTemperature.Rows.Count < 0) return MainInfo;
                string tempTitle = MainInfo + Environment.NewLine + sConstantTemperatureMixing + Environment.NewLine;

                #region
                // Sorted by X, so the first and last rows give the begin and end of the phase.
                DataRow[] drs = dtTemperature.Select("ProcessType=12", "XValues");
                if (drs != null && drs.Length > 0)
                {
                    this.ConstantBeginTime = decimal.Parse(drs[0]["XValues"].ToString());
                    this.ConstantEndTime = decimal.Parse(drs[drs.Length - 1]["XValues"].ToString());

                    // The setting time from the database can only move the begin later. With the
                    // phase spanning 300 to 900 s and a setting of 420, the begin becomes
                    // 900-420=480. A setting of 700 gives 200, which is before 300, so 300 stays.
                    // An unreadable value leaves the begin as found.
                    DataTable dt = brd.GetConstantTemperatureSettingTime(WorkOrderNo, Batch.ToString());
                    decimal chargingTime = 0;

                    if (dt != null && dt.Rows.Count > 0 && decimal.TryParse(dt.Rows[0][0].ToString(), out chargingTime))
                    {
                        if (this.ConstantBeginTime < (this.ConstantEndTime - chargingTime))
                        {
                            this.ConstantBeginTime = this.ConstantEndTime - chargingTime;
                        }
                    }

                    // Times are shown in seconds after the translated labels, for example "Begin
                    // time:480s".
                    tempTitle += string.Format("{0}{1}s", this.sBeginTime, this.ConstantBeginTime) + Environment.NewLine
                                + string.Format("{0}{1}s", this.sEndTime, this.ConstantEndTime) + Environment.NewLine;

                    // Rows from the adjusted begin are sorted by temperature, so the first is the
                    // lowest and the last the highest reading; their X values become the marker
                    // times.
                    drs = dtTemperature.Select("ProcessType=12 and XValues>=" + this.ConstantBeginTime, "YValues");
                    if (drs != null && drs.Length > 0)
                    {
                        this.ConstantLowestTemperature = decimal.Parse(drs[0]["YValues"].ToString());
                        this.ConstantHighestTemperature = decimal.Parse(drs[drs.Length - 1]["YValues"].ToString());
                        this.ConstantLowestTemperatureTime = decimal.Parse(drs[0]["XValues"].ToString());
                        this.ConstantHighestTemperatureTime = decimal.Parse(drs[drs.Length - 1]["XValues"].ToString());

                        tempTitle += string.Format("{0}{1}℃ ({2}s)", this.sLowestTemperature, ConstantLowestTemperature, ConstantLowestTemperatureTime) + Environment.NewLine
                                    + string.Format("{0}{1}℃ ({2}s)", this.sHighestTemperature, ConstantHighestTemperature, ConstantHighestTemperatureTime) + Environment.NewLine;

                        // Only here does the longer text replace MainInfo and the phase flag turn
                        // on. If this second select is empty, the header is returned without the
                        // constant-temperature block.
                        MainInfo = tempTitle;
                        this.bConstantTemperature = true;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return MainInfo;
        }
        
        /// <summary>
        /// Steps the cursor back one sample of dtMaxData: finds the row at CurrentCursorX, takes
        /// the row whose ValueIndex is one lower, and moves to its X. Nothing happens at index 0 or
        /// when the current X is not in dtMaxData.
        /// </summary>
        private void btnSubtract_Click(object sender, EventArgs e)
        {
            try
            {
                int newPosition = 0;
                string sqlExpress = "XValues=" + CurrentCursorX;
                DataRow[] drs = dtMaxData.Select(sqlExpress);
                if (drs != null && drs.Length > 0)
                {
                    int tempPositionIndex = int.Parse(drs[0]["ValueIndex"].ToString());

                    // Index 0 is the first sample, so there is nothing earlier to move to.
                    if (tempPositionIndex <= 0)
                        return;

                    sqlExpress = "ValueIndex=" + (tempPositionIndex - 1);
                    DataRow[] drs2 = dtMaxData.Select(sqlExpress);

                    if (drs2 != null && drs2.Length > 0)
                    {
                        newPosition = int.Parse(drs2[0]["XValues"].ToString());

                        CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, newPosition);
                        chartCurveGraph_CursorPositionChanging(null, eCurso);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
      
        /// <summary>
        /// Steps forward one sample in the same way as btnSubtract_Click.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                int newPosition = 0;
                string sqlExpress = "XValues=" + CurrentCursorX;
                DataRow[] drs = dtMaxData.Select(sqlExpress);
                if (drs != null && drs.Length > 0)
                {
                    int tempPositionIndex = int.Parse(drs[0]["ValueIndex"].ToString());

                    // The stop test uses iCount, the largest table size. If dtMaxData has fewer
                    // rows, the lookup of the next index at its end finds nothing and the cursor
                    // stays.
                    if (tempPositionIndex >= iCount - 1)
                        return;

                    sqlExpress = "ValueIndex=" + (tempPositionIndex + 1);
                    DataRow[] drs2 = dtMaxData.Select(sqlExpress);

                    if (drs2 != null && drs2.Length > 0)
                    {
                        newPosition = int.Parse(drs2[0]["XValues"].ToString());

                        CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, newPosition);
                        chartCurveGraph_CursorPositionChanging(null, eCurso);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
       
        /// <summary>
        /// Returns the dtMaxData ValueIndex of the row whose X equals position, or else of the
        /// nearest row. Ties go to the right: between readings at 10 and 12, position 11 is 1 away
        /// from each, so 12 wins. A position below every reading takes the first one.
        /// </summary>
        private int GetPositionIndex(int position)
        {
            try
            {
                string sqlExpress = "XValues=" + position;
                DataRow[] dr = dtMaxData.Select(sqlExpress);

                if (dr == null || dr.Length < 1)
                {
                    string filterLeft = "XValues<" + position;
                    string filterRight = "XValues>" + position;
                    DataRow[] droLeft = dtMaxData.Select(filterLeft, "XValues desc");
                    DataRow[] droRight = dtMaxData.Select(filterRight, "XValues");

                    // With no row to the left, the position lies before all readings. For
                    // positions up to MaxXValue a row to the right always exists, because
                    // dtMaxData holds that maximum.
                    if (droLeft.Length < 1)
                    {
                        position = int.Parse(droRight[0]["XValues"].ToString());
                    }
                    else
                    {
                        int leftDiff = int.Parse(droLeft[0]["XValues"].ToString());
                        int rightDiff = int.Parse(droRight[0]["XValues"].ToString());

                        // Strictly less, so an equal distance picks the right neighbour.
                        if (Math.Abs(position - leftDiff) < Math.Abs(position - rightDiff))
                        {
                            position = leftDiff;
                        }
                        else
                        {
                            position = rightDiff;
                        }
                    }
                }

                // The row is looked up again by the chosen X to read its ValueIndex.
                sqlExpress = "XValues=" + position;
                dr = dtMaxData.Select(sqlExpress);

                return int.Parse(dr[0]["ValueIndex"].ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// On Enter, jumps the cursor to the typed X through the cursor handler, which clamps and
        /// snaps it and writes the snapped value back into the box. Text that is not an integer is
        /// selected for retyping.
        /// </summary>
        private void txtCurrentCursorX_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    int curosPosition = 0;
                    if (int.TryParse(txtCurrentCursorX.Text.Trim(), out curosPosition))
                    {
                        CursorEventArgs eCurso = new CursorEventArgs(this.chartCurveGraph.ChartAreas[0], this.chartCurveGraph.ChartAreas[0].AxisX, curosPosition);
                        chartCurveGraph_CursorPositionChanging("", eCurso);
                    }
                    else
                    {
                        this.txtCurrentCursorX.SelectAll();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 设置DataTable中数据翻译
        /// </summary>
        private void SetLang(DataTable dt)
        {
            // Replaces each ProcessName code with its translation through GetWordByCode, passing
            // the code as its own fallback. Tables without that column are left alone. It runs
            // right after each load, so the stage strip labels are already translated.
            try
            { 
                if (dt.Columns.Contains("ProcessName"))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr["ProcessName"] = GetWordByCode(dr["ProcessName"].ToString(), dr["ProcessName"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message); ;
            }
        }
    }
}
