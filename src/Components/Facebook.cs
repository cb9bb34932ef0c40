/*
 * Shows a caller's Facebook status in the shared pop-up during incoming and outgoing calls. When
 * enabled, the component waits for the PhoneNumberSearch component to finish, reads the Facebook
 * id from the matched contact's note, asks the web service for that friend's status and fills the
 * pop-up with it. Completion is signalled either before the web request or at the end of the
 * handler, and the operationDone flag keeps it from being signalled twice. Settings are loaded
 * from facebook.dat beside the executable and fall back to defaults when loading fails.
 */
using System;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using MiviLor.Framework;
using MiviLor.Globalization;
using MiviLor.Gui;
using MiviLor.Tools;

namespace MiviLor.Components
{
    public class Facebook : TCComponent
    {
        /// <summary>
        /// Never null once Constructor has run.
        /// </summary>
        public Facebook.FacebookSettings V;
        public string FacebookFile = string.Empty;

        public override void Constructor()
        {
            this.Name = typeof(Facebook).FullName;
            this.Priority = 50;
            this.UsePhoneCallTalking = false;
            this.UseSMSMessageReceived = false;
            this.UseNumberOperation = false;
            this.FacebookFile = TCSettings.V.ExecutablePath + "\\facebook.dat";

            try
            {
                this.V = (Facebook.FacebookSettings)Settings.Load(this.FacebookFile);
            }
            catch (Exception)
            {
            }
            if (this.V == null)
            {
                this.V = new Facebook.FacebookSettings();
                this.V.FirstTime = true;
            }
            // Reset to false on every construction, whatever value was stored.
            this.V.Registered = false;
        }

        public override void ConstructorGui()
        {
            this.TabControl = new MiviLor.Components.Auxiliaries.FTabControl();
            base.ConstructorGui();
        }

        /// <summary>
        /// When enabled, this component does not finish on its own; it subscribes to the number
        /// search and completes from searchNumber_onOperationDone. Without a search component it
        /// completes at once.
        /// </summary>
        public override void OnPhoneIncomingCall()
        {
            if (!this.V.Enabled)
            {
                this.OnOperationDone(this, EventArgs.Empty);
            }
            else
            {
                TCComponent searchNumber = TCComponentLoader.Get(typeof(PhoneNumberSearch).FullName);
                if (searchNumber != null)
                    searchNumber.onOperationDone += new EventHandler(this.searchNumber_onOperationDone);
                else
                    this.OnOperationDone(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Outgoing calls take the same path as incoming ones.
        /// </summary>
        public override void OnPhoneCallCalling()
        {
            this.OnPhoneIncomingCall();
        }

        /// <summary>
        /// Runs once the number search has finished, then removes its own subscription so the next
        /// call subscribes afresh.
        /// </summary>
        private void searchNumber_onOperationDone(object sender, EventArgs e)
        {
            PopUpInterfaceComponents popUpComponents = null;
            bool operationDone = false;
            // Only numbers found in the phone's contacts are used. Their note must be XML holding
            // mivilor/facebook/fid and picture nodes. Any other note throws, the exception is
            // swallowed, and popUpComponents stays null.
            if (TCSettings.V.LastNumberSearch != null && TCSettings.V.LastNumberSearch.FoundResult && TCSettings.V.LastNumberSearch.FromContacts)
            {
                XmlDocument note = new XmlDocument();
                try
                {
                    note.LoadXml(TCSettings.V.LastNumberSearch.Contact.Note);
                    string fid = note.SelectSingleNode("//mivilor/facebook/fid[1]").InnerText;
                    string picture = note.SelectSingleNode("//mivilor/facebook/picture[1]").InnerText;
                    string statusName = null;
                    string statusText = null;
                    string statusTime = null;
                    Image statusImage = null;
                    Image logoImage = null;
                    // A blank id skips the request, and the pop-up is filled with empty status
                    // fields.
                    if (!string.IsNullOrEmpty(fid.Trim()))
                    {
                        PopUp.Instance.Show(true);
                        PopUp.Instance.UpdateInterface(this, new PopUpInterfaceComponents(false, null, null, L.e("Loading Facebook status..."), null, null, logoImage, new FontProperties(10, Color.FromArgb(59, 89, 151), Color.White), new FontProperties(9, Color.White, Color.Black), new FontProperties(9, Color.White, Color.FromArgb(66, 66, 66))));
                        // Completion is signalled before the slow web request; operationDone stops
                        // the second signal at the end.
                        this.OnOperationDone(this, EventArgs.Empty);
                        operationDone = true;
                        try
                        {
                            string page = Web.GetPage(Web.RequestURL2 + Web.EncryptURLArgs("app=facebook&action=friend_status&registerid=" + TCSettings.V.RegisterID + "&fid=" + fid));
                            RegularExpressions regex = new RegularExpressions(page);
                            // Only a PAYING_USER value of exactly "1" counts as paying, and the
                            // result is also stored in the global settings.
                            TCSettings.V.PayingUser = regex.Extract("PAYING_USER").CompareTo("1") == 0;
                            if (TCSettings.V.PayingUser)
                            {
                                statusName = regex.Extract("STATUS_NAME");
                                if (!string.IsNullOrEmpty(statusName))
                                    statusName = statusName.Trim();
                                statusText = regex.Extract("STATUS_STATUS");
                                if (!string.IsNullOrEmpty(statusText))
                                {
                                    statusText = statusText.Trim();
                                    // A 150-character status is cut to its first 100 characters
                                    // plus "...".
                                    if (statusText.Length > 100)
                                        statusText = statusText.Substring(0, 100) + "...";
                                }
                                statusTime = regex.Extract("STATUS_STATUSTIME");
                                if (!string.IsNullOrEmpty(statusTime))
                                {
                                    string time = string.Empty;
                                    statusTime = statusTime.Trim();
                                    // Joins characters 0 to 9 and 11 to 15 with a space, dropping
                                    // the separator at position 10; a value shorter than 16
                                    // characters leaves only the padding, and the leading line
                                    // breaks and spaces place the time below the status text.
                                    if (statusTime.Length >= 16)
                                    {
                                        time = statusTime.Substring(0, 10);
                                        time = time + " " + statusTime.Substring(11, 5);
                                    }
                                    statusTime = "\r\n\r\n             " + time;
                                }
                                string imageFile = string.Empty;
                                statusImage = Web.GetUrlImage(regex.Extract("STATUS_PICTURE"), out imageFile);
                                // Compares the last 10 characters of the downloaded file name with
                                // the stored picture and deletes the stored resource when they
                                // differ. A name shorter than 10 characters throws to the outer
                                // catch, which leaves popUpComponents null.
                                if (!picture.EndsWith(imageFile.Substring(imageFile.Length - 10, 10)))
                                    Web.DeleteUrlImageResource(picture);
                                logoImage = Properties.Resources.facebookLogo;
                            }
                            else
                                statusText = L.e("You need the licensed version of MiviLor to use this feature.");
                        }
                        catch (WebException)
                        {
                            // Only connection errors are caught here; any other error reaches the
                            // outer catch and leaves popUpComponents null.
                            statusText = L.e("Connection error. MiviLor could not get the Facebook status.");
                        }
                    }
                    popUpComponents = new PopUpInterfaceComponents(false, statusName, statusText, statusTime, statusImage, null, logoImage, new FontProperties(10, Color.FromArgb(59, 89, 151), Color.White), new FontProperties(9, Color.White, Color.Black), new FontProperties(6, Color.White, Color.FromArgb(66, 66, 66)));
                }
                catch (Exception)
                {
                }
            }
            // Called even when popUpComponents is null, that is, for unmatched numbers or
            // unreadable notes.
            PopUp.Instance.UpdateInterface(this, popUpComponents);
            if (!operationDone)
                this.OnOperationDone(this, EventArgs.Empty);
            TCComponent searchNumber = TCComponentLoader.Get(typeof(PhoneNumberSearch).FullName);
            if (searchNumber == null)
                return;
            // The new delegate equals the one added earlier because it has the same target and
            // method, so this removes that subscription.
            searchNumber.onOperationDone -= new EventHandler(this.searchNumber_onOperationDone);
        }

        /// <summary>
        /// Also removes the subscription here, for calls that end before the number search
        /// completes.
        /// </summary>
        public override void OnPhoneCallClose()
        {
            TCComponent searchNumber = TCComponentLoader.Get(typeof(PhoneNumberSearch).FullName);
            if (searchNumber != null)
                searchNumber.onOperationDone -= new EventHandler(this.searchNumber_onOperationDone);
            base.OnPhoneCallClose();
        }

        public class FacebookSettings
        {
            public bool Registered;
            public bool FirstTime;

            /// <summary>
            /// Reads and writes the Enabled field.
            /// </summary>
            public bool _Enabled
            {
                get
                {
                    return this.Enabled;
                }
                set
                {
                    this.Enabled = value;
                }
            }

            /// <summary>
            /// Enabled unless stored settings say otherwise.
            /// </summary>
            public bool Enabled = true;
        }
    }
}
