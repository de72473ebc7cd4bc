/*
 * Shows one rubber scale: the scale attribute object feeds the live-state grid and control, while
 * the formula section feeds the barcode text, section grid and ingredient list.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoScale
{
    public partial class RubberMonitor : Window
    {
        public RubberMonitor()
        {
            InitializeComponent();
        }

        public RubberMonitor(ControllerLib.Business.Scales.RubberScaleAttribute ScaleProperty, ControllerLib.Business.Model.RubberSectionFormulaModel MeasuringSection)
        {
            InitializeComponent();
            // A null section throws and is swallowed, leaving only the scale bindings set.
            try
            {
                RubberRealTimeGrid.DataContext = ScaleProperty;
                RubberState.DataContext = ScaleProperty;
                PART_Rubberlist.DataContext = MeasuringSection.FormulaDetailModels;
                RubberScaleBarcode.DataContext = MeasuringSection;
                RubberSetion.DataContext = MeasuringSection;
            }
            catch { }
        }
    }
}
