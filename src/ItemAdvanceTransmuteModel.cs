/*
 * Declares an empty model with no fields and only a parameterless constructor.
 */
using SimpleJSON;

	public class ItemAdvanceTransmuteModel 
	{

		public ItemAdvanceTransmuteModel()
		{

		}
	}
