using OpenNETCF.Windows.Forms;

namespace MiviLor.Components.Auxiliaries
{
  public partial class FTabControl : MiviLor.Framework.TCTab
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    // *** Facebook Tab ***
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.CheckBox cbEnable;
    private Controls.TCButton btnLoadContacts;
    private System.Windows.Forms.Panel panel2;
    private Button2 btnSetup;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.Label lblCheckingConnection;
    private System.Windows.Forms.Label lblLoading;
    private System.Windows.Forms.ListView listViewContacts;
    private System.Windows.Forms.Timer checkFacebookTimer;


    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTabControl));
      this.panel1 = new System.Windows.Forms.Panel();
      this.listViewContacts = new System.Windows.Forms.ListView();
      this.imageList1 = new System.Windows.Forms.ImageList();
      this.lblLoading = new System.Windows.Forms.Label();
      this.btnLoadContacts = new MiviLor.Controls.TCButton();
      this.cbEnable = new System.Windows.Forms.CheckBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.lblCheckingConnection = new System.Windows.Forms.Label();
      this.btnSetup = new OpenNETCF.Windows.Forms.Button2();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.listViewContacts);
      this.panel1.Controls.Add(this.lblLoading);
      this.panel1.Controls.Add(this.btnLoadContacts);
      this.panel1.Controls.Add(this.cbEnable);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 243);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(232, 101);
      // 
      // listViewContacts
      // 
      this.listViewContacts.Activation = System.Windows.Forms.ItemActivation.OneClick;
      this.listViewContacts.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listViewContacts.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular);
      this.listViewContacts.ForeColor = System.Drawing.SystemColors.ControlText;
      this.listViewContacts.FullRowSelect = true;
      this.listViewContacts.LargeImageList = this.imageList1;
      this.listViewContacts.Location = new System.Drawing.Point(0, 63);
      this.listViewContacts.Name = "listViewContacts";
      this.listViewContacts.Size = new System.Drawing.Size(232, 38);
      this.listViewContacts.SmallImageList = this.imageList1;
      this.listViewContacts.TabIndex = 3;
      this.listViewContacts.View = System.Windows.Forms.View.SmallIcon;
      this.listViewContacts.ItemActivate += new System.EventHandler(this.listViewContacts_SelectedIndexChanged);
      // 
      // imageList1
      // 
      this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
      this.imageList1.Images.Clear();
      this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
      this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
      // 
      // lblLoading
      // 
      this.lblLoading.BackColor = System.Drawing.Color.White;
      this.lblLoading.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblLoading.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
      this.lblLoading.Location = new System.Drawing.Point(0, 43);
      this.lblLoading.Name = "lblLoading";
      this.lblLoading.Size = new System.Drawing.Size(232, 20);
      this.lblLoading.Text = "Loading...";
      this.lblLoading.Visible = false;
      // 
      // btnLoadContacts
      // 
      this.btnLoadContacts.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnLoadContacts.BackgroundImage")));
      this.btnLoadContacts.Dock = System.Windows.Forms.DockStyle.Top;
      this.btnLoadContacts.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
      this.btnLoadContacts.Location = new System.Drawing.Point(0, 20);
      this.btnLoadContacts.Name = "btnLoadContacts";
      this.btnLoadContacts.Size = new System.Drawing.Size(232, 23);
      this.btnLoadContacts.TabIndex = 2;
      this.btnLoadContacts.Text = "Reload contacts from Facebook";
      this.btnLoadContacts.Visible = false;
      this.btnLoadContacts.Click += new System.EventHandler(this.btnLoadContacts_Click);
      // 
      // cbEnable
      // 
      this.cbEnable.Dock = System.Windows.Forms.DockStyle.Top;
      this.cbEnable.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
      this.cbEnable.Location = new System.Drawing.Point(0, 0);
      this.cbEnable.Name = "cbEnable";
      this.cbEnable.Size = new System.Drawing.Size(232, 20);
      this.cbEnable.TabIndex = 1;
      this.cbEnable.Text = "Enable Facebook on calls.";
      this.cbEnable.Visible = false;
      this.cbEnable.CheckStateChanged += new System.EventHandler(this.cbEnable_CheckStateChanged);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.lblCheckingConnection);
      this.panel2.Controls.Add(this.btnSetup);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel2.Location = new System.Drawing.Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(232, 243);
      // 
      // lblCheckingConnection
      // 
      this.lblCheckingConnection.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblCheckingConnection.Location = new System.Drawing.Point(0, 0);
      this.lblCheckingConnection.Name = "lblCheckingConnection";
      this.lblCheckingConnection.Size = new System.Drawing.Size(232, 20);
      this.lblCheckingConnection.Text = "Checking connection...";
      // 
      // btnSetup
      // 
      this.btnSetup.ActiveBackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSetup.ActiveBackgroundImage")));
      this.btnSetup.ActiveBorderColor = System.Drawing.Color.White;
      this.btnSetup.BackColor = System.Drawing.Color.White;
      this.btnSetup.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSetup.BackgroundImage")));
      this.btnSetup.BorderColor = System.Drawing.Color.White;
      this.btnSetup.DisabledBorderColor = System.Drawing.Color.White;
      this.btnSetup.Location = new System.Drawing.Point(75, 36);
      this.btnSetup.Name = "btnSetup";
      this.btnSetup.Size = new System.Drawing.Size(90, 31);
      this.btnSetup.TabIndex = 2;
      this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
      // 
      // FTabControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.panel2);
      this.Name = "FTabControl";
      this.Size = new System.Drawing.Size(232, 344);
      this.GotFocus += new System.EventHandler(FTabControl_GotFocus);
      this.Resize += new System.EventHandler(FTabControl_Resize);
      this.panel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
