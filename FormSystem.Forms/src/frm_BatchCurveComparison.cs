/*
 * Shows one measurement type for two work order/batch pairs as two line series and lets the user
 * read both values at a chosen X. HasDataSource loads both curve tables through
 * B_Rpt_DataCollection, drops adjacent rows with a repeated X, renumbers ValueIndex and records
 * the counts, the largest X and the reference table dtMaxData. btnQuery_Click then binds those
 * tables to the series and sets the axis grids. Load builds the data-access object, the captions
 * and the two series before drawing, because drawing writes to those series. Every cursor change
 * ends in chartCurveGraph_CursorPositionChanging: a drag, a typed value, a step button or the
 * reset after drawing. That handler finds the dtMaxData row for the X and highlights the point
 * with the same ValueIndex on both curves.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections;
using FormSystem.BLL.Forms;
using FormSystem.Model;
using Common;

namespace FormSystem.Forms
{
    public partial class frm_BatchCurveComparison : FormSystem.Forms.frmTemplates.FrmTemp3
    {
        #region 设置成员变量
        /// <summary>
        /// Line series for the first batch, created in Initialize_chartCurveGraph; after binding,
        /// its point index i matches ValueIndex i of dtCurveSeries1.
        /// </summary>
        Series CurveSeries1;    //曲线1

        Series CurveSeries2;    //曲线2

        /// <summary>
        /// Curve rows for the first batch as returned by GetCurveValues; the code reads XValues
        /// (int), YValues (decimal) and ValueIndex, which DeletebyXRepeat rewrites to 0..n-1 in row
        /// order.
        /// </summary>
        DataTable dtCurveSeries1;   

        DataTable dtCurveSeries2;
        /// <summary>
        /// Holds no rows of its own: it points at whichever curve table reaches the larger X, with
        /// Curve1 kept on a tie, and cursor snapping and stepping search only this table.
        /// </summary>
        DataTable dtMaxData;    //x轴最大的数据集（含有的数据比较多，点比较多，用来控制滚动条速度）

        /// <summary>
        /// Data-access object, rebuilt both in Load and in HasDataSource from dicConfig.
        /// </summary>
        BLL.Forms.B_Rpt_DataCollection brd;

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
        /// Legend title text, assembled in Initialize_chartCurveGraph from the curve type and the
        /// captions below.
        /// </summary>
        string sMainInfo = "";


        string WorkOrderNo1 = "";

        string FormulaNo1 = "";

        string FormulaName1 = "";

        int Batch1 = 0;

        string WorkOrderNo2 = "";

        string FormulaNo2 = "";

        string FormulaName2 = "";

        int Batch2 = 0;
        int ReadTimes = 10;    //读数据的总的次数，先按10次算

        string curveTypeName = "";
        /// <summary>
        /// Localized captions used only in legend text; the series themselves keep the fixed names
        /// "Curve1" and "Curve2", which btnQuery_Click looks up by name.
        /// </summary>
        string Curve1 = "Curve1";
        string Curve2 = "Curve2";

        string MaxDataSeriesName = "";


        /// <summary>
        /// X value where the cursor last landed on a data point; the step buttons start from it,
        /// and the cursor handler falls back to it when a requested position matches no point.
        /// </summary>
        int CurrentCursorX = 0;

        /// <summary>
        /// Size and style applied to the single highlighted point of each curve; all other points
        /// get MarkerStyle.None.
        /// </summary>
        int MarkerSize = 5;

        MarkerStyle MarkerStyle = MarkerStyle.Circle;

        int iCurve1Count = 0;

        int iCurve2Count = 0;

        /// <summary>
        /// Larger of the two row counts after duplicates are removed; upper bound for the forward
        /// step button.
        /// </summary>
        int iMaxCount = 0;

        /// <summary>
        /// Largest X across both curves; cursor positions above it are clamped to it, and lblTotal
        /// shows it as "/n".
        /// </summary>
        int MaxXValue = 0;

        #endregion

        public frm_BatchCurveComparison()
        {
            InitializeComponent();
        }

        public frm_BatchCurveComparison(string Workorderno01, string Workorderno02, int Batch01, int Batch02, string CurveTypeName, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicLanguages, Dictionary<string, Hashtable> dicFormLanguages)
        {
            InitializeComponent();

            WorkOrderNo1 = Workorderno01;
            WorkOrderNo2 = Workorderno02;
            Batch1 = Batch01;
            Batch2 = Batch02;

            curveTypeName = CurveTypeName;

            this.dicConfig = dicConfig;
            this.dicLanguages = dicLanguages;
            this.dicFormLanguages = dicFormLanguages;

            // DesignMode is false at runtime, so the language and size setup only runs in the
            // running form, not when the designer constructs it.
            if (!DesignMode)
            {
                SetLanguage();

                SetFormSize();
            }
        }

        #region 基本方法

        /// <summary>
        /// 初始化控件可见性
        /// </summary>
        private void Initialize_ControlVisible(bool b)
        {
            try
            {
                // Load hides the chart and label until drawing starts; btnQuery_Click shows them,
                // and btnExport_Click saves nothing while the chart is hidden.
                chartCurveGraph.Visible = b;
                lblMomentSelcet.Visible = b;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 初始化pb显示文字
        /// </summary>
        private void Initialize_language()
        {
            try
            {
                // Each lookup gets the English default as its last argument; these captions must
                // be set before Initialize_chartCurveGraph, which copies them into the legend
                // title.
                sPressure = LanguageTips(this.Name, "W0577", "Pressure");
                sSpeed = LanguageTips(this.Name, "W0578", "Speed");
                sTemperature = LanguageTips(this.Name, "W0579", "Temperature");
                sPower = LanguageTips(this.Name, "W0580", "Power");
                sCurrent = LanguageTips(this.Name, "W0581", "Current");


                sWorkOrderNo = LanguageTips(this.Name, "W0574", "W/O No:");
                sBatchNo = LanguageTips(this.Name, "W0575", "Batch:");
                sFormulaNo = LanguageTips(this.Name, "W0518", "Formula No:");
                sFormulaName = LanguageTips(this.Name, "W0586", "Formula Name:");
                Curve1 = LanguageTips(this.Name, "Curve1", "Curve1");
                Curve2 = LanguageTips(this.Name, "Curve2", "Curve2");


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 初始化曲线图表
        /// </summary>
        private void Initialize_chartCurveGraph()
        {
            try
            {


                // The legend title starts with the curve type name passed to the constructor,
                // followed by a block for each batch.
                sMainInfo = curveTypeName + Environment.NewLine + Environment.NewLine;

                //查询FormulaNo和FormulaName
                string FormulaNo1 = "NULL";
                string FormulaName1 = "NULL";
                string FormulaNo2 = "NULL";
                string FormulaName2 = "NULL";
                // One query covers both work orders; rows are matched back by WorkOrderNo, and a
                // work order with no row keeps the text "NULL" for formula code and name.
                DataTable dtFormulaNoName = brd.GetFormulaNoByWorkOrderNo(WorkOrderNo1, WorkOrderNo2);
                if (dtFormulaNoName != null && dtFormulaNoName.Rows.Count > 0)
                {

                    // Only the first matching row is used if a work order returns several.
                    DataRow[] drr1 = dtFormulaNoName.Select(string.Format("WorkOrderNo='{0}'", WorkOrderNo1));
                    if (drr1 != null && drr1.Length != 0)
                    {
                        FormulaNo1 = drr1[0]["FormulaCode"].ToString();
                        FormulaName1 = drr1[0]["FormulaName"].ToString();

                    }
                    DataRow[] drr2 = dtFormulaNoName.Select(string.Format("WorkOrderNo='{0}'", WorkOrderNo2));
                    if (drr2 != null && drr2.Length != 0)
                    {
                        FormulaNo2 = drr2[0]["FormulaCode"].ToString();
                        FormulaName2 = drr2[0]["FormulaName"].ToString();
                    }

                }



                sMainInfo = sMainInfo + Curve1 + ":" + Environment.NewLine;
                sMainInfo = sMainInfo + sWorkOrderNo + WorkOrderNo1 + Environment.NewLine;
                sMainInfo = sMainInfo + sBatchNo + Batch1 + Environment.NewLine;
                sMainInfo = sMainInfo + sFormulaNo + FormulaNo1 + Environment.NewLine;
                sMainInfo = sMainInfo + sFormulaName + FormulaName1 + Environment.NewLine + Environment.NewLine;

                sMainInfo = sMainInfo + Curve2 + ":" + Environment.NewLine;
                sMainInfo = sMainInfo + sWorkOrderNo + WorkOrderNo2 + Environment.NewLine;
                sMainInfo = sMainInfo + sBatchNo + Batch2 + Environment.NewLine;
                sMainInfo = sMainInfo + sFormulaNo + FormulaNo2 + Environment.NewLine;
                sMainInfo = sMainInfo + sFormulaName + FormulaName2 + Environment.NewLine;


                // The legend title carries all order and formula details; Near alignment
                // left-aligns the multi-line block.
                this.chartCurveGraph.Legends[0].Title = sMainInfo;
                this.chartCurveGraph.Legends[0].TitleAlignment = StringAlignment.Near;
                // Removes the designer's placeholder series so that only the two curves remain.
                this.chartCurveGraph.Series.Clear();

                int borderWidth = 1;

                // The name "Curve1" must stay fixed, because btnQuery_Click indexes
                // chartCurveGraph.Series by it.
                this.CurveSeries1 = new Series("Curve1");
                this.CurveSeries1.BorderWidth = borderWidth;
                this.CurveSeries1.Color = Color.FromArgb(0, 51, 255);
                this.CurveSeries1.ChartType = SeriesChartType.Line;
                this.chartCurveGraph.Series.Add(CurveSeries1);

                this.CurveSeries2 = new Series("Curve2");
                this.CurveSeries2.BorderWidth = borderWidth;
                this.CurveSeries2.Color = Color.FromArgb(51, 255, 51);
                this.CurveSeries2.ChartType = SeriesChartType.Line;
                this.chartCurveGraph.Series.Add(CurveSeries2);

                // Interval 1 makes the user-dragged cursor move in whole X steps, which the
                // handler parses as an int.
                this.chartCurveGraph.ChartAreas[0].CursorX.IsUserEnabled = true;
                this.chartCurveGraph.ChartAreas[0].CursorX.Interval = 1;
                // The handler is subscribed here, so this method runs once from Load before any
                // cursor event is raised.
                this.chartCurveGraph.CursorPositionChanging += new EventHandler<CursorEventArgs>(chartCurveGraph_CursorPositionChanging);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        #endregion


        #region 界面载入，查询数据，初始化曲线

        private void frm_BatchCurveComparison_Load(object sender, EventArgs e)
        {
            this.showStyle(this.Controls);


            if (dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
            {
                // The configured connection string is used only when both keys exist and are
                // non-null, with its placeholders filled by the DBIP value and 15; otherwise the
                // parameterless constructor is used.
                brd = new BLL.Forms.B_Rpt_DataCollection(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
            }
            else
            {
                brd = new BLL.Forms.B_Rpt_DataCollection();
            }

            this.Initialize_ControlVisible(false);

            this.SetLanguage();

            this.Initialize_language();

            this.Initialize_chartCurveGraph();   //要先于Query方法前，后者会调用

            // Called directly with null arguments to draw at once on load; it reads
            // dtCurveSeries1/2 and MaxXValue, so HasDataSource must already have returned true on
            // this instance.
            this.btnQuery_Click(null, null);
        }

        /// <summary>
        /// 光标位置改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chartCurveGraph_CursorPositionChanging(object sender, CursorEventArgs e)
        {
            try
            {
                // Every cursor move passes through here: a user drag (sender is the chart), the
                // text box (sender ""), and code calls from the step buttons and drawing (sender
                // null). Only a non-null sender may snap a missing X to the nearest point, so null
                // callers must pass an X that exists.
                int xValue = int.Parse(e.NewPosition.ToString());

                // Clamping resets the event position and recurses with sender null, so MaxXValue
                // must itself match a row; for example, with MaxXValue 350 a drag to 400 shows X
                // 350.
                if (xValue > MaxXValue)
                {
                    e.NewPosition = MaxXValue;

                    CursorEventArgs c1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, MaxXValue);

                    chartCurveGraph_CursorPositionChanging(null, c1);

                    return;
                }


                string filterString = "XValues=" + xValue.ToString();
                DataRow[] drMaxXValue = dtMaxData.Select(filterString);
                // Nearest search example: with points at X 10 and 14, a request for 12 gives
                // distances 2 and 2, which are not strictly less, so 14 wins; a request for 11
                // picks 10. dr2 is sorted descending so its first row is the closest lower X,
                // while dr3's first row is nearest only if the table is ordered by ascending X.
                if (sender != null && (drMaxXValue == null || drMaxXValue.Length < 1))
                {
                    //如果filter为空，则找前后最近的有数据的值
                    string filterString2 = "XValues<" + xValue.ToString();
                    string filterString3 = "XValues>" + xValue.ToString();
                    DataRow[] dr2 = dtMaxData.Select(filterString2, "XValues desc");
                    DataRow[] dr3 = dtMaxData.Select(filterString3);
                    int temp2 = dr2.Length > 0 ? int.Parse(dr2[0]["XValues"].ToString()) : int.Parse(dr3[0]["XValues"].ToString());
                    int temp3 = int.Parse(dr3[0]["XValues"].ToString());

                    if (Math.Abs(xValue - temp2) < Math.Abs(xValue - temp3))
                    {
                        xValue = temp2;
                    }
                    else
                    {
                        xValue = temp3;
                    }

                    filterString = "XValues=" + xValue.ToString();
                    drMaxXValue = dtMaxData.Select(filterString);
                }

                if (drMaxXValue != null && drMaxXValue.Length != 0)
                {
                    #region 赋值前清空当前序列的数据点的标记显示属性

                    // Clears markers, labels and label backgrounds on every point of both series,
                    // so that only one point per curve is highlighted at a time.
                    this.CurveSeries1.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                    this.CurveSeries1.Points.ToList().ForEach(P => P.Label = "");
                    this.CurveSeries1.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);

                    this.CurveSeries2.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                    this.CurveSeries2.Points.ToList().ForEach(P => P.Label = "");
                    this.CurveSeries2.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);
                    #endregion


                    string filter0;

                    // Curves are matched by position, not by X: the ValueIndex of the dtMaxData
                    // row selects the point with the same index in each series, so ValueIndex 7
                    // highlights point 7 of both curves even when their X values differ.
                    filter0 = "ValueIndex=" + drMaxXValue[0]["ValueIndex"].ToString();

                    drMaxXValue = dtCurveSeries1.Select(filter0);


                    // ValueIndex equals the point's index in the series because DeletebyXRepeat
                    // renumbered the rows 0..n-1 and DataBind added the points in row order.
                    if (dtCurveSeries1 != null && drMaxXValue != null && drMaxXValue.Length != 0)
                    {
                        CurveSeries1.LegendText = Curve1 + ":" + drMaxXValue[0]["YValues"].ToString();
                        CurveSeries1.Points[int.Parse(drMaxXValue[0]["ValueIndex"].ToString())].MarkerSize = MarkerSize;
                        CurveSeries1.Points[int.Parse(drMaxXValue[0]["ValueIndex"].ToString())].MarkerStyle = MarkerStyle;

                        CurveSeries1.Points[int.Parse(drMaxXValue[0]["ValueIndex"].ToString())].Label = drMaxXValue[0]["YValues"].ToString();
                        CurveSeries1.Points[int.Parse(drMaxXValue[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                    }
                    else
                    {
                        // When the shorter curve has no row with that index, its legend shows 0
                        // and none of its points is marked.
                        CurveSeries1.LegendText = Curve1 + ":0";

                    }


                    drMaxXValue = dtCurveSeries2.Select(filter0);

                    if (dtCurveSeries2 != null && drMaxXValue != null && drMaxXValue.Length != 0)
                    {
                        CurveSeries2.LegendText = Curve2 + ":" + drMaxXValue[0]["YValues"].ToString();
                        CurveSeries2.Points[int.Parse(drMaxXValue[0]["ValueIndex"].ToString())].MarkerSize = MarkerSize;
                        CurveSeries2.Points[int.Parse(drMaxXValue[0]["ValueIndex"].ToString())].MarkerStyle = MarkerStyle;

                        CurveSeries2.Points[int.Parse(drMaxXValue[0]["ValueIndex"].ToString())].Label = drMaxXValue[0]["YValues"].ToString();
                        CurveSeries2.Points[int.Parse(drMaxXValue[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                    }
                    else
                    {
                        CurveSeries2.LegendText = Curve2 + ":0";
                    }

                    // Only a matched point updates CurrentCursorX and the text box.
                    CurrentCursorX = xValue;
                    txtCurrentCursorX.Text = CurrentCursorX.ToString();
                }

                // Pins the cursor line to the last matched X; when no row matched, this returns
                // the cursor to its previous position.
                chartCurveGraph.ChartAreas[0].CursorX.Position = CurrentCursorX;
                e.NewPosition = CurrentCursorX;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>   
        /// 如果查无结果，返回false
        /// </summary>     
        /// <param name="CurveType"></param>  
        /// <returns></returns>    
        public bool HasDataSource(string CurveType)
        {
            try
            {
                // Fills both curve tables for the chosen type and derives the counts and limits
                // that drawing and the cursor code use; it must return true before btnQuery_Click
                // runs.
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                {
                    brd = new BLL.Forms.B_Rpt_DataCollection(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                }
                else
                {
                    brd = new BLL.Forms.B_Rpt_DataCollection();
                }


                DataTable dt1;
                DataTable dt2;

                // Only the five named curve types are queried, each translating ProcessName
                // through SetLang; any other string returns false without touching the tables or
                // the series.
                switch (CurveType)
                {
                    case "Pressure":
                        dt1 = brd.GetCurveValues("Pressure", WorkOrderNo1, Batch1.ToString(), false);
                        SetLang(dt1);
                        dt2 = brd.GetCurveValues("Pressure", WorkOrderNo2, Batch2.ToString(), false);
                        SetLang(dt2);


                        break;
                    case "Speed":
                        dt1 = brd.GetCurveValues("Speed", WorkOrderNo1, Batch1.ToString(), false);
                        SetLang(dt1);
                        dt2 = brd.GetCurveValues("Speed", WorkOrderNo2, Batch2.ToString(), false);
                        SetLang(dt2);


                        break;
                    case "Temperature":
                        dt1 = brd.GetCurveValues("Temperature", WorkOrderNo1, Batch1.ToString(), false);
                        SetLang(dt1);
                        dt2 = brd.GetCurveValues("Temperature", WorkOrderNo2, Batch2.ToString(), false);
                        SetLang(dt2);


                        break;
                    case "Power":
                        dt1 = brd.GetCurveValues("Power", WorkOrderNo1, Batch1.ToString(), false);
                        SetLang(dt1);
                        dt2 = brd.GetCurveValues("Power", WorkOrderNo2, Batch2.ToString(), false);
                        SetLang(dt2);


                        break;
                    case "Current":
                        dt1 = brd.GetCurveValues("Current", WorkOrderNo1, Batch1.ToString(), false);
                        SetLang(dt1);
                        dt2 = brd.GetCurveValues("Current", WorkOrderNo2, Batch2.ToString(), false);
                        SetLang(dt2);


                        break;
                    default:
                        return false;
                }
                // An empty first curve is reported before the second is checked, so only one
                // message shows, and the tables from any earlier call stay assigned.
                if (dt1 == null || dt1.Rows.Count < 1)
                {
                    this.lblTotal.Text = "/0";
                    if (this.CurveSeries1 != null && this.CurveSeries1.Points.Count > 0)
                        this.CurveSeries1.Points.Clear();
                    if (this.CurveSeries2 != null && this.CurveSeries2.Points.Count > 0)
                        this.CurveSeries2.Points.Clear();

                    string lablInfo = LanguageTips(this.Name, "W0903", "曲线1为空");
                    MessageBox.Show(lablInfo);
                    return false;
                }
                if (dt2 == null || dt2.Rows.Count < 1)
                {
                    this.lblTotal.Text = "/0";
                    if (this.CurveSeries1 != null && this.CurveSeries1.Points.Count > 0)
                        this.CurveSeries1.Points.Clear();
                    if (this.CurveSeries2 != null && this.CurveSeries2.Points.Count > 0)
                        this.CurveSeries2.Points.Clear();

                    string lablInfo = LanguageTips(this.Name, "W0904", "曲线2为空");
                    MessageBox.Show(lablInfo);
                    return false;

                }

                // Tables are stored only after both have rows, then cleaned of duplicates in place
                // before counting.
                dtCurveSeries1 = dt1;
                dtCurveSeries2 = dt2;

                DeletebyXRepeat();

                iCurve1Count = dtCurveSeries1.Rows.Count;

                iCurve2Count = dtCurveSeries2.Rows.Count;

                iMaxCount = iCurve1Count < iCurve2Count ? iCurve2Count : iCurve1Count;

                // Max is safe because both tables have rows. Field<int> needs XValues typed as
                // int, and btnQuery_Click's Field<decimal> needs YValues typed as decimal; another
                // column type throws InvalidCastException, which is caught below.
                MaxXValue = dtCurveSeries1.AsEnumerable().Max(r => r.Field<int>("XValues"));
                dtMaxData = dtCurveSeries1;
                MaxDataSeriesName = "Curve1";

                int temp2 = dtCurveSeries2.AsEnumerable().Max(r => r.Field<int>("XValues"));
                // The comparison is strictly greater, so on equal maxima Curve1 stays the
                // reference table.
                if (MaxXValue < temp2)
                {
                    MaxXValue = temp2;
                    dtMaxData = dtCurveSeries2;
                    MaxDataSeriesName = "Curve2";
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// form2查询 绘制chart
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                this.Initialize_ControlVisible(true);

                SystemSettings.frmWaitingBox it = new SystemSettings.frmWaitingBox((obj, args) =>
                {
                    // The body runs on the form's UI thread through Invoke, because it updates
                    // chart and label controls whatever thread frmWaitingBox calls the delegate
                    // on.
                    this.Invoke(new Action(() =>
                    {

                        this.lblTotal.Text = "/" + MaxXValue.ToString();

                        decimal max1 = dtCurveSeries1.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                        decimal max2 = dtCurveSeries2.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                        decimal dcMax = max1 > max2 ? max1 : max2;

                        // Y grid spacing is 5 per started hundred of the larger peak: a peak of
                        // 250 gives ceil(2.5) = 3 and an interval of 15, and a peak of 80 gives 5.
                        int intervalY = 5 * int.Parse(Math.Ceiling(dcMax / 100).ToString());

                        this.chartCurveGraph.ChartAreas[0].AxisX.Minimum = 0;
                        this.chartCurveGraph.ChartAreas[0].AxisY.Minimum = 0;


                        this.chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.Enabled = true;
                        // X grid spacing grows by 20 per full hundred of MaxXValue using integer
                        // division: MaxXValue 99 gives 20, and 350 gives 80.
                        this.chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.Interval = 20 * (1 + MaxXValue / 100);
                        this.chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
                        this.chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.Enabled = true;
                        this.chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.Interval = intervalY;
                        this.chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;


                        this.CurveSeries1.Points.Clear();
                        // Binds the X and Y columns of every row in row order, which keeps each
                        // point's index aligned with its ValueIndex.
                        this.CurveSeries1.Points.DataBind(dtCurveSeries1.AsEnumerable(), "XValues", "YValues", "");

                        this.CurveSeries2.Points.Clear();
                        this.CurveSeries2.Points.DataBind(dtCurveSeries2.AsEnumerable(), "XValues", "YValues", "");

                        // Axis labels are written on the series with more rows; when the counts
                        // are equal, Curve1 is used.
                        if (iCurve1Count >= iCurve2Count)
                        {
                            for (int i = 0; i < iCurve1Count; i++)
                            {
                                chartCurveGraph.Series["Curve1"].Points[i].AxisLabel = int.Parse(dtCurveSeries1.Rows[i]["XValues"].ToString()).ToString();
                            }
                        }
                        else
                        {
                            for (int j = 0; j < iCurve2Count; j++)
                            {
                                chartCurveGraph.Series["Curve2"].Points[j].AxisLabel = int.Parse(dtCurveSeries2.Rows[j]["XValues"].ToString()).ToString();
                            }
                        }


                        // Removes the red strip line added in the designer.
                        this.chartCurveGraph.ChartAreas[0].AxisX.StripLines.Clear();
                        // Places the cursor at X 0 with sender null, so no nearest search runs; if
                        // dtMaxData has no row at X 0, no point is highlighted and the cursor
                        // stays at CurrentCursorX.
                        CursorEventArgs c = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, 0);
                        chartCurveGraph_CursorPositionChanging(null, c);
                    }));

                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// 直接调用chartCurveGraph.SaveImage()方法保存,show filedialog显示要保存出来的路径
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.chartCurveGraph.Visible)
                    return;


                // The default folder sits under Common.Veltevex.ImportPath and is created if it is
                // missing.
                string filePath = Common.Veltevex.ImportPath + @"\BatchCurveComparison\";
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }

                System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.InitialDirectory = filePath;
                fileDialog.Filter = "Jpeg files (*.Jpeg)|*.Jpeg|Bmp files (*.Bmp)|*.Bmp|Png files (*.Png)|*.Png|Tiff files (*.Tiff)|*.Tiff";
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    string fileName = fileDialog.FileName.ToString();
                    // The path is split at its last dot, and the extension picks the format
                    // case-insensitively; the file is written with fixed casing, so "a.png" is
                    // saved as "a.Png", and an extension outside the four listed saves nothing.
                    string fileNameN = fileName.Substring(0, fileName.LastIndexOf("."));
                    string type = fileName.Substring(fileName.LastIndexOf(".") + 1);
                    switch (type.ToUpper())
                    {
                        case "JPEG":
                            this.chartCurveGraph.SaveImage(fileNameN + ".Jpeg", ChartImageFormat.Jpeg);
                            break;
                        case "BMP":
                            this.chartCurveGraph.SaveImage(fileNameN + ".Bmp", ChartImageFormat.Bmp);
                            break;
                        case "PNG":
                            this.chartCurveGraph.SaveImage(fileNameN + ".Png", ChartImageFormat.Png);
                            break;
                        case "TIFF":
                            this.chartCurveGraph.SaveImage(fileNameN + ".Tiff", ChartImageFormat.Tiff);
                            break;

                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// 去掉重复的x轴数据
        /// </summary>
        private void DeletebyXRepeat()
        {
            try
            {
                // Walks backwards so RemoveAt(i) never shifts rows not yet visited. Only adjacent
                // duplicates are removed, compared as strings, and the first row of each run is
                // kept; for example, X 3,3,3,5,3 becomes 3,5,3.
                for (int i = dtCurveSeries1.Rows.Count - 1; i > 0; i--)
                {
                    if (dtCurveSeries1.Rows[i]["XValues"].ToString() == dtCurveSeries1.Rows[i - 1]["XValues"].ToString())
                    {
                        dtCurveSeries1.Rows.RemoveAt(i);
                    }
                }

                // Renumbers ValueIndex to each row's position, and thus to its point index after
                // DataBind; the cursor handler and the step buttons depend on this.
                for (int j = 0; j < dtCurveSeries1.Rows.Count; j++)
                {
                    dtCurveSeries1.Rows[j]["ValueIndex"] = j;
                }

                for (int i = dtCurveSeries2.Rows.Count - 1; i > 0; i--)
                {
                    if (dtCurveSeries2.Rows[i]["XValues"].ToString() == dtCurveSeries2.Rows[i - 1]["XValues"].ToString())
                    {
                        dtCurveSeries2.Rows.RemoveAt(i);
                    }
                }

                for (int j = 0; j < dtCurveSeries2.Rows.Count; j++)
                {
                    dtCurveSeries2.Rows[j]["ValueIndex"] = j;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }


        #endregion
        #region 向前与向后移动

        private void btnSubtract_Click(object sender, EventArgs e)
        {
            try
            {
                int newCurrentCursorX = 0;
                // Steps by row position in dtMaxData: it finds the row at CurrentCursorX, takes
                // its ValueIndex minus one, and moves the cursor to that row's X; with rows at X
                // 0, 5 and 12, a cursor at 12 moves to 5.
                string filterString = "XValues=" + CurrentCursorX.ToString();

                //以dtMaxData为依据找下个点的位置，正好是X轴最大的曲线，点密度最高
                DataRow[] drMaxXValue = dtMaxData.Select(filterString);
                if (drMaxXValue != null && drMaxXValue.Length != 0)
                {
                    int currentIndex = int.Parse(drMaxXValue[0]["ValueIndex"].ToString());
                    // At index 0 there is no earlier point, so nothing moves; nothing moves either
                    // when CurrentCursorX has no row in dtMaxData.
                    if (currentIndex <= 0)
                        return;
                    filterString = "ValueIndex=" + (currentIndex - 1).ToString();
                    DataRow[] drnewMaxXValue = dtMaxData.Select(filterString);
                    if (drnewMaxXValue != null && drnewMaxXValue.Length != 0)
                    {
                        newCurrentCursorX = int.Parse(drnewMaxXValue[0]["XValues"].ToString());
                        CursorEventArgs c = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, newCurrentCursorX);

                        // A null sender suffices here because the target X is taken from an
                        // existing row.
                        chartCurveGraph_CursorPositionChanging(null, c);
                    }

                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


        }
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                int newCurrentCursorX = 0;
                string filterString = "XValues=" + CurrentCursorX.ToString();

                //以dtMaxData为依据找下个点的位置，正好是X轴最大的曲线，点密度最高
                DataRow[] drMaxXValue = dtMaxData.Select(filterString);
                if (drMaxXValue != null && drMaxXValue.Length != 0)
                {
                    int currentIndex = int.Parse(drMaxXValue[0]["ValueIndex"].ToString());
                    // The upper bound uses iMaxCount, the larger row count of both curves; when
                    // dtMaxData has fewer rows, the next-index lookup below finds nothing and the
                    // cursor stays.
                    if (currentIndex >= iMaxCount - 1)
                        return;
                    filterString = "ValueIndex=" + (currentIndex + 1).ToString();
                    DataRow[] drnewMaxXValue = dtMaxData.Select(filterString);
                    if (drnewMaxXValue != null && drnewMaxXValue.Length != 0)
                    {
                        newCurrentCursorX = int.Parse(drnewMaxXValue[0]["XValues"].ToString());
                        CursorEventArgs c = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, newCurrentCursorX);

                        chartCurveGraph_CursorPositionChanging(null, c);
                    }

                }



            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        #endregion
        /// <summary>
        ///  手动修改当前光标位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCurrentCursorX_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only the Enter key applies the typed value.
                if (e.KeyCode == Keys.Enter)
                {
                    int Num = 0;

                    // Zero, negative numbers and non-numbers are rejected, and the text is
                    // selected for retyping; values above MaxXValue are clamped by the handler.
                    if (int.TryParse(txtCurrentCursorX.Text.Trim(), out Num) && Num > 0)
                    {
                        CursorEventArgs c = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, Num);

                        // The non-null sender "" lets the handler snap a typed X that has no data
                        // point to the nearest existing one.
                        chartCurveGraph_CursorPositionChanging("", c);
                    }
                    else
                    {
                        txtCurrentCursorX.SelectAll();
                    }

                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        #region 为pressure Speed Temperature Power 进行工序名转换
        private void SetLang(DataTable dt)
        {
            try
            {
                // Tables without a ProcessName column are left unchanged; otherwise each name is
                // replaced through GetWordByCode, with the current value passed as both arguments.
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
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
