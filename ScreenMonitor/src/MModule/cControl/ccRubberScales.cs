/*
 * Declares a WPF control for the rubber-weighing station that has no logic of its own and only
 * holds dependency properties for a style or template to bind to. One group carries the line
 * number and message-feed connection settings (IP, port, uid, pwd, SubTopic, format) in the same
 * shape as the sibling controls. The other group carries the bitmaps for the bucket, the conveyor,
 * the run and stop labels and the two sensor states. Nothing in this class opens a connection or
 * reads these values, so they take effect only through whatever template is applied.
 */
namespace ScreenMonitor.MModule.cControl
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    public class ccRubberScales : Control
    {
        /// <summary>
        /// Registered with a default of 0. The CLR wrapper only forwards to GetValue and SetValue,
        /// and XAML and bindings call SetValue directly, so logic added to these setters would be
        /// skipped for such assignments.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register(
            "LineNo", typeof(int), typeof(ccRubberScales), new UIPropertyMetadata(0)
            );

        /// <summary>
        /// 线别
        /// </summary>
        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { 
                SetValue(LineNoProperty, value);
            }
        }


        /// <summary>
        /// Connection settings default to an empty string or 0 rather than null, so a binding to
        /// them sees null only if null is set explicitly.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register(
            "IP", typeof(string), typeof(ccRubberScales), new PropertyMetadata(string.Empty)
            );

        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register(
            "port", typeof(int), typeof(ccRubberScales), new PropertyMetadata(0)
            );

        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register(
            "pwd", typeof(string), typeof(ccRubberScales), new PropertyMetadata(string.Empty)
            );

        /// <summary>
        /// Mqtt属性密码
        /// </summary>
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register(
            "uid", typeof(string), typeof(ccRubberScales), new PropertyMetadata(string.Empty)
            );

        /// <summary>
        /// Mqtt用户属性
        /// </summary>
        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }

        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register(
            "SubTopic", typeof(string), typeof(ccRubberScales), new PropertyMetadata(string.Empty)
            );

        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public static readonly DependencyProperty formatProperty = DependencyProperty.Register(
            "format", typeof(string), typeof(ccRubberScales), new PropertyMetadata(string.Empty)
            );

        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }

        /// <summary>
        /// All image properties default to null, and nothing in this class assigns them. An Image
        /// element bound to one with no bitmap set shows nothing.
        /// </summary>
        public static readonly DependencyProperty ScaleImageProperty = DependencyProperty.Register(
         "ScaleImage", typeof(BitmapSource), typeof(ccRubberScales), new UIPropertyMetadata(null)
         );

        /// <summary>
        /// 料桶图片
        /// </summary>
        public BitmapSource ScaleImage
        {
            get { return (BitmapSource)GetValue(ScaleImageProperty); }
            set { SetValue(ScaleImageProperty, value); }
        }

        public static readonly DependencyProperty ConveyorImageProperty = DependencyProperty.Register(
         "ConveyorImage", typeof(BitmapSource), typeof(ccRubberScales), new UIPropertyMetadata(null)
         );

        /// <summary>
        /// 输送带上料枪
        /// </summary>
        public BitmapSource ConveyorImage
        {
            get { return (BitmapSource)GetValue(ConveyorImageProperty); }
            set { SetValue(ConveyorImageProperty, value); }
        }

        public static readonly DependencyProperty RunImageProperty = DependencyProperty.Register(
         "RunImage", typeof(BitmapSource), typeof(ccRubberScales), new UIPropertyMetadata(null)
         );

        /// <summary>
        /// 运行标签
        /// </summary>
        public BitmapSource RunImage
        {
            get { return (BitmapSource)GetValue(RunImageProperty); }
            set { SetValue(RunImageProperty, value); }
        }

        public static readonly DependencyProperty StopImageProperty = DependencyProperty.Register(
         "StopImage", typeof(BitmapSource), typeof(ccRubberScales), new UIPropertyMetadata(null)
         );

        /// <summary>
        /// 停止标签
        /// </summary>
        public BitmapSource StopImage
        {
            get { return (BitmapSource)GetValue(StopImageProperty); }
            set { SetValue(StopImageProperty, value); }
        }

        /// <summary>
        /// Sensor_T_Image and Sensor_F_Image are separate slots that carry the same existing
        /// comment. This class never picks between them.
        /// </summary>
        public static readonly DependencyProperty Sensor_T_ImageProperty = DependencyProperty.Register(
         "Sensor_T_Image", typeof(BitmapSource), typeof(ccRubberScales), new UIPropertyMetadata(null)
         );

        /// <summary>
        /// 余量图片
        /// </summary>
        public BitmapSource Sensor_T_Image
        {
            get { return (BitmapSource)GetValue(Sensor_T_ImageProperty); }
            set { SetValue(Sensor_T_ImageProperty, value); }
        }

        public static readonly DependencyProperty Sensor_F_ImageProperty = DependencyProperty.Register(
      "Sensor_F_Image", typeof(BitmapSource), typeof(ccRubberScales), new UIPropertyMetadata(null)
      );

        /// <summary>
        /// 余量图片
        /// </summary>
        public BitmapSource Sensor_F_Image
        {
            get { return (BitmapSource)GetValue(Sensor_F_ImageProperty); }
            set { SetValue(Sensor_F_ImageProperty, value); }
        }

        /// <summary>
        /// Points DefaultStyleKey at this type itself, so WPF looks for a style keyed by
        /// typeof(ccRubberScales). Control has no template of its own, so without such a style the
        /// control renders nothing.
        /// </summary>
        static ccRubberScales()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccRubberScales), new FrameworkPropertyMetadata(typeof(ccRubberScales)));
        }
    }
}
