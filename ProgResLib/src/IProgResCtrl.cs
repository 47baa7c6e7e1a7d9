/*
 * Declares the dual COM interface that managed code uses to call the control. Each member carries
 * a dispatch ID and marshalling attributes so the runtime can forward the call to the native
 * object. Strings cross as BSTRs, and object results come back as VARIANTs. Ref and out parameters
 * let the native side write values back into the caller's variables.
 */
using System;
using System.Runtime.InteropServices;

namespace ProgResLib
{
    /// <summary>
    /// With no InterfaceType given, a ComImport interface is treated as dual, so calls go through
    /// the native vtable in declaration order; reordering or inserting members here shifts every
    /// later call onto the wrong slot.
    /// </summary>
    [ComImport, Guid("12CF49D5-02FB-457C-9D58-4C0F0D8427C6"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IProgResCtrl
    {
        [DispId(1)]
        void Initialize();
        /// <summary>
        /// MarshalAs Struct makes the return a VARIANT, which is unpacked into whatever managed
        /// object matches the type it holds.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(2)]
        object FindCameras();
        [DispId(3)]
        void OpenCamera([In] int guidLow, [In] int guidHigh);
        [DispId(4)]
        void CloseCamera();
        [DispId(8)]
        void Acquire();
        [DispId(14)]
        void StartLive();
        [DispId(15)]
        void StopLive();
        [DispId(22)]
        void SaveAcquired([In, MarshalAs(UnmanagedType.BStr)] string fileName);
        [DispId(23)]
        void LoadAcquired([MarshalAs(UnmanagedType.BStr)] string fileName);
        [DispId(26)]
        void SetWhiteBalance(double Red, double Green, double Blue);
        /// <summary>
        /// Ref doubles are marshalled in both directions: the caller's current values go in, and
        /// whatever the native side writes comes back in the same variables.
        /// </summary>
        [DispId(27)]
        void GetWhiteBalance(ref double Red, ref double Green, ref double Blue);
        [DispId(28)]
        void SetWhiteBalanceLive(double Red, double Green, double Blue);
        [DispId(29)]
        void GetWhiteBalanceLive(ref double Red, ref double Green, ref double Blue);
        [DispId(36)]
        int LoadOverlay([In, MarshalAs(UnmanagedType.BStr)] string fileName, [In] int Xpos, [In] int Ypos);
        [DispId(37)]
        void RemoveOverlay([In] int Reference);
        [DispId(41)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_AcquisitionInfo([In] int CaptureMode);
        [DispId(42)]
        int get_IsAcquisitionModeSupported([In] int CaptureMode);
        [DispId(43)]
        void AbortAcquisition();
        [DispId(45)]
        void GetCameraType([In] int guidLow, [In] int guidHigh, out int CameraType);
        [DispId(48)]
        void SetPeltier([In] int value, [In] int bOn);
        [DispId(49)]
        void CreateBlackReference();
        [DispId(51)]
        void ApplyLiveAcquisitionChanges();
        [DispId(52)]
        void CreateWhiteReference();
        [DispId(75)]
        void CalculateOptimalExpTimeLive();
        [DispId(76)]
        void CalculateOptimalExpTimeAcquire();
        [DispId(93)]
        void SetImageWhiteBalance([In] uint x, [In] uint y, uint size);
    }
}
