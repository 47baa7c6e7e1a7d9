using ProgResLib;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace AxProgResLib
{
	/// <summary>
	/// Exposes only _IProgResCtrlEvents to COM, with no generated class interface.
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
			System.EventArgs e = new System.EventArgs();
			// Passes the host control as sender rather than this object, so handlers see the
			// control; events carry no data.
			parent.RaiseOnAcquireFinished(parent, e);
		}
		
		public virtual void CameraConnected()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnCameraConnected(parent, e);
		}
		
		public virtual void CameraRemoved()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnCameraRemoved(parent, e);
		}
		
		public virtual void LiveImageReceived()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnLiveImageReceived(parent, e);
		}
	}
}
