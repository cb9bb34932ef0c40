using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Microsoft.WindowsMobile;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.Status;
using MiviLor.Components;
using MiviLor.Components.Auxiliaries;
using MiviLor.Controls;
using MiviLor.Framework;
using MiviLor.Gui;
using MiviLor.Tools;
using Xunit;

namespace MiviLor.Tests
{
	/// <summary>
	/// Tests in one xUnit collection share the App fixture and run one at a time, so settings and
	/// server state carry over from test to test.
	/// </summary>
	[Collection("App")]
	public class OnlineTests
	{
		private readonly App app;

		public OnlineTests(App app)
		{
			this.app = app;
		}

		private T Shown<T>() where T : Form
		{
			T form = null;
			// The form is assigned inside the condition so the instance that ended the wait is the
			// one returned.
			App.WaitFor(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null);
			return form;
		}

		private void Answer(Form form, DialogResult result)
		{
			// Setting DialogResult closes a modal form; it has to happen on the main form's
			// thread. The wait keeps a later Shown call from finding this dialog still visible.
			app.Main.Invoke((MethodInvoker)(() => form.DialogResult = result));
			App.WaitFor(() => !form.Visible);
		}

		[Fact]
		public void FacebookLinksMatchingContactsAndShowsTheFriendsStatusOnTheirCalls()
		{
			string id = TCSettings.V.RegisterID;
			// BaseUrl must contain '?', or IndexOf gives -1 and Substring throws.
			new WebClient().DownloadString(app.Server.BaseUrl.Substring(0, app.Server.BaseUrl.IndexOf('?')) + id + "/");
			app.Main.Invoke((MethodInvoker)(() => App.Field<TCTabControl>(app.Main, "tabControl").SelectedItem = 1));
			// The yes/no question comes before the matching form, so they are answered in that
			// order.
			Answer(Shown<TCYesNoDialog>(), DialogResult.Yes);
			Answer(Shown<FacebookMatching>(), DialogResult.OK);
			Contact erik = new OutlookSession().Contacts.Items[0];
			App.WaitFor(() => new XMLHelper(erik.Body).Extract("fid") == "100001");

			FTabControl tab = (FTabControl)TCComponentLoader.Get(typeof(Facebook).FullName).TabControl;
			ListView list = App.Field<ListView>(tab, "listViewContacts");
			App.WaitFor(() => list.Items.Count > 0 && list.Items[0].ImageIndex == 0);
			// The box and the reload button shown after the check get their windows on the program's thread, which paints them and takes their clicks.
			Control enable = App.Field<Control>(tab, "cbEnable"), reload = App.Field<Control>(tab, "btnLoadContacts");
			Assert.False((bool)app.Main.Invoke((Func<bool>)(() => enable.InvokeRequired || reload.InvokeRequired)));
			// BeginInvoke, not Invoke: the handler opens SelectFacebookFriend and blocks the main
			// thread until it closes. Both calls are queued in order, so the row is selected
			// before the handler runs.
			app.Main.BeginInvoke((MethodInvoker)(() => list.Items[0].Selected = true));
			app.Main.BeginInvoke((MethodInvoker)(() => App.Click(tab, "listViewContacts_SelectedIndexChanged", null)));
			SelectFacebookFriend select = Shown<SelectFacebookFriend>();
			app.Main.Invoke((MethodInvoker)(() => App.Field<ListBox>(select, "listFriends").SelectedItem = "Maria Svensson"));
			app.Click(select, "btnOK_Click");
			App.WaitFor(() => new XMLHelper(erik.Body).Extract("fid") == "100002");

			// The registration is marked paying before the call comes in.
			app.Server.MarkPaying(id);
			Device.Ring("+46709998877");
			Label title = App.Field<Label>(PopUp.Instance, "lblTitle");
			App.WaitFor(() => title.Text == "Maria Svensson");
			// The friend's status is expected cut short with "...".
			Assert.EndsWith("...", App.Field<Label>(PopUp.Instance, "lblDescription").Text);
			Device.Hangup();
		}

		[Fact]
		public void TwitterAccountIsKeptAndAnAnsweredCallIsPostedAfterFiveSeconds()
		{
			string id = TCSettings.V.RegisterID;
			Twitter twitter = (Twitter)TCComponentLoader.Get(typeof(Twitter).FullName);
			TWTTabControl tab = (TWTTabControl)twitter.TabControl;
			app.Main.Invoke((MethodInvoker)(() =>
			{
				App.Field<CheckBox>(tab, "cbActive").Checked = true;
				App.Field<TextBox>(tab, "txtUsername").Text = "erik";
				App.Field<TextBox>(tab, "txtPassword").Text = "secret";
				App.Field<TextBox>(tab, "txtMessage").Text = "Talking with %NR%";
			}));
			app.Click(tab, "btnSave_Click");
			Assert.Contains("saved", app.CloseDialog());
			// The password goes to the service, while the settings file keeps only the user name.
			Assert.Equal("secret", app.Server.Twitter(id).Password);
			TWTSettings saved = (TWTSettings)Settings.Load(twitter.TwitterFile);
			Assert.Equal("erik", saved.Username);
			Assert.Null(saved.Password);

			// This call is held for about one second, under the five-second mark, so nothing may
			// be posted.
			Device.Ring("+4930123456");
			System.Threading.Thread.Sleep(500);
			Device.Answer();
			System.Threading.Thread.Sleep(1000);
			Device.Hangup();
			System.Threading.Thread.Sleep(6000);
			Assert.Empty(app.Server.Posts(id));
			// Only this call carries a caller name, and %NR% in the message is expected to become
			// that name.
			Device.Ring("+4930123456", "Hans");
			System.Threading.Thread.Sleep(500);
			Device.Answer();
			App.WaitFor(() => app.Server.Posts(id).Count > 0);
			Device.Hangup();
			Assert.Equal(new[] { "Talking with Hans" }, app.Server.Posts(id));
			// Left inactive so later tests sharing the fixture get no posts.
			twitter.V.Active = false;
		}

		[Fact]
		public void DirectoryAssistanceAsksThenRedirectsAndSendsTheCallLog()
		{
			string id = TCSettings.V.RegisterID;
			Device.Dial("118100");
			DAPopUp ask = Shown<DAPopUp>();
			Assert.Contains("118100", ask.lblDescription.Text);
			app.Click(ask, "butYes_Click");
			App.WaitFor(() => SystemState.PhoneCallCalling && (string)SystemState.GetValue(SystemProperty.PhoneCallerNumber) == "118118");
			Device.Answer();
			App.WaitFor(() => !DirectoryAssistance.StartSecondTime);
			Device.Hangup();
			App.WaitFor(() => app.Server.CallLogs(id).Any(l => l.RedirectedFrom == "118100" && l.Timestamp.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"))));

			// The Yes answer is stored, so the next directory number is redirected without a
			// popup.
			Assert.Equal(1, TCSettings.V.DAServiceRedirect);
			Device.Dial("118700");
			App.WaitFor(() => SystemState.PhoneCallCalling && (string)SystemState.GetValue(SystemProperty.PhoneCallerNumber) == "118118");
			Device.Hangup();
			TCSettings.V.DAServiceRedirect = 0;
		}

		[Fact]
		public void CallLogBacklogResendsOnlyTheFailedEntriesAndIsDroppedAfterTheSecondFailedBatch()
		{
			string id = TCSettings.V.RegisterID;
			DAServiceLogNode good = new DAServiceLogNode("12", "2026-12-13 10:00:00", "118400");
			DAServiceLogNode bad = new DAServiceLogNode("12", "2026-12-13 10:05:00", "");
			int stored = app.Server.CallLogs(id).Count;
			TCSettings.V.DAServiceTriesToSendMultipleCallLog = 0;
			TCSettings.V.DAServiceLog = new List<DAServiceLogNode> { good };
			// The service is unreachable, as when the network is down.
			Web.RequestURL2 = "http://127.0.0.1:" + App.FreePort() + "/?q=";
			DirectoryAssistance.SendMultipleCallLog();
			// Restored before asserting, so a failure cannot leave later tests on the unreachable
			// address.
			Web.RequestURL2 = app.Server.BaseUrl;
			Assert.Equal(new[] { good }, TCSettings.V.DAServiceLog);

			// The try counter is reset so both batches below count toward dropping the log.
			TCSettings.V.DAServiceTriesToSendMultipleCallLog = 0;
			TCSettings.V.DAServiceLog = new List<DAServiceLogNode> { good, bad };
			DirectoryAssistance.SendMultipleCallLog();
			Assert.Equal(stored + 1, app.Server.CallLogs(id).Count);
			// The entry with an empty number stays after the other one is stored.
			Assert.Equal(new[] { bad }, TCSettings.V.DAServiceLog);
			DirectoryAssistance.SendMultipleCallLog();
			Assert.Empty(TCSettings.V.DAServiceLog);
		}
	}
}
