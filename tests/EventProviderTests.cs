using System.Threading;
using ProgResLib;
using Stubs;
using Xunit;

namespace Tests
{
    // Subscriptions on a ProgResCtrl, as a program makes them: the stand-in hands them to the
    // provider that _IProgResCtrlEvents_Event names, which advises a sink helper per handler.
    public class EventProviderTests
    {
        readonly ProgResCtrlStandIn standIn = new ProgResCtrlStandIn();
        readonly ProgResCtrl control;
        int calls;

        public EventProviderTests()
        {
            control = standIn;
            standIn.AttachCamera(0x100000002, 7);
            control.Initialize();
            // Low 2 and high 1 join to 0x100000002, the id attached above.
            control.OpenCamera(2, 1);
        }

        void Count()
        {
            Interlocked.Increment(ref calls);
        }

        // Acquires once and waits for the acquisition to finish, seen by a handler of its own.
        void Acquire()
        {
            using (var finished = new ManualResetEventSlim())
            {
                _IProgResCtrlEvents_AcquireFinishedEventHandler witness = finished.Set;
                control.AcquireFinished += witness;
                control.Acquire();
                Assert.True(finished.Wait(5000));
                // The witness comes off again so it leaves no sink behind in the connection-point
                // counts the tests check.
                control.AcquireFinished -= witness;
            }
        }

        [Fact]
        public void AHandlerRunsOncePerAcquisitionAndNotAfterItsRemoval()
        {
            control.AcquireFinished += Count;
            Acquire();
            Acquire();
            Assert.Equal(2, calls);
            control.AcquireFinished -= Count;
            Acquire();
            Assert.Equal(2, calls);
            // Count and every witness are removed, so no sink stays advised.
            Assert.Equal(0, standIn.ConnectionPointsHeld);
        }

        [Fact]
        public void RemovalTakesOnlyAHandlerThatWasAddedAndOneMatchAtATime()
        {
            // Removing a handler that was never added must neither throw nor take anything away.
            control.AcquireFinished -= Count;
            control.AcquireFinished += Count;
            control.AcquireFinished += Count;
            control.CameraRemoved -= Count;
            control.AcquireFinished -= () => { };
            Acquire();
            // Both copies of Count run, so one acquisition adds two.
            Assert.Equal(2, calls);
            control.AcquireFinished -= Count;
            Acquire();
            Assert.Equal(3, calls);
            // One copy of Count is still on AcquireFinished, so one connection point stays held.
            Assert.Equal(1, standIn.ConnectionPointsHeld);
        }

        [Fact]
        public void TheLastRemovalReleasesTheConnectionPointAndTheNextSubscriptionConnectsAgain()
        {
            control.CameraConnected += Count;
            control.CameraRemoved += Count;
            control.CameraConnected -= Count;
            // Still held, because CameraRemoved keeps its handler.
            Assert.Equal(1, standIn.ConnectionPointsHeld);
            control.CameraRemoved -= Count;
            Assert.Equal(0, standIn.ConnectionPointsHeld);
            control.CameraConnected += Count;
            Assert.Equal(1, standIn.ConnectionPointsHeld);
            standIn.AttachCamera(3, 7);
            // Only the re-added CameraConnected handler runs on this attach.
            Assert.Equal(1, calls);
        }

        [Fact]
        public void DisposingTheControlUnadvisesEverySink()
        {
            control.CameraConnected += Count;
            control.LiveImageReceived += Count;
            standIn.Dispose();
            Assert.Equal(0, standIn.ConnectionPointsHeld);
            standIn.AttachCamera(3, 7);
            // Both handlers were never removed, yet after Dispose the attach reaches neither of
            // them.
            Assert.Equal(0, calls);
        }
    }
}
