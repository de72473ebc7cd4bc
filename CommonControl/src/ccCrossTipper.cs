/*
 * Defines two templated controls that carry only image and layout settings for their templates.
 * ccAcross holds one bitmap and top and bottom GridLengths. ccCross adds a horizontal flag, a
 * vertical alignment, five more bitmaps, and left and right lengths. Both choose their style
 * through a default style key override and add nothing of their own when the template is applied.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CommonControl
{
    /// <summary>
    /// 该控件垂直居中[编辑手动配方]用于四周拥挤后效果
    /// </summary>
    public class ccAcross : Control
    {

        /// <summary>
        /// A property named Across is registered here and again on ccCross. WPF allows this because
        /// names need only be unique per owner type, and each registration yields a separate
        /// property.
        /// </summary>
        public static readonly DependencyProperty AcrossProperty = DependencyProperty.Register("Across", typeof(BitmapImage), typeof(ccAcross), new UIPropertyMetadata(null));


        /// <summary>
        /// Both lengths default to 1*, a star value. If they are bound to star-sized grid rows, top
        /// and bottom share the free space equally; setting TopLength to 2* would give the top two
        /// thirds and the bottom one third.
        /// </summary>
        public static readonly DependencyProperty TopLengthProperty = DependencyProperty.Register("TopLength", typeof(System.Windows.GridLength), typeof(ccAcross), new UIPropertyMetadata(new System.Windows.GridLength(1, System.Windows.GridUnitType.Star)));
        public static readonly DependencyProperty BottomLengthProperty = DependencyProperty.Register("BottomLength", typeof(System.Windows.GridLength), typeof(ccAcross), new UIPropertyMetadata(new System.Windows.GridLength(1, System.Windows.GridUnitType.Star)));

        static ccAcross()
        {
            // Makes WPF apply the style keyed by typeof(ccAcross) instead of Control's; that style
            // is where the template using these properties comes from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccAcross), new FrameworkPropertyMetadata(typeof(ccAcross)));
        }




        public BitmapImage Across
        {
            get { return (BitmapImage)GetValue(AcrossProperty); }
            set { SetValue(AcrossProperty, value); }
        }







        public System.Windows.GridLength TopLength
        {
            get { return (System.Windows.GridLength)GetValue(TopLengthProperty); }
            set { SetValue(TopLengthProperty, value); }
        }
        public System.Windows.GridLength BottomLength
        {
            get { return (System.Windows.GridLength)GetValue(BottomLengthProperty); }
            set { SetValue(BottomLengthProperty, value); }
        }
        #region OnApplyTemplate
        public override void OnApplyTemplate()
        {
            // Only the base behaviour runs; no parts are looked up for this control.
            base.OnApplyTemplate();
            try
            {
                
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
    ///<summary>
    /// 该控件垂直水平居中[编辑手动配方]用于四周拥挤后效果
    ///</summary>
    [TemplatePart(Name = "PART_Top", Type = typeof(System.Windows.Controls.RowDefinition))]
    [TemplatePart(Name = "PART_Bottom", Type = typeof(System.Windows.Controls.RowDefinition))]
    [TemplatePart(Name = "PART_Left", Type = typeof(System.Windows.Controls.ColumnDefinition))]
    [TemplatePart(Name = "PART_Right", Type = typeof(System.Windows.Controls.ColumnDefinition))]
    public class ccCross : Control
    {

        /// <summary>
        /// Horizontal defaults to false and Vertical to VerticalAlignment.Center; both are stored
        /// exactly as assigned.
        /// </summary>
        public static readonly DependencyProperty HorizontalProperty = DependencyProperty.Register("Horizontal", typeof(Boolean), typeof(ccCross), new UIPropertyMetadata(false));
        public static readonly DependencyProperty VerticalProperty = DependencyProperty.Register("Vertical", typeof(VerticalAlignment), typeof(ccCross), new UIPropertyMetadata(VerticalAlignment.Center));
        public static readonly DependencyProperty AcrossProperty = DependencyProperty.Register("Across", typeof(BitmapImage), typeof(ccCross), new UIPropertyMetadata(null));


        /// <summary>
        /// Five bitmap slots, all null by default. The control has no code that picks among them,
        /// so what shows depends on the template and on what callers assign.
        /// </summary>
        public static readonly DependencyProperty V_LeftBottomProperty = DependencyProperty.Register("V_LeftBottom", typeof(BitmapImage), typeof(ccCross), new UIPropertyMetadata(null));
        public static readonly DependencyProperty V_LeftCenterProperty = DependencyProperty.Register("V_LeftCenter", typeof(BitmapImage), typeof(ccCross), new UIPropertyMetadata(null));
        public static readonly DependencyProperty V_LeftTopProperty = DependencyProperty.Register("V_LeftTop", typeof(BitmapImage), typeof(ccCross), new UIPropertyMetadata(null));
        public static readonly DependencyProperty V_EmptyProperty = DependencyProperty.Register("V_Empty", typeof(BitmapImage), typeof(ccCross), new UIPropertyMetadata(null));
        public static readonly DependencyProperty V_VerticalProperty = DependencyProperty.Register("V_Vertical", typeof(BitmapImage), typeof(ccCross), new UIPropertyMetadata(null));

        /// <summary>
        /// All four lengths start at 1*, so by default opposite sides are equal. For example,
        /// LeftLength 1* with RightLength 3* would split star-sized columns 25% to 75%.
        /// </summary>
        public static readonly DependencyProperty TopLengthProperty = DependencyProperty.Register("TopLength", typeof(System.Windows.GridLength), typeof(ccCross), new UIPropertyMetadata(new System.Windows.GridLength(1, System.Windows.GridUnitType.Star)));
        public static readonly DependencyProperty BottomLengthProperty = DependencyProperty.Register("BottomLength", typeof(System.Windows.GridLength), typeof(ccCross), new UIPropertyMetadata(new System.Windows.GridLength(1, System.Windows.GridUnitType.Star)));
        public static readonly DependencyProperty LeftLengthProperty = DependencyProperty.Register("LeftLength", typeof(System.Windows.GridLength), typeof(ccCross), new UIPropertyMetadata(new System.Windows.GridLength(1, System.Windows.GridUnitType.Star)));
        public static readonly DependencyProperty RightLengthProperty = DependencyProperty.Register("RightLength", typeof(System.Windows.GridLength), typeof(ccCross), new UIPropertyMetadata(new System.Windows.GridLength(1, System.Windows.GridUnitType.Star)));

        static ccCross()
        {
            // Without this override ccCross would use Control's style key and would not pick up
            // its own template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccCross), new FrameworkPropertyMetadata(typeof(ccCross)));
        }

        public Boolean Horizontal
        {
            get { return (Boolean)GetValue(HorizontalProperty); }
            set { SetValue(HorizontalProperty, value); }
        }
        public VerticalAlignment Vertical
        {
            get { return (VerticalAlignment)GetValue(VerticalProperty); }
            set { SetValue(VerticalProperty, value); }
        }
        public BitmapImage Across
        {
            get { return (BitmapImage)GetValue(AcrossProperty); }
            set { SetValue(AcrossProperty, value); }
        }

        public BitmapImage V_LeftBottom
        {
            get { return (BitmapImage)GetValue(V_LeftBottomProperty); }
            set { SetValue(V_LeftBottomProperty, value); }
        }
        public BitmapImage V_LeftCenter
        {
            get { return (BitmapImage)GetValue(V_LeftCenterProperty); }
            set { SetValue(V_LeftCenterProperty, value); }
        }
        public BitmapImage V_LeftTop
        {
            get { return (BitmapImage)GetValue(V_LeftTopProperty); }
            set { SetValue(V_LeftTopProperty, value); }
        }

        public BitmapImage V_Empty
        {
            get { return (BitmapImage)GetValue(V_EmptyProperty); }
            set { SetValue(V_EmptyProperty, value); }
        }

        public BitmapImage V_Vertical
        {
            get { return (BitmapImage)GetValue(V_VerticalProperty); }
            set { SetValue(V_VerticalProperty, value); }
        }




        /// <summary>
        /// These lengths are separate properties from ccAcross's lengths of the same names, so
        /// setting one control's value does not affect the other.
        /// </summary>
        public System.Windows.GridLength TopLength
        {
            get { return (System.Windows.GridLength)GetValue(TopLengthProperty); }
            set { SetValue(TopLengthProperty, value); }
        }
        public System.Windows.GridLength BottomLength
        {
            get { return (System.Windows.GridLength)GetValue(BottomLengthProperty); }
            set { SetValue(BottomLengthProperty, value); }
        }
        public System.Windows.GridLength LeftLength
        {
            get { return (System.Windows.GridLength)GetValue(LeftLengthProperty); }
            set { SetValue(LeftLengthProperty, value); }
        }
        public System.Windows.GridLength RightLength
        {
            get { return (System.Windows.GridLength)GetValue(RightLengthProperty); }
            set { SetValue(RightLengthProperty, value); }
        }
        #region OnApplyTemplate
        public override void OnApplyTemplate()
        {
            // Only the base template logic runs; the row and column parts named on the class are
            // used, if at all, by the template itself.
            base.OnApplyTemplate();
            try
            {

            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
