using System;
using System.Drawing;
using System.Windows.Forms;
using MiviLor.Globalization;

namespace MiviLor.Controls
{
	/// <summary>
	/// Modal message box of the program. It may be called from any thread: the box is shown
	/// on the thread of the program's windows.
	/// </summary>
	public class TCShowDialog : Form
	{
		private delegate DialogResult ShowDialogHandler(string title, string caption, string message);

		private Label lblCaption;
		private Label lblMessage;
		private Button btnOK;
		private Button btnNo;

		/// <summary>
		/// A new box for each message, so boxes asked for by several threads do not clash.
		/// </summary>
		public static TCShowDialog Instance
		{
			get { return new TCShowDialog(); }
		}

		protected TCShowDialog()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblCaption = new Label();
			this.lblMessage = new Label();
			this.btnOK = new Button();
			this.btnNo = new Button();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.Font = new Font("Tahoma", 10F, FontStyle.Bold);
			this.lblCaption.ForeColor = Color.FromArgb(66, 66, 66);
			this.lblCaption.Location = new Point(5, 5);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new Size(230, 20);
			// 
			// lblMessage
			// 
			this.lblMessage.ForeColor = Color.FromArgb(66, 66, 66);
			this.lblMessage.Location = new Point(5, 30);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new Size(230, 100);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(150, 135);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(80, 25);
			this.btnOK.Text = L.e("OK");
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = DialogResult.No;
			this.btnNo.Location = new Point(60, 135);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new Size(80, 25);
			this.btnNo.Text = L.e("No");
			this.btnNo.Visible = false;
			// 
			// TCShowDialog
			// 
			this.AcceptButton = this.btnOK;
			this.BackColor = Color.White;
			this.ClientSize = new Size(240, 165);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnNo);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TCShowDialog";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Turns the box into a Yes / No question.
		/// </summary>
		protected void AskYesNo()
		{
			this.btnOK.DialogResult = DialogResult.Yes;
			this.btnOK.Text = L.e("Yes");
			this.btnNo.Visible = true;
		}

		public DialogResult ShowDialog(string title, string caption, string message)
		{
			Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
			if (owner != null && owner.InvokeRequired)
				return (DialogResult)owner.Invoke(new ShowDialogHandler(this.ShowDialog), title, caption, message);
			this.Text = title;
			this.lblCaption.Text = caption;
			this.lblMessage.Text = message;
			DialogResult result = base.ShowDialog();
			this.Dispose();
			return result;
		}
	}

	/// <summary>
	/// A TCShowDialog that asks Yes or No.
	/// </summary>
	public class TCYesNoDialog : TCShowDialog
	{
		public TCYesNoDialog()
		{
			AskYesNo();
		}
	}
}
