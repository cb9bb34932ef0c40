using System;
using System.Windows.Forms;
using MiviLor.Framework;
using MiviLor.Controls;
using System.IO;
using System.Net;
using MiviLor.Tools;
using System.Reflection;
using MiviLor.Globalization;

namespace MiviLor.Tools
{
	#region Structs

	/// <summary>
	/// Struct containing data about a Country
	/// </summary>
	public struct Country
	{
		private string id;
		private string code;
		private string name;
		private int flagID;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="id">Country ID</param>
		/// <param name="name">Country Name</param>
		/// <param name="code">Country Cod</param>
		/// <param name="flagID"></param>
		public Country(string id, string name, string code, int flagID)
		{
			this.id = id;
			this.code = code;
			this.name = name;
			this.flagID = flagID;
		}

		/// <summary>
		/// Country ID
		/// </summary>
		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// Country Code
		/// </summary>
		public string Code
		{
			get { return code; }
			set { code = value; }
		}

		/// <summary>
		/// Country Name
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		public int FlagID
		{
			get { return flagID; }
			set { flagID = value; }
		}
	}

	/// <summary>
	/// Struct containing data about a DAService
	/// </summary>
	[Serializable]
	public struct DAService
	{
		private string number;
		private string daID;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="number">Number</param>
		/// <param name="daID">DAServiceID</param>
		public DAService(string number, string daID)
		{
			this.number = number;
			this.daID = daID;
		}

		/// <summary>
		/// Service Number
		/// </summary>
		public string Number
		{
			get { return number; }
			set { number = value; }
		}

		/// <summary>
		/// Service ID
		/// </summary>
		public string DaID
		{
			get { return daID; }
			set { daID = value; }
		}
	}
	
	/// <summary>
	/// Struct containing data about a DAService log entry
	/// </summary>
	[Serializable]
	public struct DAServiceLogNode
	{
		private string callDuration;
		private string callTime;
		private string redirectedFrom;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="callDuration">Call duration</param>
		/// <param name="callTime">Call time</param>
		/// <param name="redirectedFrom">Redirected from</param>
		public DAServiceLogNode(string callDuration, string callTime, string redirectedFrom)
		{
			this.callDuration = callDuration;
			this.callTime = callTime;
			this.redirectedFrom = redirectedFrom;
		}

		/// <summary>
		/// Call duration
		/// </summary>
		public string CallDuration
		{
			get { return callDuration; }
			set { callDuration = value; }
		}

		/// <summary>
		/// Call time
		/// </summary>
		public string CallTime
		{
			get { return callTime; }
			set { callTime = value; }
		}

		public string RedirectedFrom
		{
			get { return redirectedFrom; }
			set { redirectedFrom = value; }
		}
	}

	[Serializable]
	public struct ContactBackUp
	{
		private string tCBID;
		private string revision;

		public ContactBackUp(string tcbid, string revision)
		{
			tCBID = tcbid;
			this.revision = revision;
		}

		public string TCBID
		{
			get { return tCBID; }
			set { tCBID = value; }
		}

		public string Revision
		{
			get { return revision; }
			set { revision = value; }
		}
	}

	#endregion

	#region TCSettings
	public class TCSettings
	{
		public static string SettingsFile; //Path to mivilor.dat
		public static TCSettingValues V; //The settings values
		internal static string newRevisionID; //Variable to check with the "Revision ID" that came on the response of a searching

		/// <summary>
		/// Create and load the TC settings from the file mivilor.dat
		/// </summary>
		/// <returns>False if there was an error when it was loading the settings</returns>
		public static bool Create()
		{
			// The settings file lives beside the executable, so moving the assembly moves the
			// saved settings with it.
			string AppPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
			SettingsFile = AppPath + @"\mivilor.dat";

			#region Trying to load all settings from file
			try
			{
				// Any failure to read or cast the file leaves V null, which falls through to the
				// defaults below instead of stopping start-up.
				V = (TCSettingValues)Settings.Load(SettingsFile);
			}
			catch (Exception) { }
			#endregion

			#region If no setings in the file... Create default settings values
			if (V == null)
			{
				V = new TCSettingValues();
				V.RoamingMode = false;
				V.EnableMiviLor = true;
				V.EnableMiviLorSMS = true;
				V.EnableDAService = true;
				V.PayingUser = false;
				V.Language = "English";
			}
			#endregion

			#region Verify system variables
			// These values are refreshed on every start and are not taken from the saved file, so
			// they always describe the current device and build.
			V.ExecutablePath = AppPath;
			V.ServiceOperator = Microsoft.WindowsMobile.Status.SystemState.PhoneOperatorName;
			V.Operative = Environment.OSVersion.ToString();
			V.CurVersion = "2.00";
			V.CurWidth = Screen.PrimaryScreen.Bounds.Width;
			V.CurHeight = Screen.PrimaryScreen.Bounds.Height;
			V.Trial = 0;
			V.DatabasePath = V.ExecutablePath + @"\miviLor.sdf";
			#endregion

			#region Verify mivilor settings
			// The language files must be loaded before ChangeLanguage and before any dialog,
			// because the configuration form and error texts go through L.e.
			Globalization.L.Load(V.ExecutablePath + @"\languages\");
			Globalization.L.ChangeLanguage(V.Language);

			//If no registerID, or no country, or no language
			if (V.RegisterID == null || V.Country == null || V.Language == null)
			{
				// A missing register ID, country or language sends the user through configuration;
				// cancelling it makes Create return false.
				StartConfigurationForm startConfigForm = new StartConfigurationForm();
				startConfigForm.ShowDialog();
				if (startConfigForm.Result != DialogResult.OK)
				{
					startConfigForm.Dispose();
					return false;
				}
				startConfigForm.Dispose();

				//Save backup of TC Settings
				Settings.Save(SettingsFile, V);
				// FirstTime is set after saving, so it is not written to the file here and the
				// server initialization below is skipped on this run.
				V.FirstTime = true;
			}
			#endregion

			#region Get the settings from server and verify mivilor settings type "REGISTER_ID" or "NUMBER"
			if (!V.FirstTime)
			{
				string registerString = null;
				// Registered devices identify by register ID; otherwise the device ID is sent,
				// with a leading '&' because nothing precedes it.
				if (!string.IsNullOrEmpty(V.RegisterID))
				{
					registerString = "registerid=" + V.RegisterID;
				}
				else
				{
					registerString = "&mynumber=" + Security.GetUniqueDeviceID();
				}

				#region Verify and inicialized mivilor on web
				//Try load the settings from get page
				try
				{
					string reqURL = Web.RequestURL2 + Web.EncryptURLArgs(registerString + "&app=initialize" +
					"&provider=" + V.CountryID +
					"&operator=" + V.ServiceOperator +
					"&os=" + V.Operative +
					"&client=" + V.CurVersion +
					"&width=" + V.CurWidth +
					"&height=" + V.CurHeight +
					"&trial=" + V.Trial);

					string response = Web.GetPage(reqURL);

					if (!string.IsNullOrEmpty(response))
					{
						XMLHelper doc = new XMLHelper(response);
						V.RegisterID = doc.Extract("REGISTER_ID");
						// Only the exact text "1" marks a paying user; any other value, including
						// empty, gives false.
						V.PayingUser = doc.Extract("PAYING_USER").CompareTo("1") == 0 ? true : false;
						// Kept for CheckForUpdate, which compares it with the stored
						// directory-assistance revision.
						newRevisionID = doc.Extract("REVISION_ID");
					}
				}
				catch (WebException)
				{
					// Only WebException is handled here; a failed connection still lets an already
					// registered device start.
					TCShowDialog.Instance.ShowDialog("MiviLor", L.e("Connection error"), L.e("MiviLor needs a Internet connexion to work. Please connect your device."));

					//Verify if the application already has been registed...
					if (string.IsNullOrEmpty(V.RegisterID))
					{
						return false; //Haven't
					}
					else
					{
						return true; //Yes
					}
				}
				#endregion
			}
			#endregion

			return true;
		}

		public static void CheckForUpdate()
		{
			// Directory-assistance data is refetched only when the server sent a revision and it
			// differs from the one saved, e.g. "12" against "11".
			if (!string.IsNullOrEmpty(newRevisionID) && newRevisionID.CompareTo(V.DAServiceRevisionID) != 0)
			{
				GetDaServices();
				DownloadLogo();
			}
		}

		internal static void GetDaServices()
		{
			string reqURL = Web.RequestURL2 + Web.EncryptURLArgs("registerid=" + V.RegisterID + "&app=dacaller" +"&action=get_da_services&language="+V.Language);
			string response = Web.GetPage(reqURL);

			XMLHelper xmlResponse = new XMLHelper(response);	
			V.DAServiceRevisionID=xmlResponse.Extract("REVISION_ID");//the da serivece's revision number

			// Each fresh download of directory-assistance data resets the remembered redirect
			// choice to Unclear before the settings are saved.
			V.DAServiceRedirect = (int)DAServiceRedirect.Unclear;//everytime Get da service data, the redirection will resume to Unclear
			xmlResponse.InitializeDAService();
			Settings.Save(SettingsFile, V);
		}

		/// <summary>
		/// Reloads the kept values from the settings file; the values of this run stay.
		/// </summary>
		public static void Download()
		{
			TCSettingValues saved = (TCSettingValues)Settings.Load(SettingsFile);
			if (saved == null)
				return;
			foreach (PropertyInfo property in typeof(TCSettingValues).GetProperties())
				if (property.CanWrite)
					property.SetValue(V, property.GetValue(saved, null), null);
		}

		public static void Upload()
		{
			Settings.Save(SettingsFile, V);
		}

		internal static void DownloadLogo()
		{
			if (!string.IsNullOrEmpty(V.DAServiceLogotype))
			{
				string logoUrl = V.DAServiceLogotype;
				string extension = logoUrl.Substring(logoUrl.Length - 4, 4);
				// The logo setting is replaced with the value DownloadFile returns, so later calls
				// see that value and not the original URL.
				V.DAServiceLogotype = Web.DownloadFile(logoUrl, "DALogo" + extension, true);
			}
		}
		#endregion
	}
}
