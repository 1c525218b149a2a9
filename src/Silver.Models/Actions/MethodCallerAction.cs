namespace Silver.Models.Actions
{
	/// <summary>
	/// A server method whose result decides a flag or a value at run time.
	/// </summary>
	public class MethodCallerAction
	{
	}
}
