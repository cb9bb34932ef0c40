namespace MiviLor.Components
{
	/// <summary>
	/// The program's calls on the phone: end the current call and dial a number.
	/// </summary>
	public class Phone
	{
		/// <summary>
		/// Presses the End key, as FilterNumber does to reject a call.
		/// </summary>
		public static void StopCurrentCall()
		{
			FilterNumber.keybd_event(115, 0, 0, 0);
			FilterNumber.keybd_event(115, 0, 2, 0);
		}

		public static void MakeCall(string number)
		{
			new Microsoft.WindowsMobile.Telephony.Phone().Talk(number);
		}
	}
}
