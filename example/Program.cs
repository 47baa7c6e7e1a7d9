using System;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using AxProgResLib;
using ProgResLib;
using Stubs;

namespace Example
{
    // Acquires one image through ProgResLib and shows AxProgResCtrl's events, on the stand-in of
    // the camera control.
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: mono Example.exe <output image path>");
                return 1;
            }
            // On Windows a program writes: ProgResCtrl control = new ProgResCtrl();
            var standIn = new ProgResCtrlStandIn();
            ProgResCtrl control = standIn;
            // Acquire returns at once and the image is made on another thread. The handler sets
            // this event, and the main thread waits on it before saving.
            var acquired = new AutoResetEvent(false);
            control.CameraConnected += () => Console.WriteLine("event: CameraConnected");
            control.AcquireFinished += () =>
            {
                Console.WriteLine("event: AcquireFinished");
                acquired.Set();
            };
            // Type 3 is the value GetCameraType reports for this id below.
            standIn.AttachCamera(0x0000000100000002, 3);

            control.Initialize();
            ulong id = ((ulong[])control.FindCameras())[0];
            int low = (int)(uint)id, high = (int)(id >> 32), type;
            control.GetCameraType(low, high, out type);
            Console.WriteLine("camera " + id.ToString("X16") + ", type " + type);
            control.OpenCamera(low, high);
            control.SetWhiteBalance(1.0, 1.25, 1.6667);
            Console.WriteLine("white balance: red 1.0, green 1.25, blue 1.6667");
            control.Acquire();
            acquired.WaitOne();
            control.SaveAcquired(args[0]);
            Console.WriteLine("saved " + args[0]);

            // What AxHost's ActiveX hosting does on Windows: the wrapper's multicaster is advised
            // on the control's connection point.
            var wrapper = new AxProgResCtrl();
            var raised = new AutoResetEvent(false);
            wrapper.AcquireFinished += (sender, e) =>
            {
                Console.WriteLine("event: AxProgResCtrl.AcquireFinished, sender is the wrapper: " + (sender == wrapper));
                raised.Set();
            };
            Guid events = typeof(_IProgResCtrlEvents).GUID;
            IConnectionPoint point;
            standIn.FindConnectionPoint(ref events, out point);
            int cookie;
            point.Advise(new AxProgResCtrlEventMulticaster(wrapper), out cookie);
            control.Acquire();
            raised.WaitOne();

            control.CloseCamera();
            Console.WriteLine("camera closed");
            standIn.Dispose();
            return 0;
        }
    }
}
