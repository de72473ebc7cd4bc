/*
 * A WPF control that holds boolean flags, three integer identifiers, two text values and a set of
 * images as dependency properties, and reports clicks on one template element to subscribers. The
 * static constructor ties the control to its own default style. When that style's template is
 * applied, OnApplyTemplate finds the Grid named PART_Mode and hooks its left-button-down event.
 * The handler raises ccClick with the current ClientHandle, BlowerNo and IndexNo, so those values
 * must be set before the user clicks. No property has a change callback, so the class's code never
 * reacts when one changes; any visual effect comes from bindings or triggers in the template.
 */
namespace CommonControl
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    /// <summary>
    /// Declares that the template is expected to contain a Grid named PART_Mode. OnApplyTemplate
    /// looks it up by this exact name; if the template has no such element, the control still shows
    /// but clicks raise no event.
    /// </summary>
    [TemplatePart(Name = "PART_Mode", Type = typeof(Grid))]
    public class ccHopper : Control
    {
        /// <summary>
        /// Registered with default false and no change callback, so setting Value only stores it.
        /// Every property below follows the same pattern, with its default given in its metadata.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(bool), typeof(ccHopper), new UIPropertyMetadata(false));
        public bool Value
        {
            get { return (bool)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty ShowPipeProperty = DependencyProperty.Register(
            "ShowPipe", typeof(bool), typeof(ccHopper), new UIPropertyMetadata(false));
        public bool ShowPipe
        {
            get { return (bool)this.GetValue(ShowPipeProperty); }
            set { this.SetValue(ShowPipeProperty, value); }
        }
        /// <summary>
        /// Defaults to an empty string rather than null, so reading ShowMassage before it is set
        /// returns "". ModeMsg works the same way.
        /// </summary>
        public static readonly DependencyProperty ShowMassageProperty = DependencyProperty.Register(
           "ShowMassage", typeof(string), typeof(ccHopper), new UIPropertyMetadata(""));
        public string ShowMassage
        {
            get { return (string)this.GetValue(ShowMassageProperty); }
            set { this.SetValue(ShowMassageProperty, value); }
        }
        public static readonly DependencyProperty AbsorbStateProperty = DependencyProperty.Register(
         "AbsorbState", typeof(bool), typeof(ccHopper), new UIPropertyMetadata(false));
        public bool AbsorbState
        {
            get { return (bool)this.GetValue(AbsorbStateProperty); }
            set { this.SetValue(AbsorbStateProperty, value); }
        }
        public static readonly DependencyProperty ModeMsgProperty = DependencyProperty.Register(
       "ModeMsg", typeof(string), typeof(ccHopper), new UIPropertyMetadata(""));
        public string ModeMsg
        {
            get { return (string)this.GetValue(ModeMsgProperty); }
            set { this.SetValue(ModeMsgProperty, value); }
        }
        public static readonly DependencyProperty InitiateModeProperty = DependencyProperty.Register(
         "InitiateMode", typeof(bool), typeof(ccHopper), new UIPropertyMetadata(false));
        public bool InitiateMode
        {
            get { return (bool)this.GetValue(InitiateModeProperty); }
            set { this.SetValue(InitiateModeProperty, value); }
        }

        public static readonly DependencyProperty HighLevelProperty = DependencyProperty.Register(
   "HighLevel", typeof(bool), typeof(ccHopper), new UIPropertyMetadata(false));
        public bool HighLevel
        {
            get { return (bool)this.GetValue(HighLevelProperty); }
            set { this.SetValue(HighLevelProperty, value); }
        }
        public static readonly DependencyProperty LowLevelProperty = DependencyProperty.Register(
"LowLevel", typeof(bool), typeof(ccHopper), new UIPropertyMetadata(false));
        public bool LowLevel
        {
            get { return (bool)this.GetValue(LowLevelProperty); }
            set { this.SetValue(LowLevelProperty, value); }
        }
        /// <summary>
        /// ClientHandle, BlowerNo and IndexNo are the three values passed to ccClick, in that
        /// order. Each defaults to 0, so an instance that was never configured reports (0, 0, 0).
        /// </summary>
        public static readonly DependencyProperty ClientHandleProperty = DependencyProperty.Register(
"ClientHandle", typeof(int), typeof(ccHopper), new UIPropertyMetadata(0));
        public int ClientHandle
        {
            get { return (int)this.GetValue(ClientHandleProperty); }
            set { this.SetValue(ClientHandleProperty, value); }
        }
        public static readonly DependencyProperty IndexNoProperty = DependencyProperty.Register(
"IndexNo", typeof(int), typeof(ccHopper), new UIPropertyMetadata(0));
        public int IndexNo
        {
            get { return (int)this.GetValue(IndexNoProperty); }
            set { this.SetValue(IndexNoProperty, value); }
        }
        public static readonly DependencyProperty BlowerNoProperty = DependencyProperty.Register(
"BlowerNo", typeof(int), typeof(ccHopper), new UIPropertyMetadata(0));
        public int BlowerNo
        {
            get { return (int)this.GetValue(BlowerNoProperty); }
            set { this.SetValue(BlowerNoProperty, value); }
        }
        /// <summary>
        /// All image properties default to null and are never set by this class. Across stands
        /// alone, while Valvehandle, Mixinghopper and Light each come as an _F and _T pair.
        /// </summary>
        public static readonly DependencyProperty AcrossProperty = DependencyProperty.Register(
          "Across", typeof(BitmapImage), typeof(ccHopper), new UIPropertyMetadata(null));

        public BitmapImage Across
        {
            get { return (BitmapImage)this.GetValue(AcrossProperty); }
            set { this.SetValue(AcrossProperty, value); }
        }
        public static readonly DependencyProperty Valvehandle_FProperty = DependencyProperty.Register(
        "Valvehandle_F", typeof(BitmapImage), typeof(ccHopper), new UIPropertyMetadata(null));

        public BitmapImage Valvehandle_F
        {
            get { return (BitmapImage)this.GetValue(Valvehandle_FProperty); }
            set { this.SetValue(Valvehandle_FProperty, value); }
        }
        public static readonly DependencyProperty Valvehandle_TProperty = DependencyProperty.Register(
     "Valvehandle_T", typeof(BitmapImage), typeof(ccHopper), new UIPropertyMetadata(null));

        public BitmapImage Valvehandle_T
        {
            get { return (BitmapImage)this.GetValue(Valvehandle_TProperty); }
            set { this.SetValue(Valvehandle_TProperty, value); }
        }
        public static readonly DependencyProperty Mixinghopper_FProperty = DependencyProperty.Register(
     "Mixinghopper_F", typeof(BitmapImage), typeof(ccHopper), new UIPropertyMetadata(null));

        public BitmapImage Mixinghopper_F
        {
            get { return (BitmapImage)this.GetValue(Mixinghopper_FProperty); }
            set { this.SetValue(Mixinghopper_FProperty, value); }
        }
        public static readonly DependencyProperty Mixinghopper_TProperty = DependencyProperty.Register(
"Mixinghopper_T", typeof(BitmapImage), typeof(ccHopper), new UIPropertyMetadata(null));

        public BitmapImage Mixinghopper_T
        {
            get { return (BitmapImage)this.GetValue(Mixinghopper_TProperty); }
            set { this.SetValue(Mixinghopper_TProperty, value); }
        }
        public static readonly DependencyProperty Light_FProperty = DependencyProperty.Register(
"Light_F", typeof(BitmapImage), typeof(ccHopper), new UIPropertyMetadata(null));

        public BitmapImage Light_F
        {
            get { return (BitmapImage)this.GetValue(Light_FProperty); }
            set { this.SetValue(Light_FProperty, value); }
        }
        public static readonly DependencyProperty Light_TProperty = DependencyProperty.Register(
"Light_T", typeof(BitmapImage), typeof(ccHopper), new UIPropertyMetadata(null));

        public BitmapImage Light_T
        {
            get { return (BitmapImage)this.GetValue(Light_TProperty); }
            set { this.SetValue(Light_TProperty, value); }
        }
        /// <summary>
        /// Click事件
        /// </summary>
        public delegate void OnClickEventArgs(int ClientHanle, int BlowerNo, int Index);
        /// <summary>
        /// Handlers receive the current ClientHandle, BlowerNo and IndexNo in the delegate's
        /// parameter order. For example, with ClientHandle 3, BlowerNo 2 and IndexNo 5, a click
        /// calls each handler with (3, 2, 5).
        /// </summary>
        public event OnClickEventArgs ccClick;
        /// <summary>
        /// Holds the PART_Mode element found by the last template application. It is null until a
        /// template supplies that element.
        /// </summary>
        private Grid gMode;

        static ccHopper()
        {
            // Makes WPF look up the style keyed by ccHopper. Without this, the base Control style
            // would apply, which has no template, and nothing would render.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccHopper),
                                                     new FrameworkPropertyMetadata(typeof(ccHopper)));
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // The cast throws if PART_Mode exists but is not a Grid. The catch below then
                // leaves gMode as it was and attaches no click handler.
                gMode = (Grid)this.GetTemplateChild("PART_Mode");
                // GetTemplateChild returns null when no element has that name, so this check keeps
                // the control usable with a template that has no clickable area.
                if (gMode != null)
                {
                    // The event fires on the press, not the release, so ccClick is raised even if
                    // the mouse is released elsewhere.
                    gMode.MouseLeftButtonDown += gMode_MouseLeftButtonDown;
                }
            }
            catch
            {

            }
        }

        void gMode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ccClick != null)
            {
                ccClick(ClientHandle, BlowerNo, IndexNo);
            }
        }

    }
}
