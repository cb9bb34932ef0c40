/*
 * Holds the parsed result of a number lookup: contact details, ad content, flags and URLs from a
 * server reply. LoadFromWebRequest reads a tagged reply with the RegularExpressions helper, and
 * LoadFromWebRequest2 reads an XML reply with XMLHelper. Each replaces Contact, sets Date to the
 * current time and writes the paying-user flag into the shared TCSettings.V. Only the first reader
 * sets Size1x and Size1y.
 */
using System;
using System.Windows.Forms;
using MiviLor.Framework;
using MiviLor.Tools;
using MiviLor.Controls;
using MiviLor.Globalization;

namespace MiviLor.Framework
{
	public class SearchResponse
	{
		#region Variables
		/// <summary>
		/// Each load assigns a new instance, so a reference taken earlier keeps the old contact's
		/// values.
		/// </summary>
		public TCContact Contact = new TCContact();
		public string Message = string.Empty;
		public string Image1 = string.Empty;
		public string Link1 = string.Empty;
		public int Size1x = 0;
		public int Size1y = 0;
		public string Version = string.Empty;
		public string PaymentUrl = string.Empty;
		public string MapUrl = string.Empty;
		public string CountryCode = string.Empty;
		public DateTime Date = DateTime.Now;
		public int PayingUser = 0;
		public bool FoundResult = false;
		public bool Expired = false;
		public bool FromContacts = false;
		#endregion

		#region Methods

		/// <summary>
		/// This function set all the values for this class, according with the text passed as parameter.
		/// </summary>
		/// <param name="text">The text must be a response of the first web request about the searched number</param>
		public void LoadFromWebRequest(string text)
		{
			//Set information for the contact
			this.Contact = new TCContact();
			RegularExpressions regex = new RegularExpressions(text);
			this.Contact.Name = regex.Extract("NAME");
			this.Contact.Address = regex.Extract("ADDRESS");
			this.Contact.Street = regex.Extract("STREET");
			this.Contact.ZipCode = regex.Extract("ZIPCODE");
			this.Contact.Area = regex.Extract("AREA");
			this.Contact.Country = regex.Extract("COUNTRY");
			this.Contact.Number = regex.Extract("NUMBER");

			//Set ad information
			this.Message = regex.Extract("MESSAGE");
			this.Image1 = regex.Extract("IMAGE1");
			string auxSize1x = regex.Extract("SIZE1X");
			// A missing or empty SIZE1X becomes 0; a non-numeric value makes int.Parse throw
			// FormatException.
			this.Size1x = int.Parse(string.IsNullOrEmpty(auxSize1x) ? "0" : auxSize1x);
			string auxSize1y = regex.Extract("SIZE1Y");
			this.Size1y = int.Parse(string.IsNullOrEmpty(auxSize1y) ? "0" : auxSize1y);
			this.Link1 = regex.Extract("LINK1");
			this.PaymentUrl = regex.Extract("payment_url");
			// False only when EXPIRED is exactly "0"; an empty or any other value, such as "1",
			// gives true. FoundResult below uses the same rule.
			this.Expired = regex.Extract("EXPIRED").CompareTo("0") == 0 && !string.IsNullOrEmpty(regex.Extract("EXPIRED")) ? false : true;

			//Set number information
			this.FoundResult = regex.Extract("FOUND_RESULT").CompareTo("0") == 0 && !string.IsNullOrEmpty(regex.Extract("FOUND_RESULT")) ? false : true;
			this.MapUrl = regex.Extract("MAP_URL");
			this.Version = regex.Extract("VERSION");
			this.Date = DateTime.Now;
			// Any value but "0", including an empty one, marks the user as paying; the flag is
			// global, so the filter tab's PayingUser checks see it at once.
			TCSettings.V.PayingUser = regex.Extract("PAYING_USER").CompareTo("0") == 0 ? false : true;
		}

		public void LoadFromWebRequest2(string text)
		{
			//Set information for the contact
			this.Contact = new TCContact();
			XMLHelper xmlResponse = new XMLHelper(text);
			this.Contact.Name = xmlResponse.Extract("NAME");
			this.Contact.Address = xmlResponse.Extract("ADDRESS");
			this.Contact.Street = xmlResponse.Extract("STREET");
			this.Contact.ZipCode = xmlResponse.Extract("ZIPCODE");
			this.Contact.Area = xmlResponse.Extract("AREA");
			this.Contact.Country = xmlResponse.Extract("COUNTRY");
			this.Contact.Number = xmlResponse.Extract("NUMBER");

			//Set ad information
			this.Message = xmlResponse.Extract("MESSAGE");
			this.Image1 = xmlResponse.Extract("IMAGE1");
			this.Link1 = xmlResponse.Extract("LINK1");
			this.PaymentUrl = xmlResponse.Extract("payment_url");
			this.Expired = xmlResponse.Extract("EXPIRED").CompareTo("0") == 0 && !string.IsNullOrEmpty(xmlResponse.Extract("EXPIRED")) ? false : true;

			//Set number information
			this.FoundResult = xmlResponse.ExtractFoundRes().CompareTo("0") == 0 && !string.IsNullOrEmpty(xmlResponse.ExtractFoundRes()) ? false : true;
			this.MapUrl = xmlResponse.Extract("MAP_URL");
			this.Version = xmlResponse.Extract("VERSION");
			this.Date = DateTime.Now;
			TCSettings.V.PayingUser = xmlResponse.Extract("PAYING_USER").CompareTo("0") == 0 ? false : true;
		}
		#endregion
	}
}
