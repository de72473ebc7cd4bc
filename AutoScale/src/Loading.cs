/*
 * Defines the Loading window, whose constructor only builds the empty grid declared in its markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace AutoScale
{
    public partial class Loading : Window
    {
        public Loading()
        {
            InitializeComponent();
        }
    }
}
