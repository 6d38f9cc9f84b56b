/*
 * Fills the port list at startup and, on a button click, fetches one reading from the selected
 * port and shows its four slots as price, weight, cost and result.
 */
using System.Windows;

namespace ER_JR_Test
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            var ports = Sender.GetPortNames();
            foreach (string str in ports)
            {
                cbPorts.Items.Add(str);
            }
            if (cbPorts.Items.Count > 0)
                cbPorts.SelectedIndex = 0;
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (cbPorts.SelectedIndex != -1)
            {
                var data = Sender.GetData(cbPorts.Text, cbW.IsChecked);
                // Entries that GetData leaves null concatenate as empty text, so missing fields
                // show blank.
                lbWeight.Content = "Цена: " + data[0] + " Вес: " + data[1] + " Стоимость: " + data[2] + " Результат: " + data[3];
            }
            else MessageBox.Show("Выберите порт!");
        }
    }
}
