/*
 * A list row control showing a photo, a text label and a button image, docked to the top of its
 * parent so that added rows stack. Clicks on the photo, the button or the row itself go to one
 * handler, which raises ClickButton with the row as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MiviLor.Controls
{
    public class ButtonListViewItem : UserControl
    {
        private IContainer components;
        private PictureBox pictureBoxPhoto;
        private PictureBox pictureBoxButton;
        private Label label1;
        /// <summary>
        /// Backing delegate for ClickButton; it stays null until a handler subscribes.
        /// </summary>
        private System.EventHandler clickButtonHandler;

        public event System.EventHandler ClickButton
        {
            add
            {
                clickButtonHandler += value;
            }
            remove
            {
                clickButtonHandler -= value;
            }
        }

        public Image ButtonImage
        {
            get
            {
                return pictureBoxButton.Image;
            }
            set
            {
                pictureBoxButton.Image = value;
            }
        }

        public Image PhotoImage
        {
            get
            {
                return pictureBoxPhoto.Image;
            }
            set
            {
                pictureBoxPhoto.Image = value;
            }
        }

        /// <summary>
        /// Reads and writes the label's text, not the control's own Text.
        /// </summary>
        public string Text
        {
            get
            {
                return label1.Text;
            }
            set
            {
                label1.Text = value;
            }
        }

        public ButtonListViewItem(Image buttonImage, Image photoImage, string text)
        {
            InitializeComponent();

            ButtonImage = buttonImage;
            PhotoImage = photoImage;
            Text = text;
            Dock = DockStyle.Top;
        }

        private void pictureBoxButton_Click(object sender, EventArgs e)
        {
            // Raises nothing when no handler is subscribed.
            if (clickButtonHandler != null)
            {
                clickButtonHandler(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 333 by 30 row: a 26-pixel photo on the left, the label stretching between,
        /// and the button anchored right at x 305.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxPhoto = new PictureBox();
            this.pictureBoxButton = new PictureBox();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // pictureBoxPhoto
            // 
            this.pictureBoxPhoto.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.pictureBoxPhoto.Location = new Point(2, 2);
            this.pictureBoxPhoto.Name = "pictureBoxPhoto";
            this.pictureBoxPhoto.Size = new Size(26, 26);
            this.pictureBoxPhoto.Click += new EventHandler(this.pictureBoxButton_Click);
            // 
            // pictureBoxButton
            // 
            this.pictureBoxButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.pictureBoxButton.Location = new Point(305, 2);
            this.pictureBoxButton.Name = "pictureBoxButton";
            this.pictureBoxButton.Size = new Size(26, 26);
            this.pictureBoxButton.Click += new EventHandler(this.pictureBoxButton_Click);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.ForeColor = Color.FromArgb(66, 66, 66);
            this.label1.Location = new Point(33, 2);
            this.label1.Name = "label1";
            this.label1.Size = new Size(266, 26);
            this.label1.Text = "label1";
            this.label1.ParentChanged += new EventHandler(this.pictureBoxButton_Click);
            // 
            // ButtonListViewItem
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBoxButton);
            this.Controls.Add(this.pictureBoxPhoto);
            this.Name = "ButtonListViewItem";
            this.Size = new Size(333, 30);
            this.Click += new EventHandler(this.pictureBoxButton_Click);
            this.ResumeLayout(false);
        }
    }
}
