/*
 * Builds a tab that asks a server whether this handset is registered for Facebook, then lists the
 * phonebook contacts so each one can be linked to a Facebook friend. Initialize must run first: it
 * resolves the parent component and creates a 20-second retry timer, which the first TabFocus
 * enables along with a background check. A positive check reveals the controls and starts
 * CreateList on a worker thread. CreateList marshals UpdateList and the UI handlers back to the UI
 * thread with Invoke. Tapping a row opens a friend picker, finds the chosen name in xmlFacebook
 * and writes that friend's fid and picture into the contact's notes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using MiviLor.Components;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.Telephony;
using Microsoft.WindowsMobile;
using MiviLor.Framework;
using MiviLor.Controls;
using MiviLor.Tools;
using MiviLor.Globalization;

namespace MiviLor.Components.Auxiliaries
{
  public partial class FTabControl : TCTab
  {
    /// <summary>
    /// The row handler reads contacts from this session by list row index, so rows are expected to
    /// follow the order of Contacts.Items; CreateList replaces the session on each run.
    /// </summary>
    OutlookSession outlookSession = new OutlookSession();

    /// <summary>
    /// Makes only the first TabFocus start the check thread and the timer.
    /// </summary>
    public bool itWasFocused = false;
    private int lastClickedIndex = -1;
    /// <summary>
    /// Set by the reload button so that CreateList opens the matching dialog unconditionally;
    /// CreateList clears it when it finishes.
    /// </summary>
    private bool showMatchDialog = false;
    /// <summary>
    /// Both lists are rebuilt by each CreateList run on a worker thread and read by UpdateList on
    /// the UI thread.
    /// </summary>
    private List<FakeListButtonItem> matchesbtn;
    private List<FakeListButtonItem> unmatchesbtn;
    private Facebook parent;
    /// <summary>
    /// Set when the setup button opens the browser, so that the next GotFocus rebuilds the list
    /// once.
    /// </summary>
    private bool lostFocusSetup;

    /// <summary>
    /// The values are positions in imageList1: Change picks the first image and Add the second.
    /// </summary>
    public enum ImageType { Change = 0, Add = 1 }

    /// <summary>
    /// Tag holds an XML fragment with the contact ItemId and, for linked contacts, the fid.
    /// </summary>
    public class FakeListButtonItem
    {
      public ImageType ImageIndex;
      public string Text;
      public string Tag;

      public FakeListButtonItem(ImageType imageIndex, string text, string tag)
      {
        this.ImageIndex = imageIndex;
        this.Text = text;
        this.Tag = tag;
      }
    }

    /// <summary>
    /// Needs the controls that InitializeComponent creates, so the constructor calls it after that.
    /// </summary>
    private void LocalizeControls()
    {
      cbEnable.Text = L.e("Enable Facebook on calls.");
      lblCheckingConnection.Text = L.e("Checking connection...");
      lblLoading.Text = L.e("Loading...");
      btnLoadContacts.Text = L.e("Reload contacts from Facebook");
    }

    public FTabControl()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Centers the setup button once at construction, before any Resize event fires; the handler
      // ignores its arguments.
      FTabControl_Resize(null, null);

      LocalizeControls();
    }

    public override void Initialize()
    {
      parent = (Facebook)TCComponentLoader.Get(typeof(Facebook).FullName);
      // If this changes the box's state, CheckStateChanged fires and writes the same value back to
      // the settings file.
      cbEnable.Checked = parent.V.Enabled;

      this.TabName = L.e("Facebook");
      this.TabImageSelected = Properties.Resources.btnFacebook_se;
      this.TabImageUnselected = Properties.Resources.btnFacebook_us;
 
      checkFacebookTimer = new Timer();
      // 20 × 1000 ms is 20 seconds. Each tick reruns the check until a server reply disables the
      // timer.
      checkFacebookTimer.Interval = 20 * 1000;
      checkFacebookTimer.Tick += new EventHandler(CheckRegisteredOnFacebook);
    }

    public override void TabFocus()
    {
      if (!itWasFocused)
      {
        System.Threading.ThreadManager.StartThread(new System.Threading.Thread(CheckRegisteredOnFacebook));
        checkFacebookTimer.Enabled = true;
      }

      itWasFocused = true;
    }

    /// <summary>
    /// These handlers have the EventHandler signature so worker threads can pass them to
    /// Control.Invoke, which runs them on the UI thread.
    /// </summary>
    private void ChangeVisibleLabelCheckingConnection(object sender, EventArgs e)
    { lblCheckingConnection.Visible = false; }

    private void ChangeVisibleSetupButton(object sender, EventArgs e)
    { panel2.Visible = !parent.V.Registered; }

    private void ChangeVisibleRefreshButton(object sender, EventArgs e)
    { btnLoadContacts.Visible = parent.V.Registered; }

    private void ShowLoading(object sender, EventArgs e)
    { lblLoading.Visible = true; }

    private void HideLoading(object sender, EventArgs e)
    { lblLoading.Visible = false; }

    private void ChangeVisibleCbEnable(object sender, EventArgs e)
    { cbEnable.Visible = true; }

    /// <summary>
    /// Runs on a worker thread. It returns without touching the list when the handset is not
    /// registered.
    /// </summary>
    private void CreateList()
    {
      if (!parent.V.Registered)
        return;

      matchesbtn = new List<FakeListButtonItem>();
      unmatchesbtn = new List<FakeListButtonItem>();

      // A reload always opens matching. Otherwise matching opens only on FirstTime, and only after
      // the user answers Yes.
      if (showMatchDialog)
        new FacebookMatching().ShowDialog();
      else
        if (parent.V.FirstTime)
          if (new TCYesNoDialog().ShowDialog("MiviLor", L.e("Automatching"), L.e("Do you want that MiviLor match your phonebook with your Facebook friends automatically?")) == DialogResult.Yes)
            new FacebookMatching().ShowDialog();
      
      outlookSession = new OutlookSession();
      for (int i = 0; i < outlookSession.Contacts.Items.Count; i++)
      {
        Contact contact = outlookSession.Contacts.Items[i];


        string fid = new RegularExpressions(contact.Body).Extract("FID");
        // Display text skips empty parts. For example, first "Ana", empty middle name and last
        // "Lima" gives "Ana Lima". The tag gets an fid element only when the notes have one.
        if (string.IsNullOrEmpty(fid))
          unmatchesbtn.Add(new FakeListButtonItem(ImageType.Add, contact.FirstName + (string.IsNullOrEmpty(contact.MiddleName) ? "" : " " + contact.MiddleName) + (string.IsNullOrEmpty(contact.LastName) ? "" : " " + contact.LastName), "<mivilor><contact>" + contact.ItemId + "</contact></mivilor>"));
        else
          unmatchesbtn.Add(new FakeListButtonItem(ImageType.Change, contact.FirstName + (string.IsNullOrEmpty(contact.MiddleName) ? "" : " " + contact.MiddleName) + (string.IsNullOrEmpty(contact.LastName) ? "" : " " + contact.LastName), "<mivilor><contact>" + contact.ItemId + "</contact><fid>" + fid + "</fid></mivilor>"));
      }

      // The ListView may only be touched on the UI thread, so the rows are filled through Invoke
      // before the loading label is hidden.
      this.Invoke(new EventHandler(UpdateList));
      this.lblLoading.Invoke(new EventHandler(HideLoading));
      this.showMatchDialog = false;
    }

    /// <summary>
    /// Clears the list and re-adds all rows, matchesbtn first and then unmatchesbtn, with each icon
    /// taken from ImageType. The time this takes is written to the console.
    /// </summary>
    private void UpdateList(object sender, EventArgs e)
    {
      this.listViewContacts.Items.Clear();

      System.DateTime start = System.DateTime.Now;

      for (int i = 0; i < matchesbtn.Count; i++)
      {
        System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(matchesbtn[i].Text);
        item.ImageIndex = (int)matchesbtn[i].ImageIndex;
        this.listViewContacts.Items.Add(item);
      }

      for (int i = 0; i < unmatchesbtn.Count; i++)
      {
        System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(unmatchesbtn[i].Text);
        item.ImageIndex = (int)unmatchesbtn[i].ImageIndex;
        this.listViewContacts.Items.Add(item);
      }

      TimeSpan elapsed = System.DateTime.Now.Subtract(start);
      Console.Write(elapsed);
    }

    /// <summary>
    /// Server friend list that the row handler queries by NAME. It stays null until
    /// DownloadServerListFriend runs.
    /// </summary>
    public XmlDocument xmlFacebook;

// Loads all server's Facebook friend.
    public void DownloadServerListFriend()
    {
      // Runs on the calling thread, which is the UI thread when called from the reload button.
      // LoadXml throws XmlException if the reply is not well-formed XML.
      string friends = Web.GetPage(Web.RequestURL2 + Web.EncryptURLArgs("app=facebook&action=list_friends" + "&registerid=" + TCSettings.V.RegisterID));
      xmlFacebook = new XmlDocument();
      xmlFacebook.LoadXml(friends);
    }

    /// <summary>
    /// Parameterless overload so the check can start as a Thread without arguments.
    /// </summary>
    private void CheckRegisteredOnFacebook()
    { CheckRegisteredOnFacebook(null, null); }

// Checks if the current handset ID is registered by the server.
    private void CheckRegisteredOnFacebook(object sender, EventArgs e)
    {
      try
      {
        string linkIsRegistered = Web.RequestURL2 + Web.EncryptURLArgs("app=facebook&action=verify&registerid=" + TCSettings.V.RegisterID);
        string pageIsRegistered = Web.GetPage(linkIsRegistered);
        // Registered becomes true only when the extracted VERIFIED value compares equal to "TRUE".
        parent.V.Registered = new RegularExpressions(pageIsRegistered).Extract("VERIFIED").CompareTo("TRUE") == 0;
        // Any successful reply stops the retries, whether or not the handset is registered.
        checkFacebookTimer.Enabled = false;

        if (parent.V.Registered)
        {
          btnSetup.Invoke(new EventHandler(ChangeVisibleSetupButton));
          // The two hidden controls have no window yet: Invoke through the page, which has one.
          this.Invoke(new EventHandler(ChangeVisibleRefreshButton));
          panel2.Invoke(new EventHandler(ChangeVisibleSetupButton));
          this.Invoke(new EventHandler(ChangeVisibleCbEnable));
          System.Threading.ThreadManager.StartThread(new System.Threading.Thread(CreateList));
        }
        lblCheckingConnection.Invoke(new EventHandler(ChangeVisibleLabelCheckingConnection));

      }
      catch (System.Net.WebException)
      {
        // GetPage threw before the timer was disabled, so the next tick retries. panel2's
        // visibility follows the last known Registered value.
        btnSetup.Invoke(new EventHandler(ChangeVisibleSetupButton));
      }
    }

    /// <summary>
    /// Opens the authorization page with RegisterID in the redirect path. The returning GotFocus
    /// then rebuilds the list.
    /// </summary>
    private void btnSetup_Click(object sender, System.EventArgs e)
    {
      Web.OpenInternetBrowser("https://graph.facebook.com/oauth/authorize?client_id=YOUR_FACEBOOK_APP_ID&scope=offline_access,friends_status,read_friendlists,friends_birthday,friends_location,friends_about_me,friends_photos&redirect_uri=http://callerid-social.example/" + TCSettings.V.RegisterID + "/");
      lostFocusSetup = true;
    }

    private void cbEnable_CheckStateChanged(object sender, System.EventArgs e)
    {
      parent.V.Enabled = cbEnable.Checked;
      // Persists the new Enabled value to parent.FacebookFile right away.
      Settings.Save(parent.FacebookFile, parent.V);
    }

    private void btnLoadContacts_Click(object sender, EventArgs e)
    {
      showMatchDialog = true;
      // The download runs synchronously here, so xmlFacebook is loaded before the rebuild thread
      // starts.
      DownloadServerListFriend();
      System.Threading.ThreadManager.StartThread(new System.Threading.Thread(CreateList));
    }

    private void FTabControl_GotFocus(object sender, EventArgs e)
    {
      if (lostFocusSetup)
        {
          lostFocusSetup = false;
          System.Threading.ThreadManager.StartThread(new System.Threading.Thread(CreateList));
        }
    }

    /// <summary>
    /// XPath 1.0 string literals have no escape, so this picks whichever quote the value lacks. For
    /// example, O'Neil becomes "O'Neil", and a'b"c becomes concat('a',"'",'b"c'). Null becomes ''.
    /// </summary>
    private static string XPathLiteral(string value)
    {
      if (value == null)
        value = "";
      if (value.IndexOf('\'') < 0)
        return "'" + value + "'";
      if (value.IndexOf('"') < 0)
        return "\"" + value + "\"";
      return "concat('" + value.Replace("'", "',\"'\",'") + "')";
    }

    /// <summary>
    /// Wired to ItemActivate, so it runs on a one-click activation. It uses the first selected row
    /// and ignores rows outside the contact count.
    /// </summary>
    private void listViewContacts_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (listViewContacts.SelectedIndices.Count != 0)
        lastClickedIndex = listViewContacts.SelectedIndices[0];
      else
        return;

      if (lastClickedIndex < 0 || lastClickedIndex >= outlookSession.Contacts.Items.Count)
        return;

      Microsoft.WindowsMobile.PocketOutlook.Contact contactUpdate = outlookSession.Contacts.Items[lastClickedIndex];

      // An empty fid opens the picker with no current link; otherwise the existing fid is passed
      // in.
      string fid = new RegularExpressions(contactUpdate.Body).Extract("fid");

      if (string.IsNullOrEmpty(fid))
      {
        SelectFacebookFriend selection = new SelectFacebookFriend(contactUpdate, null, this);
        if (selection.ShowDialog() == DialogResult.OK)
        {
          // Takes the first FRIEND whose NAME equals the picked name, then copies its FID and
          // PICTURE texts into the notes.
          XmlNodeList friends = xmlFacebook.SelectNodes("//MIVILOR/FACEBOOK/FRIEND[NAME = " + XPathLiteral(selection.FriendSelected) + "]");
          XmlElement friendElement = (XmlElement)friends[0];

          // Empty notes get a whole new mivilor block; otherwise the facebook node is added to
          // the existing XML.
          if (string.IsNullOrEmpty(contactUpdate.Body))
            contactUpdate.Body = "<mivilor><facebook><fid>" + friendElement.GetElementsByTagName("FID")[0].InnerText + "</fid><picture>" + friendElement.GetElementsByTagName("PICTURE")[0].InnerText + "</picture></facebook></mivilor>";
          else
          {
            MiviLor.Tools.XMLHelper xmlHelper = new MiviLor.Tools.XMLHelper(contactUpdate.Body);
            string contactFacebook = "<fid>" + friendElement.GetElementsByTagName("FID")[0].InnerText + "</fid><picture>" + friendElement.GetElementsByTagName("PICTURE")[0].InnerText + "</picture>";
            contactUpdate.Body = xmlHelper.AppendContactNode("facebook", contactFacebook);
          }

          BackUp.selfUpdate = true;
          // Saves the changed Body to the Outlook contact store.
          contactUpdate.Update();
          // Change marks the row as linked; an aborted dialog sets it back to Add.
          listViewContacts.Items[lastClickedIndex].ImageIndex = (int)ImageType.Change;
        }
        else
          if (selection.DialogResult == DialogResult.Abort)
            listViewContacts.Items[lastClickedIndex].ImageIndex = (int)ImageType.Add;
      }
      else
      {
        // Same flow as the unlinked branch, except that the picker receives the current fid.
        SelectFacebookFriend selection = new SelectFacebookFriend(contactUpdate, fid, this);
        if (selection.ShowDialog() == DialogResult.OK)
        {
          XmlNodeList friends = xmlFacebook.SelectNodes("//MIVILOR/FACEBOOK/FRIEND[NAME = " + XPathLiteral(selection.FriendSelected) + "]");
          XmlElement friendElement = (XmlElement)friends[0];

          if (string.IsNullOrEmpty(contactUpdate.Body))
            contactUpdate.Body = "<mivilor><facebook><fid>" + friendElement.GetElementsByTagName("FID")[0].InnerText + "</fid><picture>" + friendElement.GetElementsByTagName("PICTURE")[0].InnerText + "</picture></facebook></mivilor>";
          else
          {
            MiviLor.Tools.XMLHelper xmlHelper = new MiviLor.Tools.XMLHelper(contactUpdate.Body);
            string contactFacebook = "<fid>" + friendElement.GetElementsByTagName("FID")[0].InnerText + "</fid><picture>" + friendElement.GetElementsByTagName("PICTURE")[0].InnerText + "</picture>";
            contactUpdate.Body = xmlHelper.AppendContactNode("facebook", contactFacebook);
          }

          BackUp.selfUpdate = true;
          contactUpdate.Update();
          listViewContacts.Items[lastClickedIndex].ImageIndex = (int)ImageType.Change;
        }
        else
          if (selection.DialogResult == DialogResult.Abort)
            listViewContacts.Items[lastClickedIndex].ImageIndex = (int)ImageType.Add;
      }
    }

    /// <summary>
    /// Left is (working width − 180) / 2; a width of 240 gives Left 30.
    /// </summary>
    private void FTabControl_Resize(object sender, EventArgs e)
    { btnSetup.Left = (Screen.PrimaryScreen.WorkingArea.Width - 180) / 2; }
  }
}
