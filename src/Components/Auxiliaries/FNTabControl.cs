/*
 * Shows and edits the blocked-number list in a tab, keeping the server's list, the local [Filters]
 * table and the ListView in step. A timer runs LoadList on a worker thread. LoadList fetches the
 * server list and hands UpdateListInvoke to the UI thread, which rebuilds the view from the reply,
 * or from the table when there is none. The add and remove buttons first ask the FilterNumber
 * parent to change the server list, and only on success touch the view and table. The checkbox
 * writes the block setting to the parent's settings file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using MiviLor.Controls;
using MiviLor.Framework;
using MiviLor.Globalization;
using MiviLor.Properties;
using MiviLor.Tools;
using System.Text.RegularExpressions;
using System.Data.SqlServerCe;

namespace MiviLor.Components.Auxiliaries
{
	public class FNTabControl : TCTab
	{
		/// <summary>
		/// Starts true, so setting cbEnable.Checked in the constructor does not save settings;
		/// LoadList sets it again while loading, so both handlers ignore events until the load
		/// finishes.
		/// </summary>
		bool showFirstTime = true;
		private CheckBox cbEnable;
		private TextBox txtNumber;
		private TCButton btnAdd;
		private TCButton btnRemoveSelected;
		private TCButton btnRemoveAll;
		private Panel panel2;
		private Panel panel3;
		private Panel panel1;
		internal ListView listView;
		private FilterNumber parent;
		/// <summary>
		/// Raw reply of the last LoadList; a failed request leaves the earlier value, and a null or
		/// empty value makes UpdateListInvoke read the local table instead.
		/// </summary>
		string xmlFilterResults;

		System.Windows.Forms.Timer updateListTimer = new System.Windows.Forms.Timer();

		public FNTabControl()
		{
			InitializeComponent();
			this.parent = (FilterNumber)TCComponentLoader.Get(typeof(FilterNumber).FullName);
			// Setting Checked here raises CheckStateChanged, which returns early because
			// showFirstTime is still true.
			this.cbEnable.Checked = this.parent.V.Block;
			
			TabImageSelected = Resources.btnFilter_se;
			TabImageUnselected = Resources.btnFilter_us;
			this.Dock = DockStyle.Fill;

			this.updateListTimer.Interval = 20000;
			this.updateListTimer.Tick += new EventHandler(updateListTimer_Tick);
			this.updateListTimer.Enabled = true;

			// Runs one load right away instead of waiting for the first 20-second tick.
			updateListTimer_Tick(null, null);
		}

		void updateListTimer_Tick(object sender, EventArgs e)
		{
			ThreadManager.StartThread(new Thread(this.LoadList));
		}

		void UpdateListInvoke(object sender, EventArgs e)
		{
			listView.Clear();

			//Update database and refresh list
			if (string.IsNullOrEmpty(this.xmlFilterResults))
			{
				// Fallback when the server gave nothing: show the stored rows, newest first; "hh"
				// gives a 12-hour clock.
				SQLHelperRow[] rows = SQLHelper.Select("SELECT * FROM [Filters] ORDER BY [Date] DESC;");
				for (int i = 0; i < rows.Length; i++)
				{
					DateTime date = (DateTime)rows[i].Values["Date"];
					ListViewItem item = new ListViewItem();
					item.Text = "[" + date.ToString("yy-MM-dd hh:mm") + "] " + rows[i].Values["Number"];
					item.Tag = rows[i].Values["Number"];
					listView.Items.Add(item);
				}
				return;
			}

			StringBuilder sqlQuery = new StringBuilder();

			string filters = new RegularExpressions(this.xmlFilterResults).Extract("CALL_FILTER_LIST").Split(new char[] { '|' })[0];
			XMLHelper xmlResponse = new XMLHelper(this.xmlFilterResults);

			// NUMBER and DATE arrays are matched by index, so the reply must carry one date per
			// number or dates[i] throws.
			string[] numbers = xmlResponse.ExtractArr("NUMBER");
			string[] dates = xmlResponse.ExtractArr("DATE");
			
			// numbers[i] and dates[i] belong together; empty numbers are skipped, and a server
			// date "yyyy-MM-dd" is shown as "yyyy/MM/dd".
			for (int i = 0; i < numbers.Length; i++)
			{
				if (!string.IsNullOrEmpty(numbers[i]))
				{
					ListViewItem item = new ListViewItem();
					item.Text = "[" + dates[i].Replace('-', '/') + "] " + numbers[i];
					item.Tag = numbers[i];
					listView.Items.Add(item);

					sqlQuery.Append("INSERT INTO [Filters] ([Date],[Number]) VALUES ('" + EscapeSql(dates[i]) + "','" + EscapeSql(numbers[i]) + "'); ");
				}
			}

			//INSERT INTO FILTERS DATABASE
			try
			{
				// The table is emptied and refilled from the reply, so it mirrors the server; a
				// database error is swallowed and the view still shows the server list.
				SQLHelper.Query("DELETE FROM [Filters] WHERE 1=1;");
				foreach (string line in sqlQuery.ToString().Split(new char[] { ';' }))
				{
					SQLHelper.Query(line);
				}
			}
			catch (SqlCeException) { }
		}

		public void LoadList()
		{
			// Non-paying users return before the timer is disabled, so the tick keeps retrying
			// every 20 seconds.
			if (!TCSettings.V.PayingUser)
				return;

			this.showFirstTime = true;

			try
			{
				try
				{
					this.xmlFilterResults = Web.GetPage(Web.RequestURL2 + Web.EncryptURLArgs("registerid=" + TCSettings.V.RegisterID + "&app=call_filter"
						+ "&action=list_call_filter&verify=" + Security.GetVerify()));
				}
				catch (System.Net.WebException) { }
			}
			finally
			{
				// The finally block runs even when the request fails, so the view is still
				// rebuilt; disabling the timer here means later refreshes come only from explicit
				// LoadList calls.
				this.updateListTimer.Enabled = false;

				// ListView may only be touched on the UI thread, hence Invoke from this worker
				// thread.
				listView.Invoke(new EventHandler(UpdateListInvoke));
				this.showFirstTime = false;
			}
		}

		public void AddItem(string date, string number)
		{
			ListViewItem item = new ListViewItem();
			item.Text = "[" + date + "] " + number;
			item.Tag = number;
			listView.Items.Add(item);
			// Database errors are ignored, so the item can be in the view without a stored row.
			try { SQLHelper.Query("INSERT INTO [Filters] ([Date],[Number]) VALUES ('" + EscapeSql(date) + "','" + EscapeSql(number) + "');"); }
			catch (SqlCeException) { }
		}

		private void btnRemoveSelected_Click(object sender, EventArgs e)
		{
			if (!TCSettings.V.PayingUser)
			{
				return;
			}

			bool errors = false; ;
			List<ListViewItem> itemsToRemove = new List<ListViewItem>();
			// Items are only collected here and removed in the next loop, because removing while
			// indexing would skip the item after each removal.
			for (int i = 0; i < listView.Items.Count; i++)
			{
				ListViewItem item = listView.Items[i];
				if (item.Checked)
				{
					if (parent.DeleteFromFilters((string)item.Tag))
					{
						itemsToRemove.Add(item);
					}
					else
					{
						errors = true;
					}
				}
			}

			for (int i = 0; i < itemsToRemove.Count; i++)
			{
				listView.Items.Remove(itemsToRemove[i]);
				try { SQLHelper.Query("DELETE FROM [Filters] WHERE [Number] = '" + EscapeSql((string)itemsToRemove[i].Tag) + "';"); }
				catch (SqlCeException) { }
			}

			if (errors)
			{
				// One dialog covers all failed numbers; those items stay in the list still
				// checked.
				TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Connection error"), L.e("It was not possible delete the selected filters.") + " " + L.e("Please, try again."));
			}
		}

		private void btnRemoveAll_Click(object sender, EventArgs e)
		{
			if (!TCSettings.V.PayingUser)
			{
				return;
			}

			if (this.parent == null)
			{
				this.parent = (FilterNumber)TCComponentLoader.Get(typeof(FilterNumber).FullName);
			}

			if (this.parent.DeleteAllFilters())
			{
				listView.Items.Clear();
				try { SQLHelper.Query("DELETE FROM [Filters] WHERE 1=1;"); }
				catch (SqlCeException) { }
			}
			else
			{
				TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Connection error"), L.e("It was not possible delete all filters.") + " " + L.e("Please, try again."));
			}
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (!TCSettings.V.PayingUser)
			{
				return;
			}

			if (this.parent == null)
			{
				this.parent = (FilterNumber)TCComponentLoader.Get(typeof(FilterNumber).FullName);
			}

			if (!string.IsNullOrEmpty(txtNumber.Text))
			{
				// The server gets the raw text, while the view and table store the formatNumber
				// result with a 24-hour timestamp.
				if (this.parent.AddToFilters(txtNumber.Text, false))
				{
					string date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");
					string number = formatNumber(this.txtNumber.Text);
					AddItem(date, number);
				}
				else
				{
					TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Connection error"), L.e("It was not possible add the filter.") + " " + L.e("Please, try again."));
				}
			}
		}

		private void cbEnable_CheckStateChanged(object sender, EventArgs e)
		{
			if (this.showFirstTime)
				return;

			this.parent.V.Block = this.cbEnable.Checked;
			Settings.Save(this.parent.FilterFile, this.parent.V);
		}

		private void listView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.showFirstTime)
				return;

			this.SuspendLayout();
			if(listView.SelectedIndices.Count!=0)
				listView.Items[listView.SelectedIndices[0]].Checked = !listView.Items[listView.SelectedIndices[0]].Checked;
			this.ResumeLayout(false);
		}

		private string formatNumber(string phoneNumber)
		{
			if (phoneNumber.StartsWith("+"))
			{
				// Every '+' becomes "00", then everything but letters, digits, '_' and '.' is
				// dropped: "+34 600-123" becomes "0034600123".
				phoneNumber = phoneNumber.Replace("+", "00");
			}
			return Regex.Replace(phoneNumber, @"[^\w\.]", "");
		}

		private static string EscapeSql(string value)
		{
			// Doubles single quotes for the SQL string literals above: O'Brien becomes O''Brien;
			// null stays null.
			return value == null ? null : value.Replace("'", "''");
		}
		#region Designer

		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.cbEnable = new CheckBox();
			this.txtNumber = new TextBox();
			this.btnAdd = new TCButton();
			this.btnRemoveSelected = new TCButton();
			this.btnRemoveAll = new TCButton();
			this.panel2 = new Panel();
			this.panel3 = new Panel();
			this.panel1 = new Panel();
			this.listView = new ListView();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbEnable
			// 
			this.cbEnable.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
						| AnchorStyles.Right)));
			this.cbEnable.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
			this.cbEnable.Location = new System.Drawing.Point(5, 4);
			this.cbEnable.Name = "cbEnable";
			this.cbEnable.Size = new System.Drawing.Size(221, 17);
			this.cbEnable.TabIndex = 0;
			this.cbEnable.Text = L.e("Block incoming calls from numbers in list");
			this.cbEnable.CheckStateChanged += new System.EventHandler(this.cbEnable_CheckStateChanged);
			// 
			// txtNumber
			// 
			this.txtNumber.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.txtNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
			this.txtNumber.Location = new System.Drawing.Point(5, 24);
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(138, 24);
			this.txtNumber.TabIndex = 1;
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
						| AnchorStyles.Right)));
			this.btnAdd.Location = new System.Drawing.Point(149, 24);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(73, 23);
			this.btnAdd.TabIndex = 31;
			this.btnAdd.Text = L.e("Add");
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemoveSelected
			// 
			this.btnRemoveSelected.Location = new System.Drawing.Point(5, 2);
			this.btnRemoveSelected.Name = "btnRemoveSelected";
			this.btnRemoveSelected.Size = new System.Drawing.Size(105, 23);
			this.btnRemoveSelected.TabIndex = 33;
			this.btnRemoveSelected.Text = L.e("Remove");
			this.btnRemoveSelected.Click += new System.EventHandler(this.btnRemoveSelected_Click);
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnRemoveAll.Location = new System.Drawing.Point(118, 2);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(105, 23);
			this.btnRemoveAll.TabIndex = 34;
			this.btnRemoveAll.Text = L.e("Remove All");
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.cbEnable);
			this.panel2.Controls.Add(this.txtNumber);
			this.panel2.Controls.Add(this.btnAdd);
			this.panel2.Dock = DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(227, 53);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.btnRemoveAll);
			this.panel3.Controls.Add(this.btnRemoveSelected);
			this.panel3.Dock = DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 300);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(227, 28);
			this.panel3.GotFocus += new System.EventHandler(this.panel3_GotFocus);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.listView);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 53);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(227, 247);
			this.panel1.GotFocus += new System.EventHandler(this.panel1_GotFocus);
			// 
			// listView
			// 
			this.listView.Activation = ItemActivation.OneClick;
			this.listView.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
						| AnchorStyles.Left)
						| AnchorStyles.Right)));
			this.listView.CheckBoxes = true;
			this.listView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
			this.listView.FullRowSelect = true;
			this.listView.HeaderStyle = ColumnHeaderStyle.None;
			this.listView.Location = new System.Drawing.Point(5, 3);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(217, 241);
			this.listView.TabIndex = 38;
			this.listView.View = System.Windows.Forms.View.List;
			this.listView.SelectedIndexChanged += new EventHandler(this.listView_SelectedIndexChanged);
			// 
			// FNTabControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Name = "FNTabControl";
			this.Size = new System.Drawing.Size(227, 328);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void panel1_GotFocus(object sender, EventArgs e)
		{
		}
#endregion

		void panel3_GotFocus(object sender, EventArgs e)
		{
		}
	}
}
