/*
 * Fills the port list once the controls are created, and reads data through the COM receiver on
 * each button click.
 */
using System.Windows;
using System.Windows.Controls;

namespace FendaTec_Test
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            COMFunctions.GetPortNames(cb);
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            COMFunctions.Send(tb, cb, cbWeight);
        }
    }
}
