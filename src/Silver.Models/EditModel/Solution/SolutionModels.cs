namespace Silver.Models.EditModel.Solution
{
	/// <summary>
	/// The folders a solution keeps its files in, read from SolutionDirectoryManagement.
	/// </summary>
	public class SolutionDirectoryManagement
	{
	}

	/// <summary>
	/// Named values of a solution: its SolutionVariables or its SolutionSecrets.
	/// </summary>
	public class SolutionVariables
	{
	}

	/// <summary>
	/// An outside OAuth2 identity provider that users may sign in with.
	/// </summary>
	public class OAuth2Authentication
	{
	}
}
