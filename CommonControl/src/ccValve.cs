/*
 * Defines a clickable valve control whose look comes from its type-keyed theme style. Its state is
 * exposed as dependency properties: a running flag, a caption and the caption's brush, and a true
 * and a false image. OnApplyTemplate looks up the template grid named PART_GridBody and hooks its
 * left mouse press. Each press raises ccClick with the plain ValveFlag integer, which callers set
 * to tell valves apart.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CommonControl
{
    [TemplatePart(Name = "PART_Body", Type = typeof(Grid))]   //下阀

    public class ccValve : Control
    {

        /// <summary>
        /// LightValue defaults to false. The class only stores it, so how it is shown, including
        /// any choice between True_Image and False_Image, is left to the template.
        /// </summary>
        public static readonly DependencyProperty LightValueProperty =
                              DependencyProperty.Register("LightValue",
                              typeof(bool), typeof(ccValve),
                              new UIPropertyMetadata(false));

        public static readonly DependencyProperty LightContentProperty =
                 DependencyProperty.Register("LightContent",
                 typeof(string), typeof(ccValve),
                 new UIPropertyMetadata(""));

        /// <summary>
        /// The default black brush is created once in the metadata and shared by every valve that
        /// does not set its own.
        /// </summary>
        public static readonly DependencyProperty LightContentForegroundProperty =
                         DependencyProperty.Register("LightContentForeground",
                         typeof(Brush), typeof(ccValve),
                         new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));


        /// <summary>
        /// Both images default to null and are typed BitmapImage, so other BitmapSource kinds
        /// cannot be assigned.
        /// </summary>
        public static readonly DependencyProperty True_ImageProperty =
                        DependencyProperty.Register("True_Image",
                        typeof(BitmapImage), typeof(ccValve),
                        new UIPropertyMetadata(null)); 

        public static readonly DependencyProperty False_ImageProperty =
                        DependencyProperty.Register("False_Image",
                        typeof(BitmapImage), typeof(ccValve),
                       new UIPropertyMetadata(null)); 

        /// <summary>
        /// 判定阀1,2,3
        /// </summary>
        public int ValveFlag { get; set; }

        #region 事件
        /// <summary>
        /// 点击事件处理程序
        /// </summary>
        public delegate void OnClickEventArgs(int ValveFlag);

        /// <summary>
        /// 点击事件响应程序
        /// </summary>
        public event OnClickEventArgs ccClick;
        #endregion

        static ccValve()
        {
            // Without a style keyed by ccValve in the theme resources there is no template, so no
            // grid is found and clicks are never reported.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccValve), new FrameworkPropertyMetadata(typeof(ccValve)));
        }

        /// <summary>
        /// 是否运行
        /// </summary>
        public bool LightValue
        {
            get { return (bool)GetValue(LightValueProperty); }
            set { SetValue(LightValueProperty, value); }
        }

        /// <summary>
        /// 显示值
        /// </summary>
        public string LightContent
        {
            get { return (string)GetValue(LightContentProperty); }
            set { SetValue(LightContentProperty, value); }
        }

        /// <summary>
        /// 值颜色
        /// </summary>
        public Brush LightContentForeground
        {
            get { return (Brush)GetValue(LightContentForegroundProperty); }
            set { SetValue(LightContentForegroundProperty, value); }
        }


        /// <summary>
        /// 真图
        /// </summary>
        public BitmapImage True_Image
        {
            get { return (BitmapImage)GetValue(True_ImageProperty); }
            set { SetValue(True_ImageProperty, value); }
        }

        /// <summary>
        /// 假图
        /// </summary>
        public BitmapImage False_Image
        {
            get { return (BitmapImage)GetValue(False_ImageProperty); }
            set { SetValue(False_ImageProperty, value); }
        }


        #region 控件加载
        private Grid RunGrid = null;           //阀

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The cast throws if the named element is not a Grid. The catch swallows that, so
            // template application still completes, just without a click handler.
            try
            {
                // Only a template element named exactly PART_GridBody gets the click handler; if
                // none exists, the valve renders but never raises ccClick.
                RunGrid = (Grid)this.GetTemplateChild("PART_GridBody");
                if (RunGrid != null)
                {
                    RunGrid.MouseLeftButtonDown += new MouseButtonEventHandler(RunGrid_MouseLeftButtonDown);
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// ValveFlag is a plain CLR property, not a dependency property, so it cannot be the target
        /// of a binding. It is read fresh at each left button press.
        /// </summary>
        private void RunGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no subscribers the click is ignored.
            if (ccClick != null)
            {
                ccClick(ValveFlag);
            }
        }
        #endregion
    }
}
