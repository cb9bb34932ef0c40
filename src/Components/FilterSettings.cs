/*
 * Holds one Block flag, also read and written through _Block.
 */
namespace MiviLor.Components
{
	public class FilterSettings
	{
		public bool Block;
		
		public bool _Block
		{
			get
			{
				return Block;
			}
			set
			{
				Block = value;
			}
		}
	}
}
