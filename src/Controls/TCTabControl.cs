using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiviLor.Framework;

namespace MiviLor.Controls
{
	/// <summary>
	/// The main window's tabs: a strip of named buttons at the bottom, the selected tab's panel
	/// above it, and a help button for the selected tab's help text.
	/// </summary>
	public class TCTabControl : UserControl
	{
		#region Variables

		private class Tab
		{
			public Panel Panel;
			public Label Button;
			public Image ImageSelected;
			public Image ImageUnselected;
			public string Help;
			public string Name;
		}

		private List<Tab> tabs = new List<Tab>();
		private int selectedItem = -1;
		private Panel strip;
		private PictureBox btnHelp;

		#endregion

		#region Constructor

		public TCTabControl()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.strip = new Panel();
			this.btnHelp = new PictureBox();
			this.strip.SuspendLayout();
			this.SuspendLayout();
			// 
			// strip
			// 
			this.strip.BackColor = Color.FromArgb(66, 66, 66);
			this.strip.Controls.Add(this.btnHelp);
			this.strip.Dock = DockStyle.Bottom;
			this.strip.Name = "strip";
			this.strip.Size = new Size(240, 34);
			this.strip.Resize += new EventHandler(this.strip_Resize);
			// 
			// btnHelp
			// 
			this.btnHelp.Dock = DockStyle.Right;
			this.btnHelp.Image = Properties.Resources.help;
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new Size(16, 34);
			this.btnHelp.SizeMode = PictureBoxSizeMode.CenterImage;
			this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
			// 
			// TCTabControl
			// 
			this.Controls.Add(this.strip);
			this.Name = "TCTabControl";
			this.Size = new Size(240, 268);
			this.strip.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Properties

		public int Count
		{
			get { return tabs.Count; }
		}

		/// <summary>
		/// Shows the panel of this tab and hides the others; -1 shows none.
		/// </summary>
		public int SelectedItem
		{
			get { return selectedItem; }
			set
			{
				// The value is not range-checked; an index outside the tabs hides every panel.
				selectedItem = value;
				for (int i = 0; i < tabs.Count; i++)
				{
					bool selected = i == selectedItem;
					tabs[i].Panel.Visible = selected;
					tabs[i].Button.Image = selected ? tabs[i].ImageSelected : tabs[i].ImageUnselected;
					tabs[i].Button.BackColor = selected ? Color.White : Color.FromArgb(66, 66, 66);
					tabs[i].Button.ForeColor = selected ? Color.FromArgb(66, 66, 66) : Color.White;
				}
				// The help button and TabFocus apply only to an existing tab.
				if (selectedItem < 0 || selectedItem >= tabs.Count)
					return;
				btnHelp.Visible = !string.IsNullOrEmpty(tabs[selectedItem].Help);
				// Brought to the front so the fill-docked panel covers the other panels.
				tabs[selectedItem].Panel.BringToFront();
				// TabFocus is called only when the panel's first control is a TCTab.
				if (tabs[selectedItem].Panel.Controls.Count > 0 && tabs[selectedItem].Panel.Controls[0] is TCTab)
					((TCTab)tabs[selectedItem].Panel.Controls[0]).TabFocus();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds a tab. The panel stays shown until a tab is selected, so the page put on it
		/// gets its window at once.
		/// </summary>
		public void AddTab(Panel panel, Image imageSelected, Image imageUnselected, string help, string name)
		{
			Tab tab = new Tab();
			tab.Panel = panel;
			tab.ImageSelected = imageSelected;
			tab.ImageUnselected = imageUnselected;
			tab.Help = help;
			tab.Name = name;
			tab.Button = new Label();
			tab.Button.Text = name;
			tab.Button.Font = new Font("Tahoma", 5.5F, FontStyle.Regular);
			tab.Button.ForeColor = Color.White;
			tab.Button.Image = imageUnselected;
			tab.Button.ImageAlign = ContentAlignment.TopCenter;
			tab.Button.TextAlign = ContentAlignment.BottomCenter;
			// The tab's index when it is added; tabs are never removed here, so it stays valid.
			tab.Button.Tag = tabs.Count;
			tab.Button.Click += new EventHandler(this.tabButton_Click);
			tabs.Add(tab);

			panel.Dock = DockStyle.Fill;
			this.Controls.Add(panel);
			// At the front of the z-order the panel is docked last, so it fills the space above
			// the bottom-docked strip.
			panel.BringToFront();
			this.strip.Controls.Add(tab.Button);
			// Relays the buttons out for the new tab count.
			strip_Resize(null, null);
		}

		#endregion

		#region Events

		private void tabButton_Click(object sender, EventArgs e)
		{
			this.SelectedItem = (int)((Label)sender).Tag;
			// Raised after the selection changes, so Click handlers see the new SelectedItem.
			OnClick(e);
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			if (selectedItem >= 0 && selectedItem < tabs.Count && !string.IsNullOrEmpty(tabs[selectedItem].Help))
				TCShowDialog.Instance.ShowDialog("MiviLor", tabs[selectedItem].Name, tabs[selectedItem].Help);
		}

		private void strip_Resize(object sender, EventArgs e)
		{
			// Avoids dividing by zero when there are no tabs.
			if (tabs.Count == 0)
				return;
			// The width left of the help button is shared evenly, e.g. (240 - 16) / 4 = 56;
			// integer division leaves any remainder unused, e.g. 3 tabs get 74 each and 2 pixels
			// stay empty.
			int width = (strip.Width - btnHelp.Width) / tabs.Count;
			for (int i = 0; i < tabs.Count; i++)
			{
				tabs[i].Button.Bounds = new Rectangle(i * width, 0, width, strip.Height);
			}
		}

		#endregion
	}
}
