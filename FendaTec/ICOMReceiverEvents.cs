/*
 * Declares an empty, dispatch-only COM event interface with a fixed GUID.
 */
using System.Runtime.InteropServices;

namespace FendaTec
{
    [Guid("3C5B1A0E-7D2F-4B8E-9A61-5E0F2C4D8B17"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICOMReceiverEvents
    {
    }
}
