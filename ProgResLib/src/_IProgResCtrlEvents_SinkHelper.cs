/*
 * Implements the events interface as a managed sink: when the native source calls one of the four
 * methods, the sink invokes the delegate stored in the matching public field, if there is one.
 * Because the delegates sit in public fields, whatever holds the sink sets or combines them, and
 * the class does nothing else with the calls.
 */
using System.Runtime.InteropServices;

namespace ProgResLib
{
    /// <summary>
    /// ClassInterface None hides any generated class interface, so COM sees only
    /// _IProgResCtrlEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IProgResCtrlEvents_SinkHelper : _IProgResCtrlEvents
    {
        public _IProgResCtrlEvents_AcquireFinishedEventHandler m_AcquireFinishedDelegate;
        public _IProgResCtrlEvents_CameraConnectedEventHandler m_CameraConnectedDelegate;
        public _IProgResCtrlEvents_CameraRemovedEventHandler m_CameraRemovedDelegate;
        public _IProgResCtrlEvents_LiveImageReceivedEventHandler m_LiveImageReceivedDelegate;
        public int m_dwCookie;
        public void AcquireFinished()
        {
            // With no delegate assigned the callback returns at once, so a native event with no
            // handler is dropped.
            if (m_AcquireFinishedDelegate != null)
            {
                m_AcquireFinishedDelegate();
            }
        }

        public void CameraConnected()
        {
            if (m_CameraConnectedDelegate != null)
            {
                m_CameraConnectedDelegate();
            }
        }

        public void CameraRemoved()
        {
            if (m_CameraRemovedDelegate != null)
            {
                m_CameraRemovedDelegate();
            }
        }

        public void LiveImageReceived()
        {
            if (m_LiveImageReceivedDelegate != null)
            {
                m_LiveImageReceivedDelegate();
            }
        }

        /// <summary>
        /// The constructor is internal, so only this assembly can create a sink; each sink starts
        /// with no handlers and m_dwCookie at 0.
        /// </summary>
        internal _IProgResCtrlEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_AcquireFinishedDelegate = null;
            this.m_CameraConnectedDelegate = null;
            this.m_CameraRemovedDelegate = null;
            this.m_LiveImageReceivedDelegate = null;
        }
    }
}
