using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
			// Clearing the result first lets the wait below see only the result of this call.
			TCSettings.V.LastNumberSearch = null;
			call();
			App.WaitFor(() => TCSettings.V.LastNumberSearch != null);
			SearchResponse sr = TCSettings.V.LastNumberSearch;
			// Device state raises Changed only when a value changes, so the call must end here.
			// Otherwise the next Ring would find IncomingCall already true and raise nothing.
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
			// An empty Version marks an answer taken from the cache rather than from the server.
			Assert.Equal("", second.Version);

			// An image download cut off by the network leaves nothing that a later call takes as cached.
			TcpListener cut = new TcpListener(IPAddress.Loopback, 0);
			cut.Start();
			// Each connection promises 1000 bytes, sends only four, and then resets (linger 0)
			// instead of closing cleanly. Two connections let the second download show that the
			// first cached nothing.
			new Thread(() =>
			{
				for (int i = 0; i < 2; i++)
					using (Socket socket = cut.AcceptSocket())
					{
						socket.Receive(new byte[4096]);
						socket.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 1000\r\n\r\n\x89PNG"));
						Thread.Sleep(200);
						socket.LingerState = new LingerOption(true, 0);
					}
			}) { IsBackground = true }.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)cut.LocalEndpoint).Port + "/cut.png";
			Assert.Null(Web.GetUrlImage(url));
			Assert.Null(Web.GetUrlImage(url));
			cut.Stop();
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
			// A withheld call rung after the hang-up has been handled shows no number, and an SMS
			// sender without digits is nobody from the address book.
			app.Main.Invoke((MethodInvoker)(() => { }));
			// An empty number stands for a withheld caller.
			Device.Ring("");
			Device.Answer();
			App.WaitFor(() => TCSettings.V.LastNumberToShow == "");
			Device.Hangup();
			Assert.False(Lookup(() => Device.Sms("Bank", "Your code is 1234")).FromContacts);

			Assert.Equal("Hans Becker", Lookup(() => Device.Sms("+4930123456", "See you at eight")).Contact.Name);
			Assert.Equal("See you at eight", TCSettings.V.LastSmsMessage.Body);
		}

		[Fact]
		public void SaveButtonAddsTheLookedUpContactToTheAddressBook()
		{
			Lookup(() => Device.Ring("+46701234567"));
			PhoneNumberSearch search = (PhoneNumberSearch)TCComponentLoader.Get(typeof(PhoneNumberSearch).FullName);
			// The handler shows a modal dialog and blocks until it closes, so it runs on its own
			// thread while CloseDialog closes it.
			System.Threading.Thread save = new System.Threading.Thread(search.OnPopUpButtomPressed);
			save.Start();
			Assert.Contains("Anna Lindqvist", app.CloseDialog());
			save.Join();
			OutlookSession session = new OutlookSession();
			// AddressBook.Add appends, so the saved contact is the last item.
			Contact saved = session.Contacts.Items[session.Contacts.Items.Count - 1];
			Assert.Equal("Anna Lindqvist", saved.FirstName);
			Assert.Equal("Storgatan 12", saved.HomeAddressStreet);
		}
	}
}
