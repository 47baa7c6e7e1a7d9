using System.Runtime.InteropServices;

namespace ProgResLib
{
    /// <summary>
    /// Coclass interface: <c>new ProgResCtrl()</c> creates the control through ProgResCtrlClass, and
    /// its events are handed to the provider that _IProgResCtrlEvents_Event names.
    /// </summary>
    [ComImport, Guid("12CF49D5-02FB-457C-9D58-4C0F0D8427C6"), CoClass(typeof(ProgResCtrlClass))]
    public interface ProgResCtrl : IProgResCtrl, _IProgResCtrlEvents_Event
    {
    }
}
