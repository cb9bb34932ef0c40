/*
 * Keeps a list of phone numbers the user has marked as unwanted, registers additions and removals
 * with a remote service, and reacts to incoming calls. Constructor loads saved settings from a
 * file next to the executable, falling back to defaults, and tries to create a local Filters
 * table. The add and delete methods each send an encrypted request, parse the XML reply, and
 * report success only when the expected flag reads TRUE. On an incoming call with blocking
 * enabled, the number is checked against the tab control's list entries, and a match sends a key
 * press. Otherwise the handler waits three seconds before updating the pop-up.
 */
namespace MiviLor.Components
{
    using Microsoft.WindowsMobile.Telephony;
    using System;
    using System.Linq;
    using System.Data.SqlServerCe;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using MiviLor;
    using MiviLor.Controls;
    using MiviLor.Framework;
    using MiviLor.Globalization;
    using MiviLor.Gui;
    using MiviLor.Tools;
    using MiviLor.Components.Auxiliaries;

    public class FilterNumber : TCComponent
    {
        /// <summary>
        /// Flag values passed as dwFlags to keybd_event: 2 marks a key release and 0 a key press.
        /// </summary>
        private const int KEYEVENTF_KEYUP = 2;
        private const int KEYEVENTF_KEYDOWN = 0;
        [DllImport("coredll.dll", SetLastError=true)]
        internal static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        /// <summary>
        /// Path of the saved settings, set in Constructor before the load is attempted.
        /// </summary>
        public string FilterFile;
        /// <summary>
        /// Not null once Constructor has run. Its Block flag decides whether OnPhoneIncomingCall
        /// searches the list for a match.
        /// </summary>
        public FilterSettings V;

        public override void Constructor()
        {
            this.FilterFile = TCSettings.V.ExecutablePath + @"\filternumbers.dat";
            // Any exception from the load, such as a missing or unreadable file, is swallowed so
            // that V stays null and default settings are used instead.
            try
            {
                V = (FilterSettings)Settings.Load(FilterFile);
            }
            catch (Exception) { }
            if (V == null)
                V = new FilterSettings();
           
            this.name = typeof(FilterNumber).FullName;
            this.free = false;
            this.needOnline = true;
            this.priority = 30;

            CreateTables();
        }

        public override void ConstructorGui()
        {
            this.help = L.e("Call Filter allows you to rate a call as unwanted so that you will be reminded next time you receive call from the same number. With this feature you will also be notified when other users of MiviLor has marked a number as unwanted. You can also under Settings block incoming calls from numbers that you have marked as unwanted/spam.");
            // OnPhoneIncomingCall and AddToFilters cast tabControl to FNTabControl, so this method
            // must run before either of them.
            this.tabControl = new FNTabControl();
            this.tabControl.TabName = L.e("Filters");
            base.ConstructorGui();
        }

        public override void ConstructorPopUp(PopUp popUp)
        {
            this.usePhoneCallClose = false;
            this.usePhoneCallTalking = false;
            this.useSMSMessageReceived = false;
            this.usePhoneCallCalling = false;
            // The button is created hidden, so the pop-up does not show it unless something else
            // makes it visible.
            this.popUpButton = new PictureBox();
            this.popUpButton.Image = MiviLor.Properties.Resources.btnFilter_pu;
            this.PopUpButton.Visible = false;
            base.ConstructorPopUp(popUp);
        }

        private void CreateTables()
        {
            // Runs on every start. Once the table exists, the first statement throws
            // SqlCeException and the catch ends the block, so the key and index statements are
            // reached only on the run that creates the table.
            try
            {
                SQLHelper.Query("CREATE TABLE [Filters] ([id] int NOT NULL IDENTITY (1,1), [Date] datetime NOT NULL , [Number] nvarchar(20) NOT NULL); ");
                SQLHelper.Query("ALTER TABLE [Filters] ADD CONSTRAINT [PK_Filters] PRIMARY KEY ([id]);");
                SQLHelper.Query("CREATE UNIQUE INDEX [UQ__Filters__0000000000000034] ON [Filters] ([Number] ASC);");
            }
            catch (SqlCeException) { }
        }

        /// <summary>
        /// Returns false for null or empty input, on a WebException, or when the reply lacks a TRUE
        /// flag. Other exceptions reach the caller. For example, "+44 20-1234" is sent as
        /// "0044201234".
        /// </summary>
        public bool AddToFilters(string phoneNumber, bool addItem)
        {
            if (String.IsNullOrEmpty(phoneNumber))
                return false;

            try
            {
                phoneNumber = this.formatNumber(phoneNumber);

                string result = Web.GetPage(Web.RequestURL2 +
                   Web.EncryptURLArgs("registerid=" + TCSettings.V.RegisterID + "&app=call_filter&action=add_number&call_filter_number=" + phoneNumber + "&verify=" + Security.GetVerify())
            );
                XMLHelper xmlHelper = new XMLHelper(result);

                // CompareTo is case-sensitive, so a reply of "true" counts as failure. A new row
                // gets the current time and the formatted number, but only when addItem is set.
                if (xmlHelper.Extract("CALL_FILTER_NUMBER_SAVED").CompareTo("TRUE") == 0 ? true : false)
                {
                    if (addItem)
                        (this.tabControl as FNTabControl).AddItem(DateTime.Now.ToString("yyyy/MM/dd HH:mm"), phoneNumber);
                }
                else
                {
                    return false;
                }
            }
            catch (System.Net.WebException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Follows the same request and reply pattern as AddToFilters, but leaves the list view
        /// untouched.
        /// </summary>
        public bool DeleteFromFilters(string phoneNumber)
        {
            if (String.IsNullOrEmpty(phoneNumber))
                return false;
            try
            {
                phoneNumber = this.formatNumber(phoneNumber);

                string result = Web.GetPage(Web.RequestURL2 +
                   Web.EncryptURLArgs("registerid=" + TCSettings.V.RegisterID + "&app=call_filter&action=remove_number&call_filter_number=" + phoneNumber + "&verify=" + Security.GetVerify())
            );
                XMLHelper xmlHelper = new XMLHelper(result);

                if (xmlHelper.Extract("REMOVE_FILTER_NUMBER").CompareTo("TRUE") == 0 ? true : false)
                { }
                else
                {
                    return false;
                }
            }
            catch (System.Net.WebException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike the single-number methods, this shows a dialog to the user on both a refused
        /// reply and a connection error before returning false.
        /// </summary>
        public bool DeleteAllFilters()
        {

            try
            {
                string result = Web.GetPage(Web.RequestURL2 +
                   Web.EncryptURLArgs("registerid=" + TCSettings.V.RegisterID + "&app=call_filter&action=remove_all_numbers&verify=" + Security.GetVerify())
            );
                XMLHelper xmlHelper = new XMLHelper(result);

                if (xmlHelper.Extract("REMOVE_ALL_FILTER_NUMBER").CompareTo("TRUE") == 0 ? true : false)
                { }
                else
                {
                    TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Filters"), L.e("The list could not be deleted.") +" "+ L.e("Please try again."));
                    return false;
                }
            }
            catch (System.Net.WebException)
            {
                TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Connection error"), L.e("MiviLor needs a Internet connexion to work. Please connect your device.") + " " + L.e("The list could not be deleted."));
                return false;
            }
            return true;
        }

        public override void OnPhoneIncomingCall()
        {
            if (V.Block)
            {
                // Each item's Tag holds the stored number string, and the loop stops at the first
                // entry that matches.
                ListView.ListViewItemCollection items = (tabControl as FNTabControl).listView.Items;
                for (int i = 0; i < items.Count; i++)
                {
                    string phoneNumber = (string)items[i].Tag;
                    // Suffix match against the stored number, so a filter entry matches the
                    // incoming call whether or not it carries a country prefix; an empty compare
                    // value matches no entry.
                    if (!string.IsNullOrEmpty(TCSettings.V.LastNumberToCompare) && phoneNumber.EndsWith(TCSettings.V.LastNumberToCompare))
                    {
                        // Sends key code 115 down and then up to reject the ringing call; both
                        // events are needed for a full key press.
                        keybd_event(115, 0, KEYEVENTF_KEYDOWN, 0);
                        keybd_event(115, 0, KEYEVENTF_KEYUP, 0);
                        PopUp.Instance.UpdateInterface(this, new PopUpInterfaceComponents(true, null, null, null, null, null, null));
                        OnOperationDone(this, EventArgs.Empty);
                        base.OnPhoneIncomingCall();
                        return;
                    }
                }
            }

            // Reached when blocking is off or nothing matched. The sleep blocks the calling thread
            // for three seconds. Both paths then update the pop-up, raise OnOperationDone and call
            // the base handler.
            Thread.Sleep(3000);
            PopUp.Instance.UpdateInterface(this, new PopUpInterfaceComponents(true, null, null,  null, null, null, null));
            OnOperationDone(this, EventArgs.Empty);
            base.OnPhoneIncomingCall();
        }

        public override void OnNumberOperation()
        {
            // Number operations go through the same matching, rejection and delay as a real
            // incoming call.
            this.OnPhoneIncomingCall();
        }

        public override void OnPopUpButtomPressed()
        {
            // The pop-up is closed before the network request. The last shown number is then added
            // with a list row, and the result is ignored.
            PopUp.Instance.Close();
            this.AddToFilters(TCSettings.V.LastNumberToShow, true);
            base.OnPopUpButtomPressed();
        }

        /// <summary>
        /// Every "+" is replaced with "00", not just a leading one, and then every character except
        /// letters, digits, underscore and dot is removed. For example, "+33 (1) 23.45" becomes
        /// "0033 (1) 23.45" and then "0033123.45".
        /// </summary>
        private string formatNumber(string phoneNumber)
        {
            if (phoneNumber.StartsWith("+"))
                phoneNumber = phoneNumber.Replace("+", "00");
            return Regex.Replace(phoneNumber, @"[^\w\.]", "");
        }
    }

 
}
