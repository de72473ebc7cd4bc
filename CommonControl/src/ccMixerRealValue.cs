/*
 * A lookless WPF control that carries a foreground brush and seven string properties (a title, a
 * time and five readings) for its default style to display. Nothing here parses, converts or
 * formats them, so each value appears as the text it was given.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CommonControl
{
    public class ccMixerRealValue : Control
    {
        /// <summary>
        /// These are identifiers for the properties below, assigned in the static constructor.
        /// </summary>
        public static readonly DependencyProperty ForegroundRowProperty;
        public static readonly DependencyProperty TitleProperty;
        public static readonly DependencyProperty TimeProperty;
        public static readonly DependencyProperty TemperatureProperty;
        public static readonly DependencyProperty SpeedProperty;
        public static readonly DependencyProperty PressureProperty;
        public static readonly DependencyProperty PowerProperty;
        public static readonly DependencyProperty CurrentProperty;

        /// <summary>
        /// ForegroundRow is registered here for ccMixerRealValue and defaults to black, while
        /// ccAlarmMsg's property of the same name defaults to white. Each owner type registers its
        /// own, so the names do not clash.
        /// </summary>
        static ccMixerRealValue()
        {
            ForegroundRowProperty = DependencyProperty.Register("ForegroundRow", typeof(Brush), typeof(ccMixerRealValue), new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));
            // Every string property defaults to the empty string, so the getters return "" rather
            // than null until a value is set.
            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ccMixerRealValue), new UIPropertyMetadata(""));
            TimeProperty = DependencyProperty.Register("Time", typeof(string), typeof(ccMixerRealValue), new UIPropertyMetadata(""));
            TemperatureProperty = DependencyProperty.Register("Temperature", typeof(string), typeof(ccMixerRealValue), new UIPropertyMetadata(""));
            SpeedProperty = DependencyProperty.Register("Speed", typeof(string), typeof(ccMixerRealValue), new UIPropertyMetadata(""));
            PressureProperty = DependencyProperty.Register("Pressure", typeof(string), typeof(ccMixerRealValue), new UIPropertyMetadata(""));
            PowerProperty = DependencyProperty.Register("Power", typeof(string), typeof(ccMixerRealValue), new UIPropertyMetadata(""));
            CurrentProperty = DependencyProperty.Register("Current", typeof(string), typeof(ccMixerRealValue), new UIPropertyMetadata(""));

            // WPF finds the default style by this type; the control has no visual tree of its own
            // without that template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMixerRealValue), new FrameworkPropertyMetadata(typeof(ccMixerRealValue)));
        }

        public Brush ForegroundRow
        { get { return (Brush)GetValue(ForegroundRowProperty); } set { SetValue(ForegroundRowProperty, value); } }

        public string Title
        { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }

        public string Time
        { get { return (string)GetValue(TimeProperty); } set { SetValue(TimeProperty, value); } }

        public string Temperature
        { get { return (string)GetValue(TemperatureProperty); } set { SetValue(TemperatureProperty, value); } }

        public string Speed
        { get { return (string)GetValue(SpeedProperty); } set { SetValue(SpeedProperty, value); } }

        public string Pressure
        { get { return (string)GetValue(PressureProperty); } set { SetValue(PressureProperty, value); } }

        public string Power
        { get { return (string)GetValue(PowerProperty); } set { SetValue(PowerProperty, value); } }

        public string Current
        { get { return (string)GetValue(CurrentProperty); } set { SetValue(CurrentProperty, value); } }
    }
}
