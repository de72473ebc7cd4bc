/*
 * Defines a blank window; its constructor only loads the empty markup grid.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoScale
{
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
        }
    }
}
