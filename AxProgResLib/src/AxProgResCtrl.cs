using ProgResLib;
using System;
using System.Windows.Forms;
namespace AxProgResLib
{
	/// <summary>
	/// Windows Forms wrapper of the control: AxHost hosts it by its CLSID, and the control's events
	/// reach the events below through an AxProgResCtrlEventMulticaster. The control's calls are
	/// reached through GetOcx() as IProgResCtrl.
	/// </summary>
	public class AxProgResCtrl : System.Windows.Forms.AxHost
	{
		
		private IProgResCtrl ocx;
		
		private AxProgResCtrlEventMulticaster eventMulticaster;
		
		private AxHost.ConnectionPointCookie cookie;
		
		public AxProgResCtrl() : base(typeof(ProgResCtrlClass).GUID.ToString())
		{
		}
		
		public event EventHandler AcquireFinished;
		
		public event EventHandler CameraConnected;
		
		public event EventHandler CameraRemoved;
		
		public event EventHandler LiveImageReceived;
		
		internal void RaiseOnAcquireFinished(object sender, EventArgs e)
		{
			if (AcquireFinished != null)
			{
				AcquireFinished(sender, e);
			}
		}
		
		internal void RaiseOnCameraConnected(object sender, EventArgs e)
		{
			if (CameraConnected != null)
			{
				CameraConnected(sender, e);
			}
		}
		
		internal void RaiseOnCameraRemoved(object sender, EventArgs e)
		{
			if (CameraRemoved != null)
			{
				CameraRemoved(sender, e);
			}
		}
		
		internal void RaiseOnLiveImageReceived(object sender, EventArgs e)
		{
			if (LiveImageReceived != null)
			{
				LiveImageReceived(sender, e);
			}
		}
		
		protected override void AttachInterfaces()
		{
			ocx = (IProgResCtrl)GetOcx();
		}
		
		protected override void CreateSink()
		{
			eventMulticaster = new AxProgResCtrlEventMulticaster(this);
			cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(_IProgResCtrlEvents));
		}
		
		protected override void DetachSink()
		{
			if (cookie != null)
			{
				cookie.Disconnect();
				cookie = null;
			}
		}
	}
}
