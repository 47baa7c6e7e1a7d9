/*
 * Declares the dispatch-only events interface that the native control calls back on, matched by
 * dispatch ID, and one parameterless delegate type per event for managed handlers.
 */
using System;
using System.Runtime.InteropServices;

namespace ProgResLib
{
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("7F89D47D-DF68-47C2-B746-8E1B23906F0B"), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IProgResCtrlEvents
    {
        [DispId(1)]
        void AcquireFinished();
        [DispId(2)]
        void CameraConnected();
        [DispId(3)]
        void CameraRemoved();
        [DispId(4)]
        void LiveImageReceived();
    }

    /// <summary>
    /// ComVisible false keeps these delegate types out of anything exported to COM; they serve only
    /// managed subscribers.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IProgResCtrlEvents_AcquireFinishedEventHandler();

    [ComVisible(false)]
    public delegate void _IProgResCtrlEvents_CameraConnectedEventHandler();

    [ComVisible(false)]
    public delegate void _IProgResCtrlEvents_CameraRemovedEventHandler();

    [ComVisible(false)]
    public delegate void _IProgResCtrlEvents_LiveImageReceivedEventHandler();
}
