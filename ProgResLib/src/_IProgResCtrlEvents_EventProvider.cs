namespace ProgResLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;

    internal sealed partial class _IProgResCtrlEvents_EventProvider : _IProgResCtrlEvents_Event, IDisposable
    {
        /// <summary>
        /// Every add and remove call depends on this cast, so an object that is not an
        /// IConnectionPointContainer fails here with InvalidCastException rather than on first
        /// subscription. The connection point itself is looked up lazily by Init.
        /// </summary>
        public _IProgResCtrlEvents_EventProvider(object TypedObjectToTrack)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)TypedObjectToTrack;
        }
        public void add_AcquireFinished(_IProgResCtrlEvents_AcquireFinishedEventHandler EventSink)
        {
            // Locking the provider serializes all add and remove calls, so the lazy Init and the
            // release after the last removal cannot interleave.
            lock (this)
            {
                // If this is the first sink being added, initialize 
                // the EventProvider.
                if (m_ConnectionPoint == null)
                    Init();
                // Create a new sink
                _IProgResCtrlEvents_SinkHelper SinkHelper = new _IProgResCtrlEvents_SinkHelper();
                // The cookie returned by Advise is the only handle Unadvise accepts, so it is kept
                // on the helper.
                // Advise runs before the helper is added to the list, so if it throws, the list
                // never holds a helper without a valid cookie.
                m_ConnectionPoint.Advise(SinkHelper, out SinkHelper.m_dwCookie);
                // Before adding the sink to the collection of sinks, 
                // initialize it by saving the event delegate.
                // Only this event's delegate is set on the helper, and the matching remove method
                // finds helpers by this one field.
                SinkHelper.m_AcquireFinishedDelegate = EventSink;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        public void remove_AcquireFinished(_IProgResCtrlEvents_AcquireFinishedEventHandler EventSink)
        {
            lock (this)
            {
                // Null before the first add and after the last removal, so removing with no
                // listeners does nothing, as does removing a handler that was never added.
                if (m_aEventSinkHelpers != null)
                {
                    int Count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < Count; i++)
                    {
                        _IProgResCtrlEvents_SinkHelper SinkHelper =
                            (_IProgResCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Delegate equality compares target and method, so a fresh delegate for
                        // the same handler still matches. The null check skips helpers that carry
                        // no delegate for this event.
                        if (SinkHelper.m_AcquireFinishedDelegate != null &&
                            SinkHelper.m_AcquireFinishedDelegate.Equals(EventSink))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            // Count was read before RemoveAt, so a value of 1 means the list is
                            // now empty.
                            if (Count == 1)
                            {
                                // If there are no more sinks,
                                //release the connection point.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Clearing both fields sends the next add through Init again to
                                // get a fresh connection point.
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // Only the first match is removed, so a handler added twice needs two
                            // removals. Breaking here also keeps i from running past the shortened
                            // list, since Count is not updated after RemoveAt.
                            break;
                        }
                    }
                }
            }
        }
        public void add_CameraConnected(_IProgResCtrlEvents_CameraConnectedEventHandler EventSink)
        {
            lock (this)
            {
                // If this is the first sink being added, initialize 
                // the EventProvider.
                if (m_ConnectionPoint == null)
                    Init();
                // Create a new sink
                _IProgResCtrlEvents_SinkHelper SinkHelper = new _IProgResCtrlEvents_SinkHelper();
                m_ConnectionPoint.Advise(SinkHelper, out SinkHelper.m_dwCookie);
                // Before adding the sink to the collection of sinks, 
                // initialize it by saving the event delegate.
                SinkHelper.m_CameraConnectedDelegate = EventSink;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        public void remove_CameraConnected(_IProgResCtrlEvents_CameraConnectedEventHandler EventSink)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int Count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < Count; i++)
                    {
                        _IProgResCtrlEvents_SinkHelper SinkHelper =
                            (_IProgResCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (SinkHelper.m_CameraConnectedDelegate != null &&
                            SinkHelper.m_CameraConnectedDelegate.Equals(EventSink))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            if (Count == 1)
                            {
                                // If there are no more sinks,
                                //release the connection point.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        public void add_CameraRemoved(_IProgResCtrlEvents_CameraRemovedEventHandler EventSink)
        {
            lock (this)
            {
                // If this is the first sink being added, initialize 
                // the EventProvider.
                if (m_ConnectionPoint == null)
                    Init();
                // Create a new sink
                _IProgResCtrlEvents_SinkHelper SinkHelper = new _IProgResCtrlEvents_SinkHelper();
                m_ConnectionPoint.Advise(SinkHelper, out SinkHelper.m_dwCookie);
                // Before adding the sink to the collection of sinks, 
                // initialize it by saving the event delegate.
                SinkHelper.m_CameraRemovedDelegate = EventSink;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        public void remove_CameraRemoved(_IProgResCtrlEvents_CameraRemovedEventHandler EventSink)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int Count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < Count; i++)
                    {
                        _IProgResCtrlEvents_SinkHelper SinkHelper =
                            (_IProgResCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (SinkHelper.m_CameraRemovedDelegate != null &&
                            SinkHelper.m_CameraRemovedDelegate.Equals(EventSink))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            if (Count == 1)
                            {
                                // If there are no more sinks,
                                //release the connection point.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        public void add_LiveImageReceived(_IProgResCtrlEvents_LiveImageReceivedEventHandler EventSink)
        {
            lock (this)
            {
                // If this is the first sink being added, initialize 
                // the EventProvider.
                if (m_ConnectionPoint == null)
                    Init();
                // Create a new sink
                _IProgResCtrlEvents_SinkHelper SinkHelper = new _IProgResCtrlEvents_SinkHelper();
                m_ConnectionPoint.Advise(SinkHelper, out SinkHelper.m_dwCookie);
                // Before adding the sink to the collection of sinks, 
                // initialize it by saving the event delegate.
                SinkHelper.m_LiveImageReceivedDelegate = EventSink;
                m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        public void remove_LiveImageReceived(_IProgResCtrlEvents_LiveImageReceivedEventHandler EventSink)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int Count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < Count; i++)
                    {
                        _IProgResCtrlEvents_SinkHelper SinkHelper =
                            (_IProgResCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (SinkHelper.m_LiveImageReceivedDelegate != null &&
                            SinkHelper.m_LiveImageReceivedDelegate.Equals(EventSink))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                            if (Count == 1)
                            {
                                // If there are no more sinks,
                                //release the connection point.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Called only under the lock, and only while m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            // Interface ID of the connection point to look up. A failure in FindConnectionPoint
            // propagates out of the add call before any sink is advised.
            Guid tmpIID = typeof(_IProgResCtrlEvents).GUID;
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out m_ConnectionPoint);
            // One list per connection point, holding every helper whatever event it serves.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        public void Dispose()
        {
            // Runs the finalizer's cleanup now, then suppresses finalization so it does not run a
            // second time.
            Finalize();
            GC.SuppressFinalize(this);
        }
        IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Set together with m_ConnectionPoint and cleared together with it, so both are null or
        /// both are set.
        /// </summary>
        ArrayList m_aEventSinkHelpers;
        IConnectionPoint m_ConnectionPoint;
    };
}
