using System;
using System.Reflection;
using System.Windows;

namespace FendaTec_Test
{
    public class COMObject
    {
        public static object CallMethod(string COMObject, string COMMethod, object[] args)
        {
            Type t = Type.GetTypeFromProgID(COMObject);
            try
            {
                object o = Activator.CreateInstance(t);
                return t.InvokeMember(COMMethod, BindingFlags.InvokeMethod, null, o, args);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return ex.ToString();
            }
        }
    }
}
