namespace MiviLor.Controls
{
    partial class CountryList
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CountryList));
            this.listViewCountry = new System.Windows.Forms.ListView();
            this.flagList = new System.Windows.Forms.ImageList();
            this.borderLine = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listViewCountry
            // 
            this.listViewCountry.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewCountry.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewCountry.Font = new System.Drawing.Font("Tahoma", 11.3F, System.Drawing.FontStyle.Regular);
            this.listViewCountry.ForeColor = System.Drawing.SystemColors.ControlText;
            this.listViewCountry.FullRowSelect = true;
            this.listViewCountry.LargeImageList = this.flagList;
            this.listViewCountry.Location = new System.Drawing.Point(0, 0);
            this.listViewCountry.Name = "listViewCountry";
            this.listViewCountry.Size = new System.Drawing.Size(238, 254);
            this.listViewCountry.SmallImageList = this.flagList;
            this.listViewCountry.TabIndex = 6;
            this.listViewCountry.View = System.Windows.Forms.View.SmallIcon;
            this.listViewCountry.SelectedIndexChanged += new System.EventHandler(this.listViewCountry_SelectedIndexChanged);
            // 
            // flagList
            // 
            this.flagList.ImageSize = new System.Drawing.Size(32, 28);
            this.flagList.Images.Clear();
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource12"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource13"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource14"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource15"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource16"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource17"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource18"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource19"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource20"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource21"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource22"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource23"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource24"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource25"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource26"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource27"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource28"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource29"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource30"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource31"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource32"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource33"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource34"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource35"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource36"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource37"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource38"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource39"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource40"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource41"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource42"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource43"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource44"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource45"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource46"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource47"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource48"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource49"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource50"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource51"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource52"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource53"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource54"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource55"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource56"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource57"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource58"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource59"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource60"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource61"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource62"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource63"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource64"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource65"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource66"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource67"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource68"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource69"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource70"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource71"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource72"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource73"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource74"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource75"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource76"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource77"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource78"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource79"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource80"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource81"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource82"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource83"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource84"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource85"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource86"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource87"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource88"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource89"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource90"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource91"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource92"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource93"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource94"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource95"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource96"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource97"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource98"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource99"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource100"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource101"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource102"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource103"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource104"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource105"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource106"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource107"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource108"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource109"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource110"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource111"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource112"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource113"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource114"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource115"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource116"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource117"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource118"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource119"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource120"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource121"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource122"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource123"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource124"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource125"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource126"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource127"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource128"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource129"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource130"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource131"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource132"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource133"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource134"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource135"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource136"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource137"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource138"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource139"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource140"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource141"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource142"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource143"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource144"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource145"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource146"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource147"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource148"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource149"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource150"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource151"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource152"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource153"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource154"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource155"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource156"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource157"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource158"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource159"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource160"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource161"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource162"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource163"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource164"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource165"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource166"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource167"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource168"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource169"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource170"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource171"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource172"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource173"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource174"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource175"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource176"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource177"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource178"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource179"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource180"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource181"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource182"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource183"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource184"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource185"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource186"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource187"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource188"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource189"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource190"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource191"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource192"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource193"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource194"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource195"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource196"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource197"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource198"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource199"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource200"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource201"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource202"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource203"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource204"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource205"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource206"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource207"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource208"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource209"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource210"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource211"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource212"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource213"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource214"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource215"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource216"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource217"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource218"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource219"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource220"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource221"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource222"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource223"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource224"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource225"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource226"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource227"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource228"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource229"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource230"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource231"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource232"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource233"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource234"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource235"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource236"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource237"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource238"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource239"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource240"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource241"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource242"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource243"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource244"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource245"))));
            this.flagList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource246"))));
            // 
            // borderLine
            // 
            this.borderLine.BackColor = System.Drawing.Color.Black;
            this.borderLine.Location = new System.Drawing.Point(0, 239);
            this.borderLine.Name = "borderLine";
            this.borderLine.Size = new System.Drawing.Size(238, 1);
            this.borderLine.Text = "label1";
            // 
            // CountryList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.borderLine);
            this.Controls.Add(this.listViewCountry);
            this.ForeColor = System.Drawing.Color.Gray;
            this.Name = "CountryList";
            this.Size = new System.Drawing.Size(238, 240);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.ListView listViewCountry;
        public System.Windows.Forms.ImageList flagList;
        private System.Windows.Forms.Label borderLine;
    }
}
