namespace ProgResLib
{
    using System;
    using System.Runtime.InteropServices;

    internal sealed partial class _IProgResCtrlEvents_EventProvider
    {
        // The add_/remove_ methods are plain methods, so the interface's events are implemented
        // here explicitly, each accessor handing on to the matching method.
        event _IProgResCtrlEvents_AcquireFinishedEventHandler _IProgResCtrlEvents_Event.AcquireFinished
        {
            add { add_AcquireFinished(value); }
            remove { remove_AcquireFinished(value); }
        }
        event _IProgResCtrlEvents_CameraConnectedEventHandler _IProgResCtrlEvents_Event.CameraConnected
        {
            add { add_CameraConnected(value); }
            remove { remove_CameraConnected(value); }
        }
        event _IProgResCtrlEvents_CameraRemovedEventHandler _IProgResCtrlEvents_Event.CameraRemoved
        {
            add { add_CameraRemoved(value); }
            remove { remove_CameraRemoved(value); }
        }
        event _IProgResCtrlEvents_LiveImageReceivedEventHandler _IProgResCtrlEvents_Event.LiveImageReceived
        {
            add { add_LiveImageReceived(value); }
            remove { remove_LiveImageReceived(value); }
        }
        /// <summary>
        /// The cleanup that Dispose runs: every advised sink is unadvised and the connection point
        /// released, clearing both fields together. C# allows no direct call of a destructor, so
        /// this is a plain method (warning CS0465).
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IProgResCtrlEvents_SinkHelper SinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
