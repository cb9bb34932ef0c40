using System.Linq;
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

		private void PickCountry(string id)
		{
			// FindIndex gives -1 for an unknown ID.
			app.Main.Invoke((MethodInvoker)(() => app.Main.settingTab.countryList.lvClickedIndex = TCSettings.V._Countries.FindIndex(c => c.ID == id)));
			app.Click(app.Main.settingTab, "listViewCountry_SelectedIndexChanged");
			// The wait reads the settings file, so it ends only once the pick has been saved.
			App.WaitFor(() => ((TCSettingValues)Settings.Load(TCSettings.SettingsFile)).Country == id);
		}

		private Form Question()
		{
			Form question = null;
			// Matched by type name because the message box type is not referenced here.
			App.WaitFor(() => (question = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)) != null);
			return question;
		}

		[Fact]
		public void ChangesAreSavedToTheSettingsFile()
		{
			CheckBox sms = App.Field<CheckBox>(app.Main.settingTab, "cbEnableSms");
			app.Main.Invoke((MethodInvoker)(() => sms.CheckState = CheckState.Unchecked));
			// Each state change is written to the file by the time Invoke returns.
			Assert.False(((TCSettingValues)Settings.Load(TCSettings.SettingsFile)).EnableMiviLorSMS);
			app.Main.Invoke((MethodInvoker)(() => sms.CheckState = CheckState.Checked));
			Assert.True(((TCSettingValues)Settings.Load(TCSettings.SettingsFile)).EnableMiviLorSMS);

			// A new country is kept as its ID, as the wizard keeps it.
			PickCountry("47");
			// Ends on "46", the country StartTests expects.
			PickCountry("46");

			// One pick of a language asks once.
			ComboBox language = App.Field<ComboBox>(app.Main.settingTab, "cbLanguage");
			string english = TCSettings.V.Language;
			// BeginInvoke because the question blocks the main thread until it is answered.
			app.Main.BeginInvoke((MethodInvoker)(() => language.SelectedItem = "Svenska"));
			Form question = Question();
			app.Main.Invoke((MethodInvoker)(() => question.DialogResult = DialogResult.No));
			Thread.Sleep(1000);
			Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.GetType().Name == "MessageBoxForm" && f.Visible);
			// Answering No still keeps the new language.
			Assert.Equal("Svenska", ((TCSettingValues)Settings.Load(TCSettings.SettingsFile)).Language);
			app.Main.BeginInvoke((MethodInvoker)(() => language.SelectedItem = english));
			question = Question();
			app.Main.Invoke((MethodInvoker)(() => question.DialogResult = DialogResult.No));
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
			// With the body and the stored list holding the same revision, the local number change
			// must not be uploaded.
			TCSettings.V.ContactBackUp[tcbid] = revision;
			erik.MobileTelephoneNumber = "+46709998866";
			app.Main.settingTab.backUp.UpdateContacts();
			Assert.Equal("+46709998877", app.Server.Backups(id)[tcbid]["tel_cell"]);

			// An edit on the phone gives a new revision, so the next update sends the contact.
			Device.EditContact(0, "MobileTelephoneNumber", "+46709998866");
			Assert.NotEqual(revision, new XMLHelper(erik.Body).Extract("revision"));
			app.Main.settingTab.backUp.UpdateContacts();
			Assert.Equal("+46709998866", app.Server.Backups(id)[tcbid]["tel_cell"]);
			// Restores the number other tests ring with.
			Device.EditContact(0, "MobileTelephoneNumber", "+46709998877");
		}
	}
}
