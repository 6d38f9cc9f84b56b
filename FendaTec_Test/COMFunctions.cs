/*
 * Fills a port combo box and shows read results by calling methods of the FendaTec.COMReceiver COM
 * object.
 */
using System.Windows;
using System.Windows.Controls;

namespace FendaTec_Test
{
    class COMFunctions
    {
        public static void GetPortNames(ComboBox cb)
        {
            // On failure CallMethod returns exception text instead of an array, so the cast yields
            // null and no ports are added.
            string[] ports = COMObject.CallMethod("FendaTec.COMReceiver", "GetPortNames", new object[] { }) as string[] ?? new string[0];

            foreach (string port in ports)
            {
                cb.Items.Add(port);
            }
            if (cb.Items.Count > 0)
            {
                cb.SelectedIndex = 0;
                cb.Text = cb.Items[0].ToString();
            }
        }

        public static void Send(TextBlock tbReceived, ComboBox cbPort, CheckBox cbOnlyWeight)
        {
            var args = new object[] { cbPort.Text, cbOnlyWeight.IsChecked };
            // On failure the fallback holds four nulls, which concatenate as empty text.
            string[] res = COMObject.CallMethod("FendaTec.COMReceiver", "GetData", args) as string[] ?? new string[4];

            tbReceived.Text = "Цена: " + res[0] + " Вес: " + res[1] + " Стоимость: " + res[2] + " Результат: " + res[3];
        }
    }
}
