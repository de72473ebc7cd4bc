/*
 * Lays out up to three scale panels in a grid according to the scale configuration held in
 * MonitorScale. When the template is applied, OnApplyTemplate finds the grid and the three ccScale
 * parts by name, shrinks every grid column to zero width and hides every scale. It then reads
 * MonitorScale.scaleTypes, where each row configures one scale in the order host, deputy, liquid
 * through SetVisibilitys and opens one grid column for it. The other dependency properties hold
 * the line number, connection settings and bitmaps for the template to bind; the layout logic
 * reads none of them.
 */
using ScreenMonitor.Common;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMainScales : Control
    {
        /// <summary>
        /// Registered with a default of 0, so an unset line number reads as 0 rather than null.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register(
                               "LineNo",
                               typeof(int),
                               typeof(ccMainScales),
                               new UIPropertyMetadata(0));
        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        /// <summary>
        /// IP, port, pwd and uid default to empty strings or 0, and nothing in this class reads
        /// them.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register(
                   "IP", typeof(string), typeof(ccMainScales),
                               new PropertyMetadata(string.Empty));
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register(
            "port", typeof(int), typeof(ccMainScales),
                        new PropertyMetadata(0));
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register(
            "pwd", typeof(string), typeof(ccMainScales),
                        new PropertyMetadata(string.Empty));
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register(
            "uid", typeof(string), typeof(ccMainScales),
                        new PropertyMetadata(string.Empty));
        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }

        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register(
            "SubTopic", typeof(string), typeof(ccMainScales),
                        new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public static readonly DependencyProperty formatProperty = DependencyProperty.Register(
            "format", typeof(string), typeof(ccMainScales),
                        new PropertyMetadata(string.Empty));
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }


        /// <summary>
        /// Every image property defaults to null until a bitmap is assigned or bound.
        /// </summary>
        public static readonly DependencyProperty PScaleImage_TProperty = DependencyProperty.Register(
                    "PScaleImage_T", typeof(BitmapSource), typeof(ccMainScales),
                    new UIPropertyMetadata(null));
        public BitmapSource PScaleImage_T
        {
            get { return (BitmapSource)GetValue(PScaleImage_TProperty); }
            set { SetValue(PScaleImage_TProperty, value); }
        }

        public static readonly DependencyProperty PScaleImage_FProperty = DependencyProperty.Register(
           "PScaleImage_F", typeof(BitmapSource), typeof(ccMainScales),
           new UIPropertyMetadata(null));
        public BitmapSource PScaleImage_F
        {
            get { return (BitmapSource)GetValue(PScaleImage_FProperty); }
            set { SetValue(PScaleImage_FProperty, value); }
        }

        public static readonly DependencyProperty LScaleImage_TProperty = DependencyProperty.Register(
          "LScaleImage_T", typeof(BitmapSource), typeof(ccMainScales),
          new UIPropertyMetadata(null));
        public BitmapSource LScaleImage_T
        {
            get { return (BitmapSource)GetValue(LScaleImage_TProperty); }
            set { SetValue(LScaleImage_TProperty, value); }
        }

        public static readonly DependencyProperty LScaleImage_FProperty = DependencyProperty.Register(
          "LScaleImage_F", typeof(BitmapSource), typeof(ccMainScales),
          new UIPropertyMetadata(null));
        public BitmapSource LScaleImage_F
        {
            get { return (BitmapSource)GetValue(LScaleImage_FProperty); }
            set { SetValue(LScaleImage_FProperty, value); }
        }

        public static readonly DependencyProperty PMiddleScaleImage_TProperty = DependencyProperty.Register(
         "PMiddleScaleImage_T", typeof(BitmapSource), typeof(ccMainScales),
         new UIPropertyMetadata(null));
        public BitmapSource PMiddleScaleImage_T
        {
            get { return (BitmapSource)GetValue(PMiddleScaleImage_TProperty); }
            set { SetValue(PMiddleScaleImage_TProperty, value); }
        }

        public static readonly DependencyProperty PMiddleScaleImage_FProperty = DependencyProperty.Register(
          "PMiddleScaleImage_F", typeof(BitmapSource), typeof(ccMainScales),
          new UIPropertyMetadata(null));
        public BitmapSource PMiddleScaleImage_F
        {
            get { return (BitmapSource)GetValue(PMiddleScaleImage_FProperty); }
            set { SetValue(PMiddleScaleImage_FProperty, value); }
        }

        public static readonly DependencyProperty LMiddleScaleImage_TProperty = DependencyProperty.Register(
         "LMiddleScaleImage_T", typeof(BitmapSource), typeof(ccMainScales),
         new UIPropertyMetadata(null));
        public BitmapSource LMiddleScaleImage_T
        {
            get { return (BitmapSource)GetValue(LMiddleScaleImage_TProperty); }
            set { SetValue(LMiddleScaleImage_TProperty, value); }
        }

        public static readonly DependencyProperty LMiddleScaleImage_FProperty = DependencyProperty.Register(
          "LMiddleScaleImage_F", typeof(BitmapSource), typeof(ccMainScales),
          new UIPropertyMetadata(null));
        public BitmapSource LMiddleScaleImage_F
        {
            get { return (BitmapSource)GetValue(LMiddleScaleImage_FProperty); }
            set { SetValue(LMiddleScaleImage_FProperty, value); }
        }

        public static readonly DependencyProperty ArrowImage_TProperty = DependencyProperty.Register(
              "ArrowImage_T", typeof(BitmapSource), typeof(ccMainScales),
              new UIPropertyMetadata(null));
        public BitmapSource ArrowImage_T
        {
            get { return (BitmapSource)GetValue(ArrowImage_TProperty); }
            set { SetValue(ArrowImage_TProperty, value); }
        }

        public static readonly DependencyProperty ArrowImage_FProperty = DependencyProperty.Register(
              "ArrowImage_F", typeof(BitmapSource), typeof(ccMainScales),
              new UIPropertyMetadata(null));
        public BitmapSource ArrowImage_F
        {
            get { return (BitmapSource)GetValue(ArrowImage_FProperty); }
            set { SetValue(ArrowImage_FProperty, value); }
        }

        public static readonly DependencyProperty BlowerImageProperty = DependencyProperty.Register(
               "BlowerImage", typeof(BitmapSource), typeof(ccMainScales),
               new UIPropertyMetadata(null));
        public BitmapSource BlowerImage
        {
            get { return (BitmapSource)GetValue(BlowerImageProperty); }
            set { SetValue(BlowerImageProperty, value); }
        }

        /// <summary>
        /// The three state flags default to false and only change when they are set or bound from
        /// outside.
        /// </summary>
        public static readonly DependencyProperty BlowerStateProperty = DependencyProperty.Register(
              "BlowerState", typeof(bool), typeof(ccMainScales),
              new UIPropertyMetadata(false));
        public bool BlowerState
        {
            get { return (bool)GetValue(BlowerStateProperty); }
            set { SetValue(BlowerStateProperty, value); }
        }

        public static readonly DependencyProperty ValveImageProperty = DependencyProperty.Register(
              "ValveImage", typeof(BitmapSource), typeof(ccMainScales),
              new UIPropertyMetadata(null));
        public BitmapSource ValveImage
        {
            get { return (BitmapSource)GetValue(ValveImageProperty); }
            set { SetValue(ValveImageProperty, value); }
        }

        public static readonly DependencyProperty ValveStateProperty = DependencyProperty.Register(
              "ValveState", typeof(bool), typeof(ccMainScales),
              new UIPropertyMetadata(false));
        public bool ValveState
        {
            get { return (bool)GetValue(ValveStateProperty); }
            set { SetValue(ValveStateProperty, value); }
        }

        public static readonly DependencyProperty MiddleValveStateProperty = DependencyProperty.Register(
              "MiddleValveState", typeof(bool), typeof(ccMainScales),
              new UIPropertyMetadata(false));
        public bool MiddleValveState
        {
            get { return (bool)GetValue(MiddleValveStateProperty); }
            set { SetValue(MiddleValveStateProperty, value); }
        }


        /// <summary>
        /// The default MonitorScaleModel is created once at registration, so every instance that
        /// never sets MonitorScale shares that same object. The layout reads it only inside
        /// OnApplyTemplate and no change callback is registered, so the value must be in place
        /// before the template is applied.
        /// </summary>
        public static readonly DependencyProperty MonitorScaleProperty =
           DependencyProperty.Register("MonitorScale", typeof(MonitorScaleModel), typeof(ccMainScales), new PropertyMetadata(new MonitorScaleModel()));
        public MonitorScaleModel MonitorScale
        {
            get { return (MonitorScaleModel)GetValue(MonitorScaleProperty); }
            set { SetValue(MonitorScaleProperty, value); }
        }

        static ccMainScales()
        {
            // Makes WPF look up the theme style keyed by this type, which must supply a template
            // with the named parts used below.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMainScales), new FrameworkPropertyMetadata(typeof(ccMainScales)));
        }
        /// <summary>
        /// Rebuilds the scale layout every time a template is applied, starting from an all-hidden
        /// state, so a re-applied template never keeps panels from an earlier layout.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            try
            {
                // The `as` casts yield null when a part is missing or has another type, and the
                // first member access on it then throws into the catch below.
                Grid PATH_GridScale = this.GetTemplateChild("PATH_GridScale") as Grid;
                ccScale HostScale = this.GetTemplateChild("PATH_HostScale") as ccScale;
                ccScale DeputyScale = this.GetTemplateChild("PATH_DeputyScale") as ccScale;
                ccScale LiquidScale = this.GetTemplateChild("PATH_LiquidScale") as ccScale;
               
                //初始化公共大Grid
                PATH_GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                // The grid needs at least five column definitions or the indexer throws. Columns 0
                // and 4 are never widened again, so they stay at zero width.
                PATH_GridScale.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Star);
                PATH_GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                PATH_GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                PATH_GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);

                // Hidden keeps each scale's layout slot, but its column is already zero wide, so
                // an unused scale takes no visible space.
                HostScale.Visibility = System.Windows.Visibility.Hidden;
                DeputyScale.Visibility = System.Windows.Visibility.Hidden;
                LiquidScale.Visibility = System.Windows.Visibility.Hidden;

                // Each row is read by position: [0] is the type ("P" or other), [1] the middle
                // flag, [2] the flag tested against "N", and [3] the blanking flag. Every row
                // therefore needs at least four entries or the indexing throws. A null array makes
                // Count() throw.
                string[][] sclaset = MonitorScale.scaleTypes;
                // Becomes true only when every configured row has "N" at index 2, and is then
                // passed to each scale so that all scales share the same treatment of a hidden
                // middle image.
                bool type = false;
                // The number of rows decides how many scales appear. Zero rows, or more than
                // three, fall to the default branch, leaving every scale hidden and every column
                // at zero width.
                switch (sclaset.Count())
                {
                    case 1:
                        if (sclaset[0][2] == "N")
                        {
                            type = true;
                        }
                        // Example with one row {"P","N","N","Y"}: type is true, and HostScale gets
                        // PORL true, BlankingWay true and a middle image that is not "Y", so it is
                        // Collapsed.
                        SetVisibilitys(HostScale, sclaset[0][0], sclaset[0][1], type, sclaset[0][3]);
                        // A single 1* column takes all the width left by the zero-width columns.
                        PATH_GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        break;
                    case 2:
                        if (sclaset[0][2] == "N" && sclaset[1][2] == "N")
                        {
                            type = true;
                        }
                        // Example with rows {"P","Y","X","N"} and {"L","N","N","Y"}: the first row
                        // is not "N" at index 2, so type stays false. HostScale's middle image is
                        // Visible, and DeputyScale's middle image is Hidden rather than Collapsed
                        // because type is false.
                        SetVisibilitys(HostScale, sclaset[0][0], sclaset[0][1], type, sclaset[0][3]);
                        SetVisibilitys(DeputyScale, sclaset[1][0], sclaset[1][1], type, sclaset[1][3]);
                        // Columns 1 and 2 are both 1*, so host and deputy split the width equally.
                        PATH_GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        PATH_GridScale.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                        break;
                    case 3:
                        if (sclaset[0][2] == "N" && sclaset[1][2] == "N" && sclaset[2][2] == "N")
                        {
                            type = true;
                        }
                        SetVisibilitys(HostScale, sclaset[0][0], sclaset[0][1], type, sclaset[0][3]);
                        SetVisibilitys(DeputyScale, sclaset[1][0], sclaset[1][1], type, sclaset[1][3]);
                        // The third row always goes to LiquidScale, and columns 1 to 3 each get
                        // 1*, so the three scales take a third of the width each.
                        SetVisibilitys(LiquidScale, sclaset[2][0], sclaset[2][1], type, sclaset[2][3]);
                        PATH_GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        PATH_GridScale.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                        PATH_GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);

                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {

                // Any failure, such as a missing part, too few columns or a short row, goes back
                // out to whoever applied the template.
                throw ex;
            }

        }
        //设置秤
        private void SetVisibility(ccScale ccScale, char typeNum, char type, char middle)
        {


            // typeNum selects the layout by character: '1' shows the scale without a middle image,
            // '2' shows it with one, and any other character leaves the control exactly as it was.
            if (typeNum == '1')
            {
                ccScale.Visibility = System.Windows.Visibility.Visible;
                // The middle image is Hidden for middle '2' and Collapsed for anything else.
                // Hidden keeps its layout space, while Collapsed gives the space to its
                // neighbours.
                ccScale.MiddleScale = (middle == '2' ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Collapsed);
                ccScale.PORL = (type == 'P' ? true : false);

                ccScale.BlankingWay = false;   ///  归零方式
                ccScale.BMiddleScale = false;  ///  中间图片 是否是Y
            }
            else if (typeNum == '2')
            {
                // This branch leaves BlankingWay and BMiddleScale at whatever values they already
                // held.
                ccScale.Visibility = System.Windows.Visibility.Visible;
                ccScale.MiddleScale = System.Windows.Visibility.Visible;
                ccScale.PORL = (type == 'P' ? true : false);

            }
        }
        /// <summary>
        /// Makes the scale visible and maps the configuration strings onto its properties. Every
        /// comparison is exact and case-sensitive, so "p" or "y" count as not matching.
        /// </summary>
        private void SetVisibilitys(ccScale ccScale, string type, string middle, bool typeVisibility, string BlankingWay)
        {
            ccScale.Visibility = System.Windows.Visibility.Visible;
            // Any type other than "P", including null, sets PORL to false.
            ccScale.PORL = (type == "P" ? true : false);
            ccScale.BlankingWay = (BlankingWay == "Y" ? true : false);
            // Example: middle "N" with typeVisibility false gives Hidden, with space kept; middle
            // "N" with typeVisibility true gives Collapsed, with no space; middle "Y" gives
            // Visible whatever typeVisibility is.
            ccScale.MiddleScale = (middle == "Y" ? System.Windows.Visibility.Visible : (!typeVisibility ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Collapsed));//如果是Y说明显示   
            ccScale.BMiddleScale = middle == "Y" ? true : false;
        }
    }
}
