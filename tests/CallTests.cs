using System.Windows.Forms;
using Microsoft.WindowsMobile;
using Microsoft.WindowsMobile.PocketOutlook;
using MiviLor.Components;
using MiviLor.Framework;
using MiviLor.Gui;
using MiviLor.Tools;
using Xunit;

namespace MiviLor.Tests
{
	[Collection("App")]
	public class CallTests
	{
		private readonly App app;

		public CallTests(App app)
		{
			this.app = app;
		}

		private SearchResponse Lookup(System.Action call)
		{
			TCSettings.V.LastNumberSearch = null;
			call();
			App.WaitFor(() => TCSettings.V.LastNumberSearch != null);
			SearchResponse sr = TCSettings.V.LastNumberSearch;
			Device.Hangup();
			return sr;
		}

		private static int HistoryRows(int type)
		{
			return SQLHelper.Select("SELECT [id] FROM [History] WHERE [Type] = " + type + ";").Length;
		}

		[Fact]
		public void RingFromADirectoryNumberIsLookedUpOnlineWithItsLogoThenFromTheCache()
		{
			int rows = HistoryRows((int)SearchTypeProtocol.Incoming);
			PictureBox logo = App.Field<PictureBox>(PopUp.Instance, "pbLogo");
			SearchResponse first = Lookup(() => Device.Ring("+4687654321"));
			Assert.True(first.FoundResult);
			Assert.Equal("Café Solrosen", first.Contact.Name);
			Assert.NotEqual("", first.Version);
			Assert.Equal(rows + 1, HistoryRows((int)SearchTypeProtocol.Incoming));
			App.WaitFor(() => logo.Image.Width == 1);
			App.WaitFor(() => !PopUp.Instance.Visible);

			SearchResponse second = Lookup(() => Device.Ring("+4687654321"));
			Assert.Equal("Café Solrosen", second.Contact.Name);
			Assert.Equal("", second.Version);
		}

		[Fact]
		public void RingFromAnUnknownNumberIsNotFoundAndFromAContactTakesTheContact()
		{
			Assert.False(Lookup(() => Device.Ring("+46111111111")).FoundResult);

			SearchResponse contact = Lookup(() => Device.Ring("+46709998877"));
			Assert.True(contact.FromContacts);
			Assert.Equal("Erik Nilsson", contact.Contact.Name);
		}

		[Fact]
		public void DiallingIsAnOutgoingLookupAndAnSmsShowsItsSender()
		{
			int rows = HistoryRows((int)SearchTypeProtocol.Outgoing);
			Assert.Equal("Pizzería Roma", Lookup(() => Device.Dial("+34912345678")).Contact.Name);
			Assert.Equal(rows + 1, HistoryRows((int)SearchTypeProtocol.Outgoing));

			Assert.Equal("Hans Becker", Lookup(() => Device.Sms("+4930123456", "See you at eight")).Contact.Name);
			Assert.Equal("See you at eight", TCSettings.V.LastSmsMessage.Body);
		}

		[Fact]
		public void SaveButtonAddsTheLookedUpContactToTheAddressBook()
		{
			Lookup(() => Device.Ring("+46701234567"));
			PhoneNumberSearch search = (PhoneNumberSearch)TCComponentLoader.Get(typeof(PhoneNumberSearch).FullName);
			System.Threading.Thread save = new System.Threading.Thread(search.OnPopUpButtomPressed);
			save.Start();
			Assert.Contains("Anna Lindqvist", app.CloseDialog());
			save.Join();
			OutlookSession session = new OutlookSession();
			Contact saved = session.Contacts.Items[session.Contacts.Items.Count - 1];
			Assert.Equal("Anna Lindqvist", saved.FirstName);
			Assert.Equal("Storgatan 12", saved.HomeAddressStreet);
		}
	}
}
