namespace Silver.Rules.Interfaces
{
	// The configuration objects that the rules engine reads. Members stand here only where a
	// caller reads them through the interface.

	public interface ISilverBusinessRulesConfiguration
	{
		string RuleName { get; set; }
	}

	public interface ITargetSearchCondition
	{
	}

	public interface IRelatedEntitySearchCondition
	{
	}

	public interface IRuleBaseEntityRelationship
	{
	}

	public interface IRuleBusinessEntityPropertyMappingValidators
	{
	}

	public interface IRuleBusinessEntityConfiguration
	{
	}

	public interface IRuleBusinessControllerConfiguration
	{
	}

	public interface IRuleSilverBusinessEntityListConfiguration
	{
	}

	public interface IRuleSilverSolutionConfiguration
	{
	}
}
