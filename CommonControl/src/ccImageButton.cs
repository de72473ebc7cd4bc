/*
 * A WPF control that shows an image as a button and reports each click as an integer tag. Value,
 * the _T and _F text and image pairs, and FontSizeValue are dependency properties for the template
 * to use. The code never changes Value itself, so a click does not toggle it. After the template
 * is applied, the Image named PART_Button gets a left-button-up handler that raises ccClick with
 * ButtonTag. This lets one handler attached to several buttons tell them apart by their tags.
 */
namespace CommonControl
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    /// <summary>
    /// ccImageButton - 影像狀態按鈕
    /// </summary>
    [TemplatePart(Name = "PART_Button", Type = typeof(Image))]
    public class ccImageButton : Control
    {
        /// <summary>
        /// The single argument is the clicked control's ButtonTag.
        /// </summary>
        public delegate void OnClickEventArgs(int FuncButton);
        #region Events
        public event OnClickEventArgs ccClick;
        #endregion
        #region Private Declaration
        private Image p_Button;
        #endregion
        #region DependencyPropertys
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
"Value", typeof(bool), typeof(ccImageButton), new UIPropertyMetadata(false));
        /// <summary>
        /// This is a plain CLR property, not a dependency property, so it cannot be the target of a
        /// binding or a style setter; it must be set in code or as a XAML attribute. It defaults to
        /// 0, so untagged buttons all report 0.
        /// </summary>
        public int ButtonTag { get; set; }
        public bool Value
        {
            set { this.SetValue(ValueProperty, value); }
            get { return (bool)this.GetValue(ValueProperty); }
        }
        public static readonly DependencyProperty Content_TProperty = DependencyProperty.Register(
"Content_T", typeof(string), typeof(ccImageButton), new UIPropertyMetadata(""));
        public string Content_T
        {
            get { return (string)this.GetValue(Content_TProperty); }
            set { this.SetValue(Content_TProperty, value); }
        }
        public static readonly DependencyProperty Content_FProperty = DependencyProperty.Register(
"Content_F", typeof(string), typeof(ccImageButton), new UIPropertyMetadata(""));
        public string Content_F
        {
            get { return (string)this.GetValue(Content_FProperty); }
            set { this.SetValue(Content_FProperty, value); }
        }
        public static readonly DependencyProperty ButtonImage_TProperty = DependencyProperty.Register(
      "ButtonImage_T", typeof(BitmapSource), typeof(ccImageButton), new UIPropertyMetadata(null));
        public BitmapSource ButtonImage_T
        {
            get { return (BitmapSource)this.GetValue(ButtonImage_TProperty); }
            set { this.SetValue(ButtonImage_TProperty, value); }
        }
        public static readonly DependencyProperty ButtonImage_FProperty = DependencyProperty.Register(
     "ButtonImage_F", typeof(BitmapSource), typeof(ccImageButton), new UIPropertyMetadata(null));
        public BitmapSource ButtonImage_F
        {
            get { return (BitmapSource)this.GetValue(ButtonImage_FProperty); }
            set { this.SetValue(ButtonImage_FProperty, value); }
        }
        /// <summary>
        /// The default must be the double 22.0. An int literal would make registration throw,
        /// because WPF checks the default value against the property type.
        /// </summary>
        public static readonly DependencyProperty FontSizeValueProperty = DependencyProperty.Register(
     "FontSizeValue", typeof(double), typeof(ccImageButton), new UIPropertyMetadata(22.0));
        public double FontSizeValue
        {
            get { return (double)this.GetValue(FontSizeValueProperty); }
            set { this.SetValue(FontSizeValueProperty, value); }
        }
        #endregion

        static ccImageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccImageButton),
                                                     new FrameworkPropertyMetadata(typeof(ccImageButton)));
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                p_Button = (Image)this.GetTemplateChild("PART_Button");
                if (p_Button != null)
                {
                    // Releasing the left button over the image raises the event, so pressing
                    // elsewhere and releasing here also counts as a click.
                    p_Button.MouseLeftButtonUp += P_Button_MouseLeftButtonUp;
                }
            }
            catch (Exception)
            {

            }
        }
        private void P_Button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // ?.Invoke does nothing when no handler is attached. With ButtonTag set to 4, a click
            // calls each handler with 4.
            ccClick?.Invoke(this.ButtonTag);
        }
    }
}
