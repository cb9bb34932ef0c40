using System;
using MiviLor.Framework;
using MiviLor.Tools;
using System.Threading;
using MiviLor.Controls;
using MiviLor.Globalization;
using MiviLor.Gui;
using System.Drawing;
using Microsoft.WindowsMobile.Status;
using System.Data.SqlServerCe;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.Telephony;
using MiviLor.Components.Auxiliaries;
using MiviLor.Gui.UIWidgets;
using MiviLor.Properties;
using System.Windows.Forms;

namespace MiviLor.Components
{
    /// <summary>
    /// Resolves a caller, callee or SMS sender by checking the address book, then the local cache,
    /// then the online service, and shows the result in the pop-up.
    /// </summary>
    public class PhoneNumberSearch : TCComponent
    {
        private SearchTypeProtocol lastProtocol = SearchTypeProtocol.Incoming;
        private Boolean Showing = false;
        private Boolean slowConnection = false;
        public override void Constructor()
        {
            name = typeof(PhoneNumberSearch).FullName;
            free = false;
            needOnline = true;
            priority = 10;
            CreateTables();
        }
        public override void ConstructorGui()
        {
            tabControl = new PNSTabControl();
            tabControl.TabName = L.e("Search");
            base.ConstructorGui();
        }
        public override void ConstructorPopUp(PopUp popUp)
        {
            popUpButton = new PictureBox();
            popUpButton.Image = Properties.Resources.btnSave_pu;
            popUpButton.Visible = false;
            base.ConstructorPopUp(popUp);
        }

        /// <summary>
        /// Runs on every construction; once the tables exist each CREATE throws SqlCeException and
        /// the rest of the block is skipped, so a schema change here never reaches an existing
        /// database.
        /// </summary>
        private void CreateTables()
        {
            try
            {
                SQLHelper.Query("CREATE TABLE [Contacts] ([id] int NOT NULL  IDENTITY (1,1), [Name] nvarchar(100) NOT NULL, [Number] nvarchar(20) NOT NULL, [Address] nvarchar(100) NULL, [Street] nvarchar(100) NULL, [ZipCode] nvarchar(100) NULL, [Area] nvarchar(100) NULL, [Country] nvarchar(100) NULL, [MapURL] nvarchar(128) NULL, [Founded] int NOT NULL);");
                SQLHelper.Query("ALTER TABLE [Contacts] ADD CONSTRAINT [PK_Contacts] PRIMARY KEY ([id]);");
                // The unique index on Number is what makes a second INSERT for the same number
                // fail, which SaveInCache relies on to fall back to an UPDATE.
                SQLHelper.Query("CREATE UNIQUE INDEX [UQ__Contacts__0000000000000018] ON [Contacts] ([Number] ASC);");

                SQLHelper.Query("CREATE TABLE [History] ( [id] int NOT NULL  IDENTITY (1,1) , [Contact] int NOT NULL , [Date] datetime NOT NULL , [Type] int NOT NULL ); ");
                SQLHelper.Query("ALTER TABLE [History] ADD CONSTRAINT [PK_History] PRIMARY KEY ([id]);");
                // Contact plus Date is unique at one-second resolution, so two History rows for
                // the same contact within the same second are rejected and the error is ignored.
                SQLHelper.Query("CREATE UNIQUE INDEX [UQ__History__0000000000000028] ON [History] ([Contact] ASC,[Date] ASC);");
            }
            catch (SqlCeException ex)
            {
            }
        }

        /// <summary>
        /// Doubles single quotes so values can be placed inside the SQL string literals built
        /// below; null passes through as null.
        /// </summary>
        private static String Escape(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Inserts or refreshes the cached row for the number, then appends a History entry tagged
        /// with the current lastProtocol.
        /// </summary>
        public void SaveInCache(SearchResponse sr)
        {

            try
            {
                // A null field makes Escape return null, which String.Concat treats as empty, so
                // the column receives an empty string rather than NULL.
                SQLHelper.Query(String.Concat(
                    "INSERT INTO [Contacts](",
                    "[Name],",
                    "[Number],",
                    "[Address],",
                    "[Street],",
                    "[ZipCode],",
                    "[Area],",
                    "[Country],",
                    "[MapURL],",
                    "[Founded]",
                    ")",
                    "VALUES(",
                    "'", Escape(sr.Contact.Name), "'",
                    ",'", Escape(sr.Contact.Number), "'",
                    ",'", Escape(sr.Contact.Address), "'",
                    ",'", Escape(sr.Contact.Street), "'",
                    ",'", Escape(sr.Contact.ZipCode), "'",
                    ",'", Escape(sr.Contact.Area), "'",
                    ",'", Escape(sr.Contact.Country), "'",
                    ",'", Escape(sr.MapUrl), "'",
                    ",", sr.FoundResult ? 1 : 0, "",
                    ");"));
            }
            catch (SqlCeException ex)
            {
                try
                {
                    // On update a failed lookup stores the number as Name, so unresolved rows
                    // always have a displayable name.
                    SQLHelper.Query(String.Concat(
                    "UPDATE [Contacts] SET ",
                    "[Name] = '", Escape(sr.FoundResult ? sr.Contact.Name : sr.Contact.Number), "'",
                    ",[Number] = '", Escape(sr.Contact.Number), "'",
                    ",[Address] = '", Escape(sr.Contact.Address), "'",
                    ",[Street] = '", Escape(sr.Contact.Street), "'",
                    ",[ZipCode] = '", Escape(sr.Contact.ZipCode), "'",
                    ",[Area] = '", Escape(sr.Contact.Area), "'",
                    ",[Country] = '", Escape(sr.Contact.Country), "'",
                    ",[MapURL] = '", Escape(sr.MapUrl), "'",
                    " ,[Founded] = ", sr.FoundResult ? 1 : 0, "",
                    " WHERE [Number] = '", Escape(sr.Contact.Number), "';"));
                }
                catch (SqlCeException ex2)
                {
                }
            }

            try
            {
                // Runs even if both the insert and the update failed, as long as a row with this
                // exact number exists.
                foreach (SQLHelperRow row in SQLHelper.Select("SELECT [id] FROM [Contacts] WHERE [Number] = '" + Escape(sr.Contact.Number) + "';"))
                {
                    int id = (int)row.Values["id"];
                    SQLHelper.Query(String.Concat(
                        "INSERT INTO [History] (",
                        "[Contact]",
                        " ,[Date]",
                        " ,[Type]",
                        ") VALUES (",
                        "'", id, "'",
                        " ,'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "'",
                        " ,'", (int)lastProtocol, "'",
                        ");"));
                }


            }
            catch (SqlCeException cex)
            {
            }
        }

        /// <summary>
        /// Returns a response only when exactly one confirmed row matches; zero rows, several rows
        /// or a database error all return null.
        /// </summary>
        private SearchResponse ExistInCache(String phoneNumber)
        {
            // An empty number, such as an SMS sender with no digits, would match every row.
            if (String.IsNullOrEmpty(phoneNumber))
                return null;
            try
            {
                String escaped = Escape(phoneNumber);
                SQLHelperRow[] rows = SQLHelper.Select(String.Concat(
                    "SELECT ",
                    "[Name], ",
                    "[Number], ",
                    "[Address], ",
                    "[Street], ",
                    "[ZipCode], ",
                    "[Area], ",
                    "[Country], ",
                    "[MapURL] ",
                    "FROM [Contacts] WHERE ([Number] LIKE '%", escaped, "%' OR [Name] LIKE '%", escaped, "%') AND [Founded] = 1;"));
                // The substring match means a short input such as three digits can match many
                // rows, which yields null and falls through to the online lookup.
                if (rows.Length == 1)
                {
                    SQLHelperRow row = rows[0];
                    SearchResponse retval = new SearchResponse();
                    retval.Contact = new TCContact();
                    if (row.Values.ContainsKey("Address"))
                        retval.Contact.Address = (String)row.Values["Address"];
                    if (row.Values.ContainsKey("Area"))
                        retval.Contact.Area = (String)row.Values["Area"];
                    if (row.Values.ContainsKey("Country"))
                        retval.Contact.Country = (String)row.Values["Country"];
                    if (row.Values.ContainsKey("Name"))
                        retval.Contact.Name = (String)row.Values["Name"];
                    if (row.Values.ContainsKey("Number"))
                        retval.Contact.Number = (String)row.Values["Number"];
                    if (row.Values.ContainsKey("Street"))
                        retval.Contact.Street = (String)row.Values["Street"];
                    if (row.Values.ContainsKey("ZipCode"))
                        retval.Contact.ZipCode = (String)row.Values["ZipCode"];
                    if (row.Values.ContainsKey("MapURL"))
                        retval.MapUrl = (String)row.Values["MapURL"];
                    retval.FoundResult = true;
                    return retval;
                }
            }
            catch (SqlCeException ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Matches on the last six characters so the same number written with or without a country
        /// or trunk prefix still matches; for example "+49301234567" and "0301234567" both reduce
        /// to "234567".
        /// </summary>
        private SearchResponse ExistInContacts()
        {
            OutlookSession session = new OutlookSession();
            for (int i = 0; i < session.Contacts.Items.Count; i++)
            {
                Contact c = session.Contacts.Items[i];
                String number = TCSettings.V.LastNumberToShow;
                String shownSuffix = number;
                // Numbers of six characters or fewer are compared whole.
                if (number.Length > 6)
                {
                    shownSuffix = number.Substring(number.Length - 6, 6);
                }
                number = TCSettings.V.LastNumberToCompare;
                String compareSuffix = number;
                if (number.Length > 6)
                {
                    compareSuffix = number.Substring(number.Length - 6, 6);
                }



                String mobileSuffix = c.MobileTelephoneNumber;
                if (mobileSuffix.Length > 6)
                {
                    mobileSuffix = mobileSuffix.Substring(mobileSuffix.Length - 6, 6);
                }
                String homeSuffix = c.HomeTelephoneNumber;
                if (homeSuffix.Length > 6)
                {
                    homeSuffix = homeSuffix.Substring(homeSuffix.Length - 6, 6);
                }
                String businessSuffix = c.BusinessTelephoneNumber;
                if (businessSuffix.Length > 6)
                {
                    businessSuffix = businessSuffix.Substring(businessSuffix.Length - 6, 6);
                }
                String companySuffix = c.CompanyTelephoneNumber;
                if (companySuffix.Length > 6)
                {
                    companySuffix = companySuffix.Substring(companySuffix.Length - 6, 6);
                }




                // Both branches are guarded against an empty value so empty contact fields do not
                // match an empty number.
                if (((mobileSuffix == shownSuffix ||
                    businessSuffix == shownSuffix ||
                    homeSuffix == shownSuffix ||
                    companySuffix == shownSuffix) && !String.IsNullOrEmpty(shownSuffix)) ||
                    ((mobileSuffix == compareSuffix ||
                    businessSuffix == compareSuffix ||
                    homeSuffix == compareSuffix ||
                    companySuffix == compareSuffix) && !String.IsNullOrEmpty(compareSuffix)))
                {
                    SearchResponse retval = new SearchResponse();
                    retval.Contact = new TCContact();
                    retval.Contact.Name = c.FirstName +
                        (String.IsNullOrEmpty(c.MiddleName) ? "" : (" " + c.MiddleName)) +
                        (String.IsNullOrEmpty(c.LastName) ? "" : (" " + c.LastName));
                    // The value copied here is LastNumberToCompare, because number was reassigned
                    // above.
                    retval.Contact.Number = number;
                    retval.Contact.Street = c.HomeAddressStreet;
                    retval.Contact.Address = c.HomeAddressStreet;
                    retval.Contact.Area = c.HomeAddressCity;
                    retval.Contact.ZipCode = c.HomeAddressPostalCode;
                    retval.Contact.Country = c.HomeAddressCountry;
                    retval.Contact.Note = c.Body;
                    retval.Contact.Picture = c.Picture;
                    retval.FoundResult = true;
                    retval.FromContacts = true;
                    return retval;
                }
            }
            return null;
        }

        /// <summary>
        /// Queries the online service; a WebException yields a not-found response carrying an error
        /// text, while other exceptions propagate to the caller.
        /// </summary>
        public SearchResponse Search(String nr)
        {
            SearchResponse sr = null;
            if (sr == null)
            {
                String regID = TCSettings.V.RegisterID;
                Int32 trial = TCSettings.V.Trial;
                Int32 screenWidth = TCSettings.V.CurWidth;
                Int32 screenHeight = TCSettings.V.CurHeight;
                String url = Web.RequestURL2 + Web.EncryptURLArgs(
                    "registerid=" + regID +
                    "&app=search" +
                    "&action=search" +
                    "&mix_search_string=" + nr +
                    "&address=" +
                    "&screen_width=" + screenWidth +
                    "&screen_height=" + screenHeight +
                    "&search_type=" + (int)lastProtocol +
                    "&trial=" + trial);
                try
                {
                    String page = Web.GetPage(url);
                    sr = new SearchResponse();
                    sr.LoadFromWebRequest2(page);
                    XMLHelper xmlHelper = new XMLHelper(page);
                    TCSettings.newRevisionID = xmlHelper.Extract("REVISION_ID");
                    ThreadManager.StartThread(new Thread(TCSettings.CheckForUpdate));
                    // Piggybacks the weekly address-book refresh on a successful online lookup;
                    // with no lookups the refresh never runs.
                    int days = DateTime.Now.Subtract(TCSettings.V.LastBackUpTime).Days;

                    if (TCSettings.V.EnableCallerID && days >= 7)
                    {
                        ThreadManager.StartThread(new Thread(new BackUp().UpdateCache));
                    }

                }
                catch (System.Net.WebException wex)
                {
                    sr = new SearchResponse();
                    sr.FoundResult = false;
                    sr.Contact.Number = nr;
                    sr.Contact.Name = L.e("Connection error.");
                    sr.Contact.Address = L.e("There was a Connection error. Please connect to the Internet and try again.");
                }
            }
            return sr;
        }

        /// <summary>
        /// Shared path for calls, searches and the deferred incoming lookup; lastProtocol must be
        /// set before calling because it selects the flow and is stored in History.
        /// </summary>
        public void GenericSearchEvent()
        {
            SearchResponse sr = null;
            if (lastProtocol == SearchTypeProtocol.Search)
            {
                PopUp.Instance.Show(true);
                PopUp.Instance.UpdateInterface(this, new PopUpInterfaceComponents(false, L.e("Loading..."),
                    L.e("Loading information..."), null, null, null, null));

                // A manual search skips the address book and goes straight to the cache and then
                // the online service.
                sr = ExistInCache(TCSettings.V.LastNumberToShow);
                if (sr == null)
                {
                    sr = Search(TCSettings.V.LastNumberToShow);
                }
            }
            else
            {
                sr = ExistInContacts();
               
                if (sr == null)
                {
                    // Showing marks that the pop-up was opened for a lookup, so OnPhoneCallClose
                    // hides it at the end of the call.
                    Showing = true;
                    PopUp.Instance.Show(true);
                    PopUp.Instance.UpdateInterface(this, new PopUpInterfaceComponents(false, L.e("Loading..."),
                        L.e("Loading information..."), null, null, null, null));
                }
                if (sr == null)
                {
                    sr = ExistInCache(TCSettings.V.LastNumberToShow);
                }
                if (sr == null)
                {
                    sr = Search(TCSettings.V.LastNumberToShow);
                }
            }
            TCSettings.V.LastNumberSearch = sr;
            // Address book hits are never cached or shown here; only cache and online results are
            // saved and displayed.
            if (sr != null && !sr.FromContacts)
            {
                SaveInCache(sr);
                try
                {
                    HTabControl historyTab = ((HTabControl)TCComponentLoader.Get(typeof(History).FullName).TabControl);
                    historyTab.RefreshList();
                }
                catch (Exception eh)
                {
                }
                String message = sr.Contact.Number + "\r\n";
                if (sr.FoundResult)
                {
                    if (!String.IsNullOrEmpty(sr.Contact.Address) || !String.IsNullOrEmpty(sr.Contact.Street))
                    {
                        String streetOrAddress = String.IsNullOrEmpty(sr.Contact.Street) ? sr.Contact.Address : sr.Contact.Street;
                        message += streetOrAddress +
                            (String.IsNullOrEmpty(sr.Contact.Area) ? "" : (",\r\n" + sr.Contact.Area));
                        message += String.IsNullOrEmpty(sr.Contact.ZipCode) ? "" : (", " + sr.Contact.ZipCode);
                        message += String.IsNullOrEmpty(sr.Contact.Country) ? "" : (", " + sr.Contact.Country);
                    }
                    else
                    {
                        message += sr.Contact.Address;
                    }
                }
                else
                {
                    message += sr.Contact.Address;
                }
                PopUp.Instance.UpdateInterface(this, new PopUpInterfaceComponents(sr.FoundResult, sr.Contact.Name, message, sr.Message, null, null, null));
            }
            OnOperationDone(this, EventArgs.Empty);
            // After a deferred lookup the call-close notification is passed on; otherwise the
            // incoming-call notification is.
            if (slowConnection)
            {
                base.OnPhoneCallClose();
                slowConnection = false;
            }
            else
            {
                base.OnPhoneIncomingCall();
            }
        }

        /// <summary>
        /// Returns true only for a fast data bearer (UMTS, EDGE, HSDPA, EV-DV or connected Wi-Fi);
        /// anything else defers the incoming-call lookup until the call ends.
        /// </summary>
        public bool preSearchProcessing()
        {        
                if (SystemState.CellularSystemAvailableUmts)
                    return true;
                if (SystemState.CellularSystemAvailableEdge)
                    return true;
                if (SystemState.CellularSystemAvailableHsdpa)
                    return true;
                if (SystemState.CellularSystemAvailableEvdv)
                    return true;
                if (SystemState.WiFiStateConnected)
                    return true;
                return false;
        }
        public override void OnPhoneIncomingCall()
        {
            if (TCSettings.V.EnableMiviLor)
            {
                if (preSearchProcessing())
                {
                    lastProtocol = SearchTypeProtocol.Incoming;
                    GenericSearchEvent();
                }
                else
                {
                    // No lookup runs now; OnPhoneCallClose sees this flag and performs the lookup
                    // after the call.
                    slowConnection = true;
                }
            }
        }
        public override void OnPhoneCallCalling()
        {
            if (TCSettings.V.EnableMiviLor && !DirectoryAssistance.IsDANumber())
            {
                lastProtocol = SearchTypeProtocol.Outgoing;
                GenericSearchEvent();
            }
        }
        public override void OnPhoneCallClose()
        {

            if (TCSettings.V.EnableMiviLor && Showing)
            {
                Showing = false;
                PopUp.Instance.Close();
            }
            else
            {
                // Only reached when no lookup pop-up is showing, so a deferred lookup never runs
                // in the same step that hides the pop-up.
                if (slowConnection)
                {

                    lastProtocol = SearchTypeProtocol.Incoming;
                    GenericSearchEvent();



                }
            }
        }

        public override void OnPhoneCallTalking()
        {
            PopUp.Instance.Close();
            base.OnPhoneCallTalking();
        }

        public override void OnNumberOperation()
        {
            lastProtocol = SearchTypeProtocol.Search;
            GenericSearchEvent();
        }
        /// <summary>
        /// SMS follows the same contacts, cache and online order but shows the message body instead
        /// of the address.
        /// </summary>
        public override void OnSMSMessageReceived()
        {
            if (!TCSettings.V.EnableMiviLorSMS) return;

            lastProtocol = SearchTypeProtocol.SMSIncoming;

            SearchResponse sr = null;
            sr = ExistInContacts();

            if (sr == null)
            {
                PopUp.Instance.Show(true);
                PopUp.Instance.UpdateInterface(this, new PopUpInterfaceComponents(false, L.e("Loading..."),
                    L.e("Loading information..."), null, null, null, null));
            }
            if (sr == null)
            {
                sr = ExistInCache(TCSettings.V.LastNumberToShow);
            }
            if (sr == null)
            {
                sr = Search(TCSettings.V.LastNumberToShow);
            }
            if (sr != null && !sr.FromContacts)
            {
                String message = TCSettings.V.LastNumberToShow + ":\r\n" + TCSettings.V.LastSmsMessage.Body;
                TCSettings.V.LastNumberSearch = sr;
                SaveInCache(sr);
                HTabControl historyTab = ((HTabControl)TCComponentLoader.Get(typeof(History).FullName).TabControl);
                historyTab.RefreshList();
                PopUp.Instance.UpdateInterface(this, new PopUpInterfaceComponents(false, sr.Contact.Name, message, null, null, null, null));
            }

            OnOperationDone(this, EventArgs.Empty);
            base.OnSMSMessageReceived();
        }

        /// <summary>
        /// Saves the last lookup to the address book, updating the first contact whose mobile, home
        /// or work number exactly equals the shown number, or adding a new contact.
        /// </summary>
        public override void OnPopUpButtomPressed()
        {
            if (TCSettings.V.LastNumberSearch == null)
                return;
            OutlookSession session = new OutlookSession();
            Contact c = new Contact();
            bool update = false;
            int index = 0;
            UpdateType type = UpdateType.Mobile;

            for (int i = 0; i < session.Contacts.Items.Count; i++)
            {
                Contact tmp = session.Contacts.Items[i];
                // An exact string comparison, unlike the six-character suffix match used by
                // ExistInContacts.
                if (tmp.MobileTelephoneNumber.CompareTo(TCSettings.V.LastNumberToShow) == 0)
                {
                    update = true;
                    type = UpdateType.Mobile;
                }
                else if (tmp.HomeTelephoneNumber.CompareTo(TCSettings.V.LastNumberToShow) == 0)
                {
                    update = true;
                    type = UpdateType.Home;
                }
                else if (tmp.BusinessTelephoneNumber.CompareTo(TCSettings.V.LastNumberToShow) == 0)
                {
                    update = true;
                    type = UpdateType.Work;
                }
                
                if (update)
                {
                    c = tmp;
                    index = i;
                    break;
                }
            }
            SearchResponse sr = TCSettings.V.LastNumberSearch;
            // This writes the number into the stored response's Name, although UpdateContact then
            // returns early for not-found results, so nothing is saved.
            if (!sr.FoundResult)
            {
                sr.Contact.Name = sr.Contact.Number;
            }
            UpdateContact(sr, c, index, session, update, type);
            popUp.Close();
            TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Contact saved"), String.IsNullOrEmpty(sr.Contact.Name) ? sr.Contact.Number : sr.Contact.Name);
            base.OnPopUpButtomPressed();
        }

        /// <summary>
        /// Does nothing for not-found results; when update is false a new contact is created with
        /// the whole name placed in FirstName.
        /// </summary>
        public void UpdateContact(SearchResponse sr, Contact c, int index, OutlookSession session, bool update, UpdateType type)
        {
            if (sr == null || c == null || session == null)
                return;

            if (!sr.FoundResult)
                return;
            switch (type)
            {
                case UpdateType.Mobile:
                    {
                        c.MobileTelephoneNumber = sr.Contact.Number;
                        break;
                    }
                case UpdateType.Home:
                    {
                        c.HomeTelephoneNumber = sr.Contact.Number;
                        break;
                    }
                case UpdateType.Work:
                    {
                        c.BusinessTelephoneNumber = sr.Contact.Number;
                        break;
                    }
            }
            // If there is no street, the combined address goes into the street field and the city,
            // postal code and country are left unchanged.
            if (!String.IsNullOrEmpty(sr.Contact.Street))
            {
                c.HomeAddressStreet = sr.Contact.Street;
                c.HomeAddressCity = sr.Contact.Area;
                c.HomeAddressPostalCode = sr.Contact.ZipCode;
                c.HomeAddressCountry = sr.Contact.Country;
            }
            else
            {
                c.HomeAddressStreet = sr.Contact.Address;
            }
            if (!update)
            {
                c.FirstName = sr.Contact.Name;
                session.Contacts.Items.Add(c);
            }
            else
            {
                c.Update();
            }
        }
    }
}
