/*
 * Holds a point size plus background and foreground colours that PopUp applies to one label when
 * set.
 */
using System.Drawing;

namespace MiviLor.Gui
{
	public class FontProperties
	{
        public int Size;
        public Color BackColor;
        public Color ForeColor;

        public FontProperties(int size, Color backColor, Color foreColor)
        {
            this.Size = size;
            this.BackColor = backColor;
            this.ForeColor = foreColor;
        }

	}
}
