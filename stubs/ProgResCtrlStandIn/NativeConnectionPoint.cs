// Part of the stand-in for the camera control's COM server (see ProgResCtrlStandIn.cs).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ProgResLib;

namespace Stubs
{
    /// <summary>
    /// The stand-in's connection point as a native COM object built from delegates, so that the
    /// runtime wraps it in a real RCW which Marshal.ReleaseComObject can release. Advise and
    /// Unadvise hand on to the stand-in that owns it.
    /// </summary>
    internal static class NativeConnectionPoint
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int QueryInterfaceFn(IntPtr self, ref Guid iid, out IntPtr ppv);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate uint RefCountFn(IntPtr self);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int AdviseFn(IntPtr self, IntPtr sink, out int cookie);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int UnadviseFn(IntPtr self, int cookie);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int NotImplementedFn(IntPtr self, IntPtr result);

        const int E_NOINTERFACE = unchecked((int)0x80004002);
        const int E_NOTIMPL = unchecked((int)0x80004001);
        static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");

        // In vtable order: IUnknown, then GetConnectionInterface, GetConnectionPointContainer,
        // Advise, Unadvise and EnumConnections. The array keeps the delegates alive.
        static readonly Delegate[] Methods =
        {
            new QueryInterfaceFn(QueryInterface), new RefCountFn(AddRef), new RefCountFn(Release),
            new NotImplementedFn(NotImplemented), new NotImplementedFn(NotImplemented),
            new AdviseFn(Advise), new UnadviseFn(Unadvise), new NotImplementedFn(NotImplemented)
        };
        static readonly IntPtr VTable = MakeVTable();
        // Each live object: its owner and its reference count.
        static readonly Dictionary<IntPtr, Entry> Objects = new Dictionary<IntPtr, Entry>();

        sealed class Entry
        {
            public ProgResCtrlStandIn Owner;
            public int Count;
        }

        static IntPtr MakeVTable()
        {
            IntPtr table = Marshal.AllocHGlobal(IntPtr.Size * Methods.Length);
            for (int i = 0; i < Methods.Length; i++)
                Marshal.WriteIntPtr(table, i * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(Methods[i]));
            return table;
        }

        /// <summary>A new connection point of the owner, wrapped by the runtime.</summary>
        public static IConnectionPoint Create(ProgResCtrlStandIn owner)
        {
            IntPtr self = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(self, VTable);
            lock (Objects)
            {
                Objects[self] = new Entry { Owner = owner, Count = 1 };
                owner.ConnectionPointsHeld++;
            }
            object wrapper = Marshal.GetObjectForIUnknown(self);
            Release(self);
            return (IConnectionPoint)wrapper;
        }

        static int QueryInterface(IntPtr self, ref Guid iid, out IntPtr ppv)
        {
            ppv = IntPtr.Zero;
            if (iid != IID_IUnknown && iid != typeof(IConnectionPoint).GUID)
                return E_NOINTERFACE;
            AddRef(self);
            ppv = self;
            return 0;
        }

        static uint AddRef(IntPtr self)
        {
            lock (Objects)
                return (uint)++Objects[self].Count;
        }

        static uint Release(IntPtr self)
        {
            lock (Objects)
            {
                var entry = Objects[self];
                if (--entry.Count > 0)
                    return (uint)entry.Count;
                Objects.Remove(self);
                entry.Owner.ConnectionPointsHeld--;
                Marshal.FreeHGlobal(self);
                return 0;
            }
        }

        static int Advise(IntPtr self, IntPtr sink, out int cookie)
        {
            cookie = Owner(self).Advise((_IProgResCtrlEvents)Marshal.GetObjectForIUnknown(sink));
            return 0;
        }

        static int Unadvise(IntPtr self, int cookie)
        {
            return Owner(self).Unadvise(cookie);
        }

        static int NotImplemented(IntPtr self, IntPtr result)
        {
            return E_NOTIMPL;
        }

        static ProgResCtrlStandIn Owner(IntPtr self)
        {
            lock (Objects)
                return Objects[self].Owner;
        }
    }
}
