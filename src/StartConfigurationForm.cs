/*
 * Runs a first-run setup wizard with five steps: read-me text, country choice, a Facebook prompt,
 * a Caller ID option and finish. btnNext_Click and btnPrevious_Click move the CurrentTab counter
 * and show or hide the panels for each step. On load, a worker thread fetches the country list and
 * a suggested country, then marshals back to the UI thread to fill the list; a pick in the list
 * overwrites TCSettings.V.CountryID. Entering the Facebook step starts a worker that either
 * registers the device (SaveChanges) or sends a changed country (SendCountry); both hide the
 * loading label through onFacebookReady on the UI thread. Result stays Cancel unless registration
 * succeeds.
 */
#region Using directives


using System;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using MiviLor.Globalization;
using MiviLor.Tools;
using OpenNETCF.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using MiviLor.Framework;
using MiviLor.Controls;

#endregion

namespace MiviLor
{
    /// <summary>
    /// The panels and the country list share one client area, so each step decides which is visible
    /// by toggling Visible and Dock and calling BringToFront.
    /// </summary>
    public class StartConfigurationForm : Form
    {
        #region Forms Control

        private IContainer components;
        private MainMenu mainMenu1;
        private TextBox txtReadMe;
        private Panel paneCountry;
        private Label lblTitle;
        public Label lbCountry;
        public PictureBox pictBoxCountry;
        public MenuItem btnNext;
        public MenuItem btnPrevious;
        private Panel paneFacebook_ID;
        private Label lblFacebook_ID;
        private Button2 btnFacebook;
        private Label lblLoading;
        internal CheckBox cbEnableCallerID;
        private Controls.CountryList countryList;
        public Label lblBottom;
        /// <summary>
        /// Country suggested by the server; it is set by LoadCountries and read by
        /// onCountryListReady and SaveChanges.
        /// </summary>
        private Tools.Country countrySuggestion;


        #endregion


        #region Events


        /// <summary>
        /// Delegate handed to countryList in the constructor; because delegate combination creates
        /// a new instance, handlers added later through onListChanged change only this field, not
        /// the delegate already handed over.
        /// </summary>
        EventHandler listChangedHandler;

        // Use for get event from countryList.es
        public event EventHandler onListChanged
        {
            add { listChangedHandler += value; }
            remove { listChangedHandler -= value; }
        }

        // Check form Result (to save data when exiting.)
        DialogResult result = DialogResult.Cancel;
        /// <summary>
        /// Only SaveChanges sets this to OK, after the registration reply has been stored; every
        /// other path leaves or sets Cancel.
        /// </summary>
        public DialogResult Result
        {
            get { return result; }
            private set{ result = value; }
        }



        #endregion


        #region Initialization

        /// <summary>
        /// Wiring happens after InitializeComponent because countryList must exist before it can
        /// receive the handler.
        /// </summary>
        public StartConfigurationForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Designer will ignore this
            listChangedHandler += new EventHandler(listViewCountry_SelectedIndexChanged); // countryList SelectIndex Changed
            // Gives countryList the combined delegate, so a row selection reaches
            // listViewCountry_SelectedIndexChanged.
            countryList.SetParentHandler(listChangedHandler);
            countryList.Visible = false;
        }

        /// <summary>
        /// Releases the designer components container together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds every control with English text and hides the panels, the list, the Facebook
        /// button and the check box; LocalizeControls replaces the text on load, and the step
        /// handlers reveal each part.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StartConfigurationForm));
            this.mainMenu1 = new MainMenu();
            this.btnPrevious = new MenuItem();
            this.btnNext = new MenuItem();
            this.txtReadMe = new TextBox();
            this.paneCountry = new Panel();
            this.lbCountry = new Label();
            this.lblBottom = new Label();
            this.pictBoxCountry = new PictureBox();
            this.lblTitle = new Label();
            this.paneFacebook_ID = new Panel();
            this.cbEnableCallerID = new CheckBox();
            this.lblLoading = new Label();
            this.lblFacebook_ID = new Label();
            this.btnFacebook = new Button2();
            this.countryList = new Controls.CountryList();
            this.paneCountry.SuspendLayout();
            this.paneFacebook_ID.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.btnPrevious);
            this.mainMenu1.MenuItems.Add(this.btnNext);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Text = "Cancel";
            this.btnPrevious.Click += new EventHandler(this.btnPrevious_Click);
            // 
            // btnNext
            // 
            this.btnNext.Text = "Next";
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // txtReadMe
            // 
            this.txtReadMe.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.txtReadMe.ForeColor = Color.FromArgb(64, 64, 64);
            this.txtReadMe.Location = new Point(0, 5);
            this.txtReadMe.Multiline = true;
            this.txtReadMe.Name = "txtReadMe";
            this.txtReadMe.ScrollBars = ScrollBars.Vertical;
            this.txtReadMe.Size = new Size(240, 258);
            this.txtReadMe.TabIndex = 5;
            this.txtReadMe.Text = resources.GetString("txtReadMe.Text");
            this.txtReadMe.TextChanged += new EventHandler(this.txtReadMe_TextChanged);
            // 
            // paneCountry
            // 
            this.paneCountry.BackColor = Color.White;
            this.paneCountry.Controls.Add(this.lbCountry);
            this.paneCountry.Controls.Add(this.lblBottom);
            this.paneCountry.Controls.Add(this.pictBoxCountry);
            this.paneCountry.Controls.Add(this.lblTitle);
            this.paneCountry.Location = new Point(0, 2);
            this.paneCountry.Name = "paneCountry";
            this.paneCountry.Size = new Size(240, 88);
            this.paneCountry.Visible = false;
            // 
            // lbCountry
            // 
            this.lbCountry.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lbCountry.ForeColor = Color.FromArgb(64, 64, 64);
            this.lbCountry.Location = new Point(8, 33);
            this.lbCountry.Name = "lbCountry";
            this.lbCountry.Size = new Size(190, 18);
            this.lbCountry.Text = "Loading...";
            // 
            // lblBottom
            // 
            this.lblBottom.BackColor = Color.White;
            this.lblBottom.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.lblBottom.ForeColor = Color.FromArgb(64, 64, 64);
            this.lblBottom.Location = new Point(8, 52);
            this.lblBottom.Name = "lblBottom";
            this.lblBottom.Size = new Size(232, 36);
            this.lblBottom.Text = "If this is incorrect, please select your country from the list below";
            // 
            // pictBoxCountry
            // 
            this.pictBoxCountry.Location = new Point(205, 33);
            this.pictBoxCountry.Name = "pictBoxCountry";
            this.pictBoxCountry.Size = new Size(16, 16);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.lblTitle.ForeColor = Color.FromArgb(64, 64, 64);
            this.lblTitle.Location = new Point(8, -1);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(232, 36);
            this.lblTitle.Text = "MiviLor has detected your country to be";
            // 
            // paneFacebook_ID
            // 
            this.paneFacebook_ID.BackColor = Color.White;
            this.paneFacebook_ID.Controls.Add(this.cbEnableCallerID);
            this.paneFacebook_ID.Controls.Add(this.lblLoading);
            this.paneFacebook_ID.Controls.Add(this.lblFacebook_ID);
            this.paneFacebook_ID.Controls.Add(this.btnFacebook);
            this.paneFacebook_ID.Location = new Point(0, 5);
            this.paneFacebook_ID.Name = "paneFacebook_ID";
            this.paneFacebook_ID.Size = new Size(240, 172);
            this.paneFacebook_ID.Visible = false;
            // 
            // cbEnableCallerID
            // 
            this.cbEnableCallerID.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbEnableCallerID.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.cbEnableCallerID.ForeColor = Color.FromArgb(66, 66, 66);
            this.cbEnableCallerID.Location = new Point(32, 152);
            this.cbEnableCallerID.Name = "cbEnableCallerID";
            this.cbEnableCallerID.Size = new Size(189, 20);
            this.cbEnableCallerID.TabIndex = 39;
            this.cbEnableCallerID.Text = "Enable Caller ID+";
            this.cbEnableCallerID.Visible = false;
            this.cbEnableCallerID.CheckStateChanged += new EventHandler(this.cbEnableCallerID_CheckStateChanged);
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = Color.Transparent;
            this.lblLoading.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.lblLoading.ForeColor = Color.FromArgb(66, 66, 66);
            this.lblLoading.Location = new Point(13, 107);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new Size(208, 25);
            this.lblLoading.Text = "Loading...";
            this.lblLoading.TextAlign = ContentAlignment.TopCenter;
            // 
            // lblFacebook_ID
            // 
            this.lblFacebook_ID.BackColor = Color.White;
            this.lblFacebook_ID.Font = new Font("Tahoma", 11F, FontStyle.Regular);
            this.lblFacebook_ID.ForeColor = Color.FromArgb(64, 64, 64);
            this.lblFacebook_ID.Location = new Point(3, 0);
            this.lblFacebook_ID.Name = "lblFacebook_ID";
            this.lblFacebook_ID.Size = new Size(237, 132);
            this.lblFacebook_ID.Text = "Connect MiviLor to your facebook account to stay updated with your friends, latest status updates and profile pictures whenever you make or receive a call from them!";
            // 
            // btnFacebook
            // 
            this.btnFacebook.ActiveBackgroundImage = ((Image)(resources.GetObject("btnFacebook.ActiveBackgroundImage")));
            this.btnFacebook.ActiveBorderColor = Color.White;
            this.btnFacebook.BackColor = Color.White;
            this.btnFacebook.BackgroundImage = ((Image)(resources.GetObject("btnFacebook.BackgroundImage")));
            this.btnFacebook.BorderColor = Color.White;
            this.btnFacebook.DisabledBorderColor = Color.White;
            this.btnFacebook.ForeColor = SystemColors.ControlText;
            this.btnFacebook.Location = new Point(74, 138);
            this.btnFacebook.Name = "btnFacebook";
            this.btnFacebook.Size = new Size(90, 31);
            this.btnFacebook.TabIndex = 3;
            this.btnFacebook.Visible = false;
            this.btnFacebook.Click += new EventHandler(this.btnFacebook_Click);
            // 
            // countryList
            // 
            this.countryList.BackColor = SystemColors.Window;
            this.countryList.ForeColor = Color.FromArgb(70, 70, 74);
            this.countryList.Location = new Point(0, 93);
            this.countryList.Name = "countryList";
            this.countryList.Size = new Size(240, 175);
            this.countryList.TabIndex = 10;
            this.countryList.Visible = false;
            // 
            // StartConfigurationForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(240, 268);
            this.Controls.Add(this.paneCountry);
            this.Controls.Add(this.countryList);
            this.Controls.Add(this.paneFacebook_ID);
            this.Controls.Add(this.txtReadMe);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "StartConfigurationForm";
            this.Text = "MiviLor";
            this.Load += new EventHandler(this.StartConfiguration_Load);
            this.GotFocus += new EventHandler(this.StartConfigurationForm_GotFocus);
            this.paneCountry.ResumeLayout(false);
            this.paneFacebook_ID.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Called from the Load handler before the country thread starts, so the text is localized
        /// before any async result arrives.
        /// </summary>
        void InitControls()
        {
            // The language is switched first, so the L.e lookups in LocalizeControls and the
            // choice in SetReadmeText both follow the stored language.
            L.ChangeLanguage(TCSettings.V.Language);
            LocalizeControls();
            SetReadmeText();

            txtReadMe.Visible = true;
            // The read-me text box fills the form and sits above the other stacked controls for
            // the first step.
            txtReadMe.Dock = DockStyle.Fill;
            txtReadMe.BringToFront();
        }

        /// <summary>
        /// Re-applies each designer string through L.e, so these labels follow the language
        /// selected in InitControls.
        /// </summary>
        private void LocalizeControls()
        {
            btnPrevious.Text = L.e("Cancel");
            btnNext.Text = L.e("Next");
            lbCountry.Text = L.e("Loading...");
            cbEnableCallerID.Text = L.e("Enable Caller ID+");
            lblBottom.Text = L.e("If this is incorrect, please select your country from the list below");
            lblTitle.Text = L.e("MiviLor has detected your country to be");
            lblLoading.Text = L.e("Loading...");
            lblFacebook_ID.Text = L.e("Connect MiviLor to your facebook account to stay updated with your friends, latest status updates and profile pictures whenever you make or receive a call from them!");
            lbCountry.Text = L.e("Loading...");
        }

        #endregion


        #region Events


        /// <summary>
        /// The form stays responsive while the country list downloads on a separate thread.
        /// </summary>
        private void StartConfiguration_Load(object sender, EventArgs e)
        {
            InitControls();

            // load countries here and show after result
            ThreadManager.StartThread(new Thread(new ThreadStart(LoadCountries)));
            
        }


        /// <summary>
        /// Runs on a worker thread, so every UI update goes through countryList.Invoke.
        /// </summary>
        private void LoadCountries()
        {
            //this is thread too
            int tries = 3;
            string CountryData = String.Empty;

            // Makes at most three attempts; a WebException counts as a failed try, and the loop
            // ends early once data is non-empty.
            do
            {
                try
                {
                    CountryData = Web.GetPage(Web.RequestURL2 + Web.EncryptURLArgs("countrylist=2"));
                }
                catch (WebException)
                {}
                // Example: the first two calls fail and the third succeeds, so tries reaches 0 but
                // CountryData is filled, and the error branch below is skipped.
                tries--;
            } while (tries != 0 && string.IsNullOrEmpty(CountryData));

            // Both conditions must hold: all three attempts were used and no data arrived.
            if (tries == 0 && String.IsNullOrEmpty(CountryData))
            {
                TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Connection error"), L.e("MiviLor needs a Internet connexion to work. Please connect your device."));
                Result = DialogResult.Cancel;
                // Even on failure the UI thread is signalled, so onCountryListReady can react to
                // an empty country list.
                countryList.Invoke(new EventHandler(onCountryListReady));
                return;
            }
            // The XMLHelper call fills the country list that onCountryListReady reads and also
            // returns the suggestion.
            if (!String.IsNullOrEmpty(CountryData))
            {
                MiviLor.Tools.XMLHelper xmlHelper = new MiviLor.Tools.XMLHelper(CountryData);
                countrySuggestion = xmlHelper.InitializeCountries();
                // Seeds CountryID with the suggestion; a later pick in the list overwrites it, and
                // SaveChanges and SendCountry read it.
                TCSettings.V.CountryID = countrySuggestion.ID;
            }

            // event DOWNLOADED
            countryList.Invoke(new EventHandler(onCountryListReady));
        }

        /// <summary>
        /// Runs on the UI thread through Invoke once the download attempt is over.
        /// </summary>
        void onCountryListReady(object sender, EventArgs e)
        {
            // With no countries downloaded, the wizard closes with a Cancel result.
            if (TCSettings.V._Countries.Count == 0)
            {
                Result = DialogResult.Cancel;
                Close();
            }

            countryList.UpdateList();
            // A null ID means no suggestion, so the user is asked to pick; otherwise the suggested
            // name and flag are shown.
            if (countrySuggestion.ID == null)
            {
                lbCountry.Text = L.e("Please select your Country");
            }
            else
            {
                lbCountry.Text = countrySuggestion.Name;
                // The flag comes from countryList.flagList, indexed by the country's FlagID.
                pictBoxCountry.Image = countryList.flagList.Images[countrySuggestion.FlagID];
                lblTitle.Text = L.e("MiviLor has detected your country to be");
                lblBottom.Text = L.e("If this is incorrect, please select your country from the list below");
            }
        }


        /// <summary>
        /// Picks the help resource by exact language name. Danske and Italiano get the English
        /// text, and any name not listed leaves the current text unchanged.
        /// </summary>
        private void SetReadmeText()
        {
            // CompareTo returns 0 only for an exact match, so "english" in lower case would not
            // match this branch.
            if (TCSettings.V.Language.CompareTo("English") == 0)
            { txtReadMe.Text = Properties.Resources.help_English; } 
            else 
            { 
                if (TCSettings.V.Language.CompareTo("Español") == 0)
                { txtReadMe.Text = Properties.Resources.help_Spanish; }
                else
                {
                    if (TCSettings.V.Language.CompareTo("Svenska") == 0)
                    { txtReadMe.Text = Properties.Resources.help_Swedish; }
                    else
                    { 
                        if (TCSettings.V.Language.CompareTo("Danske") == 0)
                        { txtReadMe.Text = Properties.Resources.help_English; } 
                        else 
                        {
                            if (TCSettings.V.Language.CompareTo("Italiano") == 0)
                            { txtReadMe.Text = Properties.Resources.help_English; }
                            else
                            {
                                if (TCSettings.V.Language.CompareTo("Deutsch") == 0)
                                { txtReadMe.Text = Properties.Resources.help_Germany; }
                                else
                                {
                                    if (TCSettings.V.Language.CompareTo("Danske") == 0)
                                    { txtReadMe.Text = Properties.Resources.help_English; }
                                    else 
                                    {
                                        if (TCSettings.V.Language.CompareTo("Français") == 0)
                                        { txtReadMe.Text = Properties.Resources.help_French; }
                                        else
                                        {
                                            if (TCSettings.V.Language.CompareTo("Islenska") == 0)
                                            { txtReadMe.Text = Properties.Resources.help_Icelandic; }
                                            else
                                            {
                                                if (TCSettings.V.Language.CompareTo("Norsk") == 0)
                                                { txtReadMe.Text = Properties.Resources.help_Norsk; }
                                            }
                                        }
                                    }
                                }
                            } 
                        }
                    }
                } 
            }
        }

        /// <summary>
        /// Registers the device with the server and stores the reply; it runs on a worker thread
        /// started from the Facebook step.
        /// </summary>
        public void SaveChanges()
        {
            try
            {

                string country;
                // Falls back to the server suggestion when no country ID has been stored.
                if (String.IsNullOrEmpty(TCSettings.V.CountryID))
                {
                    country = countrySuggestion.ID;
                }
                else
                {
                    country = TCSettings.V.CountryID;
                }

                string url =
                    Web.RequestURL2;
                // Query arguments are passed through Web.EncryptURLArgs and appended to
                // Web.RequestURL2; the device ID, screen size, version and trial flag go along
                // with the country.
                string encryptArgs =
                Web.EncryptURLArgs
                ("app=initialize&provider=" +
                    country +
                    "&mynumber=" +
                    Security.GetUniqueDeviceID() +
                    "&operator=" +
                    TCSettings.V.ServiceOperator +
                    "&os=" +
                    TCSettings.V.Operative +
                    "&version=" +
                    TCSettings.V.CurVersion +

                    "&width=" + TCSettings.V.CurWidth +
                    "&height=" + TCSettings.V.CurHeight +
                    "&trial=" + TCSettings.V.Trial);

                url += encryptArgs;

                    // A WebException thrown here skips every assignment below and lands in the
                    // first catch.
                    string outputPage = Web.GetPage(url);

                XMLHelper xh = new XMLHelper(outputPage);
                TCSettings.V.RegisterID = xh.Extract("REGISTER_ID");
                // PayingUser is false only when the extracted text is exactly "0"; for example,
                // "1" or an empty string both give true.
                TCSettings.V.PayingUser = (xh.Extract("PAYING_USER").CompareTo("0") == 0) ? false : true;
                TCSettings.V.DAServiceRevisionID = xh.Extract("REVISION_ID");
                // The revision ID stored here lets InitDAService fetch services at the Finish
                // step.
                TCSettings.V.DAServiceRevisionIDChanged = false;
                // Country now holds the registered ID, which SendCountry later compares with
                // CountryID.
                TCSettings.V.Country = country;
                TCSettings.V.RoamingMode = false;
                TCSettings.V.EnableStartUp = true;
                // OK is set before the UI call, so the caller sees success even if the Invoke
                // below throws.
                Result = DialogResult.OK;
                // Run on MAIN thread
                Invoke(new EventHandler(onFacebookReady));
            }
            catch (WebException)
            {
                // A network failure shows a dialog and leaves Result at Cancel; the loading label
                // stays visible because onFacebookReady is not called.
                TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Connection error"), L.e("MiviLor needs a Internet connexion to work. Please connect your device.") + L.e("Settings could not be saved."));
                Result = DialogResult.Cancel;
            }
            catch (Exception)
            {
                //Failed to save data
            }
        }


        /// <summary>
        /// Runs on a worker thread when a RegisterID already exists and only re-sends the country
        /// if it changed.
        /// </summary>
        private void SendCountry()
        {
            // Country holds the country ID, as SaveChanges stores it; CountryID is the current pick
            // or the one already stored.
            if (TCSettings.V.CountryID == TCSettings.V.Country)
            {
                // When nothing changed, no request is made and the loading label is simply hidden.
                Invoke(new EventHandler(onFacebookReady));
                return;
            }

            // Same request as SaveChanges, but it identifies the device by registerid and sends
            // the new provider.
            String url =
                Web.RequestURL2;
            String encryptArgs =
                Web.EncryptURLArgs
                ("app=initialize&registerid=" +
                    TCSettings.V.RegisterID +
                    "&provider=" +
                    TCSettings.V.CountryID +
                    "&operator=" +
                    TCSettings.V.ServiceOperator +
                    "&os=" +
                    TCSettings.V.Operative +
                    "&version=" +
                    TCSettings.V.CurVersion +
                    "&width=" + TCSettings.V.CurWidth +
                    "&height=" + TCSettings.V.CurHeight +
                    "&trial=" + TCSettings.V.Trial);

            url += encryptArgs;
            try
            {
                // The reply is not parsed; reaching the next line is enough to treat the country
                // as accepted.
                string outputPage = Web.GetPage(url);

                // Run on MAIN thread
                Invoke(new EventHandler(onFacebookReady));

                // Country is updated and saved only after a successful request, so a failed send
                // is retried the next time the step is entered.
                TCSettings.V.Country = TCSettings.V.CountryID;
                Settings.Save(TCSettings.SettingsFile, TCSettings.V);

            }
            catch (WebException)
            {
                TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Connection error"), L.e("MiviLor needs a Internet connexion to work. Please connect your device.") + L.e("Country selected could not be saved."));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the UI thread; the Facebook button is shown only while the Facebook step is
        /// current.
        /// </summary>
        void onFacebookReady(object sender, EventArgs e)
        {
            lblLoading.Visible = false;
            if (FacebookTab == true)
            {
                btnFacebook.Visible = true;
            }
        }

        /// <summary>
        /// Fetches services and the logo only when registration returned a revision ID.
        /// </summary>
        void InitDAService()
        {
            if (!string.IsNullOrEmpty(TCSettings.V.DAServiceRevisionID))
            {
                TCSettings.GetDaServices();
                TCSettings.DownloadLogo();
            }
        }


        #endregion


        #region Forms Control Events

        /// <summary>
        /// CurrentTab starts at Readme and never goes past TabsCount. The switch then shows the panel
        /// for the new step.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            // At Finish the counter stays put and the Finish case runs again.
            if (CurrentTab < TabsCount)
                CurrentTab++;

            // The int counter is cast back to Tabs, so each case matches the step just entered.
            switch ((Tabs)CurrentTab)
            {
                case Tabs.CountrySelect:
                    txtReadMe.Dock = DockStyle.None;
                    txtReadMe.Visible = false;
                    paneCountry.Visible = true;
                    paneCountry.Dock = DockStyle.Top;
                    paneCountry.BringToFront();

                    countryList.Visible = true;
                    countryList.BringToFront();
                    // The list is sized against the country panel's height, so it fills the space
                    // below that panel.
                    countryList.AdjustSize(paneCountry.Height, DockStyle.Fill);
                    btnPrevious.Text = L.e("Previous");
                    break;
              
                case Tabs.Facebook:
                    paneCountry.Visible = false;
                    paneCountry.Dock = DockStyle.None;
                    countryList.Dock = DockStyle.None;
                    countryList.Visible = false;
                    // Marks the Facebook step for onFacebookReady and for the focus handler.
                    FacebookTab = true;

                    // We dont know register ID
                    // Dital Alliance Service hasnt been activated.
                    if (string.IsNullOrEmpty(TCSettings.V.RegisterID))
                    {
                        // No RegisterID yet, so the device is registered first; the Facebook
                        // button appears once onFacebookReady runs.
                        ThreadManager.StartThread(new Thread(new ThreadStart(SaveChanges)));
                    }
                    else
                    {
                        // Already registered: only the country may need sending, and the button
                        // can be shown at once.
                        ThreadManager.StartThread(new Thread(new ThreadStart(SendCountry)));
                        btnFacebook.Visible = true;
                    }

                    lblFacebook_ID.Text = L.e("Connect MiviLor to your facebook account to stay updated with your friends, latest status updates and profile pictures whenever you make or receive a call from them!");
                    paneFacebook_ID.Visible = true;
                    paneFacebook_ID.BringToFront();

                    break;

                case Tabs.CallerID:
                    FacebookTab = false;
                    lblFacebook_ID.Text = L.e("By enabling CallerID+ you will have access to millions of more numbers and MiviLor will be able to detect more numbers for you. By enabling CallerID+ you also agree to let MiviLor verify Caller ID against your address book.");
                    cbEnableCallerID.Visible = true;
                    btnNext.Text = L.e("Finish");
                    btnFacebook.Visible = false;

                    break;

                // Menu items are cleared and disabled before closing, so no further steps can run.
                case Tabs.Finish:
                    btnNext.Text = "";
                    btnPrevious.Text = "";
                    btnNext.Enabled = false;
                    btnPrevious.Enabled = false;
                    paneFacebook_ID.Visible = false;

                    InitDAService();

                    // Closing here leaves Result as set by SaveChanges, or Cancel if it never
                    // succeeded.
                    Close();
                    break;
            }
        }

        /// <summary>
        /// It starts at the read-me step. Going below Cancel closes the form.
        /// </summary>
        int CurrentTab = (int)Tabs.Readme;
        /// <summary>
        /// Name of the last country picked in the list, used only for the label text.
        /// </summary>
        String countrySelected = string.Empty;
        /// <summary>
        /// Upper bound for CurrentTab in btnNext_Click.
        /// </summary>
        const int TabsCount = (int)Tabs.Finish;

        /// <summary>
        /// Steps back one tab. At Cancel the form closes.
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            // Example: from Readme the counter drops to Cancel and the Cancel case closes the
            // form; if it is already at Cancel, the else branch closes it instead.
            if (CurrentTab > (int)Tabs.Cancel)
                CurrentTab--;
            else
            {
                Close();
            }

            switch ((Tabs)CurrentTab)
            {
                // The Cancel case closes the form and then clears and disables the menu, the same
                // way the Finish step does.
                case Tabs.Cancel:
                    Close();
                    btnNext.Text = "";
                    btnPrevious.Text = "";
                    btnNext.Enabled = false;
                    btnPrevious.Enabled = false;
                    break;

                case Tabs.Readme:
                    countryList.Dock = DockStyle.None;
                    paneCountry.Dock = DockStyle.None;
                    txtReadMe.Visible = true;
                    txtReadMe.Dock = DockStyle.Fill;
                    txtReadMe.BringToFront();
                    btnPrevious.Text = "Cancel";

                    paneCountry.Visible = false;
                    countryList.Visible = false;
                    break;
                case Tabs.CountrySelect:
                    paneFacebook_ID.Visible = false;
                    paneCountry.Visible = true;
                    paneCountry.BringToFront();
                    paneCountry.Dock = DockStyle.Top;
                    countryList.Visible = true;
                    countryList.BringToFront();
                    countryList.AdjustSize(paneCountry.Height, DockStyle.Fill);
                    break;
                case Tabs.Facebook:
                    // The Facebook button returns only when a registration exists, matching the
                    // forward path.
                    if (!string.IsNullOrEmpty(TCSettings.V.RegisterID))
                    {
                        btnFacebook.Visible = true;
                    }
                    lblFacebook_ID.Text = L.e("Connect MiviLor to your facebook account to stay updated with your friends, latest status updates and profile pictures whenever you make or receive a call from them!");
                    cbEnableCallerID.Visible = false;
                    btnNext.Text = L.e("Next");

                    break;
            }
        }
        /// <summary>
        /// True only while the Facebook step is current; the CallerID step resets it, so the focus
        /// handler advances at most once.
        /// </summary>
        bool FacebookTab = false;


        /// <summary>
        /// lvClickedIndex indexes TCSettings.V._Countries, the same list the control shows.
        /// </summary>
        private void listViewCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            int flagIndex = 0;
                      Tools.Country country = 
                          TCSettings.V._Countries[countryList.lvClickedIndex];
                      flagIndex = country.FlagID;

                      // The flag image comes from countryList.flagList at the country's FlagID.
                      pictBoxCountry.Image = countryList.flagList.Images[flagIndex]; // Flag Picture

                      countrySelected = TCSettings.V._Countries[countryList.lvClickedIndex].Name;
                      lbCountry.Text = countrySelected;
                      // Overwrites the suggested ID, so SaveChanges and SendCountry send the
                      // user's pick.
                      TCSettings.V.CountryID = TCSettings.V._Countries[countryList.lvClickedIndex].ID;
        }


        /// <summary>
        /// Opens the Facebook authorization page in the browser; the RegisterID is inserted into
        /// the redirect path.
        /// </summary>
        private void btnFacebook_Click(object sender, EventArgs e)
        {
            Web.OpenInternetBrowser("https://graph.facebook.com/oauth/authorize?client_id=YOUR_FACEBOOK_APP_ID&scope=offline_access,friends_status,read_friendlists,friends_birthday,friends_location,friends_about_me,friends_photos&redirect_uri=http://facebook.service.example/" + TCSettings.V.RegisterID + "/");
        }


        /// <summary>
        /// Mirrors the check box state straight into the setting on every change.
        /// </summary>
        private void cbEnableCallerID_CheckStateChanged(object sender, EventArgs e)
        {
            if(cbEnableCallerID.Checked)
            {
                TCSettings.V.EnableCallerID = true;
            }
            else
            {
                TCSettings.V.EnableCallerID = false;
            }
        }

        /// <summary>
        /// Any edit to the read-me text resets it to the language's help text.
        /// </summary>
        private void txtReadMe_TextChanged(object sender, EventArgs e)
        {
            SetReadmeText();
        }
        #endregion

        /// <summary>
        /// When the form regains focus during the Facebook step, it advances to the Caller ID step
        /// as if Next had been pressed.
        /// </summary>
        private void StartConfigurationForm_GotFocus(object sender, EventArgs e)
        {
            if(FacebookTab)
            {
                // Passing null for sender and args is enough, because btnNext_Click does not read
                // them.
                btnNext_Click(null, null);
            }
        }
    }
}
