using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LookupService;
using Microsoft.WindowsMobile;
using MiviLor;
using MiviLor.Framework;
using MiviLor.Gui;
using MiviLor.Tools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiviLor.Tests
{
	/// <summary>
	/// Runs MiviLor as a user starts it: the service stand-in on a free port, then the program's
	/// Main on its own thread, with the first-run wizard driven through to the main window.
	/// </summary>
	public class App : IDisposable
	{
		public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
		public LookupServer Server;
		public FormContent Main;

		public App()
		{
			foreach (string file in new[] { "mivilor.dat", "miviLor.sdf", "filternumbers.dat", "facebook.dat", "twitter.dat" })
				File.Delete(Path.Combine(Dir, file));
			Server = new LookupServer(Path.Combine(Dir, "data.xml"), FreePort());
			Server.Start();
			Web.RequestURL2 = Server.BaseUrl;
			Device.ResetContacts();
			Device.AddContact("Erik", "Nilsson", "+46709998877");

			Thread ui = new Thread(() => typeof(FormContent).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
			ui.IsBackground = true;
			ui.Start();

			StartConfigurationForm wizard = null;
			WaitFor(() => (wizard = Application.OpenForms.OfType<StartConfigurationForm>().FirstOrDefault()) != null);
			WaitFor(() => TCSettings.V._Countries.Count > 0);
			Next(wizard);
			Next(wizard);
			WaitFor(() => !string.IsNullOrEmpty(TCSettings.V.RegisterID));
			// Back to the country step and on again without a pick: the registered device keeps its country.
			wizard.Invoke((MethodInvoker)(() => wizard.btnPrevious.PerformClick()));
			Next(wizard);
			Next(wizard);
			Next(wizard);
			WaitFor(() => (Main = Application.OpenForms.OfType<FormContent>().FirstOrDefault()) != null && PopUp.Instance != null && PopUp.Instance.Ready);
		}

		private void Next(StartConfigurationForm wizard)
		{
			wizard.Invoke((MethodInvoker)(() => wizard.btnNext.PerformClick()));
		}

		/// <summary>
		/// A port on this machine where nothing listens.
		/// </summary>
		public static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		public static void WaitFor(Func<bool> condition, int seconds = 20)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!condition())
			{
				if (DateTime.Now > end)
					throw new TimeoutException();
				Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Runs a private event handler of a control, as a click on it does, on the program's thread.
		/// </summary>
		public void Click(object control, string handler)
		{
			Main.Invoke((MethodInvoker)(() => Click(control, handler, null)));
		}

		public static void Click(object control, string handler, object unused)
		{
			control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { null, EventArgs.Empty });
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		/// <summary>
		/// Closes the message box the program shows and returns its caption and message.
		/// </summary>
		public string CloseDialog()
		{
			Form box = null;
			WaitFor(() => (box = Application.OpenForms.OfType<MiviLor.Controls.TCShowDialog>().FirstOrDefault()) != null);
			string text = null;
			Main.Invoke((MethodInvoker)(() => { text = string.Join(" ", box.Controls.OfType<Label>().Select(l => l.Text)); box.Close(); }));
			return text;
		}

		public void Dispose()
		{
			Device.Hangup();
			Server.Stop();
		}
	}

	[CollectionDefinition("App")]
	public class AppCollection : ICollectionFixture<App>
	{
	}
}
