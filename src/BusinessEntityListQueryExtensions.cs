/*
 * Reads the QueryExtensions part of a list's Domain element into an object tree that the
 * per-source list configurations inherit. The base constructor walks the Where/Append and
 * OrderBy/Append children of the node it is given and adds one append object for each. Where
 * appends keep their operator and inLookUp attributes, while OrderBy appends take nothing from the
 * node, so only their number is kept. Problems are recorded in Errors instead of thrown: a null
 * node and a read exception each add one error.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Silver.Core;
using Silver.Core.Interfaces;

namespace Silver.Configuration
{
	/// <summary>
	/// What the per-source list configurations (ESERepository, ESE, OleDB, OData) share: the
	/// QueryExtensions of their Domain element. Every part starts empty, never null.
	/// </summary>
	[Serializable]
	public abstract class BusinessEntityListDomainConfiguration
	{
		private BusinessEntityListQueryExtensions queryExtensions = new BusinessEntityListQueryExtensions();
		private Errors errors = new Errors();

		/// <summary>
		/// Leaves the query extensions empty and records no error.
		/// </summary>
		protected BusinessEntityListDomainConfiguration()
		{
		}

		protected BusinessEntityListDomainConfiguration(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				// An exception midway leaves the appends read before it in place, beside the
				// recorded error.
				try
				{
					// The paths are relative to the given node, so a node lacking QueryExtensions
					// yields no appends and no error.
					foreach (XmlNode nodAppend in nodConfig.SelectNodes("QueryExtensions/Where/Append"))
						queryExtensions.Where.Appends.Add(new BusinessEntityListQueryExtensionsWhereAppend(nodAppend));
					foreach (XmlNode nodAppend in nodConfig.SelectNodes("QueryExtensions/OrderBy/Append"))
						queryExtensions.OrderBy.Appends.Add(new BusinessEntityListQueryExtensionsOrderByAppend());
				}
				catch (Exception ex)
				{
					errors.Add(new Error("Error reading BusinessEntityListConfiguration: " + ex.Message));
				}
			}
			else
			{
				errors.Add(new Error("BusinessEntityListConfiguration not found."));
			}
		}

		public BusinessEntityListQueryExtensions QueryExtensions
		{
			get { return queryExtensions; }
		}

		public Errors Errors
		{
			get { return errors; }
		}
	}

	[Serializable]
	public class BusinessEntityListQueryExtensions
	{
		public BusinessEntityListQueryExtensionsWhere Where { get; } = new BusinessEntityListQueryExtensionsWhere();

		public BusinessEntityListQueryExtensionsOrderBy OrderBy { get; } = new BusinessEntityListQueryExtensionsOrderBy();
	}

	[Serializable]
	public class BusinessEntityListQueryExtensionsWhere
	{
		public List<BusinessEntityListQueryExtensionsWhereAppend> Appends { get; } = new List<BusinessEntityListQueryExtensionsWhereAppend>();
	}

	[Serializable]
	public class BusinessEntityListQueryExtensionsOrderBy
	{
		public List<BusinessEntityListQueryExtensionsOrderByAppend> Appends { get; } = new List<BusinessEntityListQueryExtensionsOrderByAppend>();
	}

	/// <summary>
	/// Where/Append: operator and inLookUp are optional and stay "".
	/// </summary>
	[Serializable]
	public class BusinessEntityListQueryExtensionsWhereAppend : IBusinessEntityListQueryExtensionsWhereAppend
	{
		public BusinessEntityListQueryExtensionsWhereAppend(XmlNode nodConfig)
		{
			// For example, <Append operator="and"/> gives Operator "and" and InLookUp ""; the node
			// must not be null, since Attributes is read from it directly.
			Operator = nodConfig.Attributes["operator"]?.Value ?? "";
			InLookUp = nodConfig.Attributes["inLookUp"]?.Value ?? "";
		}

		public string Operator { get; set; }
		public string InLookUp { get; set; }
	}

	/// <summary>
	/// One OrderBy/Append.
	/// </summary>
	[Serializable]
	public class BusinessEntityListQueryExtensionsOrderByAppend : IBusinessEntityListQueryExtensionsOrderByAppend
	{
	}
}
