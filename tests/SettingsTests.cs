using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsMobile;
using Microsoft.WindowsMobile.PocketOutlook;
using MiviLor.Framework;
using MiviLor.Tools;
using Xunit;

namespace MiviLor.Tests
{
	[Collection("App")]
	public class SettingsTests
	{
		private readonly App app;

		public SettingsTests(App app)
		{
			this.app = app;
		}

		[Fact]
		public void CheckBoxChangeIsSavedToTheSettingsFile()
		{
			CheckBox sms = App.Field<CheckBox>(app.Main.settingTab, "cbEnableSms");
			app.Main.Invoke((MethodInvoker)(() => sms.CheckState = CheckState.Unchecked));
			Assert.False(((TCSettingValues)Settings.Load(TCSettings.SettingsFile)).EnableMiviLorSMS);
			app.Main.Invoke((MethodInvoker)(() => sms.CheckState = CheckState.Checked));
			Assert.True(((TCSettingValues)Settings.Load(TCSettings.SettingsFile)).EnableMiviLorSMS);
		}

		[Fact]
		public void CallerIdPlusBacksUpEachContactOnceUntilItIsEditedOnThePhone()
		{
			string id = TCSettings.V.RegisterID;
			Contact erik = new OutlookSession().Contacts.Items[0];
			app.Main.settingTab.backUp.EnableCallerID();
			Assert.True(app.Server.CallerIdPlus(id));
			string tcbid = new XMLHelper(erik.Body).Extract("tcbid");
			Assert.Equal("+46709998877", app.Server.Backups(id)[tcbid]["tel_cell"]);
			Assert.True(TCSettings.V.ContactBackUp.ContainsKey(tcbid));

			string revision = "2000001010";
			erik.Body = new XMLHelper(erik.Body).AppendContactNode("backup", "<tcbid>" + tcbid + "</tcbid><revision>" + revision + "</revision>");
			TCSettings.V.ContactBackUp[tcbid] = revision;
			erik.MobileTelephoneNumber = "+46709998866";
			app.Main.settingTab.backUp.UpdateContacts();
			Assert.Equal("+46709998877", app.Server.Backups(id)[tcbid]["tel_cell"]);

			Device.EditContact(0, "MobileTelephoneNumber", "+46709998866");
			Assert.NotEqual(revision, new XMLHelper(erik.Body).Extract("revision"));
			app.Main.settingTab.backUp.UpdateContacts();
			Assert.Equal("+46709998866", app.Server.Backups(id)[tcbid]["tel_cell"]);
			Device.EditContact(0, "MobileTelephoneNumber", "+46709998877");
		}
	}
}
