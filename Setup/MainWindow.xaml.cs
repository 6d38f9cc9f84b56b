/*
 * A WPF window that installs or removes the assembly whose path is typed in tb1. With rb1 checked,
 * it adds the assembly to the GAC and registers it for COM. With rb2 checked, it unregisters it
 * and removes it from the GAC. Any exception is shown in a message box.
 */
using System.Windows;
using System.Windows.Controls;

namespace Setup
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the window without doing anything else.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
          System.EnterpriseServices.Internal.Publish publish = new System.EnterpriseServices.Internal.Publish();
          System.Runtime.InteropServices.RegistrationServices registrationServices = new System.Runtime.InteropServices.RegistrationServices();

          // An empty path does nothing, as does having neither radio button checked.
          if (this.tb1.Text != "")
          {
              if (this.rb1.IsChecked == true)
              {
                  try
                  {
                      publish.GacInstall(new System.IO.FileInfo(this.tb1.Text).FullName);
                      System.Reflection.Assembly buildAssembly = System.Reflection.Assembly.LoadFrom(new System.IO.FileInfo(this.tb1.Text).FullName);
                      // SetCodeBase also writes the file's location into the COM registration.
                      registrationServices.RegisterAssembly(buildAssembly, System.Runtime.InteropServices.AssemblyRegistrationFlags.SetCodeBase);
                  }
                  catch (System.Exception Exp)
                  {
                      MessageBox.Show("Детальное описаие ошибки: " + Exp.ToString());
                  }
              }
              else if (this.rb2.IsChecked == true)
              {
                  try
                  {
                      // The assembly is loaded from the file so its types can be unregistered
                      // before the GAC entry is removed.
                      System.Reflection.Assembly buildAssembly = System.Reflection.Assembly.LoadFrom(new System.IO.FileInfo(this.tb1.Text).FullName);
                      registrationServices.UnregisterAssembly(buildAssembly);
                      publish.GacRemove(new System.IO.FileInfo(this.tb1.Text).FullName);

                  }
                  catch (System.Exception Exp)
                  {
                      // Exp.ToString() includes the exception type, message and stack trace.
                      MessageBox.Show("Детальное описаие ошибки: " + Exp.ToString());
                  }
              }
          }
        }
    }
}
