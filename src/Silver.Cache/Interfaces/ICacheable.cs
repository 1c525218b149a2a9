namespace Silver.Cache.Interfaces
{
	/// <summary>
	/// Marks a configuration object that may be kept in a cache.
	/// </summary>
	public interface ICacheable
	{
	}
}
