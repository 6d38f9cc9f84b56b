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
                var str = Sender.GetData(cbPorts.Text, cbW.IsChecked);
                lbWeight.Content = "Цена: " + str[0] + " Вес: " + str[1]  + " Стоимость: " + str[2] + " Результат: " + str[3];
            }
            else MessageBox.Show("Выберите порт!");
        }
    }
}
