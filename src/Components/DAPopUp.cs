/*
 * Borderless, top-most modal prompt that asks Yes or No and, when the remember box is checked (it
 * starts checked), saves the answer to the service redirect setting before closing. ShowDialog may
 * be called from any thread: off the UI thread it runs the modal loop through Invoke and then
 * reads back the DialogResult that the button handlers set.
 */
using System;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms; 

namespace MiviLor.Components
{
    public partial class DAPopUp : Form
    {
        #region constructor
        public DAPopUp()
        {
            InitializeComponent();
        }
        #endregion


        public new DialogResult ShowDialog()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the modal loop inside ShowDialogInvoke ends, so butYes_Click
                // or butNo_Click has already set DialogResult when it is read below.
                this.Invoke(new EventHandler(this.ShowDialogInvoke));

                return this.DialogResult;
            }
            else
            {
                return base.ShowDialog();
            }
        }

        public void ShowDialogInvoke(object sender, EventArgs e)
        {
            base.ShowDialog();
        }

        private void butYes_Click(object sender, EventArgs e)
        {
            if (this.checkRememeber.Checked)
            {
                // The remembered choice is Redirect for Yes and NotRedirect for No. Nothing is
                // stored when the box is cleared.
                Tools.TCSettings.V.DAServiceRedirect = (int)Tools.DAServiceRedirect.Redirect;
            }
            // Setting DialogResult before Close gives ShowDialog its return value on both the
            // direct and the invoked path.
            this.DialogResult = DialogResult.Yes;
            Close();
        }

        private void butNo_Click(object sender, EventArgs e)
        {
            if (this.checkRememeber.Checked)
            {
                Tools.TCSettings.V.DAServiceRedirect = (int)Tools.DAServiceRedirect.NotRedirect;
            }
            this.DialogResult = DialogResult.No;
            Close();
        }
        private void butNo_MouseDown(object sender, MouseEventArgs e)
        {
            this.butNo.Text = Globalization.L.e("No");
        }

        private void butNo_MouseUp(object sender, MouseEventArgs e)
        {
            this.butNo.Text = "";
        }

        private void butYes_MouseDown(object sender, MouseEventArgs e)
        {
            this.butYes.Text = Globalization.L.e("Yes");
        }

        private void butYes_MouseUp(object sender, MouseEventArgs e)
        {
            this.butYes.Text = "";
        }

    }
}
