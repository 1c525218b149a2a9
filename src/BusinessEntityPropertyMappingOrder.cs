/*
 * Reads the sort setting for one property from an XML config node. When the defaultSortOrder
 * attribute is present, its value is trimmed and compared without regard to case, and a match sets
 * both the enum direction and its matching text. Exceptions while reading are caught and added to
 * Errors instead of escaping the constructor, so callers check Errors afterwards.
 */
using System;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration
{
	[Serializable]
	public class BusinessEntityPropertyMappingOrder
	{
		private bool orderField = false;
		/// <summary>
		/// Not read from XML; this flag changes only through its setter.
		/// </summary>
		private bool orderFieldActive = false;
		private string orderDirectionString = "";
		private OrderPropertyDefaultSortOrder orderDirection = OrderPropertyDefaultSortOrder.NotSet;
		Errors errors = new Errors();

		public BusinessEntityPropertyMappingOrder()
		{}

		public BusinessEntityPropertyMappingOrder(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				try
				{
					if (nodConfig.Attributes["defaultSortOrder"] != null)
					{
						// Any defaultSortOrder attribute marks the property as an order field,
						// even when its value matches neither direction; e.g. " desc" becomes
						// DESC, while "down" leaves the direction NotSet and the text empty but
						// still sets orderField true.
						if (nodConfig.Attributes["defaultSortOrder"].Value.ToUpper().Trim() == "DESC")
						{
							this.orderDirection = OrderPropertyDefaultSortOrder.DESC;
							this.orderDirectionString = "DESC";
						}
						if (nodConfig.Attributes["defaultSortOrder"].Value.ToUpper().Trim() == "ASC")
						{
							this.orderDirection = OrderPropertyDefaultSortOrder.ASC;
							this.orderDirectionString = "ASC";
						}
						this.orderField = true;
					}
				}
				catch (Exception ex)
				{
					errors.Add(new Error("Error reading BusinessEntityProperty: " + ex.Message));
				}
			}
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName = "orderField")]
		public bool OrderField
		{
			get{return orderField;}
			set{orderField = value;}
		}

		public Errors Errors
		{
			get{return errors;}
			set{errors = value;}
		}

		public bool OrderFieldActive
		{
			get{return this.orderFieldActive;}
			set{this.orderFieldActive = value;}
		}

		public OrderPropertyDefaultSortOrder OrderDirection
		{
			get{return this.orderDirection;}
			set{this.orderDirection = value;}
		}

		/// <summary>
		/// There is no setter, so assigning OrderDirection later leaves this text at whatever the
		/// constructor chose.
		/// </summary>
		public string OrderDirectionString
		{
			get{return this.orderDirectionString;}
		}
	}
}
