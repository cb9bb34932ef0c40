using System.Linq;
using System.Windows.Forms;
using Microsoft.WindowsMobile;
using Microsoft.WindowsMobile.Status;
using MiviLor.Components;
using MiviLor.Components.Auxiliaries;
using MiviLor.Framework;
using MiviLor.Gui;
using MiviLor.Tools;
using Xunit;

namespace MiviLor.Tests
{
	[Collection("App")]
	public class TabTests
	{
		private readonly App app;

		public TabTests(App app)
		{
			this.app = app;
		}

		private static T Tab<T>(System.Type component) where T : TCTab
		{
			return (T)TCComponentLoader.Get(component.FullName).TabControl;
		}

		[Fact]
		public void SearchTabLooksTheNumberUpAsASearch()
		{
			PNSTabControl tab = Tab<PNSTabControl>(typeof(PhoneNumberSearch));
			// Counted first, because earlier tests also add rows of type 4.
			int rows = SQLHelper.Select("SELECT [id] FROM [History] WHERE [Type] = 4;").Length;
			// Cleared so the wait below sees only this search's result.
			TCSettings.V.LastNumberSearch = null;
			app.Main.Invoke((MethodInvoker)(() => App.Field<TextBox>(tab, "txtNumber").Text = "+4930123456"));
			app.Click(tab, "btnSearch_Click");
			App.WaitFor(() => TCSettings.V.LastNumberSearch != null);
			Assert.Equal("Hans Becker", TCSettings.V.LastNumberSearch.Contact.Name);
			App.WaitFor(() => SQLHelper.Select("SELECT [id] FROM [History] WHERE [Type] = 4;").Length == rows + 1);
		}

		[Fact]
		public void PayingRegistrationKeepsItsFilterListOnTheServiceAndBlocksListedCalls()
		{
			string id = TCSettings.V.RegisterID;
			app.Server.MarkPaying(id);
			// The search picks up the paying state from the service.
			new PhoneNumberSearch().Search("+4930123456");
			Assert.True(TCSettings.V.PayingUser);
			FNTabControl tab = Tab<FNTabControl>(typeof(FilterNumber));

			app.Main.Invoke((MethodInvoker)(() => App.Field<TextBox>(tab, "txtNumber").Text = "+46 70-1"));
			app.Click(tab, "btnAdd_Click");
			app.Main.Invoke((MethodInvoker)(() => App.Field<TextBox>(tab, "txtNumber").Text = "+4722334455"));
			app.Click(tab, "btnAdd_Click");
			// Numbers are kept normalized: "+46 70-1" becomes "0046701", with '+' as "00" and
			// spaces and dashes dropped. Sorted so the service's key order does not matter.
			Assert.Equal(new[] { "0046701", "004722334455" }, app.Server.Filters(id).Keys.OrderBy(n => n));

			tab.LoadList();
			Assert.Equal(2, tab.listView.Items.Count);
			// Reloading gives the two rows in the list and in the local Filters table.
			Assert.Equal(2, SQLHelper.Select("SELECT * FROM [Filters];").Length);

			app.Main.Invoke((MethodInvoker)(() => App.Field<CheckBox>(tab, "cbEnable").CheckState = CheckState.Checked));
			Assert.True(((FilterSettings)Settings.Load(((FilterNumber)TCComponentLoader.Get(typeof(FilterNumber).FullName)).FilterFile)).Block);
			// Rung without "+" or "00"; the call is expected to end by itself.
			Device.Ring("4722334455");
			App.WaitFor(() => !SystemState.PhoneIncomingCall);

			// Row tags hold the normalized number.
			app.Main.Invoke((MethodInvoker)(() => tab.listView.Items.Cast<ListViewItem>().First(i => (string)i.Tag == "0046701").Checked = true));
			app.Click(tab, "btnRemoveSelected_Click");
			Assert.Equal(new[] { "004722334455" }, app.Server.Filters(id).Keys);
			app.Click(tab, "btnRemoveAll_Click");
			Assert.Empty(app.Server.Filters(id));
			Assert.Empty(tab.listView.Items);
			// Left unchecked so later calls are not blocked.
			app.Main.Invoke((MethodInvoker)(() => App.Field<CheckBox>(tab, "cbEnable").CheckState = CheckState.Unchecked));
		}

		[Fact]
		public void HistoryListsLookupsNewestFirstByRangeAndClears()
		{
			Device.Ring("+34912345678");
			App.WaitFor(() => TCSettings.V.LastNumberSearch != null && TCSettings.V.LastNumberSearch.Contact.Name == "Pizzería Roma");
			Device.Hangup();
			HTabControl tab = Tab<HTabControl>(typeof(History));
			ListView list = App.Field<ListView>(tab, "listView");
			app.Click(tab, "lblToday_Click");
			App.WaitFor(() => list.Items.Count > 0 && list.Items[0].Text.EndsWith("Pizzería Roma"));

			// Tab 4 is selected before the row so its details are shown.
			app.Main.Invoke((MethodInvoker)(() => App.Field<MiviLor.Controls.TCTabControl>(app.Main, "tabControl").SelectedItem = 4));
			app.Main.Invoke((MethodInvoker)(() => list.Items[0].Selected = true));
			Assert.Contains("Calle Mayor 21", App.Field<TextBox>(tab, "txtInfo").Text);
			Assert.True(App.Field<PictureBox>(tab, "btnCall").Visible);

			app.Click(tab, "lblClean_Click");
			// Clean empties the whole History table, not just today's range.
			Assert.Empty(SQLHelper.Select("SELECT * FROM [History];"));
			App.WaitFor(() => list.Items.Count == 0);
		}
	}
}
