/*
 * A lookless WPF control that holds only dependency properties for its default style. They cover
 * two bitmaps T_Image and F_Image, a string PicSwitch, and four booleans TopRam, DownRam,
 * FeedingDoor and DischargeDoor. There are also two layout groups, one prefixed Mixer and one
 * HighMixer, each with an image, a picture rectangle and up, down, feeding and discharge
 * rectangles. No code here reads the values; the template decides how they combine. The static
 * constructor assigns every identifier, including those of the two groups declared further down.
 */
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Imaging;


namespace CommonControl
{
    public class ccMixer : Control
    {
        /// <summary>
        /// These are identifiers for the image, switch and state properties; each Rect group's
        /// identifiers are declared beside its wrappers further down.
        /// </summary>
        public static readonly DependencyProperty T_ImageProperty;
        public static readonly DependencyProperty F_ImageProperty;
        public static readonly DependencyProperty PicSwitchProperty;
        public static readonly DependencyProperty TopRamProperty;
        public static readonly DependencyProperty DownRamProperty;
        public static readonly DependencyProperty FeedingDoorProperty;
        public static readonly DependencyProperty DischargeDoorProperty;


        /// <summary>
        /// Registers every property and then overrides DefaultStyleKey. Static readonly fields can
        /// only be assigned here or in their own initializers, so all registrations live in this
        /// constructor.
        /// </summary>
        static ccMixer()
        {
            // T_Image and F_Image default to null until a bitmap is set or bound.
            T_ImageProperty = DependencyProperty.Register("T_Image", typeof(BitmapSource), typeof(ccMixer), new UIPropertyMetadata(null));
            F_ImageProperty = DependencyProperty.Register("F_Image", typeof(BitmapSource), typeof(ccMixer), new UIPropertyMetadata(null));
            // PicSwitch is typed as string with default "0", not as a number, so any value set
            // must be the matching text.
            PicSwitchProperty = DependencyProperty.Register("PicSwitch", typeof(string), typeof(ccMixer), new UIPropertyMetadata("0"));
            // All four state flags start false.
            TopRamProperty = DependencyProperty.Register("TopRam", typeof(bool), typeof(ccMixer), new UIPropertyMetadata(false));
            DownRamProperty = DependencyProperty.Register("DownRam", typeof(bool), typeof(ccMixer), new UIPropertyMetadata(false));
            FeedingDoorProperty = DependencyProperty.Register("FeedingDoor", typeof(bool), typeof(ccMixer), new UIPropertyMetadata(false));
            DischargeDoorProperty = DependencyProperty.Register("DischargeDoor", typeof(bool), typeof(ccMixer), new UIPropertyMetadata(false));

            Mixer_ImageProperty = DependencyProperty.Register("Mixer_Image", typeof(BitmapSource), typeof(ccMixer), new UIPropertyMetadata(null));
            // The default Mixer layout is a 250 x 295 picture with 60 x 60 areas for up, feeding
            // and discharge at the given top-left corners. For example, discharge at (60, 235)
            // ends at y 295, the picture's bottom edge.
            MixerPicRectProperty = DependencyProperty.Register("MixerPicRect", typeof(Rect), typeof(ccMixer), new UIPropertyMetadata(new Rect(0, 0, 250, 295)));

            MixerUpRectProperty = DependencyProperty.Register("MixerUpRect", typeof(Rect), typeof(ccMixer), new UIPropertyMetadata(new Rect(60, 40, 60, 60)));
            // MixerDownRect defaults to a zero-size rectangle at (95, 60), unlike the 60 x 60
            // areas around it.
            MixerDownRectProperty = DependencyProperty.Register("MixerDownRect", typeof(Rect), typeof(ccMixer), new UIPropertyMetadata(new Rect(95, 60, 0,0)));
            MixerFeedingRectProperty = DependencyProperty.Register("MixerFeedingRect", typeof(Rect), typeof(ccMixer), new UIPropertyMetadata(new Rect(150, 120, 60, 60)));
            MixerDischargeRectProperty = DependencyProperty.Register("MixerDischargeRect", typeof(Rect), typeof(ccMixer), new UIPropertyMetadata(new Rect(60, 235, 60, 60)));

            HighMixer_ImageProperty = DependencyProperty.Register("HighMixer_Image", typeof(BitmapSource), typeof(ccMixer), new UIPropertyMetadata(null));
            // The HighMixer layout is a 207 x 350 picture with 60 x 60 areas; the up area at (105,
            // 0) touches its top edge.
            HighMixerPicRectProperty = DependencyProperty.Register("HighMixerPicRect", typeof(Rect), typeof(ccMixer), new UIPropertyMetadata(new Rect(0, 0, 207,350)));

            HighMixerUpRectProperty = DependencyProperty.Register("HighMixerUpRect", typeof(Rect), typeof(ccMixer), new UIPropertyMetadata(new Rect(105, 0, 60, 60)));
            HighMixerDownRectProperty = DependencyProperty.Register("HighMixerDownRect", typeof(Rect), typeof(ccMixer), new UIPropertyMetadata(new Rect(95, 60, 60, 60)));
            HighMixerFeedingRectProperty = DependencyProperty.Register("HighMixerFeedingRect", typeof(Rect), typeof(ccMixer), new UIPropertyMetadata(new Rect(150, 130, 60, 60)));
            HighMixerDischargeRectProperty = DependencyProperty.Register("HighMixerDischargeRect", typeof(Rect), typeof(ccMixer), new UIPropertyMetadata(new Rect(105, 295, 60, 60)));


            // WPF finds this control's default style by the ccMixer type; without a template the
            // control has no visual tree of its own.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMixer), new FrameworkPropertyMetadata(typeof(ccMixer)));

        }



        public BitmapSource T_Image
        { get { return (BitmapSource)GetValue(T_ImageProperty); } set { SetValue(T_ImageProperty, value); } }
        public BitmapSource F_Image
        { get { return (BitmapSource)GetValue(F_ImageProperty); } set { SetValue(F_ImageProperty, value); } }
        public string PicSwitch
        { get { return (string)GetValue(PicSwitchProperty); } set { SetValue(PicSwitchProperty, value); } }
        public bool TopRam
        { get { return (bool)GetValue(TopRamProperty); } set { SetValue(TopRamProperty, value); } }
        public bool DownRam
        { get { return (bool)GetValue(DownRamProperty); } set { SetValue(DownRamProperty, value); } }
        public bool FeedingDoor
        { get { return (bool)GetValue(FeedingDoorProperty); } set { SetValue(FeedingDoorProperty, value); } }
        public bool DischargeDoor
        { get { return (bool)GetValue(DischargeDoorProperty); } set { SetValue(DischargeDoorProperty, value); } }

        /// <summary>
        /// These are identifiers for the Mixer group; they are declared after the earlier wrappers
        /// but assigned in the static constructor.
        /// </summary>
        public static readonly DependencyProperty Mixer_ImageProperty;
        public static readonly DependencyProperty MixerPicRectProperty;
        public static readonly DependencyProperty MixerUpRectProperty;
        public static readonly DependencyProperty MixerDownRectProperty;
        public static readonly DependencyProperty MixerFeedingRectProperty;
        public static readonly DependencyProperty MixerDischargeRectProperty;
        public BitmapSource Mixer_Image
        { get { return (BitmapSource)GetValue(Mixer_ImageProperty); } set { SetValue(Mixer_ImageProperty, value); } }
        public Rect MixerPicRect
        { get { return (Rect)GetValue(MixerPicRectProperty); } set { SetValue(MixerPicRectProperty, value); } }
        public Rect MixerUpRect
        { get { return (Rect)GetValue(MixerUpRectProperty); } set { SetValue(MixerUpRectProperty, value); } }
        /// <summary>
        /// Reads and writes the property registered as MixerDownRect; only the wrapper is named
        /// MixeDownRect.
        /// </summary>
        public Rect MixeDownRect
        { get { return (Rect)GetValue(MixerDownRectProperty); } set { SetValue(MixerDownRectProperty, value); } }
        public Rect MixerFeedingRect
        { get { return (Rect)GetValue(MixerFeedingRectProperty); } set { SetValue(MixerFeedingRectProperty, value); } }
        public Rect MixerDischargeRect
        { get { return (Rect)GetValue(MixerDischargeRectProperty); } set { SetValue(MixerDischargeRectProperty, value); } }
       
       
        /// <summary>
        /// These are identifiers for the HighMixer group, also assigned in the static constructor.
        /// </summary>
        public static readonly DependencyProperty HighMixer_ImageProperty;
        public static readonly DependencyProperty HighMixerPicRectProperty;
        public static readonly DependencyProperty HighMixerUpRectProperty;
        public static readonly DependencyProperty HighMixerDownRectProperty;
        public static readonly DependencyProperty HighMixerFeedingRectProperty;
        public static readonly DependencyProperty HighMixerDischargeRectProperty;
        public BitmapSource HighMixer_Image
        { get { return (BitmapSource)GetValue(HighMixer_ImageProperty); } set { SetValue(HighMixer_ImageProperty, value); } }
        public Rect HighMixerPicRect
        { get { return (Rect)GetValue(HighMixerPicRectProperty); } set { SetValue(HighMixerPicRectProperty, value); } }
        public Rect HighMixerUpRect
        { get { return (Rect)GetValue(HighMixerUpRectProperty); } set { SetValue(HighMixerUpRectProperty, value); } }
        /// <summary>
        /// Reads and writes the property registered as HighMixerDownRect; only the wrapper is named
        /// HighMixeDownRect.
        /// </summary>
        public Rect HighMixeDownRect
        { get { return (Rect)GetValue(HighMixerDownRectProperty); } set { SetValue(HighMixerDownRectProperty, value); } }
        public Rect HighMixerFeedingRect
        { get { return (Rect)GetValue(HighMixerFeedingRectProperty); } set { SetValue(HighMixerFeedingRectProperty, value); } }
        public Rect HighMixerDischargeRect
        { get { return (Rect)GetValue(HighMixerDischargeRectProperty); } set { SetValue(HighMixerDischargeRectProperty, value); } }
    }
}
