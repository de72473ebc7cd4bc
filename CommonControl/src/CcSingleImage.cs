/*
 * Shows a templated image that reports clicks: a left-button press on the template part named
 * PART_Image raises CcClick carrying the current ImageValue. ImageValue and the two image sources
 * are plain dependency properties with no change callbacks, so nothing in this class reacts when
 * they change, and any switching between the two images has to come from the default style. Clicks
 * work only after OnApplyTemplate has run, because that is where the part is found and the handler
 * attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
namespace CommonControl
{
    [TemplatePart(Name = "PART_Image", Type = typeof(Image))] 
    public class CcSingleImage:Control
    {
        public delegate void OnClickEventArgs(bool Value);

        //声明点击事件
        public event OnClickEventArgs CcClick;

        //部件
        private Image p_Image { get; set; }

        /// <summary>
        /// Defaults to false. A click passes this value to CcClick but never changes it, so any
        /// toggling is up to the subscriber.
        /// </summary>
        public static readonly DependencyProperty ImageValueProperty
            = DependencyProperty.Register("ImageValue", typeof(bool), typeof(CcSingleImage),
            new UIPropertyMetadata(false));

        public bool ImageValue
        {
            get { return (bool)GetValue(ImageValueProperty); }
            set { SetValue(ImageValueProperty, value); }
        }

        public static readonly DependencyProperty ImageTSourceProperty
            = DependencyProperty.Register("ImageTSource", typeof(BitmapImage), typeof(CcSingleImage),
            new UIPropertyMetadata(null));

        public BitmapImage ImageTSource
        {
            get { return (BitmapImage)GetValue(ImageTSourceProperty); }
            set { SetValue(ImageTSourceProperty, value); }
        }

        public static readonly DependencyProperty ImageFSourceProperty
            = DependencyProperty.Register("ImageFSource", typeof(BitmapImage), typeof(CcSingleImage),
            new UIPropertyMetadata(null));

        public BitmapImage ImageFSource
        {
            get { return (BitmapImage)GetValue(ImageFSourceProperty); }
            set { SetValue(ImageFSourceProperty, value); }
        }

        static CcSingleImage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CcSingleImage),
            new FrameworkPropertyMetadata(typeof(CcSingleImage)));
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                p_Image = this.GetTemplateChild("PART_Image") as Image;
                if (p_Image != null)
                {
                    // The hand cursor is chosen once, when the template is applied, so a handler
                    // attached to CcClick afterwards leaves the default cursor in place.
                    if (CcClick != null) p_Image.Cursor = Cursors.Hand;
                    p_Image.MouseLeftButtonDown += new MouseButtonEventHandler(P_Image_MouseLeftButtonDown);
                }
            }
            catch (Exception)
            {

            }
        }

        private void P_Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CcClick?.Invoke(ImageValue);
        }
    }
}
