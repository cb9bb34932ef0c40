using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Microsoft.WindowsMobile.PocketOutlook;
using MiviLor.Globalization;

namespace MiviLor.Components.Auxiliaries
{
	/// <summary>
	/// Picks the Facebook friend linked to a contact. OK gives the friend's name in
	/// FriendSelected; Abort removes the contact's link.
	/// </summary>
	public class SelectFacebookFriend : Form
	{
		private Label lblContact;
		private ListBox listFriends;
		private Panel panelButtons;
		private Button btnOK;
		private Button btnRemove;
		private Button btnCancel;
		private Contact contact;
		private XmlNodeList friends;

		public string FriendSelected = string.Empty;

		/// <summary>
		/// fid is the contact's current link; an empty fid means no link and disables Remove.
		/// </summary>
		public SelectFacebookFriend(Contact contact, string fid, FTabControl parent)
		{
			InitializeComponent();
			this.contact = contact;
			lblContact.Text = contact.FirstName + (string.IsNullOrEmpty(contact.LastName) ? "" : " " + contact.LastName);
			btnRemove.Enabled = !string.IsNullOrEmpty(fid);

			// The friend list is downloaded only on first use; xmlFacebook is read right after
			// without a null check.
			if (parent.xmlFacebook == null)
				parent.DownloadServerListFriend();
			friends = parent.xmlFacebook.SelectNodes("//MIVILOR/FACEBOOK/FRIEND");
			foreach (XmlElement friend in friends)
			{
				// One item is added per friend, in order, so list index and friend position match.
				listFriends.Items.Add(friend.GetElementsByTagName("NAME")[0].InnerText);
				// If several friends carry this fid, the last one stays selected.
				if (friend.GetElementsByTagName("FID")[0].InnerText == fid)
					listFriends.SelectedIndex = listFriends.Items.Count - 1;
			}
		}

		#region Designer

		private void InitializeComponent()
		{
			this.lblContact = new Label();
			this.listFriends = new ListBox();
			this.panelButtons = new Panel();
			this.btnOK = new Button();
			this.btnRemove = new Button();
			this.btnCancel = new Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblContact
			// 
			this.lblContact.Dock = DockStyle.Top;
			this.lblContact.Font = new Font("Tahoma", 10F, FontStyle.Bold);
			this.lblContact.ForeColor = Color.FromArgb(66, 66, 66);
			this.lblContact.Name = "lblContact";
			this.lblContact.Size = new Size(240, 22);
			// 
			// listFriends
			// 
			this.listFriends.Dock = DockStyle.Fill;
			this.listFriends.Name = "listFriends";
			this.listFriends.TabIndex = 0;
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnOK);
			this.panelButtons.Controls.Add(this.btnRemove);
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Dock = DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new Size(240, 30);
			// 
			// btnOK
			// 
			this.btnOK.Location = new Point(2, 3);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(76, 24);
			this.btnOK.Text = L.e("OK");
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new Point(82, 3);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new Size(76, 24);
			this.btnRemove.Text = L.e("Remove link");
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(162, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(76, 24);
			this.btnCancel.Text = L.e("Cancel");
			// 
			// SelectFacebookFriend
			// 
			this.BackColor = Color.White;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(240, 268);
			this.Controls.Add(this.listFriends);
			this.Controls.Add(this.lblContact);
			this.Controls.Add(this.panelButtons);
			this.MinimizeBox = false;
			this.Name = "SelectFacebookFriend";
			this.Text = L.e("Facebook");
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private void btnOK_Click(object sender, EventArgs e)
		{
			// OK with nothing selected keeps the dialog open.
			if (listFriends.SelectedIndex < 0)
				return;
			FriendSelected = (string)listFriends.SelectedItem;
			this.DialogResult = DialogResult.OK;
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			// The non-greedy match removes each facebook node separately, keeping text between two
			// nodes; Singleline lets it span line breaks.
			contact.Body = Regex.Replace(contact.Body, "<facebook>.*?</facebook>", string.Empty, RegexOptions.Singleline);
			BackUp.selfUpdate = true;
			contact.Update();
			// Abort tells the caller the link was removed rather than changed.
			this.DialogResult = DialogResult.Abort;
		}
	}
}
