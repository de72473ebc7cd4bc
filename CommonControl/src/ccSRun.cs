/*
 * Shows a machine run status as a templated WPF control and reports clicks on it. Six boolean
 * flags, AMState, ReadyState, RunningState, PauseState, PLCError and PCError, are merged in
 * OnApplyTemplate through a one-way MultiBinding and a BoolMultiConvertEnum converter into the
 * RunState enum. The converter's ccRunStateChange event is passed on unchanged as this control's
 * own ccRunStateChange. A left click on the PART_Body grid raises ccClick with the RunState at
 * that moment. The label strings and brushes for each state are stored with defaults for the style
 * to use. Until a template is applied, RunState keeps its registered default of SRunEnum.Error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using CommonControl.UserClass;
using System.Windows.Input;

namespace CommonControl
{
    /// <summary>
    /// 状态显示
    /// </summary>
    /// 
    [TemplatePart(Name = "PART_Body", Type = typeof(Grid))]//模板控件声明，说明分享出来的用途
    public class ccSRun : Control
    {
        /// <summary>
        /// One signature serves both events, so every handler receives a single SRunEnum and no
        /// sender.
        /// </summary>
        public delegate void OnClickEventArgs(SRunEnum sRun);
        /// <summary>
        /// Raised only from the PART_Body mouse handler. It carries the current RunState, not the
        /// state that was pressed on.
        /// </summary>
        public event OnClickEventArgs ccClick;
        /// <summary>
        /// Relayed from the converter created in OnApplyTemplate, so it cannot fire before a
        /// template has been applied.
        /// </summary>
        public event OnClickEventArgs ccRunStateChange;

        /// <summary>
        /// Default Error is what RunState reads before OnApplyTemplate sets the MultiBinding. After
        /// that the value comes from the converter over the six flags. A direct SetValue from code
        /// replaces that binding and stops the flags from driving it.
        /// </summary>
        public static readonly DependencyProperty RunStateProperty=
        DependencyProperty.Register("RunState",
        typeof(SRunEnum),
        typeof(ccSRun),
        
        new PropertyMetadata(SRunEnum.Error));

        public SRunEnum RunState
        {
            get
            {
                return (SRunEnum)GetValue(RunStateProperty);
            }
            set
            {
                SetValue(RunStateProperty, value);
            }
        }

        private static  void PropertyChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {  
            
        }

        private static object CoerceValue(DependencyObject dobj, object newValue)
        {           
            return SRunEnum.Manual;
        }

        private static bool ValidateValue(object obj)
        {
           
            return true;
        }

        /// <summary>
        /// First value (index 0) passed to the converter in OnApplyTemplate. The order in which the
        /// bindings are added decides which index each flag takes.
        /// </summary>
        public static readonly DependencyProperty AMStateProperty =
        DependencyProperty.Register("AMState",
        typeof(bool),
        typeof(ccSRun),
        new UIPropertyMetadata(false));

        public bool AMState
        {
            get
            {
                return (bool)GetValue(AMStateProperty);
            }
            set
            {
                SetValue(AMStateProperty, value);
            }
        }

        /// <summary>
        /// Second converter input (index 1).
        /// </summary>
        public static readonly DependencyProperty ReadyStateProperty =
        DependencyProperty.Register("ReadyState",
        typeof(bool),
        typeof(ccSRun),
        new UIPropertyMetadata(false));

        public bool ReadyState
        {
            get
            {
                return (bool)GetValue(ReadyStateProperty);
            }
            set
            {
                SetValue(ReadyStateProperty, value);
            }
        }

        /// <summary>
        /// Third converter input (index 2).
        /// </summary>
        public static readonly DependencyProperty RunningStateProperty =
        DependencyProperty.Register("RunningState",
        typeof(bool),
        typeof(ccSRun),
        new UIPropertyMetadata(false));

        public bool RunningState
        {
            get
            {
                return (bool)GetValue(RunningStateProperty);
            }
            set
            {
                SetValue(RunningStateProperty, value);
            }
        }


        /// <summary>
        /// Fourth converter input (index 3).
        /// </summary>
        public static readonly DependencyProperty PauseStateProperty =
        DependencyProperty.Register("PauseState",
        typeof(bool),
        typeof(ccSRun),
        new UIPropertyMetadata(false));

        public bool PauseState
        {
            get
            {
                return (bool)GetValue(PauseStateProperty);
            }
            set
            {
                SetValue(PauseStateProperty, value);
            }
        }


        /// <summary>
        /// Fifth converter input (index 4).
        /// </summary>
        public static readonly DependencyProperty PLCErrorProperty =
        DependencyProperty.Register("PLCError",
        typeof(bool),
        typeof(ccSRun),
        new UIPropertyMetadata(false));

        public bool PLCError
        {
            get
            {
                return (bool)GetValue(PLCErrorProperty);
            }
            set
            {
                SetValue(PLCErrorProperty, value);
            }
        }


        /// <summary>
        /// Sixth and last converter input (index 5). The binding is OneWay, so the converter never
        /// writes back into any of these flags.
        /// </summary>
        public static readonly DependencyProperty PCErrorProperty =
        DependencyProperty.Register("PCError",
        typeof(bool),
        typeof(ccSRun),
        new UIPropertyMetadata(false));

        public bool PCError
        {
            get
            {
                return (bool)GetValue(PCErrorProperty);
            }
            set
            {
                SetValue(PCErrorProperty, value);
            }
        }


        /// <summary>
        /// 待机
        /// </summary>
        public static readonly DependencyProperty IDELContentProperty =
        DependencyProperty.Register("IDELContent",
        typeof(string),
        typeof(ccSRun),
        new UIPropertyMetadata("待机"));

        /// <summary>
        /// Label for the idle state. The class only stores it, and none of the *Content strings
        /// affects RunState.
        /// </summary>
        public string IDELContent
        {
            get
            {
                return (string)GetValue(IDELContentProperty);
            }
            set
            {
                SetValue(IDELContentProperty, value);
            }
        }

        /// <summary>
        /// 手动
        /// </summary>
        public static readonly DependencyProperty ManualContentProperty =
        DependencyProperty.Register("ManualContent",
        typeof(string),
        typeof(ccSRun),
        new UIPropertyMetadata("手动"));

        /// <summary>
        /// Label for manual mode. Its default is the word in its summary, as with the other labels.
        /// </summary>
        public string ManualContent
        {
            get
            {
                return (string)GetValue(ManualContentProperty);
            }
            set
            {
                SetValue(ManualContentProperty, value);
            }
        }

        /// <summary>
        /// 准备
        /// </summary>
        public static readonly DependencyProperty ReadyContentProperty =
        DependencyProperty.Register("ReadyContent",
        typeof(string),
        typeof(ccSRun),
        new UIPropertyMetadata("准备"));

        /// <summary>
        /// Label for the ready state. No ReadyState check is done here, so choosing a label is left
        /// to the style.
        /// </summary>
        public string ReadyContent
        {
            get
            {
                return (string)GetValue(ReadyContentProperty);
            }
            set
            {
                SetValue(ReadyContentProperty, value);
            }
        }

        /// <summary>
        /// 运行
        /// </summary>
        public static readonly DependencyProperty RunningContentProperty =
        DependencyProperty.Register("RunningContent",
        typeof(string),
        typeof(ccSRun),
        new UIPropertyMetadata("运行"));

        /// <summary>
        /// Label for the running state.
        /// </summary>
        public string RunningContent
        {
            get
            {
                return (string)GetValue(RunningContentProperty);
            }
            set
            {
                SetValue(RunningContentProperty, value);
            }
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public static readonly DependencyProperty PauseContentProperty =
        DependencyProperty.Register("PauseContent",
        typeof(string),
        typeof(ccSRun),
        new UIPropertyMetadata("暂停"));

        /// <summary>
        /// Label for the paused state.
        /// </summary>
        public string PauseContent
        {
            get
            {
                return (string)GetValue(PauseContentProperty);
            }
            set
            {
                SetValue(PauseContentProperty, value);
            }
        }

        /// <summary>
        /// 错误
        /// </summary>
        public static readonly DependencyProperty ErrorContentProperty =
        DependencyProperty.Register("ErrorContent",
        typeof(string),
        typeof(ccSRun),
        new UIPropertyMetadata("错误"));

        /// <summary>
        /// Label for the error state. The class keeps no separate text for PLC and PC errors.
        /// </summary>
        public string ErrorContent
        {
            get
            {
                return (string)GetValue(ErrorContentProperty);
            }
            set
            {
                SetValue(ErrorContentProperty, value);
            }
        }

        /// <summary>
        /// Reset
        /// </summary>
        public static readonly DependencyProperty ResetCompleteContentProperty =
        DependencyProperty.Register("ResetCompleteContent",
        typeof(string),
        typeof(ccSRun),
        new UIPropertyMetadata("Reset"));

        /// <summary>
        /// Label for the reset-complete indicator. It pairs with ResetComplete,
        /// ResetCompleteBackground and ResetCompleteForeground.
        /// </summary>
        public string ResetCompleteContent
        {
            get
            {
                return (string)GetValue(ResetCompleteContentProperty);
            }
            set
            {
                SetValue(ResetCompleteContentProperty, value);
            }
        }

        /// <summary>
        /// Background tied to AMState, orange by default. Every default brush here is created once
        /// in metadata and shared by all ccSRun instances that do not set their own.
        /// </summary>
        public static readonly DependencyProperty AMBackgroundProperty =
        DependencyProperty.Register("AMBackground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.Orange)));

        public Brush AMBackground
        {
            get
            {
                return (Brush)GetValue(AMBackgroundProperty);
            }
            set
            {
                SetValue(AMBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Blue by default, the same as ResetCompleteBackground.
        /// </summary>
        public static readonly DependencyProperty ReadyBackgroundProperty =
        DependencyProperty.Register("ReadyBackground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.Blue)));

        public Brush ReadyBackground
        {
            get
            {
                return (Brush)GetValue(ReadyBackgroundProperty);
            }
            set
            {
                SetValue(ReadyBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Green by default.
        /// </summary>
        public static readonly DependencyProperty RunningBackgroundProperty =
        DependencyProperty.Register("RunningBackground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.Green)));

        public Brush RunningBackground
        {
            get
            {
                return (Brush)GetValue(RunningBackgroundProperty);
            }
            set
            {
                SetValue(RunningBackgroundProperty, value);
            }
        }


        /// <summary>
        /// Green by default, the same as RunningBackground, so paused and running look alike unless
        /// one of them is overridden.
        /// </summary>
        public static readonly DependencyProperty PauseBackgroundProperty =
        DependencyProperty.Register("PauseBackground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.Green)));

        public Brush PauseBackground
        {
            get
            {
                return (Brush)GetValue(PauseBackgroundProperty);
            }
            set
            {
                SetValue(PauseBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Red by default. The single error brush covers both PLCError and PCError.
        /// </summary>
        public static readonly DependencyProperty ErrorBackgroundProperty =
        DependencyProperty.Register("ErrorBackground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.Red)));

        public Brush ErrorBackground
        {
            get
            {
                return (Brush)GetValue(ErrorBackgroundProperty);
            }
            set
            {
                SetValue(ErrorBackgroundProperty, value);
            }
        }

        /// <summary>
        /// White by default, like every foreground except ResetCompleteForeground.
        /// </summary>
        public static readonly DependencyProperty AMForegroundProperty =
        DependencyProperty.Register("AMForeground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.White)));

        public Brush AMForeground
        {
            get
            {
                return (Brush)GetValue(AMForegroundProperty);
            }
            set
            {
                SetValue(AMForegroundProperty, value);
            }
        }

        public static readonly DependencyProperty ReadyForegroundProperty =
        DependencyProperty.Register("ReadyForeground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.White)));

        public Brush ReadyForeground
        {
            get
            {
                return (Brush)GetValue(ReadyForegroundProperty);
            }
            set
            {
                SetValue(ReadyForegroundProperty, value);
            }
        }

        public static readonly DependencyProperty RunningForegroundProperty =
        DependencyProperty.Register("RunningForeground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.White)));

        public Brush RunningForeground
        {
            get
            {
                return (Brush)GetValue(RunningForegroundProperty);
            }
            set
            {
                SetValue(RunningForegroundProperty, value);
            }
        }


        public static readonly DependencyProperty PauseForegroundProperty =
        DependencyProperty.Register("PauseForeground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.White)));

        public Brush PauseForeground
        {
            get
            {
                return (Brush)GetValue(PauseForegroundProperty);
            }
            set
            {
                SetValue(PauseForegroundProperty, value);
            }
        }

        public static readonly DependencyProperty ErrorForegroundProperty =
        DependencyProperty.Register("ErrorForeground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.White)));

        public Brush ErrorForeground
        {
            get
            {
                return (Brush)GetValue(ErrorForegroundProperty);
            }
            set
            {
                SetValue(ErrorForegroundProperty, value);
            }
        }

        /// <summary>
        /// Black rather than white by default, since it sits on the reset-complete background.
        /// </summary>
        public static readonly DependencyProperty ResetCompleteForegroundProperty =
        DependencyProperty.Register("ResetCompleteForeground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));

        public Brush ResetCompleteForeground
        {
            get
            {
                return (Brush)GetValue(ResetCompleteForegroundProperty);
            }
            set
            {
                SetValue(ResetCompleteForegroundProperty, value);
            }
        }

        /// <summary>
        /// The only boolean that defaults to true. It is not one of the MultiBinding inputs, so it
        /// never changes RunState.
        /// </summary>
        public static readonly DependencyProperty ResetCompleteProperty =
        DependencyProperty.Register("ResetComplete",
        typeof(bool),
        typeof(ccSRun),
        new UIPropertyMetadata(true));

        public bool ResetComplete
        {
            get
            {
                return (bool)GetValue(ResetCompleteProperty);
            }
            set
            {
                SetValue(ResetCompleteProperty, value);
            }
        }

        /// <summary>
        /// Blue by default.
        /// </summary>
        public static readonly DependencyProperty ResetCompleteBackgroundProperty =
        DependencyProperty.Register("ResetCompleteBackground",
        typeof(Brush),
        typeof(ccSRun),
        new UIPropertyMetadata(new SolidColorBrush(Colors.Blue)));

        public Brush ResetCompleteBackground
        {
            get
            {
                return (Brush)GetValue(ResetCompleteBackgroundProperty);
            }
            set
            {
                SetValue(ResetCompleteBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Set from the template part PART_Body on each OnApplyTemplate. It stays null if the
        /// template has no part with that name.
        /// </summary>
        Grid RunGrid;
        /// <summary>
        /// Makes WPF look up the default style keyed by typeof(ccSRun) in the theme resources.
        /// Without it the control would render with no template, and OnApplyTemplate would find no
        /// parts.
        /// </summary>
        static ccSRun()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSRun), new FrameworkPropertyMetadata(typeof(ccSRun)));
        }
        /// <summary>
        /// Held so that its ccRunStateChange subscription lives as long as the binding that uses
        /// it. It is replaced on every template application.
        /// </summary>
        BoolMultiConvertEnum bmceRun;
        #region 初始化控件表现行为         
        /// <summary>
        /// Runs each time a template is applied. The base call comes first so that template
        /// children can be found. Each call builds a new converter and a new MultiBinding, and that
        /// binding replaces any earlier one on RunState.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            try
            {
                // Looks up the part by the name declared in the TemplatePart attribute. Renaming
                // either one alone breaks click handling.
                RunGrid = (Grid)GetTemplateChild("PART_Body");

                // A template without PART_Body leaves clicks unwired. The state binding below is
                // still set up.
                if (RunGrid != null)
                {
                    RunGrid.MouseLeftButtonDown += new MouseButtonEventHandler(RunGrid_MouseLeftButtonDown);
                }
                // OneWay because the flags are inputs only. RunState is computed from them and
                // never pushed back.
                MultiBinding myMultiBinding = new MultiBinding();
                myMultiBinding.Mode = BindingMode.OneWay;
                Binding myBinding1 = new Binding("AMState");
                // Source is this control itself, so the path names the dependency properties
                // above. It does not depend on DataContext.
                myBinding1.Source = this;
                Binding myBinding2 = new Binding("ReadyState");
                myBinding2.Source = this;
                Binding myBinding3 = new Binding("RunningState");
                myBinding3.Source = this;
                Binding myBinding4 = new Binding("PauseState");
                myBinding4.Source = this;
                Binding myBinding5 = new Binding("PLCError");
                myBinding5.Source = this;
                Binding myBinding6 = new Binding("PCError");
                myBinding6.Source = this;
                // The order of addition fixes the values array the converter receives: AMState,
                // ReadyState, RunningState, PauseState, PLCError, PCError at indices 0 to 5.
                // Reordering silently changes what each index means.
                myMultiBinding.Bindings.Add(myBinding1);
                myMultiBinding.Bindings.Add(myBinding2);
                myMultiBinding.Bindings.Add(myBinding3);
                myMultiBinding.Bindings.Add(myBinding4);
                myMultiBinding.Bindings.Add(myBinding5);
                myMultiBinding.Bindings.Add(myBinding6);
                bmceRun = new BoolMultiConvertEnum();
                // Subscribed before the converter is attached. This lets state changes reported
                // during the first evaluation reach bmceRun_ccRunStateChange.
                bmceRun.ccRunStateChange += new BoolMultiConvertEnum.OnClickEventArgs(bmceRun_ccRunStateChange);
                myMultiBinding.Converter = bmceRun;
                // Attaching the binding evaluates it at once, so RunState leaves its Error default
                // as soon as this call runs.
                SetBinding(ccSRun.RunStateProperty, myMultiBinding);
            }
            catch(Exception)
            {

            }
        }
        #endregion

        /// <summary>
        /// Forwards the converter's state to outside listeners. If none are attached, the null
        /// check makes this a no-op.
        /// </summary>
        void bmceRun_ccRunStateChange(SRunEnum sRun)
        {
            if (ccRunStateChange != null)
                ccRunStateChange(sRun);
        }

        /// <summary>
        /// Reports the state shown at click time by reading RunState, not the state of any part of
        /// the grid. With no ccClick subscribers nothing happens.
        /// </summary>
        void RunGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //单击
            if (ccClick != null)
                ccClick(RunState);
        }
    }
}
