/*
 * A WPF control with no properties or logic; its static constructor only ties it to its own
 * default style.
 */
namespace CommonControl
{
    using System.Windows;
    using System.Windows.Controls;
    public class ccImageTest : Control
    {

        static ccImageTest()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccImageTest),
                                                     new FrameworkPropertyMetadata(typeof(ccImageTest)));
        }
    }
}
