/*
 * Reads an entity's access settings from an XML config node. Create, retrieve, update and delete
 * each have a text setting and an optional method caller, and so do their reply counterparts. Also
 * read are user-type flags, a copy restriction, logging, and lists of exceptions, filters and
 * pre-checks built from child elements. There is no try/catch, so an exception from TryParse or a
 * nested constructor escapes to the caller.
 */
using System;
using System.Xml;
using Silver.Models.Actions;
using Silver.Core.Extensions;

namespace Silver.Configuration
{
	[Serializable]
	public class BusinessEntitySecurity
	{
		/// <summary>
		/// Defaults: create, retrieve and update and their replies start as "Allow", while delete
		/// and deleteReply start as "Block". Values from XML are stored as given and not checked
		/// against those words.
		/// </summary>
		private string create = "Allow";
		private MethodCallerAction createMethod;
		private string retrieve = "Allow";
		private MethodCallerAction retrieveMethod;
		private string update = "Allow";
		private MethodCallerAction updateMethod;
		private string delete = "Block";
		private string deleteConfirmation = "";
		private MethodCallerAction deleteMethod;
		private string retrieveReply = "Allow";
		private MethodCallerAction retrieveReplyMethod;
		private string createReply = "Allow";
		private MethodCallerAction createReplyMethod;
		private string updateReply = "Allow";
		private MethodCallerAction updateReplyMethod;
		private string deleteReply = "Block";
		private MethodCallerAction deleteReplyMethod;
		/// <summary>
		/// allowInternalUser starts true and allowExternalUser false. The XML flags compare
		/// lower-cased text to "true", so "True" counts but "yes" sets false.
		/// </summary>
		private bool allowInternalUser = true;
		private bool allowExternalUser = false;
		private bool restrictToCopyAction = false;
		private bool useLog = false;
		/// <summary>
		/// Created at field initialisation, so these lists are non-null even after the
		/// parameterless constructor or a null node. They have no setters, so callers add items
		/// rather than replace the lists.
		/// </summary>
		private BusinessEntitySecurityPreChecks preChecks = new BusinessEntitySecurityPreChecks();
		private BusinessEntitySecurityExceptions exceptions = new BusinessEntitySecurityExceptions();
		private BusinessEntitySecurityFilters filters = new BusinessEntitySecurityFilters();

		public BusinessEntitySecurity()
		{
		}

		public BusinessEntitySecurity(XmlNode nodConfig)
		{
			// With a null node, every setting keeps its field default.
			if (nodConfig != null)
			{
				if (nodConfig.Attributes["create"] != null)
					this.create = nodConfig.Attributes["create"].Value;
				// Each method caller is parsed right after its text attribute but independently of
				// it, so a method can be set while the text keeps its default.
				this.createMethod = nodConfig.TryParse<MethodCallerAction>("CreateMethod");
				if (nodConfig.Attributes["retrieve"] != null)
					this.retrieve = nodConfig.Attributes["retrieve"].Value;
				this.retrieveMethod = nodConfig.TryParse<MethodCallerAction>("RetrieveMethod");
				if (nodConfig.Attributes["update"] != null)
					this.update = nodConfig.Attributes["update"].Value;
				this.updateMethod = nodConfig.TryParse<MethodCallerAction>("UpdateMethod");
				if (nodConfig.Attributes["delete"] != null)
					this.delete = nodConfig.Attributes["delete"].Value;
				this.deleteMethod = nodConfig.TryParse<MethodCallerAction>("DeleteMethod");
				if (nodConfig.Attributes["deleteConfirmation"] != null)
					this.deleteConfirmation = nodConfig.Attributes["deleteConfirmation"].Value;
				if (nodConfig.Attributes["retrieveReply"] != null)
					this.retrieveReply = nodConfig.Attributes["retrieveReply"].Value;
				this.retrieveReplyMethod = nodConfig.TryParse<MethodCallerAction>("RetrieveReplyMethod");
				if (nodConfig.Attributes["createReply"] != null)
					this.createReply = nodConfig.Attributes["createReply"].Value;
				this.createReplyMethod = nodConfig.TryParse<MethodCallerAction>("CreateReplyMethod");
				if (nodConfig.Attributes["updateReply"] != null)
					this.updateReply = nodConfig.Attributes["updateReply"].Value;
				this.updateReplyMethod = nodConfig.TryParse<MethodCallerAction>("UpdateReplyMethod");
				if (nodConfig.Attributes["deleteReply"] != null)
					deleteReply = nodConfig.Attributes["deleteReply"].Value;
				this.deleteReplyMethod = nodConfig.TryParse<MethodCallerAction>("DeleteReplyMethod");
				if (nodConfig.Attributes["allowInternalUser"] != null)
					this.allowInternalUser = nodConfig.Attributes["allowInternalUser"].Value.ToLower() == "true";
				if (nodConfig.Attributes["allowExternalUser"] != null)
					this.allowExternalUser = nodConfig.Attributes["allowExternalUser"].Value.ToLower() == "true";
				if (nodConfig.Attributes["restrictToCopyAction"] != null)
					this.restrictToCopyAction = nodConfig.Attributes["restrictToCopyAction"].Value.ToLower() == "true";
				if (nodConfig.Attributes["useLog"] != null)
					this.useLog = nodConfig.Attributes["useLog"].Value.ToLower() == "true";

				//load exceptions
				foreach (XmlNode nodException in nodConfig.SelectNodes("Exceptions/Exception"))
				{
					this.exceptions.Add(new BusinessEntitySecurityException(nodException));
				}

				//load filters
				foreach (XmlNode filter in nodConfig.SelectNodes("Filters/Filter"))
				{
					this.filters.Add(new BusinessEntitySecurityFilter(filter));
				}

				//load pre checks
				foreach (XmlNode check in nodConfig.SelectNodes("PreChecks/PreCheck"))
				{
					this.preChecks.Add(new BusinessEntitySecurityPreCheck(check));
				}

			}
		}

		public string Create
		{
			get{return create;}
			set{create = value;}
		}

		public Silver.Models.Actions.MethodCallerAction CreateMethod
		{
			get{return this.createMethod;}
			set{this.createMethod = value;}
		}

		public string Retrieve
		{
			get{return retrieve;}
			set{retrieve = value;}
		}

		public Silver.Models.Actions.MethodCallerAction RetrieveMethod
		{
			get{return this.retrieveMethod;}
			set{this.retrieveMethod = value;}
		}

		public string Update
		{
			get{return update;}
			set{update = value;}
		}

		public Silver.Models.Actions.MethodCallerAction UpdateMethod
		{
			get{return this.updateMethod;}
			set{this.updateMethod = value;}
		}

		public string Delete
		{
			get{return delete;}
			set{delete = value;}
		}
		public Silver.Models.Actions.MethodCallerAction DeleteMethod
		{
			get{return this.deleteMethod;}
			set{this.deleteMethod = value;}
		}

		public string DeleteConfirmation
		{
			get{return this.deleteConfirmation;}
			set{this.deleteConfirmation = value;}

		}

		public string CreateReply
		{
			get{return createReply;}
			set{createReply = value;}
		}
		public Silver.Models.Actions.MethodCallerAction CreateReplyMethod
		{
			get{return this.createReplyMethod;}
			set{this.createReplyMethod = value;}
		}

		public string RetrieveReply
		{
			get{return retrieveReply;}
			set{retrieveReply = value;}
		}
		public Silver.Models.Actions.MethodCallerAction RetrieveReplyMethod
		{
			get{return this.retrieveReplyMethod;}
			set{this.retrieveReplyMethod = value;}
		}

		public string UpdateReply
		{
			get{return updateReply;}
			set{updateReply = value;}
		}
		public Silver.Models.Actions.MethodCallerAction UpdateReplyMethod
		{
			get{return this.updateReplyMethod;}
			set{this.updateReplyMethod = value;}
		}

		public string DeleteReply
		{
			get{return deleteReply;}
			set{deleteReply = value;}
		}
		public Silver.Models.Actions.MethodCallerAction DeleteReplyMethod
		{
			get{return this.deleteReplyMethod;}
			set{this.deleteReplyMethod = value;}
		}

		public bool AllowInternalUser
		{
			get{return allowInternalUser;}
			set{allowInternalUser = value;}
		}

		public bool AllowExternalUser
		{
			get{return allowExternalUser;}
			set{allowExternalUser = value;}
		}

		public bool RestrictToCopyAction
		{
			get{return restrictToCopyAction;}
			set{restrictToCopyAction = value;}
		}

		public bool UseLog
		{
			get{return this.useLog;}
			set{this.useLog = value;}
		}
	
		/// <summary>
		/// Read-only; entries come from PreChecks/PreCheck children or from callers adding to the
		/// list.
		/// </summary>
		public BusinessEntitySecurityPreChecks PreChecks {get{return this.preChecks;}}

		public BusinessEntitySecurityExceptions Exceptions
		{
			get{return exceptions;}
		}

		public BusinessEntitySecurityFilters Filters
		{
			get{return filters;}
		}
	}
}
