namespace Silver.Core.Interfaces
{
	/// <summary>
	/// The per-source query settings of an entity list.
	/// </summary>
	public interface IBusinessEntityListDomains
	{
	}

	/// <summary>
	/// A condition that a list adds to its query.
	/// </summary>
	public interface IBusinessEntityListQueryExtensionsWhereAppend
	{
	}

	/// <summary>
	/// A sort that a list adds to its query.
	/// </summary>
	public interface IBusinessEntityListQueryExtensionsOrderByAppend
	{
	}
}
