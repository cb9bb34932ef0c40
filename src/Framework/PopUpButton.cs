/*
 * A picture control that starts hidden and, when its image is clicked, calls OnPopUpButtomPressed
 * on the TCComponent given at construction; the owner shows or hides it through ButtomVisible.
 */
using System;
using System.Windows.Forms;
using MiviLor.Framework;
using System.Drawing;
using MiviLor.Globalization;

namespace MiviLor.Framework
{
	public class PopUpButton : UserControl
	{
		#region Variables

		TCComponent componentAssigned;

		#endregion

		#region Properties

		public bool ButtomVisible
		{
			get { return this.Visible; }
			set
			{
				this.Visible = value;
			}
		}

		public Image Image
		{
			get { return this.pictureButtom.Image; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Create the pop up buttom object
		/// </summary>
		/// <param name="componentAssigned">The component that own this pop up</param>
		public PopUpButton(TCComponent componentAssigned, Image image)
		{
			InitializeComponent();
			this.componentAssigned = componentAssigned;
			// The picture is docked to fill the control and stretched, so any tap on the control
			// reaches pictureButtom_Click.
			this.pictureButtom.Image = image;
			this.ButtomVisible = false;
		}

		#endregion

		#region Methods

		private void pictureButtom_Click(object sender, EventArgs e)
		{
			this.componentAssigned.OnPopUpButtomPressed();
		}

		#endregion

		#region Designer

		private System.ComponentModel.IContainer components;
		private PictureBox pictureButtom;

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

		private void InitializeComponent()
		{
			this.pictureButtom = new PictureBox();
			this.SuspendLayout();
			// 
			// pictureButtom
			// 
			this.pictureButtom.Dock = DockStyle.Fill;
			this.pictureButtom.Location = new System.Drawing.Point(0, 0);
			this.pictureButtom.Name = "pictureButtom";
			this.pictureButtom.Size = new System.Drawing.Size(40, 30);
			this.pictureButtom.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureButtom.Click += new System.EventHandler(this.pictureButtom_Click);
			// 
			// PopUpButton
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.pictureButtom);
			this.Name = "PopUpButton";
			this.Size = new System.Drawing.Size(40, 30);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
