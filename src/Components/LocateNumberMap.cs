using System;
using System.Threading;
using MiviLor.Framework;
using MiviLor.Globalization;
using MiviLor.Gui;
using MiviLor.Tools;

namespace MiviLor.Components
{
	/// <summary>
	/// Shows where a number is: the address and the map the lookup gave, in the pop-up.
	/// </summary>
	public class LocateNumberMap : TCComponent
	{
		private string address;
		private string mapUrl;

		/// <summary>
		/// With every use flag false this component reacts to no phone event; its work starts from
		/// ShowMap.
		/// </summary>
		public override void Constructor()
		{
			this.name = typeof(LocateNumberMap).FullName;
			this.free = true;
			this.needOnline = true;
			this.priority = 35;
			this.usePhoneIncommingCall = false;
			this.usePhoneCallCalling = false;
			this.usePhoneCallTalking = false;
			this.usePhoneCallClose = false;
			this.useSMSMessageReceived = false;
			this.useNumberOperation = false;
		}

		public void ShowMap(string address, string mapUrl)
		{
			// Kept in fields because the thread start takes no arguments; a second call before the
			// thread reads them replaces them.
			this.address = address;
			this.mapUrl = mapUrl;
			ThreadManager.StartThread(new Thread(ShowMapThread));
		}

		private void ShowMapThread()
		{
			PopUp.Instance.Show(true);
			// The map image is downloaded on this worker thread, after the pop-up is shown.
			PopUp.Instance.UpdateInterface(this, new PopUpInterfaceComponents(false, L.e("Map"), address, mapUrl, Web.GetUrlImage(mapUrl), null, null));
		}
	}
}
