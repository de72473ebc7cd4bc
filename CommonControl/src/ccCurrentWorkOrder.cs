/*
 * Defines a WPF control with no markup of its own that holds the current work order's header as
 * dependency properties: title, order number, line number, recipe number and name, batch count and
 * current batch, plus a head flag and a width for the line column. Values flow in through setters
 * or bindings and out through the template of the style keyed to this type. The class does no
 * calculation or validation.
 */
using System.Windows;

namespace CommonControl
{
    public class ccCurrentWorkOrder : System.Windows.Controls.Control
    {
        /// <summary>
        /// Defaults to false. As a dependency property it can drive template triggers, and GetValue
        /// always returns a boxed bool, so the getter's cast never meets null.
        /// </summary>
        public static readonly DependencyProperty IsHeadProperty = DependencyProperty.Register("IsHead", typeof(bool), typeof(ccCurrentWorkOrder), new UIPropertyMetadata(false));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ccCurrentWorkOrder), new UIPropertyMetadata(""));
        public static readonly DependencyProperty WorkOrderNoProperty = DependencyProperty.Register("WorkOrderNo", typeof(string), typeof(ccCurrentWorkOrder), new UIPropertyMetadata(""));
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register("LineNo", typeof(string), typeof(ccCurrentWorkOrder), new UIPropertyMetadata(""));
        /// <summary>
        /// The 0* default is a star factor of zero, so anything sized by it gets no share of
        /// leftover width and stays at zero. A caller can set, for example, 1* to share space
        /// equally with other 1* columns.
        /// </summary>
        public static readonly DependencyProperty LineGridLengthProperty = DependencyProperty.Register("LineGridLength", typeof(GridLength), typeof(ccCurrentWorkOrder), new UIPropertyMetadata(new GridLength(0, GridUnitType.Star)));
        public static readonly DependencyProperty FormulaNoProperty = DependencyProperty.Register("FormulaNo", typeof(string), typeof(ccCurrentWorkOrder), new UIPropertyMetadata(""));
        public static readonly DependencyProperty FormulaNameProperty = DependencyProperty.Register("FormulaName", typeof(string), typeof(ccCurrentWorkOrder), new UIPropertyMetadata(""));
        /// <summary>
        /// Batch and CurrentBatch are independent strings. Nothing here checks that the current
        /// batch stays within the batch total, so callers must keep the two consistent.
        /// </summary>
        public static readonly DependencyProperty BatchProperty = DependencyProperty.Register("Batch", typeof(string), typeof(ccCurrentWorkOrder), new UIPropertyMetadata(""));
        public static readonly DependencyProperty CurrentBatchProperty = DependencyProperty.Register("CurrentBatch", typeof(string), typeof(ccCurrentWorkOrder), new UIPropertyMetadata(""));

        /// <summary>
        /// Runs once per type and points DefaultStyleKey at this class, so WPF applies the theme
        /// style keyed by ccCurrentWorkOrder instead of plain Control's, which has no template.
        /// </summary>
        static ccCurrentWorkOrder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccCurrentWorkOrder), new FrameworkPropertyMetadata(typeof(ccCurrentWorkOrder)));
        }

        public bool IsHead
        {
            get { return (bool)GetValue(IsHeadProperty); }
            set { SetValue(IsHeadProperty, value); }
        }

        /// <summary>
        /// Registered on this control and unrelated to any window title. Like the other text fields
        /// it starts as an empty string.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string WorkOrderNo
        {
            get { return (string)GetValue(WorkOrderNoProperty); }
            set { SetValue(WorkOrderNoProperty, value); }
        }

        public string LineNo
        {
            get { return (string)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        public GridLength LineGridLength
        {
            get { return (GridLength)GetValue(LineGridLengthProperty); }
            set { SetValue(LineGridLengthProperty, value); }
        }

        public string FormulaNo
        {
            get { return (string)GetValue(FormulaNoProperty); }
            set { SetValue(FormulaNoProperty, value); }
        }

        public string FormulaName
        {
            get { return (string)GetValue(FormulaNameProperty); }
            set { SetValue(FormulaNameProperty, value); }
        }

        public string Batch
        {
            get { return (string)GetValue(BatchProperty); }
            set { SetValue(BatchProperty, value); }
        }

        public string CurrentBatch
        {
            get { return (string)GetValue(CurrentBatchProperty); }
            set { SetValue(CurrentBatchProperty, value); }
        }
    }
}
