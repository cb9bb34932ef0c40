using System;
using System.Drawing;
using System.Windows.Forms;
using MiviLor.Controls;
using MiviLor.Framework;
using MiviLor.Globalization;
using MiviLor.Gui;
using MiviLor.Properties;
using MiviLor.Tools;

namespace MiviLor.Components.Auxiliaries
{
	/// <summary>
	/// The Search tab: looks up a typed number through the pop-up, as a call does.
	/// </summary>
	public class PNSTabControl : TCTab
	{
		private Label lblNumber;
		private TextBox txtNumber;
		private TCButton btnSearch;

		public PNSTabControl()
		{
			InitializeComponent();

			TabImageSelected = Resources.btnSearch_se;
			TabImageUnselected = Resources.btnSearch_us;
			this.Dock = DockStyle.Fill;
		}

		#region Designer

		private void InitializeComponent()
		{
			this.lblNumber = new Label();
			this.txtNumber = new TextBox();
			this.btnSearch = new TCButton();
			this.SuspendLayout();
			// 
			// lblNumber
			// 
			this.lblNumber.ForeColor = Color.FromArgb(66, 66, 66);
			this.lblNumber.Location = new Point(5, 5);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new Size(222, 20);
			this.lblNumber.Text = L.e("Number or name to search");
			// 
			// txtNumber
			// 
			this.txtNumber.Font = new Font("Tahoma", 11F, FontStyle.Regular);
			this.txtNumber.ForeColor = Color.FromArgb(66, 66, 66);
			this.txtNumber.Location = new Point(5, 28);
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new Size(145, 24);
			this.txtNumber.TabIndex = 1;
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new Point(155, 28);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new Size(72, 24);
			this.btnSearch.TabIndex = 2;
			this.btnSearch.Text = L.e("Search");
			this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
			// 
			// PNSTabControl
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.Controls.Add(this.lblNumber);
			this.Controls.Add(this.txtNumber);
			this.Controls.Add(this.btnSearch);
			this.Name = "PNSTabControl";
			this.Size = new Size(232, 268);
			this.ResumeLayout(false);
		}

		#endregion

		private void btnSearch_Click(object sender, EventArgs e)
		{
			// An empty box starts no lookup.
			if (string.IsNullOrEmpty(txtNumber.Text))
				return;
			// Only word characters and dots are kept for the comparison, e.g. "+34 (91) 555-12"
			// gives "349155512"; the pop-up still receives the text as typed.
			TCSettings.V.LastNumberToCompare = System.Text.RegularExpressions.Regex.Replace(txtNumber.Text, @"[^\w\.]", "");
			PopUp.Instance.Clear();
			PopUp.Instance.Execute(PopUpType.NumberOperation, txtNumber.Text);
		}
	}
}
