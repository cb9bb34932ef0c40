/*
 * Posts to a web service, a few seconds into each call, who the user is talking to, when the
 * feature is active. TWTSettings holds the stored options; the Twitter component loads them from
 * twitter.dat beside the executable, defaulting to inactive with empty strings, and reads them in
 * OnPhoneCallTalking.
 */
using System;
using System.Net;
using System.Threading;
using Microsoft.WindowsMobile.Status;
using MiviLor.Tools;
using MiviLor.Framework;
using MiviLor.Globalization;

namespace MiviLor.Components
{
    public class TWTSettings
    {
        public bool Active;
        public string Message;
        public string Username;
        public string Password;
        public bool HideCallName;

        /// <summary>
        /// Each underscore property reads and writes the field of the same name; Password has no
        /// such property.
        /// </summary>
        public bool _Active
        {
            get
            {
                return Active;
            }
            set
            {
                Active = value;
            }
        }

        public string _Message
        {
            get
            {
                return Message;
            }
            set
            {
                Message = value;
            }
        }

        public string _Username
        {
            get
            {
                return Username;
            }
            set
            {
                Username = value;
            }
        }

        public bool _HideCallName
        {
            get
            {
                return HideCallName;
            }
            set
            {
                HideCallName = value;
            }
        }
    }

    public class Twitter : MiviLor.Framework.TCComponent
    {
        public string TwitterFile;
        public TWTSettings V;

        public override void Constructor()
        {
            name = typeof(Twitter).FullName;
            free = true;
            needOnline = true;
            priority = 40;

            TwitterFile = TCSettings.V.ExecutablePath + "\\twitter.dat";

            // Any load failure is swallowed, and the defaults below apply.
            try { V = (TWTSettings)Settings.Load(TwitterFile); }
            catch (Exception) { }
            if (V == null)
            {
                V = new TWTSettings();
                V.Active = false;
                V.Message = string.Empty;
                V.Username = string.Empty;
                V.Password = string.Empty;
                V.HideCallName = false;
            }
        }

        public override void ConstructorGui()
        {
            this.Help = L.e("With MiviLor you can always update your friends who you are on the phone with by integrating your Twitter account to MiviLor. This can be done under Twitter Settings.");
            this.tabControl = new Components.Auxiliaries.TWTTabControl();

            base.ConstructorGui();
        }

        /// <summary>
        /// Switches off the number-operation, calling, close, incoming-call and SMS flags before
        /// the base setup runs; talking is left as it was.
        /// </summary>
        public override void ConstructorPopUp(Gui.PopUp popUp)
        {
            useNumberOperation = false;
            usePhoneCallCalling = false;
            usePhoneCallClose = false;
            usePhoneIncommingCall = false;
            useSMSMessageReceived = false;

            base.ConstructorPopUp(popUp);
        }

		public override void OnPhoneCallTalking()
		{
			if (V.Active)
			{
				// Waits five seconds, so calls that end sooner post nothing.
				Thread.Sleep(5000);
				// If the call has already ended, completion is signalled without posting.
				if (!SystemState.PhoneCallTalking)
				{
					OnOperationDone(this, EventArgs.Empty);
					return;
				}
				string caller = string.Empty;
				string callerName = (string)SystemState.GetValue(SystemProperty.PhoneCallerName);
				// The caller's name is sent only when it is known and not hidden; otherwise the
				// shown number is sent.
				if ((!string.IsNullOrEmpty(callerName)) && (!V.HideCallName))
					caller = "&name=" + callerName;
				else
					caller = "&nr=" + TCSettings.V.LastNumberToShow;
				object[] parts = new object[6];
				parts[0] = "registerid=";
				parts[1] = TCSettings.V.RegisterID;
				parts[2] = "&app=twitter&action=update";
				parts[3] = caller;
				parts[4] = "&trial=";
				parts[5] = TCSettings.V.Trial;
				string text = string.Concat(parts);
				try
				{
					// The reply is ignored and connection errors are swallowed, so a failed post
					// still reaches the completion call below.
					Web.GetPage(Web.RequestURL2 + Web.EncryptURLArgs(text));
				}
				catch (WebException)
				{
				}
			}
			// Completion is signalled both when the feature is inactive and after a post attempt.
			OnOperationDone(this, EventArgs.Empty);
		}
    }
}
