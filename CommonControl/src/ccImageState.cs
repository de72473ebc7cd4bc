/*
 * A WPF display control with no events. It exposes a bool Value, paired _T and _F texts and state
 * images, and a background image as dependency properties. Nothing in the class reads these
 * properties or reacts when they change. OnApplyTemplate only calls the base before an empty try
 * block, so everything shown is decided by the default style that the static constructor selects.
 */
namespace CommonControl
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    /// <summary>
    /// ccImageState - 圖片狀態元件
    /// </summary>
    public class ccImageState : Control
    {
        #region DependencyPropertys
        /// <summary>
        /// Defaults to false. The class has no input handling, so Value changes only when code or a
        /// binding sets it.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
"Value", typeof(bool), typeof(ccImageState), new UIPropertyMetadata(false));
        public bool Value
        {
            set { this.SetValue(ValueProperty, value); }
            get { return (bool)this.GetValue(ValueProperty); }
        }
        /// <summary>
        /// Both text properties default to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty Content_TProperty = DependencyProperty.Register(
"Content_T", typeof(string), typeof(ccImageState), new UIPropertyMetadata(""));
        public string Content_T
        {
            get { return (string)this.GetValue(Content_TProperty); }
            set { this.SetValue(Content_TProperty, value); }
        }
        public static readonly DependencyProperty Content_FProperty = DependencyProperty.Register(
"Content_F", typeof(string), typeof(ccImageState), new UIPropertyMetadata(""));
        public string Content_F
        {
            get { return (string)this.GetValue(Content_FProperty); }
            set { this.SetValue(Content_FProperty, value); }
        }
        /// <summary>
        /// Image properties default to null. BackgroundImage stands alone, while StateImage_T and
        /// StateImage_F form a pair.
        /// </summary>
        public static readonly DependencyProperty BackgroundImageProperty = DependencyProperty.Register(
      "BackgroundImage", typeof(BitmapSource), typeof(ccImageState), new UIPropertyMetadata(null));
        public BitmapSource BackgroundImage
        {
            get { return (BitmapSource)this.GetValue(BackgroundImageProperty); }
            set { this.SetValue(BackgroundImageProperty, value); }
        }
        public static readonly DependencyProperty StateImage_TProperty = DependencyProperty.Register(
     "StateImage_T", typeof(BitmapSource), typeof(ccImageState), new UIPropertyMetadata(null));
        public BitmapSource StateImage_T
        {
            get { return (BitmapSource)this.GetValue(StateImage_TProperty); }
            set { this.SetValue(StateImage_TProperty, value); }
        }
        public static readonly DependencyProperty StateImage_FProperty = DependencyProperty.Register(
     "StateImage_F", typeof(BitmapSource), typeof(ccImageState), new UIPropertyMetadata(null));
        public BitmapSource StateImage_F
        {
            get { return (BitmapSource)this.GetValue(StateImage_FProperty); }
            set { this.SetValue(StateImage_FProperty, value); }
        }
        #endregion

        static ccImageState()
        {
            // Selects the style keyed by ccImageState. Without this, the base Control style
            // applies and the control shows nothing.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccImageState),
                                                     new FrameworkPropertyMetadata(typeof(ccImageState)));
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {

            }
            catch (Exception)
            {

            }
        }
    }
}
