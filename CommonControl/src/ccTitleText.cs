/*
 * A look-less control that carries three strings, Title_01, Title_02 and LineNo, each defaulting
 * to empty, for its type-keyed theme style to display. It has no behaviour of its own beyond
 * registering those dependency properties and pointing DefaultStyleKey at its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace CommonControl
{
    public class ccTitleText : Control
    {

        public static readonly DependencyProperty Title_01Property =
                                  DependencyProperty.Register("Title_01",
                                  typeof(string), typeof(ccTitleText),
                                  new UIPropertyMetadata(""));

        public static readonly DependencyProperty Title_02Property =
                            DependencyProperty.Register("Title_02",
                            typeof(string), typeof(ccTitleText),
                            new UIPropertyMetadata(""));

        public static readonly DependencyProperty LineNoProperty =
                         DependencyProperty.Register("LineNo",
                         typeof(string), typeof(ccTitleText),
                         new UIPropertyMetadata(""));


        static ccTitleText()
        {
            // Without a style keyed by ccTitleText in the theme resources, the control has no
            // template and shows nothing.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccTitleText), new FrameworkPropertyMetadata(typeof(ccTitleText)));
        }

        public string Title_01
        {
            get { return (string)GetValue(Title_01Property); }
            set { SetValue(Title_01Property, value); }
        }

        public string Title_02
        {
            get { return (string)GetValue(Title_02Property); }
            set { SetValue(Title_02Property, value); }
        }

        public string LineNo
        {
            get { return (string)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }
    }
}
