using System.IO;
using MiviLor.Framework;
using MiviLor.Tools;
using Xunit;

namespace MiviLor.Tests
{
	[Collection("App")]
	public class StartTests
	{
		private readonly App app;

		public StartTests(App app)
		{
			this.app = app;
		}

		[Fact]
		public void WizardRegistersTheDeviceAndSavesTheSettings()
		{
			// The registration is keyed by the device ID.
			Assert.Equal(app.Server.Registrations[Security.GetUniqueDeviceID()], TCSettings.V.RegisterID);
			Assert.Equal("46", TCSettings.V.Country);
			Assert.NotEmpty(TCSettings.V.DAServiceList);
			TCSettingValues saved = (TCSettingValues)Settings.Load(TCSettings.SettingsFile);
			Assert.Equal(TCSettings.V.RegisterID, saved.RegisterID);
			// The executable path is never written to the file.
			Assert.Null(saved.ExecutablePath);
		}

		[Fact]
		public void SecondStartReadsTheSettingsAndSkipsTheWizard()
		{
			string registerID = TCSettings.V.RegisterID;
			// Cleared so Create has to read the saved file.
			TCSettings.V = null;
			Assert.True(TCSettings.Create());
			Assert.Equal(registerID, TCSettings.V.RegisterID);
			Assert.False(TCSettings.V.FirstTime);
			// After loading, the path is the app folder without its trailing '/'.
			Assert.Equal(App.Dir.TrimEnd('/'), TCSettings.V.ExecutablePath);
		}
	}
}
