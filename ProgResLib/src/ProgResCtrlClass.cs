/*
 * Declares the creatable COM class for the control, so constructing it with new makes the runtime
 * create the native object under the class GUID and wrap it. Every method is an extern
 * InternalCall with no managed body, and the runtime routes each call to the native object through
 * the interface that declares it. Those calls keep the same dispatch IDs and marshalling as
 * IProgResCtrl. The four events also have no managed accessors; the runtime handles subscribing
 * and unsubscribing against the events interface named in ComSourceInterfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ProgResLib
{
    /// <summary>
    /// ComSourceInterfaces takes interface names separated and ended by null characters, here
    /// naming only the events interface. ClassInterfaceType.None means no class interface is
    /// generated, so callers reach members only through the implemented interfaces.
    /// </summary>
    [ComSourceInterfaces("ProgResLib._IProgResCtrlEvents\0\0"), ComImport, Guid("20D0B0FB-6301-4D5C-9789-7C676AEB30CE"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    public class ProgResCtrlClass : IProgResCtrl, ProgResCtrl, _IProgResCtrlEvents_Event
    {
        /// <summary>
        /// Virtual plus extern lets the runtime bind each member to the matching slot of the
        /// implemented COM interfaces instead of to a managed body.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Initialize();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)][return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object FindCameras();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void OpenCamera([In] int guidLow, [In] int guidHigh);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void CloseCamera();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void Acquire();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern void StartLive();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void StopLive();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(22)]
        public virtual extern void SaveAcquired([In, MarshalAs(UnmanagedType.BStr)] string fileName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(23)]
        public virtual extern void LoadAcquired([MarshalAs(UnmanagedType.BStr)] string fileName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(26)]
        public virtual extern void SetWhiteBalance(double Red, double Green, double Blue);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(27)]
        public virtual extern void GetWhiteBalance(ref double Red, ref double Green, ref double Blue);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(28)]
        public virtual extern void SetWhiteBalanceLive(double Red, double Green, double Blue);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(29)]
        public virtual extern void GetWhiteBalanceLive(ref double Red, ref double Green, ref double Blue);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(36)]
        public virtual extern int LoadOverlay([In, MarshalAs(UnmanagedType.BStr)] string fileName, [In] int Xpos, [In] int Ypos);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(37)]
        public virtual extern void RemoveOverlay([In] int Reference);
        /// <summary>
        /// CaptureMode passes through unchanged; the result is a VARIANT, so callers must cast the
        /// returned object to whatever type the native side put in it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(41)][return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object get_AcquisitionInfo([In] int CaptureMode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(42)]
        public virtual extern int get_IsAcquisitionModeSupported([In] int CaptureMode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(43)]
        public virtual extern void AbortAcquisition();
        /// <summary>
        /// CameraType is out only: the caller's value is not sent, and the native side supplies the
        /// result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(45)]
        public virtual extern void GetCameraType([In] int guidLow, [In] int guidHigh, out int CameraType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(48)]
        public virtual extern void SetPeltier([In] int value, [In] int bOn);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(49)]
        public virtual extern void CreateBlackReference();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(51)]
        public virtual extern void ApplyLiveAcquisitionChanges();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(52)]
        public virtual extern void CreateWhiteReference();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(75)]
        public virtual extern void CalculateOptimalExpTimeLive();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(76)]
        public virtual extern void CalculateOptimalExpTimeAcquire();
        /// <summary>
        /// Unlike the other numeric arguments these are unsigned, so the native side receives
        /// 32-bit unsigned values; a negative managed int needs an unchecked cast and wraps, for
        /// example -1 becomes 4294967295.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(93)]
        public virtual extern void SetImageWhiteBalance([In] uint x, [In] uint y, uint size);
        /// <summary>
        /// Adding or removing a handler runs no managed code; the runtime performs it, and the
        /// parameterless handler runs when the native source raises AcquireFinished, dispatch ID 1
        /// of the events interface.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event _IProgResCtrlEvents_AcquireFinishedEventHandler AcquireFinished;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event _IProgResCtrlEvents_CameraConnectedEventHandler CameraConnected;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event _IProgResCtrlEvents_CameraRemovedEventHandler CameraRemoved;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event _IProgResCtrlEvents_LiveImageReceivedEventHandler LiveImageReceived;
    }
}
