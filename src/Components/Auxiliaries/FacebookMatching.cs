using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Microsoft.WindowsMobile.PocketOutlook;
using MiviLor.Framework;
using MiviLor.Globalization;
using MiviLor.Tools;

namespace MiviLor.Components.Auxiliaries
{
	/// <summary>
	/// Links every address-book contact whose name equals a Facebook friend's name, writing the
	/// friend's fid and picture into the contact's note, and lists the contacts linked.
	/// </summary>
	public class FacebookMatching : Form
	{
		private delegate DialogResult ShowDialogHandler();

		private Label lblResult;
		private ListBox listMatches;
		private Button btnOK;

		public FacebookMatching()
		{
			InitializeComponent();
		}

		#region Designer

		private void InitializeComponent()
		{
			this.lblResult = new Label();
			this.listMatches = new ListBox();
			this.btnOK = new Button();
			this.SuspendLayout();
			// 
			// lblResult
			// 
			this.lblResult.Dock = DockStyle.Top;
			this.lblResult.ForeColor = Color.FromArgb(66, 66, 66);
			this.lblResult.Name = "lblResult";
			this.lblResult.Size = new Size(240, 36);
			this.lblResult.Text = L.e("Loading...");
			// 
			// listMatches
			// 
			this.listMatches.Dock = DockStyle.Fill;
			this.listMatches.Name = "listMatches";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Dock = DockStyle.Bottom;
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(240, 26);
			this.btnOK.Text = L.e("OK");
			// 
			// FacebookMatching
			// 
			this.AcceptButton = this.btnOK;
			this.BackColor = Color.White;
			this.ClientSize = new Size(240, 268);
			this.Controls.Add(this.listMatches);
			this.Controls.Add(this.lblResult);
			this.Controls.Add(this.btnOK);
			this.MinimizeBox = false;
			this.Name = "FacebookMatching";
			this.Text = L.e("Automatching");
			this.Load += new EventHandler(this.FacebookMatching_Load);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Shown on the thread of the program's windows, as it is opened from a worker thread.
		/// </summary>
		public new DialogResult ShowDialog()
		{
			// The first open form's thread owns the program's windows; with no form open the
			// dialog is shown on the calling thread.
			Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
			if (owner != null && owner.InvokeRequired)
				return (DialogResult)owner.Invoke(new ShowDialogHandler(this.ShowDialog));
			return base.ShowDialog();
		}

		private void FacebookMatching_Load(object sender, EventArgs e)
		{
			FTabControl facebookTab = (FTabControl)TCComponentLoader.Get(typeof(Facebook).FullName).TabControl;
			// The friend list is downloaded only on first use; xmlFacebook is read right after
			// without a null check.
			if (facebookTab.xmlFacebook == null)
				facebookTab.DownloadServerListFriend();

			OutlookSession session = new OutlookSession();
			foreach (XmlElement friend in facebookTab.xmlFacebook.SelectNodes("//MIVILOR/FACEBOOK/FRIEND"))
			{
				string friendName = friend.GetElementsByTagName("NAME")[0].InnerText;
				// Every contact is tried against every friend, so all contacts bearing one
				// friend's name are linked and listed.
				for (int i = 0; i < session.Contacts.Items.Count; i++)
				{
					Contact contact = session.Contacts.Items[i];
					// Parts are joined by single spaces and empty ones are dropped, e.g. "Ann",
					// "", "Lee" gives "Ann Lee".
					string contactName = contact.FirstName + (string.IsNullOrEmpty(contact.MiddleName) ? "" : " " + contact.MiddleName) + (string.IsNullOrEmpty(contact.LastName) ? "" : " " + contact.LastName);
					// The comparison ignores case.
					if (string.Compare(contactName, friendName, true) != 0)
						continue;
					contact.Body = new XMLHelper(contact.Body).AppendContactNode("facebook", "<fid>" + friend.GetElementsByTagName("FID")[0].InnerText + "</fid><picture>" + friend.GetElementsByTagName("PICTURE")[0].InnerText + "</picture>");
					// Set before each Update, in the same order SelectFacebookFriend keeps.
					BackUp.selfUpdate = true;
					contact.Update();
					listMatches.Items.Add(contactName);
				}
			}
			// The count is the number of list rows, so a contact linked twice counts twice.
			lblResult.Text = listMatches.Items.Count + " " + L.e("contacts were linked to their Facebook friends.");
		}
	}
}
