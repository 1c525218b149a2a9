namespace Silver.Models.SilverModels
{
	/// <summary>
	/// A value that is resolved at run time.
	/// </summary>
	public class SilverParameter
	{
	}
}
