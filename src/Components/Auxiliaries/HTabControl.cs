/*
 * Shows a history list of stored contacts joined with their history entries from a local SQL
 * Server CE database, filtered by a date cutoff, and lets the user act on the selected entry. The
 * date links write the cutoff into lastDate and start a thread that runs RefreshList, which hands
 * FillByDate back to the UI thread through Invoke to rebuild the list. Selecting an item reads its
 * contact by the id kept in the item's Tag, fills the info box and shows or hides the action
 * buttons. Each button reads the contact again by that id before filtering, mapping, saving to
 * Outlook or dialling. Initialize sets the first cutoff and starts the first fill; the Clear link
 * empties both tables and refreshes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlServerCe;
using System.Windows.Forms;

using MiviLor.Controls;
using MiviLor.Framework;
using MiviLor.Globalization;
using MiviLor.Properties;
using MiviLor.Tools;

using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.Telephony;
using System.Threading;

namespace MiviLor.Components.Auxiliaries
{
    /// <summary>
    /// This class is used to list all the contacts or numbers
    /// were searched localy or online.
    /// </summary>
    public class HTabControl : TCTab
    {
        private IContainer components;
        private Panel panelUp;
        private ImageList imageList;
        private ContextMenu contextMenu;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MenuItem menuItem3;
        private MenuItem menuItem4;
        private Panel panelBottom;
        private PictureBox btnMap;
        private PictureBox btnFilter;
        private TextBox txtInfo;
        private LinkLabel lblClear;
        private LinkLabel lblAll;
        private LinkLabel lblMonth;
        private LinkLabel lblWeek;
        private LinkLabel lblToday;
        private Panel panel1;
        private PictureBox btnAdd;
        /// <summary>
        /// Each item's Tag holds the Contacts id that the selection and button handlers use to
        /// query the database again.
        /// </summary>
        private ListView listView;
        private PictureBox btnCall;

        // Flag that allow to know if it's the first time 
        // initializing the selection of the tab
        private bool showFirstTime = true;
        /// <summary>
        /// Lower bound for History.Date, built as text in the form yyyy-MM-dd 00:00 and compared
        /// with a strict greater-than, so an entry stamped exactly at that midnight is left out.
        /// </summary>
        private string lastDate = string.Empty;

        #region Dispose
        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is released here; the child controls are left to the
            // base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Designer layout: a link bar docked on top, an info and button panel docked at the
        /// bottom, and the list filling the space between. The five item images are kept in this
        /// order because FillByDate picks them by index. The five placeholder items have no Tag and
        /// are removed by the first FillByDate.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HTabControl));
            ListViewItem listViewItem1 = new ListViewItem();
            ListViewItem listViewItem2 = new ListViewItem();
            ListViewItem listViewItem3 = new ListViewItem();
            ListViewItem listViewItem4 = new ListViewItem();
            ListViewItem listViewItem5 = new ListViewItem();
            this.panelUp = new Panel();
            this.lblClear = new LinkLabel();
            this.lblAll = new LinkLabel();
            this.lblMonth = new LinkLabel();
            this.lblWeek = new LinkLabel();
            this.lblToday = new LinkLabel();
            this.imageList = new ImageList();
            this.contextMenu = new ContextMenu();
            this.menuItem1 = new MenuItem();
            this.menuItem2 = new MenuItem();
            this.menuItem3 = new MenuItem();
            this.menuItem4 = new MenuItem();
            this.panelBottom = new Panel();
            this.btnCall = new PictureBox();
            this.btnAdd = new PictureBox();
            this.txtInfo = new TextBox();
            this.btnMap = new PictureBox();
            this.btnFilter = new PictureBox();
            this.panel1 = new Panel();
            this.listView = new ListView();
            this.panelUp.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelUp
            // 
            this.panelUp.Controls.Add(this.lblClear);
            this.panelUp.Controls.Add(this.lblAll);
            this.panelUp.Controls.Add(this.lblMonth);
            this.panelUp.Controls.Add(this.lblWeek);
            this.panelUp.Controls.Add(this.lblToday);
            this.panelUp.Dock = DockStyle.Top;
            this.panelUp.Location = new Point(0, 0);
            this.panelUp.Name = "panelUp";
            this.panelUp.Size = new Size(230, 18);
            // 
            // lblClear
            // 
            this.lblClear.Location = new Point(5, 0);
            this.lblClear.Name = "lblClear";
            this.lblClear.Size = new Size(45, 18);
            this.lblClear.TabIndex = 4;
            this.lblClear.Text = "Clear";
            this.lblClear.Click += new EventHandler(this.lblClean_Click);
            // 
            // lblAll
            // 
            this.lblAll.Location = new Point(55, 0);
            this.lblAll.Name = "lblAll";
            this.lblAll.Size = new Size(35, 18);
            this.lblAll.Text = "All";
            this.lblAll.Click += new EventHandler(this.lblAll_Click);
            // 
            // lblMonth
            // 
            this.lblMonth.Location = new Point(90, 0);
            this.lblMonth.Name = "lblMonth";
            this.lblMonth.Size = new Size(45, 18);
            this.lblMonth.Text = "Month";
            this.lblMonth.Click += new EventHandler(this.lblMonth_Click);
            // 
            // lblWeek
            // 
            this.lblWeek.Location = new Point(135, 0);
            this.lblWeek.Name = "lblWeek";
            this.lblWeek.Size = new Size(45, 18);
            this.lblWeek.Text = "Week";
            this.lblWeek.Click += new EventHandler(this.lblWeek_Click);
            // 
            // lblToday
            // 
            this.lblToday.Location = new Point(180, 0);
            this.lblToday.Name = "lblToday";
            this.lblToday.Size = new Size(45, 18);
            this.lblToday.Text = "Today";
            this.lblToday.Click += new EventHandler(this.lblToday_Click);
            // 
            // imageList
            // 
            this.imageList.ImageSize = new Size(30, 30);
            this.imageList.Images.Clear();
            this.imageList.Images.Add((Image)resources.GetObject("resource"));
            this.imageList.Images.Add((Image)resources.GetObject("resource1"));
            this.imageList.Images.Add((Image)resources.GetObject("resource2"));
            this.imageList.Images.Add((Image)resources.GetObject("resource3"));
            this.imageList.Images.Add((Image)resources.GetObject("resource4"));
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.Add(this.menuItem1);
            this.contextMenu.MenuItems.Add(this.menuItem2);
            this.contextMenu.MenuItems.Add(this.menuItem3);
            this.contextMenu.MenuItems.Add(this.menuItem4);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Add to contacts";
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Add to filters";
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "Display on maps";
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "More information";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.btnCall);
            this.panelBottom.Controls.Add(this.btnAdd);
            this.panelBottom.Controls.Add(this.txtInfo);
            this.panelBottom.Controls.Add(this.btnMap);
            this.panelBottom.Controls.Add(this.btnFilter);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Location = new Point(0, 184);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(230, 75);
            // 
            // btnCall
            // 
            this.btnCall.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCall.Location = new Point(143, 40);
            this.btnCall.Name = "btnCall";
            this.btnCall.Size = new Size(40, 30);
            this.btnCall.Visible = false;
            this.btnCall.Click += new EventHandler(this.btnCall_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAdd.Location = new Point(143, 4);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(40, 30);
            this.btnAdd.Visible = false;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // txtInfo
            // 
            this.txtInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtInfo.BackColor = Color.White;
            this.txtInfo.BorderStyle = BorderStyle.None;
            this.txtInfo.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this.txtInfo.ForeColor = Color.FromArgb(66, 66, 66);
            this.txtInfo.Location = new Point(5, 6);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new Size(132, 66);
            this.txtInfo.TabIndex = 3;
            // 
            // btnMap
            // 
            this.btnMap.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnMap.Location = new Point(185, 40);
            this.btnMap.Name = "btnMap";
            this.btnMap.Size = new Size(40, 30);
            this.btnMap.Visible = false;
            this.btnMap.Click += new EventHandler(this.btnMap_Click);
            // 
            // btnFilter
            // 
            this.btnFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnFilter.Location = new Point(185, 4);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new Size(40, 30);
            this.btnFilter.Visible = false;
            this.btnFilter.Click += new EventHandler(this.btnFilter_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.listView);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 18);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(230, 166);
            // 
            // listView
            // 
            this.listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listView.FullRowSelect = true;
            listViewItem1.ImageIndex = 0;
            listViewItem1.Text = "";
            listViewItem2.ImageIndex = 1;
            listViewItem2.Text = "";
            listViewItem3.ImageIndex = 2;
            listViewItem3.Text = "";
            listViewItem4.ImageIndex = 3;
            listViewItem4.Text = "";
            listViewItem5.ImageIndex = 4;
            listViewItem5.Text = "";
            this.listView.Items.Add(listViewItem1);
            this.listView.Items.Add(listViewItem2);
            this.listView.Items.Add(listViewItem3);
            this.listView.Items.Add(listViewItem4);
            this.listView.Items.Add(listViewItem5);
            this.listView.LargeImageList = this.imageList;
            this.listView.Location = new Point(5, 0);
            this.listView.Name = "listView";
            this.listView.Size = new Size(220, 166);
            this.listView.SmallImageList = this.imageList;
            this.listView.TabIndex = 8;
            this.listView.View = View.SmallIcon;
            this.listView.SelectedIndexChanged += new EventHandler(this.listView_SelectedIndexChanged);
            // 
            // HTabControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelUp);
            this.Name = "HTabControl";
            this.Size = new Size(230, 259);
            this.panelUp.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Public constructor of the HTabControl
        /// </summary>
        public HTabControl()
        {
            // Must run first, because the tab properties and LocalizeControls below write to
            // controls it creates.
            InitializeComponent();

            // Name and the selected and unselected images used by the TCTab base for this tab's
            // header.
            TabName = L.e("History");
            TabImageSelected = Resources.btnHistory_se;
            TabImageUnselected = Resources.btnHistory_us;

            // Replaces the designer's English link texts with the L.e translations.
            LocalizeControls();
        }
        #endregion

        #region LocalizeControls
        /// <summary>
        /// Localizes the controls of the tab
        /// </summary>
        private void LocalizeControls()
        {
            lblClear.Text = L.e("Clear");
            lblAll.Text = L.e("All");
            lblMonth.Text = L.e("Month");
            lblWeek.Text = L.e("Week");
            lblToday.Text = L.e("Today");
        }
        #endregion

        #region Initialization & Termination
        /// <summary>
        /// Initializes all the elements and set preferences for the
        /// HTabControl.
        /// </summary>
        public override void Initialize()
        {
            // Base setup runs before the cutoff is set and the first fill starts.
            base.Initialize();
            // Fifty years back acts as the All filter, the same value lblAll_Click uses.
            lastDate = DateTime.Today.AddYears(-50).ToString("yyyy-MM-dd 00:00");
            // The fill is started from a worker thread, and RefreshList marshals it back to the UI
            // thread.
            ThreadManager.StartThread(new Thread(new ThreadStart(RefreshList)));
            // Initialize Images
            btnFilter.Image = Resources.btnFilter_pu;
            btnMap.Image = Resources.btnMap_pu;
            btnAdd.Image = Resources.btnSave_pu;
            btnCall.Image = Resources.btnCall_pu;
        }
        #endregion

        /// <summary>
        /// Runs on the UI thread through RefreshList. Rebuilds the list from the Contacts and
        /// History join, newest entry first, keeping only entries after lastDate. A contact with
        /// Founded set to 1 is shown by its name after the time stamp; any other contact is shown
        /// by its number.
        /// </summary>
        void FillByDate(object sender, EventArgs e)
        {
            try
            {
                // Removes the previous results, including the designer placeholders on the first
                // run.
                listView.Clear();
                // Layout is held while items are added and resumed in the finally block.
                this.SuspendLayout();

                string query = "SELECT [Contacts].[id] ,[Contacts].[Name] ,[Contacts].[Number] "
                    + ",[Contacts].[Address] ,[Contacts].[Street] ,[Contacts].[ZipCode] "
                    + ",[Contacts].[Area] ,[Contacts].[Country] ,[Contacts].[MapURL] "
                    + ",[Contacts].[Founded] ,[History].[Date] ,[History].[Type] "
                    + "FROM [Contacts] INNER JOIN [History] ON [Contacts].[id] = [History].[Contact] "
                    + "WHERE [History].[Date] > '" + lastDate + "' ORDER BY [History].[Date] DESC";

                // Each row exposes its columns through Values, keyed by column name.
                foreach (SQLHelperRow row in SQLHelper.Select(query))
                {
                    ListViewItem listItem = new ListViewItem();
                    DateTime date = (DateTime)row.Values["Date"];
                    if ((Int32)row.Values["Founded"] == 1)
                        listItem.Text = "[" + date.ToString("MM-dd HH:mm")
                            + "] " + (string)row.Values["Name"];
                    else
                        listItem.Text = "[" + date.ToString("MM-dd HH:mm")
                            + "] " + (string)row.Values["Number"];

                    // The image indexes match the order of imageList. A type outside these five
                    // cases keeps the item's default image index.
                    switch ((SearchTypeProtocol)(Int32)row.Values["Type"])
                    {
                        case SearchTypeProtocol.Incoming: listItem.ImageIndex = 0; break;
                        case SearchTypeProtocol.SMSIncoming: listItem.ImageIndex = 1; break;
                        case SearchTypeProtocol.Search: listItem.ImageIndex = 2; break;
                        case SearchTypeProtocol.Outgoing: listItem.ImageIndex = 3; break;
                        case SearchTypeProtocol.SMSOutgoing: listItem.ImageIndex = 4; break;
                    }

                    // Kept so a selected row can be traced back to its contact.
                    listItem.Tag = row.Values["id"];

                    listView.Items.Add(listItem);
                }

            }
            catch (SqlCeException)
            { }
            finally
            {
                // Runs on success and on a swallowed SqlCeException alike, so layout is always
                // resumed.
                this.ResumeLayout(false);

                // From here on, selection changes are handled; before the first fill the list
                // holds only the placeholders, which have no Tag.
                showFirstTime = false;
            }
        }

        /// <summary>
        /// Control.Invoke runs FillByDate synchronously on the thread that owns listView. When
        /// called from a worker thread this marshals the call; when called from lblClean_Click,
        /// which is already on the UI thread, it runs directly.
        /// </summary>
        public void RefreshList()
        {
            // Fill the list
            listView.Invoke(new EventHandler(FillByDate));
        }

        /// <summary>
        /// Resets the cutoff to fifty years back so that every stored entry is listed.
        /// </summary>
        private void lblAll_Click(object sender, EventArgs e)
        {
            lastDate = DateTime.Today.AddYears(-50).ToString("yyyy-MM-dd 00:00");
            ThreadManager.StartThread(new Thread(new ThreadStart(RefreshList)));
        }

        /// <summary>
        /// Thirty days back from today's midnight, not a calendar month.
        /// </summary>
        private void lblMonth_Click(object sender, EventArgs e)
        {
            lastDate = DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd 00:00");
            ThreadManager.StartThread(new Thread(new ThreadStart(RefreshList)));
        }

        /// <summary>
        /// Seven days back from today's midnight.
        /// </summary>
        private void lblWeek_Click(object sender, EventArgs e)
        {
            lastDate = DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd 00:00");
            ThreadManager.StartThread(new Thread(new ThreadStart(RefreshList)));
        }

        /// <summary>
        /// Today's midnight, so only today's entries remain (see lastDate for the strict
        /// comparison).
        /// </summary>
        private void lblToday_Click(object sender, EventArgs e)
        {
            lastDate = DateTime.Today.ToString("yyyy-MM-dd 00:00");
            ThreadManager.StartThread(new Thread(new ThreadStart(RefreshList)));
        }

        /// <summary>
        /// Fills txtInfo with the selected contact's details and sets which action buttons are
        /// visible.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores events raised before the first fill has finished.
            if( showFirstTime )
                return;
            this.SuspendLayout();

            #region Fill the textbox
            // The event also fires when the selection is removed; in that case the text and
            // buttons keep their last state.
            if (listView.SelectedIndices.Count > 0)
            {
                Int32 id = (int)listView.Items[listView.SelectedIndices[0]].Tag;
                SQLHelperRow[] rows = SQLHelper.Select("SELECT * FROM [Contacts] WHERE id='" + id + "';");
                if (rows.Length == 1)
                {
                    // The name line is left out when it equals the number, so a contact whose name
                    // is its own number shows a single line.
                    txtInfo.Text = ((string)rows[0].Values["Name"]).CompareTo((string)rows[0].Values["Number"]) == 0 ? "" : (string)rows[0].Values["Name"] + "\r\n";
                    txtInfo.Text += (string)rows[0].Values["Number"] + "\r\n";
                    // Address lines are added only for contacts with Founded set to 1 that have a
                    // street or an address.
                    if ((Int32)rows[0].Values["Founded"] == 1)
                    {
                        if (!string.IsNullOrEmpty(((string)rows[0].Values["Street"]).Trim())
                            || !string.IsNullOrEmpty(((string)rows[0].Values["Address"]).Trim()))
                        {
                            // Street is preferred and Address used when Street is blank. Area,
                            // ZipCode and Country are appended only when present, giving for
                            // example a street line, then the area, then the zip code, then the
                            // country.
                            txtInfo.Text +=
                                (string.IsNullOrEmpty(((string)rows[0].Values["Street"]).Trim()) ?
                                    (string)rows[0].Values["Address"] : (string)rows[0].Values["Street"])
                                + (string.IsNullOrEmpty((string)rows[0].Values["Area"]) ?
                                    "" : ",\r\n" + (string)rows[0].Values["Area"]);
                            txtInfo.Text += string.IsNullOrEmpty((string)rows[0].Values["ZipCode"]) ?
                                "" : ", " + (string)rows[0].Values["ZipCode"];
                            txtInfo.Text += string.IsNullOrEmpty((string)rows[0].Values["Country"]) ?
                                "" : "\r\n" + (string)rows[0].Values["Country"];
                        }
                    }
                }

                // Filter and Call need a non-blank number, Map needs both an Address and a Street,
                // and Add needs a non-blank name other than the "No matches found..." text.
                btnFilter.Visible = !string.IsNullOrEmpty(((string)rows[0].Values["Number"]).Trim());
                btnMap.Visible = !string.IsNullOrEmpty(((string)rows[0].Values["Address"]).Trim())
                    && !string.IsNullOrEmpty((string)rows[0].Values["Street"]);
                btnAdd.Visible = !string.IsNullOrEmpty(((string)rows[0].Values["Name"]).Trim())
                    && ((string)rows[0].Values["Name"]).CompareTo("No matches found...") != 0;
                btnCall.Visible = !string.IsNullOrEmpty(((string)rows[0].Values["Number"]).Trim());
            }
            this.ResumeLayout();
            #endregion
        }

        /// <summary>
        /// Adds the selected contact's number to the filters through the shared FilterNumber
        /// component and reports whether AddToFilters succeeded.
        /// </summary>
        private void btnFilter_Click(object sender, EventArgs e)
        {
            if (listView.SelectedIndices.Count > 0)
            {
                Int32 id = (int)listView.Items[listView.SelectedIndices[0]].Tag;
                SQLHelperRow[] rows = SQLHelper.Select("SELECT Number FROM [Contacts] WHERE id='" + id + "';");
                if (rows.Length == 1)
                {
                    // Load the FilterNumber component
                    FilterNumber filterNumber = (FilterNumber)TCComponentLoader.Get(typeof(FilterNumber).FullName);

                    if (filterNumber.AddToFilters((string)rows[0].Values["Number"], true))
                    {
                        TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Filters"),
                            L.e("Added") + " " + rows[0].Values["Number"]);
                    }
                    else
                    {
                        TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Filters"),
                            L.e("The number could not be added."));
                    }
                }
            }
        }

        /// <summary>
        /// Passes the stored Address and MapURL of the selected contact to the LocateNumberMap
        /// component.
        /// </summary>
        private void btnMap_Click(object sender, EventArgs e)
        {
            if (listView.SelectedIndices.Count > 0)
            {
                Int32 id = (int)listView.Items[listView.SelectedIndices[0]].Tag;
                SQLHelperRow[] rows = SQLHelper.Select("SELECT [Address], [MapURL] FROM [Contacts] WHERE id='" + id + "';");
                if (rows.Length == 1)
                {
                    // Load the LocateNumberMap component
                    LocateNumberMap componentMap = (LocateNumberMap)TCComponentLoader.Get(typeof(LocateNumberMap).FullName);
                    
                    componentMap.ShowMap((string)rows[0].Values["Address"], (string)rows[0].Values["MapURL"]);
                }
            }
        }

        /// <summary>
        /// Deletes every history entry and every contact, then reloads the now empty list.
        /// </summary>
        private void lblClean_Click(object sender, EventArgs e)
        {
            try
            {
                // History rows point at contacts through History.Contact, so they are removed
                // first.
                string query = "DELETE FROM [History] WHERE 1=1;";
                SQLHelper.Query(query);
                query = "DELETE FROM [Contacts] WHERE 1=1;";
                SQLHelper.Query(query);

                // Called on the UI thread here; the list empties because both tables are now
                // empty.
                RefreshList();
                // With the list emptied nothing is selected, so the buttons and details from the
                // last selection are cleared too.
                btnAdd.Visible = false;
                btnCall.Visible = false;
                btnFilter.Visible = false;
                btnMap.Visible = false;
                txtInfo.Text = string.Empty;
            }
            catch (SqlCeException)
            { }
        }

        /// <summary>
        /// Saves the selected contact to the Outlook contacts, but only when its Founded value is
        /// non-zero.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (listView.SelectedIndices.Count > 0)
            {
                Int32 id = (int)listView.Items[listView.SelectedIndices[0]].Tag;
                SQLHelperRow[] rows = SQLHelper.Select("SELECT * FROM [Contacts] WHERE id='" + id + "';");
                if (rows.Length == 1 && (Int32)rows[0].Values["Founded"] != 0)
                {
                    // Open Outlook
                    OutlookSession session = new OutlookSession();
                    // Search the desired contact
                    Contact findContact = new Contact();
                    bool hasEntry = false;
                    Int32 foundIndex = 0;
                    UpdateType updateType = UpdateType.Mobile;
                    // Finds the first Outlook contact whose mobile, home or business number equals
                    // the stored number, checked in that order for each contact. The matching
                    // field sets updateType. If nothing matches, hasEntry stays false, foundIndex
                    // stays 0 and findContact stays a new empty Contact.
                    for (Int32 i = 0; i < session.Contacts.Items.Count; i++)
                    {
                        Contact tmpContact = session.Contacts.Items[i];
                        // If the number of the
                        // contact found is the same
                        // as the number searched,
                        // the contact is the same!!
                        if (tmpContact.MobileTelephoneNumber.CompareTo(rows[0].Values["Number"]) == 0)
                        {
                            hasEntry = true;
                            updateType = UpdateType.Mobile;
                        }
                        else if (tmpContact.HomeTelephoneNumber.CompareTo(rows[0].Values["Number"]) == 0)
                        {
                            hasEntry = true;
                            updateType = UpdateType.Home;
                        }
                        else if (tmpContact.BusinessTelephoneNumber.CompareTo(rows[0].Values["Number"]) == 0)
                        {
                            hasEntry = true;
                            updateType = UpdateType.Work;
                        }
                        if (hasEntry == true)
                        {
                            findContact = tmpContact;
                            foundIndex = i;
                            break;
                        }
                    }

                    // Save the found values into an Instance of SearchResponse
                    SearchResponse response = new SearchResponse();
                    // The response is built from the stored row; MapURL and Founded are not copied
                    // into it.
                    response.Contact = new TCContact();
                    response.Contact.Name = (string)rows[0].Values["Name"];
                    response.Contact.Address = (string)rows[0].Values["Address"];
                    response.Contact.Area = (string)rows[0].Values["Area"];
                    response.Contact.Country = (string)rows[0].Values["Country"];
                    response.Contact.Number = (string)rows[0].Values["Number"];
                    response.Contact.Street = (string)rows[0].Values["Street"];
                    response.Contact.ZipCode = (string)rows[0].Values["ZipCode"];
                    response.FoundResult = true;

                    // The Outlook match results are passed on, so PhoneNumberSearch.UpdateContact
                    // receives both the matched entry and whether one was found.
                    PhoneNumberSearch numberSearch = (PhoneNumberSearch)TCComponentLoader.Get(typeof(PhoneNumberSearch).FullName);
                    numberSearch.UpdateContact(response, findContact, foundIndex, session, hasEntry, updateType);

                    // The confirmation shows the name, or the number when the name is empty.
                    TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Contact saved"),
                        String.IsNullOrEmpty(response.Contact.Name) ? response.Contact.Number : response.Contact.Name);
                }
                else
                {
                    // Shown when the id matches no single row, or when the contact's Founded value
                    // is 0.
                    TCShowDialog.Instance.ShowDialog("MiviLor", L.e("History"),
                        L.e("The number could not be added because the contact has not enought information."));
                }
            }
        }

        /// <summary>
        /// Dials the selected contact's stored number through the Windows Mobile Phone.Talk call.
        /// </summary>
        private void btnCall_Click(object sender, EventArgs e)
        {
            if (listView.SelectedIndices.Count > 0)
            {
                Int32 id = (int)listView.Items[listView.SelectedIndices[0]].Tag;
                SQLHelperRow[] rows = SQLHelper.Select("SELECT Number FROM [Contacts] WHERE id='" + id + "';");
                if (rows.Length == 1)
                {
                    // Any exception from the telephony call is caught and no message is shown to
                    // the user.
                    try
                    {
                        Microsoft.WindowsMobile.Telephony.Phone phoneManager = new Microsoft.WindowsMobile.Telephony.Phone();
                        phoneManager.Talk((string)rows[0].Values["Number"]);
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }
                }
            }
        }
    }
}
