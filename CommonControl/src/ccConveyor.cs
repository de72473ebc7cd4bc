/*
 * Implements a clickable templated control that shows a state-dependent image and a manual-mode
 * image. When its template is applied, it looks up three named parts. One image drawing is bound
 * through a converter fed by ConveyorValue, Arrowg and Arroww, and the other is bound straight to
 * ConveyorForManualMode. A left-button press on the border part raises CcClick. Parts the template
 * lacks, or that have another type, are skipped.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CommonControl
{
    /// <summary>
    /// These attributes document the part names and types the template should supply; WPF does not
    /// enforce them, and OnApplyTemplate tolerates any of them being absent.
    /// </summary>
    [TemplatePart(Name = "PART_Motor", Type = typeof(System.Windows.Media.ImageDrawing))]
    [TemplatePart(Name = "PART_ConveyorManual", Type = typeof(System.Windows.Media.ImageDrawing))]
    [TemplatePart(Name = "PART_GridBody", Type = typeof(System.Windows.Controls.Border))]
    public class CcConveyor : Control
    {
        /// <summary>
        /// Parameterless handler type: subscribers learn that a click happened but receive no
        /// sender or mouse data.
        /// </summary>
        public delegate void OnClickEventArgs();
        public event OnClickEventArgs CcClick;

        /// <summary>
        /// 输送状态(真,假)
        /// </summary>
        public static readonly DependencyProperty ConveyorValueProperty = DependencyProperty.Register("ConveyorValue", typeof(bool), typeof(CcConveyor), new UIPropertyMetadata(false));
        public bool ConveyorValue
        {
            get { return (bool)GetValue(ConveyorValueProperty); }
            set { SetValue(ConveyorValueProperty, value); }
        }
        /// <summary>
        /// 手动模式图片
        /// </summary>
        public static readonly DependencyProperty ConveyorForManualModeProperty = DependencyProperty.Register("ConveyorForManualMode", typeof(BitmapImage), typeof(CcConveyor), new UIPropertyMetadata(null));
        public BitmapImage ConveyorForManualMode
        {
            get { return (BitmapImage)GetValue(ConveyorForManualModeProperty); }
            set { SetValue(ConveyorForManualModeProperty, value); }
        }

        public static readonly DependencyProperty ArrowgProperty = DependencyProperty.Register("Arrowg", typeof(BitmapImage), typeof(CcConveyor), new UIPropertyMetadata(null));
        public BitmapImage Arrowg
        {
            get { return (BitmapImage)GetValue(ArrowgProperty); }
            set { SetValue(ArrowgProperty, value); }
        }

        public static readonly DependencyProperty ArrowwProperty = DependencyProperty.Register("Arroww", typeof(BitmapImage), typeof(CcConveyor), new UIPropertyMetadata(null));
        public BitmapImage Arroww
        {
            get { return (BitmapImage)GetValue(ArrowwProperty); }
            set { SetValue(ArrowwProperty, value); }
        }

        /// <summary>
        /// Template parts cached by OnApplyTemplate. Each stays null until a template is applied,
        /// or when the named element is missing or of another type, because the lookups use "as".
        /// </summary>
        System.Windows.Media.ImageDrawing p_Motor;
        System.Windows.Media.ImageDrawing p_ConveyorManual;
        System.Windows.Controls.Border p_GridBody;
        static CcConveyor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CcConveyor), new FrameworkPropertyMetadata(typeof(CcConveyor)));
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                p_Motor = GetTemplateChild("PART_Motor") as System.Windows.Media.ImageDrawing;
                p_ConveyorManual = GetTemplateChild("PART_ConveyorManual") as System.Windows.Media.ImageDrawing;
                p_GridBody = GetTemplateChild("PART_GridBody") as System.Windows.Controls.Border;
                // The binding is OneWay, and each inner binding's Source is this control. The
                // image therefore follows the control's own properties regardless of DataContext
                // and is never written back.
                System.Windows.Data.MultiBinding multiBinding = new System.Windows.Data.MultiBinding()
                {
                    Mode = System.Windows.Data.BindingMode.OneWay,
                };
                System.Windows.Data.Binding bingding1 = new System.Windows.Data.Binding("ConveyorValue")
                {
                    Source = this,
                };
                System.Windows.Data.Binding bingding2 = new System.Windows.Data.Binding("Arrowg")
                {
                    Source = this,
                };
                System.Windows.Data.Binding bingding3 = new System.Windows.Data.Binding("Arroww")
                {
                    Source = this,
                };
                // The order of these Adds is the order of the values array the converter receives:
                // index 0 is ConveyorValue, 1 is Arrowg, 2 is Arroww.
                multiBinding.Bindings.Add(bingding1);
                multiBinding.Bindings.Add(bingding2);
                multiBinding.Bindings.Add(bingding3);
                multiBinding.Converter = new UserClass.BoolMultiConvertImage();
                if (p_Motor != null) System.Windows.Data.BindingOperations.SetBinding(p_Motor, System.Windows.Media.ImageDrawing.ImageSourceProperty, multiBinding);

                System.Windows.Data.Binding binding = new System.Windows.Data.Binding("ConveyorForManualMode")
                {
                    Source = this,
                };
                if (p_ConveyorManual != null) System.Windows.Data.BindingOperations.SetBinding(p_ConveyorManual, System.Windows.Media.ImageDrawing.ImageSourceProperty, binding);

                if (p_GridBody != null)
                {
                    // Each applied template supplies its own border, and this subscribes on that
                    // border; the handler only raises CcClick.
                    p_GridBody.MouseLeftButtonDown += P_GridBody_MouseLeftButtonDown;

                }
            }
            catch (Exception ex)
            {
                // Any failure while wiring the template is written to debug output and swallowed,
                // so the control still loads. Debug.WriteLine is compiled only in DEBUG builds, so
                // release builds record nothing.
                System.Diagnostics.Debug.WriteLine(ex);


            }
        }

        private void P_GridBody_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Checking for null avoids a NullReferenceException when there are no subscribers.
            if (CcClick != null)
            {
                CcClick();
            }
        }
    }
}
