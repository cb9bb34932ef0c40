using System.Drawing;
using System.Windows.Forms;

namespace MiviLor.Gui.UIWidgets
{
	/// <summary>
	/// Shows a picture scaled to fit the control.
	/// </summary>
	public class ImageViewer : Panel
	{
		private PictureBox picture = new PictureBox();

		public ImageViewer()
		{
			picture.Dock = DockStyle.Fill;
			picture.SizeMode = PictureBoxSizeMode.Zoom;
			Controls.Add(picture);
		}

		public Image Image
		{
			get { return picture.Image; }
			set { picture.Image = value; }
		}
	}
}
