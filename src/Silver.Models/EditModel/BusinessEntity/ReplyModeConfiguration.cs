namespace Silver.Models.EditModel.BusinessEntity
{
	/// <summary>
	/// How a business entity answers its reply methods.
	/// </summary>
	public class ReplyModeConfiguration
	{
	}
}
