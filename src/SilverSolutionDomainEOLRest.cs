/*
 * Extends the OData domain configuration for the REST service. It fixes the service base path to
 * api/v1/{division}/ and keeps division and trace as extended properties. When writing or updating
 * the EOLRest element, it places a division attribute after baseURL. RegisterNode marks the
 * element as registered by setting or removing a registered attribute.
 */
using System.Xml;
using System.Collections.Generic;


namespace Silver.Configuration
{
	public class SilverSolutionDomainEOLRest : SilverSolutionDomainOData, IDomainRegistration
	{
		
		public SilverSolutionDomainEOLRest() 
		{
			serviceBase = "api/v1/{division}/";
		}

		/// <summary>
		/// nodConfig must not be null, since its attributes are read directly. serviceBase is
		/// assigned after the base constructor runs, so this value is the one kept.
		/// </summary>
		public SilverSolutionDomainEOLRest(XmlNode nodConfig) : base(nodConfig) 
		{
			if (nodConfig.Attributes["division"] != null)	ExtendedProperties.Add("division", nodConfig.Attributes["division"].Value);
			if (nodConfig.Attributes["trace"] != null)	ExtendedProperties.Add("trace", nodConfig.Attributes["trace"].Value);

			serviceBase = "api/v1/{division}/";

		}

		#region IDomainRegistration
		void IDomainRegistration.RegisterNode(XmlNode nodDomainEOLRest, bool value) 
		{
			registered = value;
			XmlAttribute attRegistered = (XmlAttribute)nodDomainEOLRest.Attributes["registered"];
			// Only true is ever written; unregistering removes the attribute rather than storing
			// false.
			if (registered) 
			{
				if (attRegistered == null) 
				{
					XmlDocument docConfigurations = nodDomainEOLRest.OwnerDocument;
					attRegistered = docConfigurations.CreateAttribute("registered");
					nodDomainEOLRest.Attributes.Append(attRegistered);
				}
				attRegistered.Value = "true";
			} 
			else 
			{
				if (attRegistered != null) 
				{
					nodDomainEOLRest.Attributes.Remove(attRegistered);
				}
			}
		}
		#endregion

		public override XmlNode CreateNode(XmlDocument docApplication) 
		{
			XmlNode nodDomainEOLRest = CreateNode(docApplication, "EOLRest");
			// An empty division adds no attribute, so the element matches what the base writer
			// produced.
			if (this.Division.Length > 0) 
			{
				XmlAttribute attAfter = (XmlAttribute)nodDomainEOLRest.Attributes["baseURL"];
				XmlAttribute attDivision = docApplication.CreateAttribute("division");
				attDivision.Value = this.Division;
				nodDomainEOLRest.Attributes.InsertAfter(attDivision, attAfter);
			}
			return nodDomainEOLRest;
		}

		public override void UpdateNode(XmlNode nodEOLRest) 
		{
			base.UpdateNode(nodEOLRest);

			XmlAttribute attAfter = (XmlAttribute)nodEOLRest.Attributes["baseURL"];
			XmlAttribute attDivision = (XmlAttribute)nodEOLRest.Attributes["division"];
			if (this.Division.Length > 0) 
			{
				if (attDivision == null) 
				{
					attDivision = nodEOLRest.OwnerDocument.CreateAttribute("division");
					nodEOLRest.Attributes.InsertAfter(attDivision, attAfter);
				}
				attDivision.Value = this.Division;
			} 
			else 
			{
				if (attDivision != null) 
				{
					nodEOLRest.Attributes.Remove(attDivision);
				}
			}
		}

		public override string ODataType 
		{
			get { return "EOLRest"; }
		}
		
		public string Division 
		{
			// An unset division reads as empty, which makes CreateNode and UpdateNode omit or
			// remove the attribute.
			get { return ExtendedProperties.Get("division") ?? "";  }
			set 
			{ 
				if (ExtendedProperties.Get("division") != null)	ExtendedProperties.Set("division", value); else ExtendedProperties.Add("division", value);
			}
		}

	}
}
