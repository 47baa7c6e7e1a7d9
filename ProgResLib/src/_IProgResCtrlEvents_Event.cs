using System.Runtime.InteropServices;

namespace ProgResLib
{
    /// <summary>
    /// .NET events of the source interface _IProgResCtrlEvents; the runtime hands each add and
    /// remove on the control to the event provider named here.
    /// </summary>
    [ComEventInterface(typeof(_IProgResCtrlEvents), typeof(_IProgResCtrlEvents_EventProvider)), ComVisible(false)]
    public interface _IProgResCtrlEvents_Event
    {
        event _IProgResCtrlEvents_AcquireFinishedEventHandler AcquireFinished;
        event _IProgResCtrlEvents_CameraConnectedEventHandler CameraConnected;
        event _IProgResCtrlEvents_CameraRemovedEventHandler CameraRemoved;
        event _IProgResCtrlEvents_LiveImageReceivedEventHandler LiveImageReceived;
    }
}
