/*
 * Defines a look-less heating status panel for its type-keyed theme style to bind. It exposes
 * three boolean heating flags, two temperature readings held as strings, five caption strings with
 * Chinese defaults, and a true and a false image, all as dependency properties. It has no event or
 * logic of its own: callers update the flags and readings, and the template decides how to show
 * them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CommonControl
{
    public class ccWarm : Control
    {

        /// <summary>
        /// Unlike the image properties on the bucket and valve controls, these are typed
        /// BitmapSource, so any bitmap source, not only a BitmapImage, can be assigned. Both
        /// default to null.
        /// </summary>
        public static readonly DependencyProperty T_ImageProperty =
                      DependencyProperty.Register("T_Image",
                      typeof(BitmapSource), typeof(ccWarm),
                      new UIPropertyMetadata(null));

        public static readonly DependencyProperty F_ImageProperty =
                          DependencyProperty.Register("F_Image",
                          typeof(BitmapSource), typeof(ccWarm),
                          new UIPropertyMetadata(null));

        /// <summary>
        /// Warm, MiddleWarm and PipelineWarm each default to false and are independent of one
        /// another; setting one changes nothing else.
        /// </summary>
        public static readonly DependencyProperty WarmProperty = 
            DependencyProperty.Register("Warm",
            typeof(bool), typeof(ccWarm),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty MiddleWarmProperty =
            DependencyProperty.Register("MiddleWarm",
            typeof(bool), typeof(ccWarm),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty PipelineWarmProperty =
          DependencyProperty.Register("PipelineWarm",
          typeof(bool), typeof(ccWarm),
          new UIPropertyMetadata(false));

        /// <summary>
        /// Temperatures are strings defaulting to "0", so callers format the number themselves; the
        /// control does no parsing, unit handling or range checking.
        /// </summary>
        public static readonly DependencyProperty OilTemperatureProperty =
          DependencyProperty.Register("OilTemperature",
          typeof(string), typeof(ccWarm),
          new UIPropertyMetadata("0"));

        public static readonly DependencyProperty MiddleOilTemperatureProperty =
          DependencyProperty.Register("MiddleOilTemperature",
          typeof(string), typeof(ccWarm),
          new UIPropertyMetadata("0"));

        /// <summary>
        /// The caption defaults are Chinese text meaning scale heating, middle bucket heating,
        /// pipeline heating, scale oil temperature and middle bucket oil temperature. Setting a
        /// Lable property replaces its default on that instance only.
        /// </summary>
        public static readonly DependencyProperty LableWarmProperty =
            DependencyProperty.Register("LableWarm",
            typeof(string), typeof(ccWarm),
            new UIPropertyMetadata("磅秤加热"));

        public static readonly DependencyProperty LableMiddleWarmProperty =
            DependencyProperty.Register("LableMiddleWarm",
            typeof(string), typeof(ccWarm),
            new UIPropertyMetadata("中间桶加热"));

        public static readonly DependencyProperty LablePipelineWarmProperty =
         DependencyProperty.Register("LablePipelineWarm",
         typeof(string), typeof(ccWarm),
         new UIPropertyMetadata("管道加热"));

        public static readonly DependencyProperty LableOilTemperatureProperty =
         DependencyProperty.Register("LableOilTemperature",
         typeof(string), typeof(ccWarm),
         new UIPropertyMetadata("磅秤油温"));
        public static readonly DependencyProperty LableMiddleOilTemperatureProperty =
        DependencyProperty.Register("LableMiddleOilTemperature",
        typeof(string), typeof(ccWarm),
        new UIPropertyMetadata("中间桶油温"));

        static ccWarm()
        {
            // Without a style keyed by ccWarm in the theme resources, the panel has no template
            // and none of these values are shown.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccWarm), new FrameworkPropertyMetadata(typeof(ccWarm)));
        }

        /// <summary>
        /// 真图
        /// </summary>
        public BitmapSource T_Image
        {
            // The wrappers only call GetValue and SetValue. Bindings and XAML go straight to the
            // dependency properties, so code added to these setters would not run for them.
            get { return (BitmapSource)GetValue(T_ImageProperty); }
            set { SetValue(T_ImageProperty, value); }
        }

        /// <summary>
        /// 假图
        /// </summary>
        public BitmapSource F_Image
        {
            get { return (BitmapSource)GetValue(F_ImageProperty); }
            set { SetValue(F_ImageProperty, value); }
        }

        /// <summary>
        /// 加热
        /// </summary>
        public bool Warm
        {
            get { return (bool)GetValue(WarmProperty); }
            set { SetValue(WarmProperty, value); }
        }

        /// <summary>
        /// 中间桶加热
        /// </summary>
        public bool MiddleWarm
        {
            get { return (bool)GetValue(MiddleWarmProperty); }
            set { SetValue(MiddleWarmProperty, value); }
        }

        /// <summary>
        /// 管道加热
        /// </summary>
        public bool PipelineWarm
        {
            get { return (bool)GetValue(PipelineWarmProperty); }
            set { SetValue(PipelineWarmProperty, value); }
        }

        /// <summary>
        /// 油温
        /// </summary>
        public string OilTemperature
        {
            // Both temperature summaries say only oil temperature, but the caption defaults pair
            // OilTemperature with the scale and MiddleOilTemperature with the middle bucket.
            get { return (string)GetValue(OilTemperatureProperty); }
            set { SetValue(OilTemperatureProperty, value); }
        }

        /// <summary>
        /// 油温
        /// </summary>
        public string MiddleOilTemperature
        {
            get { return (string)GetValue(MiddleOilTemperatureProperty); }
            set { SetValue(MiddleOilTemperatureProperty, value); }
        }

        /// <summary>
        /// 加热
        /// </summary>
        public string LableWarm
        {
            get { return (string)GetValue(LableWarmProperty); }
            set { SetValue(LableWarmProperty, value); }
        }

        /// <summary>
        /// 中间桶加热
        /// </summary>
        public string LableMiddleWarm
        {
            get { return (string)GetValue(LableMiddleWarmProperty); }
            set { SetValue(LableMiddleWarmProperty, value); }
        }

        /// <summary>
        /// 管道加热
        /// </summary>
        public string LablePipelineWarm
        {
            get { return (string)GetValue(LablePipelineWarmProperty); }
            set { SetValue(LablePipelineWarmProperty, value); }
        }

        /// <summary>
        /// 油温
        /// </summary>
        public string LableOilTemperature
        {
            // The caption properties are plain strings with no link to the readings. Renaming a
            // caption does not affect which temperature the template shows beside it.
            get { return (string)GetValue(LableOilTemperatureProperty); }
            set { SetValue(LableOilTemperatureProperty, value); }
        }

        /// <summary>
        /// 油温
        /// </summary>
        public string LableMiddleOilTemperature
        {
            get { return (string)GetValue(LableMiddleOilTemperatureProperty); }
            set { SetValue(LableMiddleOilTemperatureProperty, value); }
        }
    }
}
