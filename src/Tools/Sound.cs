using System;
using System.Media;

namespace MiviLor.Tools
{
	public class Sound
	{
		/// <summary>
		/// Plays a .wav file; without a sound device nothing is heard.
		/// </summary>
		public static void Play(string path)
		{
			try
			{
				new SoundPlayer(path).PlaySync();
			}
			catch (Exception)
			{
			}
		}
	}
}
