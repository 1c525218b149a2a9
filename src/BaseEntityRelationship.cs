/*
 * Copies seven attributes of a relationship node into string properties, and each missing
 * attribute becomes string.Empty, so none of them is null after construction.
 */
using System;
using System.Xml;
using Silver.Rules.Interfaces;

namespace Silver.Configuration
{
	[Serializable]
	public class BaseEntityRelationship : IRuleBaseEntityRelationship
	{
		/// <summary>
		/// There is no null check or catch here, so a null node throws out of the constructor
		/// instead of being recorded in an error list.
		/// </summary>
		public BaseEntityRelationship(XmlNode nodConfig)
		{

			this.ChildBaseEntity = nodConfig.Attributes["childBaseEntity"] != null ? nodConfig.Attributes["childBaseEntity"].Value : string.Empty;
			this.ChildBaseEntityProperty = nodConfig.Attributes["childBaseEntityProperty"] != null ? nodConfig.Attributes["childBaseEntityProperty"].Value : string.Empty;
			this.ChildRepresentedByBusinessEntity = nodConfig.Attributes["childRepresentedByBusinessEntity"] != null ? nodConfig.Attributes["childRepresentedByBusinessEntity"].Value : string.Empty;
			this.ChildManipulatedByBusinessController = nodConfig.Attributes["childManipulatedByBusinessController"] != null ? nodConfig.Attributes["childManipulatedByBusinessController"].Value : string.Empty;
			this.ActionWhenParentDeleted = nodConfig.Attributes["actionWhenParentDeleted"] != null ? nodConfig.Attributes["actionWhenParentDeleted"].Value : string.Empty;
			this.ViolationMessage = nodConfig.Attributes["violationMessage"] != null ? nodConfig.Attributes["violationMessage"].Value : string.Empty;
			this.ErrorMessage = nodConfig.Attributes["errorMessage"] != null ? nodConfig.Attributes["errorMessage"].Value : string.Empty;
		}

		/// <summary>
		/// Setters are public, so values can be changed after reading, including to null.
		/// </summary>
		public string ChildBaseEntity { get; set; }

		public string ChildBaseEntityProperty { get; set; }

		public string ChildRepresentedByBusinessEntity { get; set; }

		public string ChildManipulatedByBusinessController { get; set; }

		public string ActionWhenParentDeleted { get; set; }

		public string ViolationMessage { get; set; }

		public string ErrorMessage { get; set; }
	}
}
