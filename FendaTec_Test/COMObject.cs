/*
 * Late-binds a method call on a new COM instance found by its ProgID.
 */
using System;
using System.Reflection;
using System.Windows;

namespace FendaTec_Test
{
    public class COMObject
    {
        public static object CallMethod(string progID, string methodName, object[] args)
        {
            Type t = Type.GetTypeFromProgID(progID);
            try
            {
                object o = Activator.CreateInstance(t);
                return t.InvokeMember(methodName, BindingFlags.InvokeMethod, null, o, args);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                // A caller expecting another type gets a string here, so an as-cast to that type
                // yields null.
                return ex.ToString();
            }
        }
    }
}
