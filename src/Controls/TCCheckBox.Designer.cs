namespace MiviLor.Controls
{
	public class TCCheckBox : OpenNETCF.Windows.Forms.CheckBox2
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being using.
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
			this.components = new System.ComponentModel.Container();			
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of TCCheckBox
		/// </summary>
		public TCCheckBox()
		{
			InitializeComponent();

			this.Size = new System.Drawing.Size(160, 20);
		}

		/// <summary>
		/// Initializes a new instance of TCCheckBox using the specified container
		/// </summary>
		public TCCheckBox(System.ComponentModel.IContainer container)
		{
			container.Add(this);

			InitializeComponent();			
		}
	}
}
