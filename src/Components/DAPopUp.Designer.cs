namespace MiviLor.Components
{
    partial class DAPopUp
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DAPopUp));
            this.checkRememeber = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.pbDALogo = new System.Windows.Forms.PictureBox();
            this.butNo = new MiviLor.Controls.TCButton();
            this.butYes = new MiviLor.Controls.TCButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkRememeber
            // 
            this.checkRememeber.Checked = true;
            this.checkRememeber.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkRememeber, "checkRememeber");
            this.checkRememeber.ForeColor = System.Drawing.Color.FromArgb(90, 90, 110);
            this.checkRememeber.Name = "checkRememeber";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.butNo);
            this.panel1.Controls.Add(this.butYes);
            this.panel1.Controls.Add(this.checkRememeber);
            this.panel1.Controls.Add(this.lblDescription);
            this.panel1.Controls.Add(this.pbDALogo);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.ForeColor = System.Drawing.Color.FromArgb(40, 40, 70);
            this.lblDescription.Name = "lblDescription";
            // 
            // pbDALogo
            // 
            resources.ApplyResources(this.pbDALogo, "pbDALogo");
            this.pbDALogo.Name = "pbDALogo";
            // 
            // butNo
            // 
            this.butNo.ActiveBackgroundImage = ((System.Drawing.Image)(resources.GetObject("butNo.ActiveBackgroundImage")));
            this.butNo.ActiveBorderColor = System.Drawing.Color.Empty;
            this.butNo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("butNo.BackgroundImage")));
            resources.ApplyResources(this.butNo, "butNo");
            this.butNo.Name = "butNo";
            this.butNo.Click += new System.EventHandler(this.butNo_Click);
            // 
            // butYes
            // 
            this.butYes.ActiveBackgroundImage = ((System.Drawing.Image)(resources.GetObject("butYes.ActiveBackgroundImage")));
            this.butYes.ActiveBorderColor = System.Drawing.Color.Empty;
            this.butYes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("butYes.BackgroundImage")));
            resources.ApplyResources(this.butYes, "butYes");
            this.butYes.Name = "butYes";
            this.butYes.Click += new System.EventHandler(this.butYes_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            // 
            // DAPopUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.Name = "DAPopUp";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private MiviLor.Controls.TCButton butNo;
        private MiviLor.Controls.TCButton butYes;
        private System.Windows.Forms.CheckBox checkRememeber;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label lblDescription;
        public System.Windows.Forms.PictureBox pbDALogo;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
