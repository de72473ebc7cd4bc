/*
 * Provides a templated station control whose look comes from a style keyed to its own type. Its
 * template is expected to contain a button named PATH_Start. Clicking that button raises the plain
 * Start event and then the bubbling MyEvent routed event, so listeners can attach either directly
 * or on an ancestor element.
 */
using System;
using System.CodeDom;
using System.Windows;
using System.Windows.Controls;

namespace ControllerLib.Business.Scales
{
    /// <summary>
    /// 带开始按钮的工位自定义控件
    /// </summary>
    [TemplatePart(Name = "PATH_Start", Type = typeof(Button))]
    public class cStation:Control
    {
        #region 构造函数
        static cStation()
        {

            // Overriding the default style key makes WPF look up the theme style for cStation
            // instead of using the Control style, and that template is where PATH_Start must be
            // supplied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(cStation), new FrameworkPropertyMetadata(typeof(cStation)));
        }
        #endregion

        /// <summary>
        /// As a dependency property, Command can be set by binding or style and defaults to null.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                "Command",
                typeof(System.Windows.Input.ICommand),
                typeof(cStation),
                new PropertyMetadata(null));


        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly DependencyProperty CommandParameterProperty =
          DependencyProperty.Register(
              "CommandParameter",
              typeof(object),
              typeof(cStation),
              new PropertyMetadata(null));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        public System.Windows.IInputElement CommandTarget { get; set; }


        #region Event
        public delegate void ActionEventArgs();
        /// <summary>
        /// 开始按钮点击事件
        /// </summary>
        public event ActionEventArgs Start;
        #endregion


        #region 自定义事件
        /// <summary>
        /// The bubbling strategy lets a handler on any ancestor receive MyEvent raised from this
        /// control.
        /// </summary>
        public static readonly RoutedEvent MyEventRoutedEvent =
           EventManager.RegisterRoutedEvent("MyEvent", RoutingStrategy.Bubble, typeof(EventHandler<RoutedEventArgs>), typeof(cStation));
        public event RoutedEventHandler MyEvent
        {
            add { AddHandler(MyEventRoutedEvent, value); }
            remove { RemoveHandler(MyEventRoutedEvent, value); }
        }

        protected void OnMyEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(cStation.MyEventRoutedEvent, this);
            RaiseEvent(newEventArgs);
        }
        #endregion

        #region 

        /// <summary>
        /// 找到控件中的Button控件
        /// </summary>
        private Button B_Start;
        /// <summary>
        /// OnApplyTemplate
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // GetTemplateChild returns null when the template has no PATH_Start, which leaves
                // the click unhooked. An element of another type makes the cast throw, and the
                // catch swallows that.
                B_Start = (Button)this.GetTemplateChild("PATH_Start");
                if (B_Start != null)
                {
                    B_Start.Click += B_Start_Click;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 开始按钮点击
        /// </summary>
        private void B_Start_Click(object sender, RoutedEventArgs e)
        {
            // Start is raised first, and only if it has subscribers; MyEvent is then raised
            // regardless.
            this.Start?.Invoke();
            this.OnMyEvent();
        }
        #endregion
    }
}
