using System.Collections.Concurrent;
using Silver.Cache.Interfaces;

namespace Silver.Cache
{
	/// <summary>
	/// The in-memory store of one solution's cached objects; it holds the objects themselves.
	/// </summary>
	public class CacheStore
	{
		private readonly ConcurrentDictionary<string, ICacheable> items = new ConcurrentDictionary<string, ICacheable>();

		/// <summary>
		/// Null when the key is not cached.
		/// </summary>
		public ICacheable Get(string key)
		{
			return items.TryGetValue(key, out ICacheable item) ? item : null;
		}

		/// <summary>
		/// A key that is already cached keeps its object.
		/// </summary>
		public void Add(string key, ICacheable item)
		{
			items.TryAdd(key, item);
		}
	}

	/// <summary>
	/// One store per solution name, shared by the whole process; each derived cache has its own.
	/// </summary>
	public abstract class SolutionCache<TCache> where TCache : SolutionCache<TCache>
	{
		private static readonly ConcurrentDictionary<string, CacheStore> stores = new ConcurrentDictionary<string, CacheStore>();

		public static CacheStore GetCache(string solutionName)
		{
			return stores.GetOrAdd(solutionName ?? "", name => new CacheStore());
		}
	}

	public class BusinessObjectCache : SolutionCache<BusinessObjectCache> { }

	public class BusinessEntityCache : SolutionCache<BusinessEntityCache> { }

	public class BaseEntityCache : SolutionCache<BaseEntityCache> { }

	public class BasementCallCache : SolutionCache<BasementCallCache> { }

	public class LookupCache : SolutionCache<LookupCache> { }

	public class CopyActionCache : SolutionCache<CopyActionCache> { }

	public class SilverBusinessEntityCache : SolutionCache<SilverBusinessEntityCache> { }
}
