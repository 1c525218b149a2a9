/*
 * Reads one print definition from an XML node using the same steps as SilverExport, but it keeps
 * most values behind read-only properties. It also reads a printToPDF flag, an optional MailAction
 * and a list of export names. The SaveAction node is fetched once, and its PreMethods,
 * Transformations and PostMethods are read relative to it. Constraints become
 * SilverPrintConstraint items, whose parsing is done by ConstraintBase. Required attributes (name,
 * uiName, template, and targetBusinessEntity and fileUploader when SaveAction exists) throw when
 * missing. Everything else falls back to the field defaults.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Silver.Configuration
{
	[Serializable]
	public class SilverPrint
	{
		private string name;
		private string uiName;
		private string template;		
		private string notAvailableMessage="";
		private string targetBusinessController = null;
		private string targetBusinessEntity;
        private string fileUploader;
        private bool printToPDF = false;
		/// <summary>
		/// Defaults to true, unlike SilverExport, so a print is visible unless a visible attribute
		/// is present and is not "true" in any case.
		/// </summary>
		private bool visible = true;
		/// <summary>
		/// Filled only when the visible text begins with "Basement:", and it keeps the prefix.
		/// </summary>
		public string visibleFunction = "";
		public BasementCallConfiguration visibleBasementCall = null;
        private string basementDomain = "";
        private string basementIdentifier = "";
        private BusinessEntityConfiguration targetEntityConfiguration = null;

		private SilverPrintConstraints constraints = new SilverPrintConstraints();
		private SilverCopyActionPreMethods preMethods = new SilverCopyActionPreMethods();
		private SilverCopyActionTransformations transformations = new SilverCopyActionTransformations();
		private SilverCopyActionPostMethods postMethods	= new SilverCopyActionPostMethods();
        private SilverPrintMailAction mailAction = null;
        private List<string> exports = new List<string>();
        private UrlConstruction urlConstruction;

		public SilverPrint()
		{
		}

		public SilverPrint(System.Xml.XmlNode nodConfig)
		{
			if (nodConfig!=null)
			{
				name = nodConfig.Attributes["name"].Value;
                uiName = nodConfig.Attributes["uiName"].Value;
				template = nodConfig.Attributes["template"].Value;
				if (nodConfig.Attributes["notAvailableMessage"] != null) notAvailableMessage = nodConfig.Attributes["notAvailableMessage"].Value;
                if (nodConfig.Attributes["basementDomain"] != null) basementDomain = nodConfig.Attributes["basementDomain"].Value;
                if (nodConfig.Attributes["basementDomainIdentifier"] != null) basementIdentifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
				if (nodConfig.Attributes["visible"] != null)
				{
					string visString = nodConfig.Attributes["visible"].Value;
					visible = visString.ToLower() == "true";
					if (visString.StartsWith("Basement:")) visibleFunction = visString;
					if (visString.StartsWith("BasementCall:")) visibleBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, visString, nodConfig.OwnerDocument);
				}
                if (nodConfig.Attributes["printToPDF"] != null)
                {
                    // Only "true" in any case turns PDF output on, so values such as "1" or "yes"
                    // leave it off.
                    printToPDF = nodConfig.Attributes["printToPDF"].Value.ToLower() == "true";
                }
                if (nodConfig.SelectSingleNode("Constraints")!=null)
				{
					XmlNodeList nodes = nodConfig.SelectNodes("Constraints/Constraint");
					foreach(XmlNode node in nodes) 
					{
                        // Each Constraint child is passed to the ConstraintBase constructor
                        // through SilverPrintConstraint.
                        constraints.Add(new SilverPrintConstraint(node));
					}
				}
                XmlNode nod1 = nodConfig.SelectSingleNode("SaveAction");
                if (nod1 != null)
				{
                    // An empty entity name skips the entity lookup and leaves
                    // TargetEntityConfiguration null.
                    targetBusinessEntity = nod1.Attributes["targetBusinessEntity"].Value;
                    if (targetBusinessEntity.Length > 0)
                    {
                        targetEntityConfiguration = BusinessEntityConfiguration.GetBusinessEntityConfiguration(nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + targetBusinessEntity + "']"));
                    }
                    if (nod1.Attributes["targetBusinessController"] != null)
						targetBusinessController =  nod1.Attributes["targetBusinessController"].Value;
					// This uses the same fallback as SilverExport: the entity name becomes the
					// controller only if a matching BusinessController exists, and otherwise the
					// controller stays null.
					if (targetBusinessController == null || targetBusinessController.Length == 0)
					{
						targetBusinessController = targetBusinessEntity;
						if (nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + targetBusinessController + "']") == null)
						{
							targetBusinessController = null;
						}
					}
                    fileUploader = nod1.Attributes["fileUploader"].Value;
					if (nod1.SelectSingleNode("PreMethods") != null)
					{
						XmlNodeList nodes = nod1.SelectNodes("PreMethods/Method");
						foreach(XmlNode node in nodes) 
						{
							preMethods.Add(new SilverCopyActionPreMethod(node));
						}
					}
					// An empty Transformations element adds nothing, because the test looks for a
					// Transformation child.
					if (nod1.SelectSingleNode("Transformations/Transformation")!=null)
					{
						XmlNodeList nodes = nod1.SelectNodes("Transformations/Transformation");
						foreach(XmlNode node in nodes) 
						{
							transformations.Add(new SilverCopyActionTransformation(node));
						}
					}
					if (nod1.SelectSingleNode("PostMethods") != null)
					{
						XmlNodeList nodes = nod1.SelectNodes("PostMethods/Method");
						foreach(XmlNode node in nodes) 
						{
							postMethods.Add(new SilverCopyActionPostMethod(node));
						}
					}
				}
                // MailAction is optional and stays null when absent. When it is present, its
                // mailPrimaryRecipient attribute is required.
                XmlNode nod2 = nodConfig.SelectSingleNode("MailAction");
                if (nod2 != null)
                {
                    mailAction = new SilverPrintMailAction(nod2);
                }
				// Only the name attribute of each Export is kept, in document order and with
				// duplicates included. The names are not matched to SilverExport definitions here,
				// and an Export without a name throws.
				if (nodConfig.SelectSingleNode("Exports")!=null)
				{
					XmlNodeList nodes = nodConfig.SelectNodes("Exports/Export");
					foreach(XmlNode node in nodes) 
					{
						exports.Add(node.Attributes["name"].Value);
					}
				}
                if (nodConfig.SelectSingleNode("NavigateUrl") != null) urlConstruction = new UrlConstruction(nodConfig.SelectSingleNode("NavigateUrl"));
            }
		}

		public string Name
		{
			get{return name;}
		}

		public string UiName
		{
			get{return uiName;}
		}

        public string Template
		{
			get{return template;}
		}

		public string NotAvailableMessage	
		{
			get{return notAvailableMessage;}
		}

        public bool PrintToPDF	
        {
            get { return printToPDF; }
        }
        
        public string TargetBusinessController
		{
			get{return targetBusinessController;}
		}

        public string TargetBusinessEntity
        {
            get{return targetBusinessEntity;}
        }

        public string FileUploader
		{
			get{return fileUploader;}
		}

		public bool Visible
		{
			get{return visible;}
		}

		public string VisibleFunction
		{
			get{return visibleFunction;}
		}

		public BasementCallConfiguration VisibleBasementCall
		{
			get{return visibleBasementCall;}
		}

		public string BasementDomain
		{
			get{return basementDomain;}
		}

		public string BasementIdentifier
		{
			get{return basementIdentifier;}
		}

        public Silver.Configuration.BusinessEntityConfiguration TargetEntityConfiguration
        {
            get { return targetEntityConfiguration; }
        }
        public Silver.Configuration.SilverPrintConstraints Constraints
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

        public SilverPrintMailAction MailAction
        {
            get { return mailAction; }
        }

        /// <summary>
        /// Returns the stored list itself, so changes made by a caller affect this print.
        /// </summary>
        public List<String> Exports
        {
            get { return exports; }
        }

        /// <summary>
        /// Null when the definition has no NavigateUrl element.
        /// </summary>
        public UrlConstruction UrlConstruction
        {
            get { return urlConstruction; }
        }
	}
}
