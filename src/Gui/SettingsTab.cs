/*
 * Settings page that loads stored preferences into check boxes, a language combo and a country
 * picker, and writes each change the user makes back to the settings file straight away. Network
 * work runs on background threads: the country list is fetched when none is cached, a chosen
 * country is posted to the server, and a one-shot timer starts update and contact-backup checks a
 * minute after creation. The static showFirstTime flag gates the check-box and language handlers,
 * and this class clears it only in onCountryListReady. Turning startup on writes shortcut files
 * that launch the executable with a "startup" argument.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Net;

using Microsoft.WindowsMobile.Status;
using System.IO;
using System.Security.Cryptography;
using OpenNETCF.Windows.Forms;

using MiviLor.Tools;
using MiviLor.Controls;
using MiviLor.Framework;
using System.Drawing;
using MiviLor.Components;
using MiviLor.Globalization;
using System.Data.SqlServerCe;
namespace MiviLor.Gui
{
    public class SettingsTab : UserControl
    {

        /// <summary>
        /// While true, the check-box and language handlers return at once, so the constructor's
        /// assignments do not write back. onCountryListReady sets it false, and because it is
        /// static it then stays false for any later instance.
        /// </summary>
        public static bool showFirstTime = true;
        public static EventHandler OnChangeLanguage;
        /// <summary>
        /// Set by changeCbEnableCallerID so that the next run of cbEnableCallerID_CheckStateChanged
        /// clears it and returns without starting any backup work.
        /// </summary>
        private static bool selfChecked = false;

        /// <summary>
        /// Handed to countryList through SetParentHandler and wired to
        /// listViewCountry_SelectedIndexChanged, so a pick in the list runs that method.
        /// </summary>
        public event EventHandler onListChanged;
        public string countrySelected = string.Empty;

        internal Components.BackUp backUp;
        /// <summary>
        /// One-shot: its Tick handler disables it after the first run.
        /// </summary>
        private System.Windows.Forms.Timer updateTimer = new System.Windows.Forms.Timer();

        internal FormContent parentForm;
        /// <summary>
        /// Set only when sending the country fails, and then holds the name of the country still
        /// stored.
        /// </summary>
        private string storedCountryName;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox cbEnableSms;
        private System.Windows.Forms.CheckBox cbEnableStartup;
        private System.Windows.Forms.CheckBox cbRoaming;
        private System.Windows.Forms.Label lblUserNo;
        private System.Windows.Forms.Label lblUserNumberTitle;
        private System.Windows.Forms.CheckBox cbEnableTC;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.Label lblLanguage;
        public CountryList countryList;
        public System.Windows.Forms.PictureBox pictBoxCountry;
        private System.Windows.Forms.Label lblCountry;
        public System.Windows.Forms.Label lbCountry;
        public TCButton btnChange;
        internal System.Windows.Forms.CheckBox cbEnableDA;
        internal System.Windows.Forms.CheckBox cbEnableCallerID;

        public SettingsTab(FormContent parentForm)
        {
            InitializeComponent();
            // The controls must exist before the stored settings are copied into them. Each
            // assignment raises CheckStateChanged, and showFirstTime keeps those handlers from
            // saving.
            cbEnableTC.Checked = TCSettings.V.EnableMiviLor;
            cbEnableSms.Checked = TCSettings.V.EnableMiviLorSMS;
            cbRoaming.Checked = TCSettings.V.RoamingMode;
            
            cbEnableDA.Checked = TCSettings.V.EnableDAService; 

            cbEnableCallerID.Checked = TCSettings.V.EnableCallerID;
         
                this.parentForm = parentForm;
            this.onListChanged += new EventHandler(listViewCountry_SelectedIndexChanged);
            this.countryList.SetParentHandler(this.onListChanged);

            countryList.Visible = false;
            this.SuspendLayout();
            // The list is made as tall as the bottom of the language combo (184 + 25 = 209 in
            // designer units) and docked to the top, so when it is shown it covers the rows above
            // it.
            countryList.Height = cbLanguage.Bounds.Y + cbLanguage.Bounds.Height;
            countryList.Dock = DockStyle.Top;
            this.ResumeLayout();

            // With no cached countries, the list is fetched on a thread. Otherwise it is filled at
            // once from the cache, and showFirstTime is left as it is.
            if (TCSettings.V._Countries.Count == 0)
            {
                ThreadManager.StartThread(new Thread(LoadCountries));
            }
            else
            {
                countryList.UpdateList();
            }

            
            
            // Languages are added in L.Languages order, and the one equal to the stored language
            // is selected. That raises the combo's change events, which return early while
            // showFirstTime is true or the language is unchanged. If none matches, no item is
            // selected.
            for (int i = 0; i < L.Languages.Count; i++)
            {
                string Lang = L.Languages[i];
                cbLanguage.Items.Add(Lang);
                if (TCSettings.V.Language.CompareTo(Lang) == 0)
                {
                    cbLanguage.SelectedIndex = cbLanguage.Items.Count - 1;
                }
            }
            cbEnableStartup.Checked = TCSettings.V.EnableStartUp;
            // Runs on every construction, so the shortcut files are rewritten or removed to match
            // the stored startup setting.
            ThreadManager.StartThread(new Thread(CreateStartup));
            this.Dock = DockStyle.Fill;

            lblUserNo.Text = TCSettings.V.RegisterID;

            backUp = new Components.BackUp(this);
            
            // 60000 ms, so the checks below start one minute after the tab is built.
            updateTimer.Interval = 60000;
            updateTimer.Tick += new EventHandler(updateTimer_Tick);
            updateTimer.Enabled = true;

            LocalizeControls();
        }

        private void LocalizeControls()
        {
            cbRoaming.Text = L.e("Enable on roaming mode.");
            cbEnableStartup.Text = L.e("Enable MiviLor on mobile startup.");
            cbEnableSms.Text= L.e("Enable MiviLor on SMS.");
            lblCountry.Text= L.e("Country");
            cbEnableDA.Text= L.e("Enable Smart Directory Assistance.");
            cbEnableCallerID.Text=L.e("Enable Caller ID+");
            btnChange.Text= L.e("Change");
            lblLanguage.Text = L.e("Language");
            cbEnableTC.Text = L.e("Enable MiviLor on calls.");
            lblUserNumberTitle.Text = L.e("RegisterID:");
        }

        void updateTimer_Tick(object sender, EventArgs e)
        {
            // The update check runs on its own thread. The contact check runs here and starts a
            // thread only if a backup is due. Disabling the timer keeps this to one run.
            ThreadManager.StartThread(new Thread(TCSettings.CheckForUpdate));
            CheckForUpdateContacts();
            updateTimer.Enabled = false;
        }

        internal void CheckForUpdateContacts()
        {
            // Only whole days count: a last backup 8 days 3 hours ago gives Days = 8 and starts
            // the update, while 6 days 23 hours gives 6 and does not.
            TimeSpan td = DateTime.Now.Subtract(TCSettings.V.LastBackUpTime);

            if (TCSettings.V.EnableCallerID && td.Days >= 7)
            {
                ThreadManager.StartThread(new Thread(backUp.UpdateContacts));
            }
        }

        private void CreateStartup()
        {
            string autostartLinkPath = @"\Windows\Autostart\MiviLor.lnk";
            string startupLinkPath = @"\Windows\StartUp\MiviLor.lnk";
            string serviceLinkPath = TCSettings.V.ExecutablePath + "\\" +"Service.lnk";
            
            
            // When startup is on, three shortcuts are written: one each under \Windows\Autostart
            // and \Windows\StartUp, and one named Service.lnk beside the executable. The return
            // value of CreateLink is not checked.
            if (TCSettings.V.EnableStartUp)
            {
                CreateLink(TCSettings.V.ExecutablePath + @"\MiviLor.exe", autostartLinkPath, "startup");
                CreateLink(TCSettings.V.ExecutablePath + @"\MiviLor.exe", startupLinkPath, "startup");
                CreateLink(TCSettings.V.ExecutablePath + @"\MiviLor.exe", serviceLinkPath, "startup");
            }
            else
            {
                // When startup is off, the two links under \Windows are deleted if present, and
                // any error while deleting is ignored.
                try
                {
                    if (System.IO.File.Exists(autostartLinkPath)) System.IO.File.Delete(autostartLinkPath);
                    if (System.IO.File.Exists(startupLinkPath)) System.IO.File.Delete(startupLinkPath);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Writes a Windows CE shortcut file as a single line "count#target" and returns false if
        /// anything throws. A target containing a space is wrapped in quotes, and the parameters
        /// follow after one space.
        /// </summary>
        private bool CreateLink(string destination, string shortCut, string parameters)
        {
            try
            {
                bool quotesRequired = false;

                destination = destination.Trim();
                if (destination.IndexOf(' ') > -1)
                    quotesRequired = true;

                string targetString = destination;

                // For "\Program Files\App\MiviLor.exe" (30 characters) with "startup" (7), size is
                // 30 + 7 + 1 = 38, and the line written is 38#"\Program Files\App\MiviLor.exe"
                // startup; the count is taken before quoting.
                int size = destination.Length + parameters.Length + 1;

                if (quotesRequired)
                    targetString = '\"' + targetString + '\"';

                if ((parameters != null) && (parameters.Length > 0))
                {
                    targetString = targetString + " " + parameters;
                }

                // FileMode.Create replaces an existing shortcut of the same name.
                FileStream fs = new FileStream(shortCut, FileMode.Create,
                                             FileAccess.Write, FileShare.ReadWrite);
                StreamWriter file = new StreamWriter(fs);

                file.WriteLine(size.ToString() + '#' + targetString);
                file.Close();
                fs.Close();
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on the UI thread via Invoke from LoadCountries, whether or not the download
        /// succeeded. Clearing showFirstTime here is what lets the change handlers start saving.
        /// </summary>
        void onCountryListReady(object sender, EventArgs e)
        {
            countryList.UpdateList();
            showFirstTime = false;
        }

        private void LoadCountries()
        {
            // Up to three attempts. A WebException leaves the response empty and triggers another
            // try, while any other exception ends the thread.
            int retry = 3;
            string response = string.Empty;
            do
            {
                try
                {
            response = Web.GetPage(Web.RequestURL2 + Web.EncryptURLArgs("countrylist=2"));
         
                }
                catch (WebException)
                {
                }
                retry--;
            } while (retry!=0 && string.IsNullOrEmpty(response));
        

            // Only a non-empty reply is parsed; the list is refreshed from whatever TCSettings
            // holds either way.
            if (!string.IsNullOrEmpty(response))
            {    XMLHelper xmlhelper = new XMLHelper(response);
            xmlhelper.InitializeCountries();
            }
            // Invoke blocks this thread until onCountryListReady has run on the UI thread, which
            // owns countryList.
            countryList.Invoke(new EventHandler(onCountryListReady));
        }

        public void SendCountry()
        {
            // Nothing is sent until the country list has loaded, or when the chosen CountryID
            // already equals the stored Country.
            if (showFirstTime) return;
            // Country holds the country ID, as the registration stores it.
            if (TCSettings.V.CountryID == TCSettings.V.Country)
            {
                return;
            }

            // The query arguments pass through EncryptURLArgs before being appended to the base
            // address, and the reply is not read.
            string url = Web.RequestURL2+Web.EncryptURLArgs("app=initialize&" + "registerid=" + TCSettings.V.RegisterID + "&provider=" + TCSettings.V.CountryID + "&operator=" + TCSettings.V.ServiceOperator + "&os=" + TCSettings.V.Operative + "&version=" + TCSettings.V.CurVersion + "&width=" + TCSettings.V.CurWidth + "&height=" + TCSettings.V.CurHeight + "&trial=" + TCSettings.V.Trial + "");

            try
            {
                Web.GetPage(url);
                // The stored Country changes and is saved only after the request returns without a
                // WebException. A failed send therefore keeps the old value, and the next pick
                // tries again.
                TCSettings.V.Country = TCSettings.V.CountryID;
                Settings.Save(TCSettings.SettingsFile, TCSettings.V);
            }
            catch (WebException)
            {
                // On failure, the loop finds the name of the country still stored by matching
                // Country against each ID, and stops at the first match.
                for (int i = 0; i < TCSettings.V._Countries.Count; i++)
                {
                    Country c = TCSettings.V._Countries[i];
                    string uid = c.ID;
                    string name = TCSettings.V._Countries[i].Name;
                    if (TCSettings.V.Country.CompareTo(uid) == 0) //it is the selected country
                    {
                        storedCountryName = name;
                        break;
                    }
                }
                TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Connection error"), L.e("MiviLor needs a Internet connexion to work. Please connect your device.") + L.e("Country selected could not be saved."));
            }
        }

        private void ChangeCountryInvoke(object sender, EventArgs e)
        {
        }

        private void cbLanguage_SelectedValueChanged(object sender, EventArgs e)
        {
            if (showFirstTime) return;
            try
            {
                // The handler is wired to both SelectedIndexChanged and SelectedValueChanged, so
                // one pick runs it twice; the second run finds the language already stored.
                string language = (string)cbLanguage.Items[cbLanguage.SelectedIndex];
                if (language.CompareTo(TCSettings.V.Language) == 0)
                    return;
                // The new language is saved before the prompt, so it is kept even if the user
                // answers No. Yes raises the static OnChangeLanguage if anything has subscribed.
                TCSettings.V.Language = language;
                Settings.Save(TCSettings.SettingsFile, TCSettings.V);

                DialogResult ans = MessageBox.Show(L.e("You need to restart MiviLor to apply changes. Do you want to exit now?"), L.e ("Change language"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            
                if (ans == DialogResult.Yes)
                {
                    if (OnChangeLanguage != null)
                        OnChangeLanguage(null, null);
                }
            }
            catch (System.ObjectDisposedException)
            {
            }
        }

        private void cbEnableTC_CheckStateChanged(object sender, EventArgs e)
        {
            if (showFirstTime) return;
            // This and the three handlers below copy the box's state into TCSettings and save the
            // whole settings object on each change.
            TCSettings.V.EnableMiviLor = cbEnableTC.Checked;
            Settings.Save(TCSettings.SettingsFile, TCSettings.V);
        }

        private void cbEnableSms_CheckStateChanged(object sender, EventArgs e)
        {
            if (showFirstTime) return;
            TCSettings.V.EnableMiviLorSMS = cbEnableSms.Checked;
            Settings.Save(TCSettings.SettingsFile, TCSettings.V);
        }

        private void cbRoaming_CheckStateChanged(object sender, EventArgs e)
        {
            if (showFirstTime) return;
            TCSettings.V.RoamingMode = cbRoaming.Checked;
            Settings.Save(TCSettings.SettingsFile, TCSettings.V);
        }

        private void cbEnableStartup_CheckStateChanged(object sender, EventArgs e)
        {
            if (showFirstTime) return;
            TCSettings.V.EnableStartUp = cbEnableStartup.Checked;
            Settings.Save(TCSettings.SettingsFile, TCSettings.V);
            // The shortcut files are rewritten or removed on a thread to match the new setting.
            ThreadManager.StartThread(new Thread(CreateStartup));
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
            // The list is shown over the tab and is hidden again in
            // listViewCountry_SelectedIndexChanged once a country is picked.
            countryList.Visible = true;
            countryList.BringToFront();
        }

        private void listViewCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // lvClickedIndex is used as an index into the cached _Countries, so the list must show
            // countries in that order. FlagID picks the flag image.
            Country country = TCSettings.V._Countries[countryList.lvClickedIndex];
            pictBoxCountry.Image = countryList.flagList.Images[country.FlagID];


            countrySelected = TCSettings.V._Countries[countryList.lvClickedIndex].Name;
            lbCountry.Text = countrySelected;
            // Only CountryID changes here; SendCountry moves it into Country after the server
            // accepts it.
            TCSettings.V.CountryID = TCSettings.V._Countries[countryList.lvClickedIndex].ID;
            countryList.Visible = false;
            ThreadManager.StartThread(new Thread(this.SendCountry));
        }
        
        private void cbEnableDA_CheckStateChanged(object sender, EventArgs e)
        {
            if (showFirstTime) return;
            // Every toggle, on or off, resets the redirect state to Unclear.
            TCSettings.V.DAServiceRedirect = (int)DAServiceRedirect.Unclear;
            TCSettings.V.EnableDAService = cbEnableDA.Checked;
            if (TCSettings.V.EnableDAService)
            {
                try
                {
                    // When enabling with no cached services, the service list and logo are fetched
                    // on the UI thread; otherwise the general update check runs. Errors are
                    // ignored, and the settings are saved either way.
                    if (TCSettings.V.DAServiceList.Count == 0)
                    {
                        TCSettings.GetDaServices();
                        TCSettings.DownloadLogo();
                        // A logo value that is a local path is shown: the popup is refreshed.
                        if (Path.IsPathRooted(TCSettings.V.DAServiceLogotype))
                        {
                            parentForm.DirAssistance.UpdatePopUp();
                        }
                    }
                    else
                    {
                        TCSettings.CheckForUpdate();
                    }
                }
                catch (Exception)
                {
                }
            }
            Settings.Save(TCSettings.SettingsFile, TCSettings.V);
        }

        private void cbEnableCallerID_CheckStateChanged(object sender, EventArgs e)
        {
            if (showFirstTime) return;
            // A change made by changeCbEnableCallerID is consumed here. A user change starts the
            // matching backUp method on a thread, and this handler writes nothing to the settings
            // itself.
            if (selfChecked) { selfChecked = false; return; }
            if (cbEnableCallerID.Checked)
            {
                ThreadManager.StartThread(new Thread(backUp.EnableCallerID));
            }
            else
            {
                ThreadManager.StartThread(new Thread(backUp.DisableCallerID));
            }
        }

        public void changeCbEnableCallerID(object sender, EventArgs e)
        {
            // The flag is set before the toggle because setting Checked raises CheckStateChanged
            // at once on this thread.
            selfChecked = true;
            if (cbEnableCallerID.Checked==true)
            {
                cbEnableCallerID.Checked = false;
            }
            else
            {
                cbEnableCallerID.Checked = true;
            }

                         }

        protected override void Dispose(bool disposing)
        {
            // Frees the designer container only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the check boxes are stacked 20 units apart from y = 15 to y = 115, the
        /// country row sits at 136, the language row at 158 and 184, and the country list at 215.
        /// With AutoScaleMode.Dpi against a 96 DPI base, positions scale with the screen, for
        /// example doubling at 192 DPI.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsTab));
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.cbEnableTC = new System.Windows.Forms.CheckBox();
            this.lblUserNumberTitle = new System.Windows.Forms.Label();
            this.lblUserNo = new System.Windows.Forms.Label();
            this.cbRoaming = new System.Windows.Forms.CheckBox();
            this.cbEnableStartup = new System.Windows.Forms.CheckBox();
            this.cbEnableSms = new System.Windows.Forms.CheckBox();
            this.pictBoxCountry = new System.Windows.Forms.PictureBox();
            this.lblCountry = new System.Windows.Forms.Label();
            this.lbCountry = new System.Windows.Forms.Label();
            this.cbEnableDA = new System.Windows.Forms.CheckBox();
            this.cbEnableCallerID = new System.Windows.Forms.CheckBox();
            this.countryList = new CountryList();
            this.btnChange = new TCButton();
            this.SuspendLayout();
            // 
            // lblLanguage
            // 
            this.lblLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLanguage.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.lblLanguage.Location = new System.Drawing.Point(5, 158);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(154, 20);
            this.lblLanguage.Text = "Language";
            // 
            // cbLanguage
            // 
            this.cbLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLanguage.BackColor = System.Drawing.Color.White;
            this.cbLanguage.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.cbLanguage.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.cbLanguage.Location = new System.Drawing.Point(5, 184);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(222, 25);
            this.cbLanguage.TabIndex = 3;
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedValueChanged);
            this.cbLanguage.SelectedValueChanged += new System.EventHandler(this.cbLanguage_SelectedValueChanged);
            // 
            // cbEnableTC
            // 
            this.cbEnableTC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbEnableTC.Checked = true;
            this.cbEnableTC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbEnableTC.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.cbEnableTC.Location = new System.Drawing.Point(5, 15);
            this.cbEnableTC.Name = "cbEnableTC";
            this.cbEnableTC.Size = new System.Drawing.Size(222, 20);
            this.cbEnableTC.TabIndex = 12;
            this.cbEnableTC.Text = "Enable MiviLor on calls.";
            this.cbEnableTC.CheckStateChanged += new System.EventHandler(this.cbEnableTC_CheckStateChanged);
            // 
            // lblUserNumberTitle
            // 
            this.lblUserNumberTitle.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.lblUserNumberTitle.Location = new System.Drawing.Point(5, 1);
            this.lblUserNumberTitle.Name = "lblUserNumberTitle";
            this.lblUserNumberTitle.Size = new System.Drawing.Size(67, 15);
            this.lblUserNumberTitle.Text = "RegisterID:";
            // 
            // lblUserNo
            // 
            this.lblUserNo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUserNo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblUserNo.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.lblUserNo.Location = new System.Drawing.Point(70, 1);
            this.lblUserNo.Name = "lblUserNo";
            this.lblUserNo.Size = new System.Drawing.Size(157, 15);
            this.lblUserNo.Text = "00000";
            // 
            // cbRoaming
            // 
            this.cbRoaming.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbRoaming.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.cbRoaming.Location = new System.Drawing.Point(5, 55);
            this.cbRoaming.Name = "cbRoaming";
            this.cbRoaming.Size = new System.Drawing.Size(222, 20);
            this.cbRoaming.TabIndex = 15;
            this.cbRoaming.Text = "Enable on roaming mode.";
            this.cbRoaming.CheckStateChanged += new System.EventHandler(this.cbRoaming_CheckStateChanged);
            // 
            // cbEnableStartup
            // 
            this.cbEnableStartup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbEnableStartup.Checked = true;
            this.cbEnableStartup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbEnableStartup.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.cbEnableStartup.Location = new System.Drawing.Point(5, 115);
            this.cbEnableStartup.Name = "cbEnableStartup";
            this.cbEnableStartup.Size = new System.Drawing.Size(222, 20);
            this.cbEnableStartup.TabIndex = 20;
            this.cbEnableStartup.Text = "Enable MiviLor on mobile startup.";
            this.cbEnableStartup.CheckStateChanged += new System.EventHandler(this.cbEnableStartup_CheckStateChanged);
            // 
            // cbEnableSms
            // 
            this.cbEnableSms.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbEnableSms.Checked = true;
            this.cbEnableSms.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbEnableSms.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.cbEnableSms.Location = new System.Drawing.Point(5, 35);
            this.cbEnableSms.Name = "cbEnableSms";
            this.cbEnableSms.Size = new System.Drawing.Size(222, 20);
            this.cbEnableSms.TabIndex = 25;
            this.cbEnableSms.Text = "Enable MiviLor on SMS.";
            this.cbEnableSms.CheckStateChanged += new System.EventHandler(this.cbEnableSms_CheckStateChanged);
            // 
            // pictBoxCountry
            // 
            this.pictBoxCountry.Location = new System.Drawing.Point(210, 162);
            this.pictBoxCountry.Name = "pictBoxCountry";
            this.pictBoxCountry.Size = new System.Drawing.Size(16, 16);
            // 
            // lblCountry
            // 
            this.lblCountry.BackColor = System.Drawing.Color.White;
            this.lblCountry.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCountry.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.lblCountry.Location = new System.Drawing.Point(7, 137);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(65, 20);
            this.lblCountry.Text = "Country";
            // 
            // lbCountry
            // 
            this.lbCountry.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbCountry.Location = new System.Drawing.Point(70, 136);
            this.lbCountry.Name = "lbCountry";
            this.lbCountry.Size = new System.Drawing.Size(83, 20);
            // 
            // cbEnableDA
            // 
            this.cbEnableDA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbEnableDA.Checked = true;
            this.cbEnableDA.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbEnableDA.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.cbEnableDA.Location = new System.Drawing.Point(5, 95);
            this.cbEnableDA.Name = "cbEnableDA";
            this.cbEnableDA.Size = new System.Drawing.Size(222, 20);
            this.cbEnableDA.TabIndex = 38;
            this.cbEnableDA.Text = "Enable Smart Directory Assistance.";
            this.cbEnableDA.CheckStateChanged += new System.EventHandler(this.cbEnableDA_CheckStateChanged);
            // 
            // cbEnableCallerID
            // 
            this.cbEnableCallerID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbEnableCallerID.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.cbEnableCallerID.Location = new System.Drawing.Point(5, 75);
            this.cbEnableCallerID.Name = "cbEnableCallerID";
            this.cbEnableCallerID.Size = new System.Drawing.Size(222, 20);
            this.cbEnableCallerID.TabIndex = 38;
            this.cbEnableCallerID.Text = "Enable Caller ID+";
            this.cbEnableCallerID.CheckStateChanged += new System.EventHandler(this.cbEnableCallerID_CheckStateChanged);
            // 
            // countryList
            // 
            this.countryList.BackColor = System.Drawing.SystemColors.Window;
            this.countryList.Location = new System.Drawing.Point(5, 215);
            this.countryList.Name = "countryList";
            this.countryList.Size = new System.Drawing.Size(222, 55);
            this.countryList.TabIndex = 30;
            // 
            // btnChange
            // 
            this.btnChange.ActiveBackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnChange.ActiveBackgroundImage")));
            this.btnChange.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnChange.BackgroundImage")));
            this.btnChange.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.btnChange.Location = new System.Drawing.Point(159, 136);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(68, 20);
            this.btnChange.TabIndex = 34;
            this.btnChange.Text = "Change";
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // SettingsTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.countryList);
            this.Controls.Add(this.lbCountry);
            this.Controls.Add(this.pictBoxCountry);
            this.Controls.Add(this.lblCountry);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.cbEnableSms);
            this.Controls.Add(this.cbEnableStartup);
            this.Controls.Add(this.cbRoaming);
            this.Controls.Add(this.lblUserNo);
            this.Controls.Add(this.lblUserNumberTitle);
            this.Controls.Add(this.cbLanguage);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.cbEnableCallerID);
            this.Controls.Add(this.cbEnableDA);
            this.Controls.Add(this.cbEnableTC);
            this.Name = "SettingsTab";
            this.Size = new System.Drawing.Size(232, 297);
            this.ResumeLayout(false);
        }

    }
}
