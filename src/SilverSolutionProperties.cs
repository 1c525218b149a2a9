/*
 * Holds the solution-wide settings read from a settings element and writes them back into an
 * existing one. The constructor reads each child element by name. It keeps defaults for optional
 * elements and derives the actions and cards file names from the solution name when they are
 * absent. Missing required nodes and ServiceConsumer failures are recorded in an Errors list
 * instead of thrown. UpdateNode overwrites the same elements, creating or removing the optional
 * ones in a fixed order to match the fields.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data.OleDb;
using Silver.Core;
using Silver.Core.Extensions;

namespace Silver.Configuration
{
	/// <summary>
	/// Adds nothing to List beyond being marked Serializable.
	/// </summary>
	[Serializable()]
	public class SilverSolutionsConfiguration : List<SilverSolutionConfiguration>
	{
		public SilverSolutionsConfiguration()
		{

		}
	}
	
	/// <summary>
	/// Fields start at the defaults below, so the parameterless constructor gives empty names, EN
	/// as the language, no template update and zero expirations.
	/// </summary>
	[Serializable()]
	public class SilverSolutionSettings
	{
		private string silverSolutionName = "";
		private string silverSolutionFileName = "";
		/// <summary>
		/// Defaults to EN. If this is set to null or empty, UpdateNode removes the SolutionLanguage
		/// element.
		/// </summary>
		private string silverSolutionLanguage = "EN";
		private string silverSolutionStylesheet = "";
		private string silverSolutionCircleMenuFile = "";
		private string silverSolutionCardsFile = "";
		private string silverSolutionActionsFile = "";
		private string silverSolutionConfigurationServerAddress = "";
		private string silverSolutionDefaultController = "";
		/// <summary>
		/// The three format fields stay empty when their elements are absent. Their properties only
		/// have getters, so only the constructor changes them.
		/// </summary>
		private string silverSolutionDateFormat = "";
		private string silverSolutionDateTimeFormat = "";
		private string silverSolutionTimeFormat = "";

		private string silverSolutionID = "";
		private string silverPartnerID = "";

		private string silverSourceTemplateID = "";
		private string silverTemplateID = "";
		/// <summary>
		/// Read from XML only when a TemplateID is present; otherwise it stays false whatever a
		/// TemplateUpdate element says.
		/// </summary>
		private bool silverTemplateUpdate = false;

		/// <summary>
		/// Receives the missing-node and ServiceConsumer parse problems; the constructor records
		/// them here and carries on instead of throwing.
		/// </summary>
		private Errors errors = new Silver.Core.Errors();
		/// <summary>
		/// Filled from the address attributes of Restriction elements. Restrictions returns this
		/// list object directly, so callers can change its contents.
		/// </summary>
		private List<string> restrictions = new List<string>();
		/// <summary>
		/// Both expirations stay 0 when there is no ServiceConsumer element or when parsing fails
		/// before reaching them.
		/// </summary>
		private int consumerTokenExpiration = 0;
		private int consumerUserTokenExpiration = 0;

		public SilverSolutionSettings() {}
		
		public SilverSolutionSettings(XmlNode nodConfig)
		{
			// A null node records one error and leaves every field at its default value.
			if(nodConfig != null)
			{
				if(nodConfig.SelectSingleNode("SolutionName") != null)
				{
					// Read first, because the actions and cards file defaults below are built from
					// it.
					silverSolutionName = nodConfig.SelectSingleNode("SolutionName").InnerText;
				}
				else
				{
					errors.Add(new Error("SolutionName node not found"));
				}

				if(nodConfig.SelectSingleNode("SolutionFileName") != null)
				{
					silverSolutionFileName = nodConfig.SelectSingleNode("SolutionFileName").InnerText;
				}
				else
				{
					errors.Add(new Error("SolutionFileName node not found"));
				}

				// Optional elements keep their defaults when absent and, unlike SolutionName and
				// SolutionFileName, record no error.
				if(nodConfig.SelectSingleNode("Stylesheet") != null)
				{
					silverSolutionStylesheet = nodConfig.SelectSingleNode("Stylesheet").InnerText;
				}

				if(nodConfig.SelectSingleNode("CircleMenuFile") != null)
				{
					silverSolutionCircleMenuFile = nodConfig.SelectSingleNode("CircleMenuFile").InnerText;
				}

				if(nodConfig.SelectSingleNode("ActionsFile") != null)
				{
					silverSolutionActionsFile = nodConfig.SelectSingleNode("ActionsFile").InnerText;
				}
				else
				{
					// Example: SolutionName Demo gives Demo_ActionsFile.json. A missing
					// SolutionName leaves the name empty and gives _ActionsFile.json, and
					// CardsFile follows the same rule.
					silverSolutionActionsFile = SolutionName + "_ActionsFile.json";
				}

				if(nodConfig.SelectSingleNode("CardsFile") != null)
				{
					silverSolutionCardsFile = nodConfig.SelectSingleNode("CardsFile").InnerText;
				}
				else
				{
					silverSolutionCardsFile = SolutionName + "_CardsFile.json";
				}

				if(nodConfig.SelectSingleNode("DefaultController") != null)
				{
					silverSolutionDefaultController = nodConfig.SelectSingleNode("DefaultController").InnerText;
				}

				if(nodConfig.SelectSingleNode("ConfigurationServerAddress") != null)
				{
					silverSolutionConfigurationServerAddress = nodConfig.SelectSingleNode("ConfigurationServerAddress").InnerText;
				}

				if(nodConfig.SelectSingleNode("SolutionLanguage") != null)
				{
					silverSolutionLanguage = nodConfig.SelectSingleNode("SolutionLanguage").InnerText;
				}

				if(nodConfig.SelectSingleNode("SolutionDateFormat") != null)
				{
					silverSolutionDateFormat = nodConfig.SelectSingleNode("SolutionDateFormat").InnerText;
				}

				if(nodConfig.SelectSingleNode("SolutionDateTimeFormat") != null)
				{
					silverSolutionDateTimeFormat = nodConfig.SelectSingleNode("SolutionDateTimeFormat").InnerText;
				}

				if(nodConfig.SelectSingleNode("SolutionTimeFormat") != null)
				{
					silverSolutionTimeFormat = nodConfig.SelectSingleNode("SolutionTimeFormat").InnerText;
				}

				if(nodConfig.SelectSingleNode("SolutionID") != null)
				{
					silverSolutionID = nodConfig.SelectSingleNode("SolutionID").InnerText;
				}

				if(nodConfig.SelectSingleNode("PartnerID") != null)
				{
					silverPartnerID = nodConfig.SelectSingleNode("PartnerID").InnerText;
				}

				if(nodConfig.SelectSingleNode("SourceTemplateID") != null)
				{
					silverSourceTemplateID = nodConfig.SelectSingleNode("SourceTemplateID").InnerText;
				}

				if(nodConfig.SelectSingleNode("TemplateID") != null)
				{
					silverTemplateID = nodConfig.SelectSingleNode("TemplateID").InnerText;
				}

				// With a TemplateID and no TemplateUpdate element, the flag becomes true. With the
				// element, it is true only when the text equals true ignoring case, so True also
				// counts.
				if(silverTemplateID.Length > 0)
				{
					if(nodConfig.SelectSingleNode("TemplateUpdate") != null)
					{
						silverTemplateUpdate = nodConfig.SelectSingleNode("TemplateUpdate").InnerText.ToLower() == "true";
					}
					else
					{
						silverTemplateUpdate = true;
					}
				}

				// One try block covers the whole ServiceConsumer block. A missing address or
				// TokenExpiration attribute, or non-integer text such as abc, records one error,
				// and any restrictions or consumer expiration already read are kept.
				try
				{
					XmlNode nodConsumer = nodConfig.SelectSingleNode("ServiceConsumer");
					if(nodConsumer != null)
					{
						if(nodConsumer.SelectSingleNode("IPRestrictions") != null)
						{
							XmlNodeList iplist = nodConsumer.SelectNodes("IPRestrictions/Restriction");
							foreach(XmlNode ipcheck in iplist)
							{
								restrictions.Add(ipcheck.Attributes["address"].Value);
							}
						}
						// Both values come from attributes of the same TokenExpiration element,
						// which becomes required once a ServiceConsumer element exists.
						consumerTokenExpiration = int.Parse(nodConsumer.SelectSingleNode("TokenExpiration").Attributes["consumer"].Value);
						consumerUserTokenExpiration = int.Parse(nodConsumer.SelectSingleNode("TokenExpiration").Attributes["consumerUser"].Value);
					}
				}
				catch(Exception x)
				{
					errors.Add(new Error("Error in SolutionSettings/ServiceConsumer: " + x.Message));
				}

				
			}
			else
			{
				errors.Add(new Error("SolutionSettings node not found"));
			}
		}

		/// <summary>
		/// Writes the fields back into an existing settings node. The first nine elements and the
		/// three format elements must already exist or this throws; the actions and cards files are
		/// created when missing, and the language and ID elements are created or removed to match
		/// their values.
		/// </summary>
		public void UpdateNode(XmlNode nodSettings)
		{
			if(nodSettings != null)
			{
				// Tracks the last element kept in the ID sequence, so each newly created element
				// goes right after it. This keeps the order SolutionTimeFormat, SolutionID,
				// PartnerID, SourceTemplateID, TemplateID, TemplateUpdate.
				XmlNode nodLast = null;
				
				// The required elements are used without null checks. A missing one throws
				// NullReferenceException partway through, and changes already made to earlier
				// elements stay in the node.
				XmlNode nodSolutionName = nodSettings.SelectSingleNode("SolutionName");
				nodSolutionName.InnerText = silverSolutionName;

				XmlNode nodSolutionFileName = nodSettings.SelectSingleNode("SolutionFileName");
				nodSolutionFileName.InnerText = silverSolutionFileName;

				XmlNode nodStylesheet = nodSettings.SelectSingleNode("Stylesheet");
				nodStylesheet.InnerText = silverSolutionStylesheet;

				XmlNode nodCircleMenuFile = nodSettings.SelectSingleNode("CircleMenuFile");
				nodCircleMenuFile.InnerText = silverSolutionCircleMenuFile;

				// The actions and cards files are created after CircleMenuFile when missing.
				XmlNode nodActionsFile = nodSettings.SelectSingleNode("ActionsFile");
				if (nodActionsFile == null)
				{
					nodActionsFile = nodSettings.OwnerDocument.CreateElement("ActionsFile");
					nodSettings.InsertAfter(nodActionsFile, nodCircleMenuFile);
				}
				nodActionsFile.InnerText = silverSolutionActionsFile;

				XmlNode nodCardsFile = nodSettings.SelectSingleNode("CardsFile");
				if (nodCardsFile == null)
				{
					nodCardsFile = nodSettings.OwnerDocument.CreateElement("CardsFile");
					nodSettings.InsertAfter(nodCardsFile, nodActionsFile);
				}
				nodCardsFile.InnerText = silverSolutionCardsFile;

				// Any BuildingFile element is deleted on every update, and nothing here writes it
				// back.
				XmlNode nodOld = nodSettings.SelectSingleNode("BuildingFile");
				if (nodOld != null)
				{
					nodSettings.RemoveChild(nodOld);
				}

				XmlNode nodDefaultController = nodSettings.SelectSingleNode("DefaultController");
				nodDefaultController.InnerText = silverSolutionDefaultController;

				XmlNode nodConfigurationServerAddress = nodSettings.SelectSingleNode("ConfigurationServerAddress");
				nodConfigurationServerAddress.InnerText = silverSolutionConfigurationServerAddress;

				XmlNode nodLanguage = nodSettings.SelectSingleNode("SolutionLanguage");

				// A newly created SolutionLanguage is placed right after
				// ConfigurationServerAddress. A null or empty language removes the element
				// instead.
				if((silverSolutionLanguage != null) && (silverSolutionLanguage.Length > 0))
				{
					if(nodLanguage == null)
					{
						nodLanguage = nodSettings.OwnerDocument.CreateElement("SolutionLanguage");
						nodSettings.InsertAfter(nodLanguage, nodConfigurationServerAddress);
					}
					nodLanguage.InnerText = silverSolutionLanguage;
				}
				else
				{
					if(nodLanguage != null)
					{
						nodSettings.RemoveChild(nodLanguage);
					}
				}

				// These three elements must exist. Empty values are written as empty elements, not
				// removed.
				XmlNode nodSolutionDateFormat = nodSettings.SelectSingleNode("SolutionDateFormat");
				nodSolutionDateFormat.InnerText = silverSolutionDateFormat;

				XmlNode nodSolutionDateTimeFormat = nodSettings.SelectSingleNode("SolutionDateTimeFormat");
				nodSolutionDateTimeFormat.InnerText = silverSolutionDateTimeFormat;

				XmlNode nodSolutionTimeFormat = nodSettings.SelectSingleNode("SolutionTimeFormat");
				nodSolutionTimeFormat.InnerText = silverSolutionTimeFormat;
				nodLast = nodSolutionTimeFormat;

				XmlNode nodObribexSolutionID = nodSettings.SelectSingleNode("SolutionID");
				// Example: if SolutionID is empty and PartnerID P1 is not yet in the node,
				// SolutionID is removed when present and PartnerID is created directly after
				// SolutionTimeFormat.
				if ((silverSolutionID != null) && (silverSolutionID.Length > 0))
				{
					if (nodObribexSolutionID == null)
					{
						nodObribexSolutionID = nodSettings.OwnerDocument.CreateElement("SolutionID");
						nodSettings.InsertAfter(nodObribexSolutionID, nodLast);
					}
					nodObribexSolutionID.InnerText = silverSolutionID;
					nodLast = nodObribexSolutionID;
				}
				else
				{
					if (nodObribexSolutionID != null)
					{
						nodSettings.RemoveChild(nodObribexSolutionID);
					}
				}

				XmlNode nodObribexPartnerID = nodSettings.SelectSingleNode("PartnerID");
				if((silverPartnerID != null) && (silverPartnerID.Length > 0))
				{
					if(nodObribexPartnerID == null)
					{
						nodObribexPartnerID = nodSettings.OwnerDocument.CreateElement("PartnerID");
						nodSettings.InsertAfter(nodObribexPartnerID, nodLast);
					}
					nodObribexPartnerID.InnerText = silverPartnerID;
					nodLast = nodObribexPartnerID;
				}
				else
				{
					if(nodObribexPartnerID != null)
					{
						nodSettings.RemoveChild(nodObribexPartnerID);
					}
				}


				XmlNode nodObribexSourceTemplateID = nodSettings.SelectSingleNode("SourceTemplateID");
				if((silverSourceTemplateID != null) && (silverSourceTemplateID.Length > 0))
				{
					if(nodObribexSourceTemplateID == null)
					{
						nodObribexSourceTemplateID = nodSettings.OwnerDocument.CreateElement("SourceTemplateID");
						nodSettings.InsertAfter(nodObribexSourceTemplateID, nodLast);
					}
					nodObribexSourceTemplateID.InnerText = silverSourceTemplateID;
					nodLast = nodObribexSourceTemplateID;
				}
				else
				{
					if(nodObribexSourceTemplateID != null)
					{
						nodSettings.RemoveChild(nodObribexSourceTemplateID);
						nodObribexSourceTemplateID = null;
					}
				}

				XmlNode nodObribexTemplateID = nodSettings.SelectSingleNode("TemplateID");
				if((silverTemplateID != null) && (silverTemplateID.Length > 0))
				{
					if(nodObribexTemplateID == null)
					{
						nodObribexTemplateID = nodSettings.OwnerDocument.CreateElement("TemplateID");
						nodSettings.InsertAfter(nodObribexTemplateID, nodLast);
					}
					nodObribexTemplateID.InnerText = silverTemplateID;
					nodLast = nodObribexTemplateID;
				}
				else
				{
					if(nodObribexTemplateID != null)
					{
						nodSettings.RemoveChild(nodObribexTemplateID);
						// Clearing the reference makes the TemplateUpdate step below remove that
						// element as well.
						nodObribexTemplateID = null;
					}
				}

				XmlNode nodObribexTemplateUpdate = nodSettings.SelectSingleNode("TemplateUpdate");
				// Depends on the TemplateID element rather than the field, so TemplateUpdate is
				// written only when a TemplateID was kept or created above.
				if(nodObribexTemplateID != null)
				{
					if(nodObribexTemplateUpdate == null)
					{
						nodObribexTemplateUpdate = nodSettings.OwnerDocument.CreateElement("TemplateUpdate");
						nodSettings.InsertAfter(nodObribexTemplateUpdate, nodLast);
					}
					// Written as lowercase true or false, which the constructor reads back
					// case-insensitively.
					nodObribexTemplateUpdate.InnerText = (silverTemplateUpdate ? "true" : "false");
					nodLast = nodObribexTemplateUpdate;
				}
				else
				{
					if(nodObribexTemplateUpdate != null)
					{
						nodSettings.RemoveChild(nodObribexTemplateUpdate);
					}
				}
			}
		}

		public string SolutionName
		{
			get
			{
				return silverSolutionName;
			}
			set
			{
				silverSolutionName = value;
			}
		}

		public string SolutionFileName
		{
			get
			{
				return silverSolutionFileName;
			}
			set
			{
				silverSolutionFileName = value;
			}
		}
				
		public string Stylesheet
		{
			get
			{
				return silverSolutionStylesheet;
			}
			set
			{
				silverSolutionStylesheet = value;
			}
		}
		
		public string CircleMenuFile
		{
			get
			{
				return silverSolutionCircleMenuFile;
			}
			set
			{
				silverSolutionCircleMenuFile = value;
			}
		}
				
		/// <summary>
		/// Holds the derived default when the element was missing, and UpdateNode then creates the
		/// element with that value.
		/// </summary>
		public string ActionsFile
		{
			get
			{
				return silverSolutionActionsFile;
			}
			set
			{
				silverSolutionActionsFile = value;
			}
		}
		
		public string CardsFile
		{
			get
			{
				return silverSolutionCardsFile;
			}
			set
			{
				silverSolutionCardsFile = value;
			}
		}
		

		public string ConfigurationServerAddress
		{
			get
			{
				return silverSolutionConfigurationServerAddress;
			}
			set
			{
				silverSolutionConfigurationServerAddress = value;
			}
		}
		
		public string SolutionLanguage
		{
			get
			{
				return silverSolutionLanguage;
			}
			set
			{
				silverSolutionLanguage = value;
			}
		}

		public string DefaultController
		{
			get
			{
				return silverSolutionDefaultController;
			}
			set
			{
				silverSolutionDefaultController = value;
			}
		}

		public List<string> Restrictions
		{
			get
			{
				return restrictions;
			}
		}

		/// <summary>
		/// Comes from the consumer attribute of TokenExpiration; it is 0 when nothing was read.
		/// </summary>
		public int ConsumerTokenExpiration
		{
			get
			{
				return consumerTokenExpiration;
			}
		}

		public int ConsumerUserTokenExpiration
		{
			get
			{
				return consumerUserTokenExpiration;
			}
		}

		/// <summary>
		/// Read-only here, so UpdateNode writes back exactly the value the constructor loaded.
		/// </summary>
		public string SilverSolutionDateFormat
		{
			get
			{
				return silverSolutionDateFormat;
			}
		}

		public string SilverSolutionDateTimeFormat
		{
			get
			{
				return silverSolutionDateTimeFormat;
			}
		}

		public string SilverSolutionTimeFormat
		{
			get
			{
				return silverSolutionTimeFormat;
			}
		}

		public string SilverSolutionID
		{
			get { return silverSolutionID; }
			set { silverSolutionID = value; }
		}

		public string SilverPartnerID
		{
			get { return silverPartnerID; }
			set { silverPartnerID = value; }
		}

		public string SilverSourceTemplateID
		{
			get { return silverSourceTemplateID; }
			set { silverSourceTemplateID = value; }
		}

		/// <summary>
		/// Setting this to empty makes UpdateNode remove both the TemplateID and the TemplateUpdate
		/// elements.
		/// </summary>
		public string SilverTemplateID
		{
			get { return silverTemplateID; }
			set { silverTemplateID = value; }
		}

		/// <summary>
		/// UpdateNode saves this value only while SilverTemplateID is non-empty.
		/// </summary>
		public bool SilverTemplateUpdate
		{
			get { return silverTemplateUpdate; }
			set { silverTemplateUpdate = value; }
		}
	}
}
