using System;
using System.Drawing;
using MiviLor.Framework;
using MiviLor.Gui;
using MiviLor.Tools;

namespace MiviLor.Components
{
	/// <summary>
	/// Replaces the pop-up's logo with the image the lookup reply names, once the search is done.
	/// </summary>
	public class LogoDownloader : TCComponent
	{
		public override void Constructor()
		{
			this.name = typeof(LogoDownloader).FullName;
			this.free = true;
			this.needOnline = true;
			this.priority = 32;
			this.usePhoneCallTalking = false;
			this.usePhoneCallClose = false;
		}

		public override void OnPhoneIncomingCall()
		{
			// Subscribes anew for each call; the handler unsubscribes itself so handlers do not
			// pile up. Without a search component nothing happens.
			TCComponent searchNumber = TCComponentLoader.Get(typeof(PhoneNumberSearch).FullName);
			if (searchNumber != null)
				searchNumber.onOperationDone += new EventHandler(this.searchNumber_onOperationDone);
		}

		public override void OnPhoneCallCalling()
		{
			this.OnPhoneIncomingCall();
		}

		public override void OnSMSMessageReceived()
		{
			this.OnPhoneIncomingCall();
		}

		private void searchNumber_onOperationDone(object sender, EventArgs e)
		{
			((TCComponent)sender).onOperationDone -= new EventHandler(this.searchNumber_onOperationDone);
			SearchResponse sr = TCSettings.V.LastNumberSearch;
			// With no reply or no image it returns without raising OnOperationDone.
			if (sr == null || string.IsNullOrEmpty(sr.Image1))
				return;
			Image logo = Web.GetUrlImage(sr.Image1);
			// A failed download leaves the current logo in place.
			if (logo != null)
				PopUp.Instance.UpdateInterface(this, new PopUpInterfaceComponents(false, null, null, null, null, logo, null));
			// Raised after the logo work so components waiting on this one follow it.
			this.OnOperationDone(this, EventArgs.Empty);
		}
	}
}
