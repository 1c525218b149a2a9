/*
 * Lists upload action targets, with None as the zero default.
 */
namespace Silver.Configuration
{
	public enum UploadActionTarget : int
	{
		None = 0,
		ExactOnline = 1
	}
}
