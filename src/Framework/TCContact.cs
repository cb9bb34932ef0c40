using System.Windows.Forms;
using MiviLor.Framework;
using MiviLor.Tools;
using Microsoft.WindowsMobile.PocketOutlook;
using System.Drawing;
namespace MiviLor.Framework
{
	/// <summary>
	/// TCContact class
	/// </summary>
	public class TCContact
	{
		#region Contact Infomation

		/// <summary>
		/// Name
		/// </summary>
		public string Name = string.Empty;

		/// <summary>
		/// Number
		/// </summary>
		public string Number = string.Empty;

		/// <summary>
		/// Address
		/// </summary>
		public string Address = string.Empty;

		/// <summary>
		/// Street
		/// </summary>
		public string Street = string.Empty;

		/// <summary>
		/// Zip Codec
		/// </summary>
		public string ZipCode = string.Empty;

		/// <summary>
		/// Area
		/// </summary>
		public string Area = string.Empty;

		/// <summary>
		/// Country
		/// </summary>
		public string Country = string.Empty;

		/// <summary>
		/// The user picture (DA)
		/// </summary>
		public Image Picture;

		/// <summary>
		/// The note
		/// </summary>
		public string Note = string.Empty;

		#endregion
	}
}
