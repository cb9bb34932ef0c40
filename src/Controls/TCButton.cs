/*
 * Button2 subclass that gives every instance the same look: resource images for the normal and
 * active states, a dark gray border and text, and white text while active.
 */
using OpenNETCF.Windows.Forms;
using System.Drawing;

namespace MiviLor.Controls
{
    public class TCButton : Button2
    {
        #region contructor
        public TCButton()
        {
            this.BackgroundImage = Properties.Resources.btn_us;
            this.ActiveBackgroundImage = Properties.Resources.btn_se;
            this.BorderColor = Color.FromArgb(66, 66, 66);
            this.DisabledBorderColor = Color.FromArgb(66, 66, 66);
            this.ForeColor = Color.FromArgb(66, 66, 66);
            this.ActiveForeColor = Color.White;
            this.TransparentImage = false;

        }
        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }

    }
}
