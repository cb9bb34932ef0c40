using System;
using System.Collections.Generic;
using Microsoft.WindowsMobile.PocketOutlook;
using MiviLor.Framework;

namespace MiviLor.Tools
{
	/// <summary>
	/// The values behind TCSettings.V. Each _Name property wraps the field that is kept in
	/// mivilor.dat; fields without one are set again on every start and are not kept.
	/// </summary>
	public class TCSettingValues
	{
		#region Kept values

		public string RegisterID;
		public string Country;
		public string CountryID;
		public string Language;
		public bool PayingUser;
		public bool RoamingMode;
		public bool EnableMiviLor;
		public bool EnableMiviLorSMS;
		public bool EnableDAService;
		public bool EnableCallerID;
		public bool EnableStartUp;
		public DateTime LastBackUpTime;
		public List<Country> _Countries = new List<Country>();
		public Dictionary<string, string> ContactBackUp = new Dictionary<string, string>();
		public List<DAService> DAServiceList = new List<DAService>();
		public List<DAServiceLogNode> DAServiceLog = new List<DAServiceLogNode>();
		public string DAServiceNumber = string.Empty;
		public string DAServiceMessage = string.Empty;
		public string DAServiceLogotype = string.Empty;
		public string DAServiceRevisionID = string.Empty;
		public bool DAServiceRevisionIDChanged;
		public int DAServiceRedirect;
		public int DAServiceTriesToSendMultipleCallLog;

		public string _RegisterID { get { return RegisterID; } set { RegisterID = value; } }
		public string _Country { get { return Country; } set { Country = value; } }
		public string _CountryID { get { return CountryID; } set { CountryID = value; } }
		public string _Language { get { return Language; } set { Language = value; } }
		public bool _PayingUser { get { return PayingUser; } set { PayingUser = value; } }
		public bool _RoamingMode { get { return RoamingMode; } set { RoamingMode = value; } }
		public bool _EnableMiviLor { get { return EnableMiviLor; } set { EnableMiviLor = value; } }
		public bool _EnableMiviLorSMS { get { return EnableMiviLorSMS; } set { EnableMiviLorSMS = value; } }
		public bool _EnableDAService { get { return EnableDAService; } set { EnableDAService = value; } }
		public bool _EnableCallerID { get { return EnableCallerID; } set { EnableCallerID = value; } }
		public bool _EnableStartUp { get { return EnableStartUp; } set { EnableStartUp = value; } }
		public DateTime _LastBackUpTime { get { return LastBackUpTime; } set { LastBackUpTime = value; } }
		public List<Country> __Countries { get { return _Countries; } set { _Countries = value; } }
		public Dictionary<string, string> _ContactBackUp { get { return ContactBackUp; } set { ContactBackUp = value; } }
		public List<DAService> _DAServiceList { get { return DAServiceList; } set { DAServiceList = value; } }
		public List<DAServiceLogNode> _DAServiceLog { get { return DAServiceLog; } set { DAServiceLog = value; } }
		public string _DAServiceNumber { get { return DAServiceNumber; } set { DAServiceNumber = value; } }
		public string _DAServiceMessage { get { return DAServiceMessage; } set { DAServiceMessage = value; } }
		public string _DAServiceLogotype { get { return DAServiceLogotype; } set { DAServiceLogotype = value; } }
		public string _DAServiceRevisionID { get { return DAServiceRevisionID; } set { DAServiceRevisionID = value; } }
		public bool _DAServiceRevisionIDChanged { get { return DAServiceRevisionIDChanged; } set { DAServiceRevisionIDChanged = value; } }
		public int _DAServiceRedirect { get { return DAServiceRedirect; } set { DAServiceRedirect = value; } }
		public int _DAServiceTriesToSendMultipleCallLog { get { return DAServiceTriesToSendMultipleCallLog; } set { DAServiceTriesToSendMultipleCallLog = value; } }

		/// <summary>
		/// The backlog of call logs still to be sent.
		/// </summary>
		public int DAServiceLogIndex
		{
			get { return DAServiceLog.Count; }
		}

		#endregion

		#region Values of this run

		public bool FirstTime;
		public string ExecutablePath;
		public string DatabasePath;
		public string ServiceOperator;
		public string Operative;
		public string CurVersion;
		public int CurWidth;
		public int CurHeight;
		public int Trial;
		public string LastNumberToShow;
		public string LastNumberToCompare;
		public SearchResponse LastNumberSearch;
		public SmsMessage LastSmsMessage;

		#endregion
	}
}
