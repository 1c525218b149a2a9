/*
 * Reads one export definition from an XML configuration node into public fields and private
 * collections. The constructor reads the required attributes first and then the optional ones. It
 * then reads the child Constraints, a SaveAction with its pre-methods, transformations and
 * post-methods, and a NavigateUrl. The target entity and controller named in SaveAction are looked
 * up in the BusinessEntities and BusinessControllers sections under the owning document's root
 * element. The collection fields are created empty when declared and never reassigned, so their
 * properties never return null. The parameterless constructor and a null node both leave every
 * field at its default.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
	[Serializable]
	public class SilverExport
	{
		public string name;
        public string uiName;
        public string template;
        public string targetBusinessEntity;	
		public string description="";
		/// <summary>
		/// Defaults to false here, so an export with no visible attribute is hidden.
		/// </summary>
		public bool visible = false;
		public string visibleFunction = "";
		public BasementCallConfiguration visibleBasementCall = null;
		public string targetBusinessController = null;
		public string fileUploader;	
        public string basementDomain = "";
        public string basementIdentifier = "";

		private SilverExportConstraints constraints	= new SilverExportConstraints();
		private SilverCopyActionPreMethods preMethods = new SilverCopyActionPreMethods();
		private SilverCopyActionTransformations transformations = new SilverCopyActionTransformations();
		private SilverCopyActionPostMethods postMethods	= new SilverCopyActionPostMethods();
        private BusinessEntityConfiguration targetEntityConfiguration = null;
		private UrlConstruction urlConstruction;

		public SilverExport()
		{
		}

		public SilverExport(System.Xml.XmlNode nodConfig)
		{
			if (nodConfig!=null)
			{
                // The attribute indexer returns null for an absent attribute, so a missing name,
                // uiName or template makes .Value throw and stops construction.
                name = nodConfig.Attributes["name"].Value;
                uiName = nodConfig.Attributes["uiName"].Value;
                template = nodConfig.Attributes["template"].Value;
                
                if (nodConfig.Attributes["description"] != null) description = nodConfig.Attributes["description"].Value;
                if (nodConfig.Attributes["basementDomain"]!=null) basementDomain = nodConfig.Attributes["basementDomain"].Value;
                if (nodConfig.Attributes["basementDomainIdentifier"]!=null) basementIdentifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
                if (nodConfig.Attributes["visible"] != null)
                {
                    string visString = nodConfig.Attributes["visible"].Value;
                    // Only the text "true" in any letter case makes the export visible. A value
                    // such as "Basement:x" leaves visible false and is stored whole, prefix
                    // included, in visibleFunction.
                    visible = visString.ToLower() == "true";
                    if (visString.StartsWith("Basement:")) visibleFunction = visString;
                    // The prefix test is case-sensitive. The full string, including
                    // "BasementCall:", is handed over together with the owning document.
                    if (visString.StartsWith("BasementCall:")) visibleBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, visString, nodConfig.OwnerDocument);

                }
                
                // Only Constraint children of Constraints are read. An empty Constraints element
                // adds nothing, and each SilverExportConstraint records its own read errors
                // instead of throwing.
                if (nodConfig.SelectSingleNode("Constraints")!=null)
				{
					XmlNodeList nodes = nodConfig.SelectNodes("Constraints/Constraint");
					foreach(XmlNode node in nodes) 
					{
						constraints.Add(new SilverExportConstraint(node));
					}
				}
				if (nodConfig.SelectSingleNode("SaveAction")!=null)
				{
                    // When a SaveAction element exists, its targetBusinessEntity attribute is
                    // required and a missing one throws. An empty value skips the lookup, which
                    // leaves TargetEntityConfiguration null.
                    targetBusinessEntity = nodConfig.SelectSingleNode("SaveAction").Attributes["targetBusinessEntity"].Value;
                    if (targetBusinessEntity.Length>0)
                    {
                        // The entity name is placed between single quotes in an XPath test on the
                        // name attribute, searched from the document's root element.
                        targetEntityConfiguration = BusinessEntityConfiguration.GetBusinessEntityConfiguration(nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + targetBusinessEntity + "']"));
                    }
					if (nodConfig.SelectSingleNode("SaveAction").Attributes["targetBusinessController"] != null)
						targetBusinessController =  nodConfig.SelectSingleNode("SaveAction").Attributes["targetBusinessController"].Value;
					// If no controller is given, or it is empty, the entity name is used, but only
					// when a BusinessController with that name exists. For example, with entity
					// "Order" and no controller attribute, the result is "Order" if
					// BusinessController[@name='Order'] exists and null otherwise.
					if (targetBusinessController == null || targetBusinessController.Length == 0)
					{
						targetBusinessController = targetBusinessEntity;
						if (nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + targetBusinessController + "']") == null)
						{
							targetBusinessController = null;
						}
					}
					// fileUploader is required on SaveAction, and reading it throws if it is
					// absent.
					fileUploader =  nodConfig.SelectSingleNode("SaveAction").Attributes["fileUploader"].Value;
                    if (nodConfig.SelectSingleNode("SaveAction/PreMethods") != null)
                    {
                        XmlNodeList nodes = nodConfig.SelectNodes("SaveAction/PreMethods/Method");
                        foreach (XmlNode node in nodes)
                        {
	                        preMethods.Add(new SilverCopyActionPreMethod(node));
                        }
                    }
                    // This tests for the first Transformation child rather than the container, so
                    // an empty Transformations element is skipped. The list order follows document
                    // order.
                    if (nodConfig.SelectSingleNode("SaveAction/Transformations/Transformation")!=null)
					{
						XmlNodeList nodes = nodConfig.SelectNodes("SaveAction/Transformations/Transformation");
						foreach(XmlNode node in nodes) 
						{
							transformations.Add(new SilverCopyActionTransformation(node));
						}
					}
                    if (nodConfig.SelectSingleNode("SaveAction/PostMethods") != null)
                    {
	                    XmlNodeList nodes = nodConfig.SelectNodes("SaveAction/PostMethods/Method");
	                    foreach(XmlNode node in nodes) 
	                    {
		                    postMethods.Add(new SilverCopyActionPostMethod(node));
	                    }
                    }
				}

                // NavigateUrl is optional, so the UrlConstruction property returns null when it is
                // absent.
                if (nodConfig.SelectSingleNode("NavigateUrl") != null) urlConstruction = new UrlConstruction(nodConfig.SelectSingleNode("NavigateUrl"));
            }
		}

        /// <summary>
        /// Null when there is no SaveAction or its targetBusinessEntity is empty.
        /// </summary>
        public Silver.Configuration.BusinessEntityConfiguration TargetEntityConfiguration
        {
            get { return targetEntityConfiguration; }
        }
        public Silver.Configuration.SilverExportConstraints Constraints
        {
            get { return constraints; }
        }
        public Silver.Configuration.SilverCopyActionPreMethods PreMethods
        {
            get { return preMethods; }
        }
        public Silver.Configuration.SilverCopyActionTransformations Transformations
        {
            get { return transformations; }
        }
        public SilverCopyActionPostMethods PostMethods
        {
            get { return postMethods; }
        }

        public UrlConstruction UrlConstruction
        {
            get { return urlConstruction; }
        }
    }
}
