using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace MiviLor.Tools
{
	/// <summary>
	/// Reads the tagged replies of the lookup service and the mivilor notes kept in contacts.
	/// Any text is accepted: a tag that is not there reads as an empty string.
	/// </summary>
	public class XMLHelper
	{
		private string text;

		public XMLHelper(string text)
		{
			this.text = text == null ? string.Empty : text;
		}

		#region Extract

		private MatchCollection Matches(string tag)
		{
			return Regex.Matches(text, "<" + Regex.Escape(tag) + @"(?:\s[^>]*)?>(.*?)</" + Regex.Escape(tag) + ">", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Inner text of the first element with this tag, or "" when there is none.
		/// </summary>
		public string Extract(string tag)
		{
			MatchCollection matches = Matches(tag);
			return matches.Count == 0 ? string.Empty : WebUtility.HtmlDecode(matches[0].Groups[1].Value.Trim());
		}

		/// <summary>
		/// Inner texts of every element with this tag, in order.
		/// </summary>
		public string[] ExtractArr(string tag)
		{
			MatchCollection matches = Matches(tag);
			string[] values = new string[matches.Count];
			for (int i = 0; i < matches.Count; i++)
				values[i] = WebUtility.HtmlDecode(matches[i].Groups[1].Value.Trim());
			return values;
		}

		public string ExtractFoundRes()
		{
			return Extract("FOUND_RESULT");
		}

		#endregion

		#region Settings from the service

		/// <summary>
		/// Fills the country list of the settings and returns the suggested country; its ID is
		/// null when the reply suggests none.
		/// </summary>
		public Country InitializeCountries()
		{
			TCSettings.V._Countries.Clear();
			string suggested = Extract("SUGGESTED");
			Country suggestion = new Country();
			foreach (string node in ExtractArr("COUNTRY"))
			{
				XMLHelper country = new XMLHelper(node);
				int flagID;
				int.TryParse(country.Extract("FLAG"), out flagID);
				Country c = new Country(country.Extract("ID"), country.Extract("NAME"), country.Extract("CODE"), flagID);
				TCSettings.V._Countries.Add(c);
				if (c.ID == suggested)
					suggestion = c;
			}
			return suggestion;
		}

		/// <summary>
		/// Fills the directory-assistance settings: the DA numbers, the number calls are
		/// redirected to, the message and the logo address.
		/// </summary>
		public void InitializeDAService()
		{
			TCSettings.V.DAServiceList.Clear();
			foreach (string node in ExtractArr("DA"))
			{
				XMLHelper da = new XMLHelper(node);
				TCSettings.V.DAServiceList.Add(new DAService(da.Extract("DA_NUMBER"), da.Extract("DA_ID")));
			}
			TCSettings.V.DAServiceNumber = Extract("DA_REDIRECT_NUMBER");
			TCSettings.V.DAServiceMessage = Extract("DA_MESSAGE");
			TCSettings.V.DAServiceLogotype = Extract("DA_LOGO");
		}

		#endregion

		#region Contact notes

		/// <summary>
		/// Puts &lt;node&gt;innerXml&lt;/node&gt; under the note's mivilor root, replacing an older
		/// node of that name, and returns the new note. Text outside the root is kept.
		/// </summary>
		public string AppendContactNode(string node, string innerXml)
		{
			string element = "<" + node + ">" + innerXml + "</" + node + ">";
			Match root = Regex.Match(text, "<mivilor>(.*?)</mivilor>", RegexOptions.Singleline);
			if (!root.Success)
				return text + "<mivilor>" + element + "</mivilor>";
			string inner = Regex.Replace(root.Groups[1].Value, "<" + node + ">.*?</" + node + ">", string.Empty, RegexOptions.Singleline);
			return text.Substring(0, root.Index) + "<mivilor>" + inner + element + "</mivilor>" + text.Substring(root.Index + root.Length);
		}

		#endregion

		/// <summary>
		/// The call-log batch sent with store_multiple_call_log.
		/// </summary>
		public static string DALogConvertToXml(List<DAServiceLogNode> nodes)
		{
			StringBuilder xml = new StringBuilder("<LOGS>");
			foreach (DAServiceLogNode node in nodes)
			{
				xml.Append("<LOG><CALL_DURATION>" + node.CallDuration + "</CALL_DURATION>");
				xml.Append("<CALL_TIMESTAMP>" + node.CallTime + "</CALL_TIMESTAMP>");
				xml.Append("<REDIRECTED_FROM>" + node.RedirectedFrom + "</REDIRECTED_FROM></LOG>");
			}
			return xml.Append("</LOGS>").ToString();
		}
	}
}
