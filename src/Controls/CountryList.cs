/*
 * Fills a list view with flag icons and names from the country collection in TCSettings.V,
 * preselects the stored country, and passes user selections on to the handler given through
 * SetParentHandler. List rows are added in collection order, so a row index is also an index into
 * _Countries. AdjustSize stretches the control to the primary screen's working width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiviLor.Tools;

namespace MiviLor.Controls
{
    public partial class CountryList : UserControl
    {
        /// <summary>
        /// Stays -1 until a row is selected, and then keeps the last selected row.
        /// </summary>
        public int lvClickedIndex = -1;

        public CountryList()
        {
            InitializeComponent();
        }

        private event EventHandler onListSelectedIndexChanged;

        public void SetParentHandler(EventHandler onSelectionChanged)
        {
            this.onListSelectedIndexChanged = onSelectionChanged;
        }

        public void UpdateList()
        {
            try
            {
                listViewCountry.Items.Clear();
                for (int i = 0; i < TCSettings.V._Countries.Count; i++)
                {
                    // On a working area 340 pixels wide or less, flags use 16x14 instead of the
                    // designer's 32x28.
                    if (Screen.PrimaryScreen.WorkingArea.Width <= 340)
                    {
                        flagList.ImageSize = new Size(16, 14);
                    }
                    string countryName = TCSettings.V._Countries[i].Name;
                    ListViewItem item = new ListViewItem(countryName);
                    item.ImageIndex = TCSettings.V._Countries[i].FlagID;
                    listViewCountry.Items.Add(item);
                    if (!String.IsNullOrEmpty(TCSettings.V.Country))
                    {
                        // Matching is by prefix: an entry is selected when the stored country
                        // begins with its ID.
                        if(TCSettings.V.Country.StartsWith(TCSettings.V._Countries[i].ID))
                        {
                            // Index i is the row just added, because the list was cleared before
                            // the loop.
                            listViewCountry.Items[i].Selected = true;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void listViewCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewCountry.SelectedIndices.Count != 0)
            {
                lvClickedIndex = listViewCountry.SelectedIndices[0];
            }
            else
            {
                return;
            }
            // Re-checked against the current collection size, which may have changed since
            // UpdateList filled the rows.
            if (lvClickedIndex < 0 || lvClickedIndex >= TCSettings.V._Countries.Count)
            {
                return;
            }
            this.Invoke(onListSelectedIndexChanged);
        }

        public void AdjustSize(float heightToWidth, DockStyle ds)
        {
            this.SuspendLayout();
            this.Width = Screen.PrimaryScreen.WorkingArea.Width;
            // For example, a width of 240 and a ratio of 0.5 give a height of 120.
            this.Height = (int)(this.Width * heightToWidth);
            this.Dock = ds;
            this.ResumeLayout();
        }

        public void AdjustSize(int offset, DockStyle ds)
        {
            this.SuspendLayout();
            this.Width = Screen.PrimaryScreen.WorkingArea.Width;
            // For example, a 320-high working area at Y 26 with offset 30 gives 320 - 30 - 26 =
            // 264.
            this.Height = Screen.PrimaryScreen.WorkingArea.Height - offset - Screen.PrimaryScreen.WorkingArea.Y;
            this.Dock = ds;
            this.ResumeLayout();
        }
    }
}
