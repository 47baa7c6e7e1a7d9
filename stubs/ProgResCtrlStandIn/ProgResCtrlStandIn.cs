// STAND-IN: a plain stand-in for the camera control's COM server, a Windows camera driver that
// this machine cannot have. It is no camera: it computes each answer from its inputs and its
// state, and does what the runtime does for the real control's events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using ProgResLib;

namespace Stubs
{
    /// <summary>
    /// Takes the place of <c>new ProgResCtrl()</c>. Subscriptions on its events go, as for a COM
    /// object, to the provider that _IProgResCtrlEvents_Event names; cameras are plugged in and out
    /// with AttachCamera and DetachCamera.
    /// </summary>
    public sealed class ProgResCtrlStandIn : ProgResCtrl, IConnectionPointContainer, IDisposable
    {
        const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
        const int E_FAIL = unchecked((int)0x80004005);
        // Capture modes, by number: width and height.
        static readonly int[][] Modes = { new[] { 320, 240 }, new[] { 640, 480 }, new[] { 160, 120 } };
        // The scene: a grey ramp from left to right under a warm light (red, green, blue).
        static readonly double[] Light = { 1.0, 0.8, 0.6 };
        const double CountsPerMillisecond = 8.0;
        const double DarkLevel = 12.0;
        const int LivePeriodMilliseconds = 100;

        readonly object gate = new object();
        readonly Dictionary<int, _IProgResCtrlEvents> sinks = new Dictionary<int, _IProgResCtrlEvents>();
        readonly Dictionary<ulong, int> cameras = new Dictionary<ulong, int>();
        readonly Dictionary<int, Overlay> overlays = new Dictionary<int, Overlay>();
        _IProgResCtrlEvents_Event provider;
        int lastCookie, lastOverlay;
        bool initialized;
        ulong? openCamera;
        double exposure = 10, liveExposure = 10, blackReference;
        double[] gains = { 1, 1, 1 }, liveGains = { 1, 1, 1 }, appliedLiveGains = { 1, 1, 1 };
        double[] whiteReference = { 1, 1, 1 };
        int peltierSetpoint, peltierOn;
        CancellationTokenSource acquisition;
        Timer live;
        Bitmap acquired, liveFrame;

        sealed class Overlay
        {
            public Bitmap Image;
            public int X, Y;
        }

        /// <summary>Connection points handed out and not yet released.</summary>
        public int ConnectionPointsHeld { get; internal set; }

        public void AttachCamera(ulong id, int type)
        {
            lock (gate)
                cameras[id] = type;
            Fire(s => s.CameraConnected());
        }

        public void DetachCamera(ulong id)
        {
            lock (gate)
            {
                if (!cameras.Remove(id))
                    return;
                if (openCamera == id)
                    CloseCamera();
            }
            Fire(s => s.CameraRemoved());
        }

        // The events, handed to the provider as the runtime does for a COM object.
        public event _IProgResCtrlEvents_AcquireFinishedEventHandler AcquireFinished
        {
            add { Provider.AcquireFinished += value; }
            remove { Provider.AcquireFinished -= value; }
        }
        public event _IProgResCtrlEvents_CameraConnectedEventHandler CameraConnected
        {
            add { Provider.CameraConnected += value; }
            remove { Provider.CameraConnected -= value; }
        }
        public event _IProgResCtrlEvents_CameraRemovedEventHandler CameraRemoved
        {
            add { Provider.CameraRemoved += value; }
            remove { Provider.CameraRemoved -= value; }
        }
        public event _IProgResCtrlEvents_LiveImageReceivedEventHandler LiveImageReceived
        {
            add { Provider.LiveImageReceived += value; }
            remove { Provider.LiveImageReceived -= value; }
        }

        _IProgResCtrlEvents_Event Provider
        {
            get
            {
                lock (gate)
                {
                    if (provider == null)
                    {
                        var named = typeof(_IProgResCtrlEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>();
                        provider = (_IProgResCtrlEvents_Event)Activator.CreateInstance(named.EventProvider, this);
                    }
                    return provider;
                }
            }
        }

        /// <summary>As releasing the control's RCW does: the provider lets go of its sinks.</summary>
        public void Dispose()
        {
            ((IDisposable)provider)?.Dispose();
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(_IProgResCtrlEvents).GUID)
                throw new COMException("No connection point for this interface.", CONNECT_E_NOCONNECTION);
            ppCP = NativeConnectionPoint.Create(this);
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            // This stub throws here, unlike a COM connection-point container, whose
            // EnumConnectionPoints hands back an enumerator over its connection points.
            throw new NotImplementedException();
        }

        internal int Advise(_IProgResCtrlEvents sink)
        {
            lock (sinks)
            {
                sinks.Add(++lastCookie, sink);
                return lastCookie;
            }
        }

        internal int Unadvise(int cookie)
        {
            lock (sinks)
                return sinks.Remove(cookie) ? 0 : CONNECT_E_NOCONNECTION;
        }

        void Fire(Action<_IProgResCtrlEvents> raise)
        {
            _IProgResCtrlEvents[] targets;
            lock (sinks)
                targets = sinks.Values.ToArray();
            foreach (var sink in targets)
                raise(sink);
        }

        public void Initialize()
        {
            lock (gate)
                initialized = true;
        }

        public object FindCameras()
        {
            lock (gate)
            {
                if (!initialized)
                    throw new COMException("Not initialized.", E_FAIL);
                return cameras.Keys.ToArray();
            }
        }

        public void OpenCamera(int guidLow, int guidHigh)
        {
            lock (gate)
            {
                CameraType(guidLow, guidHigh);
                openCamera = Id(guidLow, guidHigh);
            }
        }

        public void GetCameraType(int guidLow, int guidHigh, out int CameraType)
        {
            lock (gate)
                CameraType = this.CameraType(guidLow, guidHigh);
        }

        int CameraType(int guidLow, int guidHigh)
        {
            int type;
            if (!cameras.TryGetValue(Id(guidLow, guidHigh), out type))
                throw new COMException("No camera with this id.", E_FAIL);
            return type;
        }

        static ulong Id(int guidLow, int guidHigh)
        {
            return (ulong)(uint)guidHigh << 32 | (uint)guidLow;
        }

        public void CloseCamera()
        {
            lock (gate)
            {
                StopLive();
                AbortAcquisition();
                openCamera = null;
            }
        }

        public int get_IsAcquisitionModeSupported(int CaptureMode)
        {
            return CaptureMode >= 0 && CaptureMode < Modes.Length ? 1 : 0;
        }

        public object get_AcquisitionInfo(int CaptureMode)
        {
            if (get_IsAcquisitionModeSupported(CaptureMode) == 0)
                throw new COMException("Capture mode not supported.", E_FAIL);
            return Modes[CaptureMode].Clone();
        }

        public void Acquire()
        {
            var cancel = new CancellationTokenSource();
            double milliseconds;
            lock (gate)
            {
                RequireOpenCamera();
                acquisition = cancel;
                milliseconds = exposure;
            }
            new Thread(() =>
            {
                if (cancel.Token.WaitHandle.WaitOne(TimeSpan.FromMilliseconds(milliseconds)))
                    return;
                lock (gate)
                {
                    if (cancel.IsCancellationRequested)
                        return;
                    acquired = Render(milliseconds, gains, true);
                }
                Fire(s => s.AcquireFinished());
            }) { IsBackground = true }.Start();
        }

        public void AbortAcquisition()
        {
            lock (gate)
                acquisition?.Cancel();
        }

        void RequireOpenCamera()
        {
            if (openCamera == null)
                throw new COMException("No camera is open.", E_FAIL);
        }

        public void StartLive()
        {
            lock (gate)
            {
                RequireOpenCamera();
                if (live == null)
                    live = new Timer(_ => LiveFrame(), null, 0, LivePeriodMilliseconds);
            }
        }

        void LiveFrame()
        {
            lock (gate)
            {
                if (live == null)
                    return;
                liveFrame = Render(liveExposure, appliedLiveGains, true);
            }
            Fire(s => s.LiveImageReceived());
        }

        public void StopLive()
        {
            lock (gate)
            {
                live?.Dispose();
                live = null;
                liveFrame = null;
            }
        }

        public void ApplyLiveAcquisitionChanges()
        {
            lock (gate)
                appliedLiveGains = (double[])liveGains.Clone();
        }

        public void SaveAcquired(string fileName)
        {
            lock (gate)
            {
                if (acquired == null)
                    throw new COMException("No image acquired.", E_FAIL);
                acquired.Save(fileName, Format(fileName));
            }
        }

        static ImageFormat Format(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".bmp": return ImageFormat.Bmp;
                case ".jpg": case ".jpeg": return ImageFormat.Jpeg;
                case ".tif": case ".tiff": return ImageFormat.Tiff;
                default: return ImageFormat.Png;
            }
        }

        public void LoadAcquired(string fileName)
        {
            using (var file = new Bitmap(fileName))
            {
                var image = new Bitmap(file.Width, file.Height, PixelFormat.Format24bppRgb);
                using (var g = Graphics.FromImage(image))
                    g.DrawImage(file, 0, 0, file.Width, file.Height);
                lock (gate)
                    acquired = image;
            }
        }

        public void SetWhiteBalance(double Red, double Green, double Blue)
        {
            lock (gate)
                gains = new[] { Red, Green, Blue };
        }

        public void GetWhiteBalance(ref double Red, ref double Green, ref double Blue)
        {
            lock (gate)
            {
                Red = gains[0]; Green = gains[1]; Blue = gains[2];
            }
        }

        public void SetWhiteBalanceLive(double Red, double Green, double Blue)
        {
            lock (gate)
                liveGains = new[] { Red, Green, Blue };
        }

        public void GetWhiteBalanceLive(ref double Red, ref double Green, ref double Blue)
        {
            lock (gate)
            {
                Red = liveGains[0]; Green = liveGains[1]; Blue = liveGains[2];
            }
        }

        /// <summary>The gains that make the square at (x, y) of the acquired image grey.</summary>
        public void SetImageWhiteBalance(uint x, uint y, uint size)
        {
            lock (gate)
            {
                if (acquired == null || size == 0 || x + size > acquired.Width || y + size > acquired.Height)
                    throw new COMException("The square is not inside the acquired image.", E_FAIL);
                gains = Neutral(gains, Mean(acquired, new Rectangle((int)x, (int)y, (int)size, (int)size)));
            }
        }

        // Scales each channel's gain so that its mean comes to the green one's.
        static double[] Neutral(double[] gains, double[] mean)
        {
            return Enumerable.Range(0, 3).Select(c => gains[c] * mean[1] / mean[c]).ToArray();
        }

        public int LoadOverlay(string fileName, int Xpos, int Ypos)
        {
            var overlay = new Overlay { Image = new Bitmap(fileName), X = Xpos, Y = Ypos };
            lock (gate)
            {
                overlays.Add(++lastOverlay, overlay);
                return lastOverlay;
            }
        }

        public void RemoveOverlay(int Reference)
        {
            lock (gate)
            {
                Overlay overlay;
                if (!overlays.TryGetValue(Reference, out overlay))
                    throw new COMException("No overlay with this handle.", E_FAIL);
                overlays.Remove(Reference);
                overlay.Image.Dispose();
            }
        }

        /// <summary>Takes a frame with the light shut out; its mean is the dark level.</summary>
        public void CreateBlackReference()
        {
            lock (gate)
            {
                RequireOpenCamera();
                blackReference = 0;
                blackReference = Mean(Render(exposure, gains, false)).Average();
            }
        }

        public void CreateWhiteReference()
        {
            lock (gate)
            {
                if (acquired == null)
                    throw new COMException("No image acquired.", E_FAIL);
                whiteReference = Neutral(whiteReference, Mean(acquired));
            }
        }

        public void SetPeltier(int value, int bOn)
        {
            lock (gate)
            {
                peltierSetpoint = value;
                peltierOn = bOn;
            }
        }

        public void CalculateOptimalExpTimeAcquire()
        {
            lock (gate)
            {
                RequireOpenCamera();
                exposure = Optimal(exposure, Render(exposure, gains, true));
            }
        }

        public void CalculateOptimalExpTimeLive()
        {
            lock (gate)
            {
                RequireOpenCamera();
                liveExposure = Optimal(liveExposure, liveFrame ?? Render(liveExposure, appliedLiveGains, true));
                liveFrame = null;
            }
        }

        // The response is linear in the exposure, so one frame tells the exposure for mid-scale.
        static double Optimal(double milliseconds, Bitmap frame)
        {
            double mean = Mean(frame).Average();
            return mean > 0 ? milliseconds * 127.5 / mean : milliseconds;
        }

        /// <summary>
        /// One frame of the scene: light times the exposure and the gains, plus the sensor's dark
        /// level, less the black reference, with the overlays drawn on it.
        /// </summary>
        Bitmap Render(double milliseconds, double[] channelGains, bool lit)
        {
            int width = Modes[0][0], height = Modes[0][1];
            var image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            var data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, image.PixelFormat);
            var bytes = new byte[data.Stride * height];
            for (int x = 0; x < width; x++)
            {
                double reflectance = lit ? 0.2 + 0.8 * x / (width - 1) : 0;
                for (int c = 0; c < 3; c++)
                {
                    double value = reflectance * Light[c] * milliseconds * CountsPerMillisecond
                        * channelGains[c] * whiteReference[c] + DarkLevel - blackReference;
                    byte level = (byte)Math.Max(0, Math.Min(255, Math.Round(value)));
                    for (int y = 0; y < height; y++)
                        bytes[y * data.Stride + x * 3 + 2 - c] = level;
                }
            }
            Marshal.Copy(bytes, 0, data.Scan0, bytes.Length);
            image.UnlockBits(data);
            using (var g = Graphics.FromImage(image))
                foreach (var overlay in overlays.Values)
                    g.DrawImage(overlay.Image, overlay.X, overlay.Y, overlay.Image.Width, overlay.Image.Height);
            return image;
        }

        static double[] Mean(Bitmap image)
        {
            return Mean(image, new Rectangle(0, 0, image.Width, image.Height));
        }

        // The mean of each channel (red, green, blue) in the area.
        static double[] Mean(Bitmap image, Rectangle area)
        {
            var data = image.LockBits(area, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            var bytes = new byte[data.Stride * area.Height];
            Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
            image.UnlockBits(data);
            var sum = new double[3];
            for (int y = 0; y < area.Height; y++)
                for (int x = 0; x < area.Width; x++)
                    for (int c = 0; c < 3; c++)
                        sum[c] += bytes[y * data.Stride + x * 3 + 2 - c];
            return sum.Select(s => s / (area.Width * area.Height)).ToArray();
        }
    }
}
