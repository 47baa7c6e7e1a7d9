using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using AxProgResLib;
using ProgResLib;
using Stubs;
using Xunit;

namespace Tests
{
    public class AxProgResCtrlTests
    {
        // The multicaster is advised on the control's connection point as AxHost's ActiveX hosting
        // does on Windows; each event of the control then reaches the wrapper's event.
        [Fact]
        public void TheControlsEventsReachTheWrappersEventsWithTheWrapperAsSender()
        {
            var standIn = new ProgResCtrlStandIn();
            ProgResCtrl control = standIn;
            var wrapper = new AxProgResCtrl();
            Guid events = typeof(_IProgResCtrlEvents).GUID;
            IConnectionPoint point;
            standIn.FindConnectionPoint(ref events, out point);
            int cookie;
            point.Advise(new AxProgResCtrlEventMulticaster(wrapper), out cookie);
            // This camera is attached before any wrapper handler is added, so its CameraConnected
            // is recorded by nobody; the attach below is the one that counts.
            standIn.AttachCamera(5, 7);

            var senders = new Dictionary<string, object>();
            var acquired = new ManualResetEventSlim();
            var live = new ManualResetEventSlim();
            Func<string, ManualResetEventSlim, EventHandler> record = (name, seen) => (sender, e) =>
            {
                lock (senders)
                    senders[name] = sender;
                seen?.Set();
            };
            wrapper.CameraConnected += record("CameraConnected", null);
            wrapper.CameraRemoved += record("CameraRemoved", null);
            wrapper.AcquireFinished += record("AcquireFinished", acquired);
            wrapper.LiveImageReceived += record("LiveImageReceived", live);
            standIn.AttachCamera(6, 7);
            control.Initialize();
            // Low 6 and high 0 join to id 6, the camera attached just above.
            control.OpenCamera(6, 0);
            control.Acquire();
            Assert.True(acquired.Wait(5000));
            control.StartLive();
            Assert.True(live.Wait(5000));
            control.StopLive();
            // DetachCamera fires CameraRemoved, the last of the four events to be recorded.
            standIn.DetachCamera(6);

            lock (senders)
            {
                // Four keys means every event reached the wrapper at least once; a repeat only
                // overwrites its entry.
                Assert.Equal(4, senders.Count);
                Assert.All(senders.Values, sender => Assert.Same(wrapper, sender));
            }
        }
    }
}
