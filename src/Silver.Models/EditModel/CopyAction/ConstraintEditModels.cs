using Silver.Models.SilverModels;

namespace Silver.Models.EditModel.CopyAction
{
	/// <summary>
	/// The editor's model of one constraint.
	/// </summary>
	public class ConstraintEditModel
	{
		public string PropertyName { get; set; }
		public string Operator { get; set; }
		public string PropertyValue { get; set; }
		public string DataType { get; set; }
		public string BasementDomain { get; set; }
		public string BasementDomainIdentifier { get; set; }
		public SilverParameter PropertyValueParameter { get; set; }
		public SilverParameter PropertyParameter { get; set; }
	}

	/// <summary>
	/// The constraints of a Where element.
	/// </summary>
	public class ConstraintsEditModel
	{
	}
}
