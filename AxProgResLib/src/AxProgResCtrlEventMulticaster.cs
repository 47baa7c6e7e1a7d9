/*
 * Forwards each of the four COM event callbacks to the owning AxProgResCtrl, which raises the
 * matching .NET event with the control itself as sender and fresh empty EventArgs.
 */
using ProgResLib;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace AxProgResLib
{
	/// <summary>
	/// No class interface is generated, so COM reaches this sink only through _IProgResCtrlEvents.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxProgResCtrlEventMulticaster : _IProgResCtrlEvents
	{
		
		private AxProgResCtrl parent;
		
		public AxProgResCtrlEventMulticaster(AxProgResCtrl parent)
		{
			this.parent = parent;
		}
		
		public virtual void AcquireFinished()
		{
			parent.RaiseOnAcquireFinished(parent, new EventArgs());
		}
		
		public virtual void CameraConnected()
		{
			parent.RaiseOnCameraConnected(parent, new EventArgs());
		}
		
		public virtual void CameraRemoved()
		{
			parent.RaiseOnCameraRemoved(parent, new EventArgs());
		}
		
		public virtual void LiveImageReceived()
		{
			parent.RaiseOnLiveImageReceived(parent, new EventArgs());
		}
	}
}
