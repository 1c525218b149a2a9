/*
 * Two lookup kinds, and the five aggregate functions a lookup can name.
 */
namespace Silver.Models.EditModel.Lookup
{
	public enum LookupType
	{
		Select,
		Aggregate
	}

	public enum LookupAggregateFunction
	{
		Count,
		Sum,
		Avg,
		Min,
		Max
	}
}
