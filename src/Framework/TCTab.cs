using System.Drawing;
using System.Windows.Forms;

namespace MiviLor.Framework
{
	/// <summary>
	/// Base of a component's page on the main window's tab control.
	/// </summary>
	public class TCTab : UserControl
	{
		#region Properties

		public string TabName
		{
			get { return tabName; }
			set { tabName = value; }
		}

		public Image TabImageSelected
		{
			get { return tabImageSelected; }
			set { tabImageSelected = value; }
		}

		public Image TabImageUnselected
		{
			get { return tabImageUnselected; }
			set { tabImageUnselected = value; }
		}

		/// <summary>
		/// The settings of the component that owns the tab.
		/// </summary>
		public Settings Settings
		{
			get { return settings; }
			set { settings = value; }
		}

		#endregion

		private string tabName = string.Empty;
		private Image tabImageSelected;
		private Image tabImageUnselected;
		private Settings settings;

		/// <summary>
		/// The pages start work in their constructors and in Initialize that reports back
		/// through Invoke, so the page gets its window at once, as it does on the device.
		/// </summary>
		public TCTab()
		{
			this.CreateHandle();
		}

		/// <summary>
		/// Called once by the component after its settings are set.
		/// </summary>
		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Called each time the tab is selected.
		/// </summary>
		public virtual void TabFocus()
		{
		}
	}
}
