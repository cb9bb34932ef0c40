using System;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using MiviLor.Controls;
using MiviLor.Framework;
using MiviLor.Globalization;
using MiviLor.Properties;
using MiviLor.Tools;

namespace MiviLor.Components.Auxiliaries
{
	/// <summary>
	/// The Twitter tab: the account, the message and the options of Twitter, kept in
	/// twitter.dat; the account is also sent to the service.
	/// </summary>
	public class TWTTabControl : TCTab
	{
		private CheckBox cbActive;
		private CheckBox cbHideCallName;
		private Label lblUsername;
		private TextBox txtUsername;
		private Label lblPassword;
		private TextBox txtPassword;
		private Label lblMessage;
		private TextBox txtMessage;
		private TCButton btnSave;
		private Twitter parent;

		public TWTTabControl()
		{
			InitializeComponent();

			TabName = L.e("Twitter");
			TabImageSelected = Resources.btnTwitter_se;
			TabImageUnselected = Resources.btnTwitter_us;
			this.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// parent stays null until this runs, and btnSave_Click relies on it.
		/// </summary>
		public override void Initialize()
		{
			parent = (Twitter)TCComponentLoader.Get(typeof(Twitter).FullName);
			cbActive.Checked = parent.V.Active;
			cbHideCallName.Checked = parent.V.HideCallName;
			txtUsername.Text = parent.V.Username;
			txtPassword.Text = parent.V.Password;
			txtMessage.Text = parent.V.Message;
		}

		#region Designer

		private void InitializeComponent()
		{
			this.cbActive = new CheckBox();
			this.cbHideCallName = new CheckBox();
			this.lblUsername = new Label();
			this.txtUsername = new TextBox();
			this.lblPassword = new Label();
			this.txtPassword = new TextBox();
			this.lblMessage = new Label();
			this.txtMessage = new TextBox();
			this.btnSave = new TCButton();
			this.SuspendLayout();
			// 
			// cbActive
			// 
			this.cbActive.ForeColor = Color.FromArgb(66, 66, 66);
			this.cbActive.Location = new Point(5, 4);
			this.cbActive.Name = "cbActive";
			this.cbActive.Size = new Size(222, 20);
			this.cbActive.TabIndex = 0;
			this.cbActive.Text = L.e("Post my calls on Twitter.");
			// 
			// cbHideCallName
			// 
			this.cbHideCallName.ForeColor = Color.FromArgb(66, 66, 66);
			this.cbHideCallName.Location = new Point(5, 24);
			this.cbHideCallName.Name = "cbHideCallName";
			this.cbHideCallName.Size = new Size(222, 20);
			this.cbHideCallName.TabIndex = 1;
			this.cbHideCallName.Text = L.e("Hide the caller's name.");
			// 
			// lblUsername
			// 
			this.lblUsername.ForeColor = Color.FromArgb(66, 66, 66);
			this.lblUsername.Location = new Point(5, 48);
			this.lblUsername.Name = "lblUsername";
			this.lblUsername.Size = new Size(80, 20);
			this.lblUsername.Text = L.e("User name");
			// 
			// txtUsername
			// 
			this.txtUsername.Location = new Point(90, 46);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new Size(137, 21);
			this.txtUsername.TabIndex = 2;
			// 
			// lblPassword
			// 
			this.lblPassword.ForeColor = Color.FromArgb(66, 66, 66);
			this.lblPassword.Location = new Point(5, 74);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new Size(80, 20);
			this.lblPassword.Text = L.e("Password");
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new Point(90, 72);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new Size(137, 21);
			this.txtPassword.TabIndex = 3;
			// 
			// lblMessage
			// 
			this.lblMessage.ForeColor = Color.FromArgb(66, 66, 66);
			this.lblMessage.Location = new Point(5, 100);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new Size(222, 20);
			this.lblMessage.Text = L.e("Message");
			// 
			// txtMessage
			// 
			this.txtMessage.Location = new Point(5, 120);
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.Size = new Size(222, 50);
			this.txtMessage.TabIndex = 4;
			// 
			// btnSave
			// 
			this.btnSave.Location = new Point(155, 176);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(72, 24);
			this.btnSave.TabIndex = 5;
			this.btnSave.Text = L.e("Save");
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			// 
			// TWTTabControl
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.Controls.Add(this.cbActive);
			this.Controls.Add(this.cbHideCallName);
			this.Controls.Add(this.lblUsername);
			this.Controls.Add(this.txtUsername);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.txtMessage);
			this.Controls.Add(this.btnSave);
			this.Name = "TWTTabControl";
			this.Size = new Size(232, 268);
			this.ResumeLayout(false);
		}

		#endregion

		private void btnSave_Click(object sender, EventArgs e)
		{
			parent.V.Active = cbActive.Checked;
			parent.V.HideCallName = cbHideCallName.Checked;
			parent.V.Username = txtUsername.Text;
			parent.V.Password = txtPassword.Text;
			parent.V.Message = txtMessage.Text;
			// The file is written before the send starts, so the settings are kept even when the
			// service cannot be reached.
			Settings.Save(parent.TwitterFile, parent.V);
			// The request runs on a worker thread so the tab does not wait on the network;
			// TCShowDialog shows its result on the windows' thread.
			ThreadManager.StartThread(new Thread(SendAccount));
		}

		/// <summary>
		/// Sends the account to the service, which posts for it when a call is answered.
		/// </summary>
		private void SendAccount()
		{
			// Stays empty when the request throws WebException, which leads to the
			// connection-error message; other exceptions are not caught here.
			string saved = string.Empty;
			try
			{
				// Values come from parent.V, which btnSave_Click has just filled, not from the
				// text boxes.
				string page = Web.GetPage(Web.RequestURL2 + Web.EncryptURLArgs("registerid=" + TCSettings.V.RegisterID + "&app=twitter&action=account"
					+ "&username=" + parent.V.Username + "&password=" + parent.V.Password + "&message=" + parent.V.Message + "&trial=" + TCSettings.V.Trial));
				saved = new XMLHelper(page).Extract("TWITTER_ACCOUNT_SAVED");
			}
			catch (WebException)
			{
			}
			// Only the exact text "TRUE" counts as saved.
			if (saved == "TRUE")
				TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Twitter"), L.e("Your Twitter account was saved."));
			else
				TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Connection error"), L.e("Your Twitter account could not be saved.") + " " + L.e("Please, try again."));
		}
	}
}
