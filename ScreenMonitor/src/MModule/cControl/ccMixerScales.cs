/*
 * Declares a plain templated control that holds a line number and the broker connection settings
 * as dependency properties for XAML to set or bind. It has no logic of its own. Its static
 * constructor ties it to a style keyed on its own type, so everything it shows comes from that
 * style and template.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMixerScales : Control
    {
        /// <summary>
        /// Registered with UIPropertyMetadata and a default of 0.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register("LineNo",
           typeof(int), typeof(ccMixerScales), new UIPropertyMetadata(0));
        public int LineNo
        {
            set { SetValue(LineNoProperty, value); }
            get { return (int)GetValue(LineNoProperty); }
        }

        #region
        /// <summary>
        /// The connection settings stay at an empty string or 0 until XAML sets them.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP",
          typeof(string), typeof(ccMixerScales), new PropertyMetadata(string.Empty));
        public string IP
        {
            set { SetValue(IPProperty, value); }
            get { return (string)GetValue(IPProperty); }
        }

        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port",
           typeof(int), typeof(ccMixerScales), new PropertyMetadata(0));
        public int port
        {
            set { SetValue(portProperty, value); }
            get { return (int)GetValue(portProperty); }
        }

        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd",
           typeof(string), typeof(ccMixerScales), new PropertyMetadata(string.Empty));
        public string pwd
        {
            set { SetValue(pwdProperty, value); }
            get { return (string)GetValue(pwdProperty); }
        }

        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid",
           typeof(string), typeof(ccMixerScales), new PropertyMetadata(string.Empty));
        public string uid
        {
            set { SetValue(uidProperty, value); }
            get { return (string)GetValue(uidProperty); }
        }

        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic",
           typeof(string), typeof(ccMixerScales), new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            set { SetValue(SubTopicProperty, value); }
            get { return (string)GetValue(SubTopicProperty); }
        }
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format",
           typeof(string), typeof(ccMixerScales), new PropertyMetadata(string.Empty));
        public string format
        {
            set { SetValue(formatProperty, value); }
            get { return (string)GetValue(formatProperty); }
        }
        #endregion

        /// <summary>
        /// Ties the control to a style keyed on ccMixerScales itself. If the theme supplies no such
        /// style, the control has no template and renders nothing.
        /// </summary>
        static ccMixerScales()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMixerScales),
                   new FrameworkPropertyMetadata(typeof(ccMixerScales)));
        }
    }
}
