/*
 * Describes one entity property, built from a Property XML element. It holds the data type, key,
 * required and unique flags, boolean and padding rules, format and mask, storage settings,
 * per-domain mappings, and label and input control descriptions. Optional attributes keep the
 * field defaults when absent. Missing required attributes and parse failures are recorded in
 * Errors instead of thrown. Control IDs use the name of the element two levels up, so the node
 * must sit under an entity element's Properties child.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using Silver.Configuration.ESERepository;
using Silver.Configuration.ESCRepository;
using Silver.Configuration.OleDB;
using Silver.Configuration.OData;
using Silver.Configuration.ESE;
using Silver.Configuration.WebService;
using Silver.Cache.Interfaces;
using Silver.Core;





namespace Silver.Configuration
{
	[Serializable]
	public class BaseEntityPropertyMapping
	{
		/// <summary>
		/// Not read from XML; the owning entity configuration sets it after construction.
		/// </summary>
		private string baseEntityName = null;
		private string baseEntityPropertyName = null;
		private string dataType = null;
		private bool primaryKey = false;
		private string primaryKeyComposition = "";
		private bool required = false;
		private bool keepUnique = false;
		private bool treatAsBoolean = false;
		/// <summary>
		/// Both stay null unless the matching attribute is present.
		/// </summary>
		private string booleanTrueValue = null;
		private string booleanFalseValue = null;
		private string valueFormat = "";
		private string inputMask = "";

		/// <summary>
		/// With no attributes, the defaults are no padding character, length 0 and Left
		/// orientation.
		/// </summary>
		private string paddingCharacter = "";
		private int paddingLength = 0;
		private PaddingOrientation paddingOrientation = PaddingOrientation.Left;

		private BaseEntityPropertyMappingInput inputControl = null;
		private BaseEntityPropertyMappingLabel labelControl = null;
		private Silver.Core.Errors errors = new Silver.Core.Errors();
		private BaseEntityPropertyMappingDomains domains = new BaseEntityPropertyMappingDomains();

		private string dataStorage = "";
		/// <summary>
		/// Storage defaults apply when attributes are absent. The remove endpoint has no XML
		/// attribute, so it changes only through its property.
		/// </summary>
		private string dataStorageType = "Database";
        private string fileServerEndpoint = "/api/files/FileServer";
        private string fileServerRemoveEndpoint = "/api/files/FileServer/Remove";
        private string dataStorageMethod = "unique";
		private string dataStorageFileDirectory = null;
		private bool storageNamingEncryption = false;
		private string rangeEndProperty = null;

		public BaseEntityPropertyMapping()
		{
		}

		/// <summary>
		/// Read configuration
		/// </summary>
		/// <param name="nodConfig">BaseEntity Property Node in the configuration</param>
		public BaseEntityPropertyMapping(XmlNode nodConfig)
		{
			// A null node records a "not found" error, whereas BaseEntityConfiguration records
			// nothing for a null node.
			if(nodConfig != null)
			{
				try
				{

					// Both attributes are required. If one is missing, the exception stops all
					// further reading, so later fields keep their defaults and the label and input
					// controls stay null.
					baseEntityPropertyName = nodConfig.Attributes[@"baseEntityPropertyName"].Value;
					dataType = nodConfig.Attributes[@"dataType"].Value;

					// Flags become true only for "true" in any letter case; values such as "yes"
					// or "1" give false.
					if (nodConfig.Attributes[@"treatAsBoolean"] != null) treatAsBoolean = (nodConfig.Attributes[@"treatAsBoolean"].Value.ToLower() == "true");
					if (nodConfig.Attributes[@"booleanTrueValue"] != null) booleanTrueValue = nodConfig.Attributes[@"booleanTrueValue"].Value;
					if (nodConfig.Attributes[@"booleanFalseValue"] != null) booleanFalseValue = nodConfig.Attributes[@"booleanFalseValue"].Value;
					if (nodConfig.Attributes[@"primaryKey"] != null) primaryKey = (nodConfig.Attributes[@"primaryKey"].Value.ToLower() == "true");
					if (nodConfig.Attributes[@"primaryKeyComposition"] != null) primaryKeyComposition = nodConfig.Attributes[@"primaryKeyComposition"].Value;
					if (nodConfig.Attributes[@"valueFormat"] != null) valueFormat = nodConfig.Attributes[@"valueFormat"].Value;
					if (nodConfig.Attributes[@"inputMask"] != null) inputMask = nodConfig.Attributes[@"inputMask"].Value;
					if (nodConfig.Attributes[@"required"] != null) required = (nodConfig.Attributes[@"required"].Value.ToLower() == "true");
					if (nodConfig.Attributes[@"keepUnique"] != null) keepUnique = (nodConfig.Attributes[@"keepUnique"].Value.ToLower() == "true");

					if (nodConfig.Attributes[@"paddingOrientation"] != null) 
					{
						// "right" in any case selects Right; any other value leaves Left.
						if (nodConfig.Attributes[@"paddingOrientation"].Value.ToLower() == @"right") 
						{
							paddingOrientation = PaddingOrientation.Right;
						}
					}
					if (nodConfig.Attributes[@"paddingCharacter"] != null) paddingCharacter = nodConfig.Attributes[@"paddingCharacter"].Value;
					// A non-numeric value such as "abc" makes int.Parse throw, which skips
					// everything after it and is recorded as an error.
					if (nodConfig.Attributes[@"paddingLength"] != null) paddingLength = int.Parse(nodConfig.Attributes[@"paddingLength"].Value);

					if (nodConfig.Attributes["dataStorage"] != null) dataStorage = nodConfig.Attributes["dataStorage"].Value;
					if (nodConfig.Attributes["dataStorageType"] != null) dataStorageType = nodConfig.Attributes["dataStorageType"].Value;
					if (nodConfig.Attributes["dataStorageMethod"] != null) dataStorageMethod = nodConfig.Attributes["dataStorageMethod"].Value;
					if (nodConfig.Attributes["fileServerEndpoint"] != null) fileServerEndpoint = nodConfig.Attributes["fileServerEndpoint"].Value;
					if (nodConfig.Attributes["dataStorageFileDirectory"] != null) dataStorageFileDirectory = nodConfig.Attributes["dataStorageFileDirectory"].Value;
					if (nodConfig.Attributes["rangeEndProperty"] != null) rangeEndProperty = nodConfig.Attributes["rangeEndProperty"].Value;
					if (nodConfig.Attributes["storageNamingEncryption"] != null) storageNamingEncryption = (nodConfig.Attributes["storageNamingEncryption"].Value.ToLower() == "true");
				
					// Unlike the entity, every Domain child that is present is parsed, whatever
					// the entity's domain; absent ones stay null, and the WebService slot is never
					// filled here.
					if(nodConfig.SelectSingleNode(@"Domain/ESERepository") != null)
					{
						Domains.ESERepository = new Silver.Configuration.ESERepository.BaseEntityPropertyMapping(nodConfig.SelectSingleNode(@"Domain/ESERepository"));
					}

					if(nodConfig.SelectSingleNode(@"Domain/ESCRepository") != null)
					{
						Domains.ESCRepository = new Silver.Configuration.ESCRepository.BaseEntityPropertyMapping(nodConfig.SelectSingleNode(@"Domain/ESCRepository"));
					}

					if(nodConfig.SelectSingleNode(@"Domain/OleDB") != null)
					{
						Domains.OleDB = new Silver.Configuration.OleDB.BaseEntityPropertyMapping(nodConfig.SelectSingleNode(@"Domain/OleDB"));
					}

					if(nodConfig.SelectSingleNode(@"Domain/OData") != null)
					{
						Domains.OData = new Silver.Configuration.OData.BaseEntityPropertyMapping(nodConfig.SelectSingleNode(@"Domain/OData"));
					}

					if(nodConfig.SelectSingleNode(@"Domain/ESE") != null)
					{
						Domains.ESE = new Silver.Configuration.ESE.BaseEntityPropertyMapping(nodConfig.SelectSingleNode(@"Domain/ESE"));
					}

					// For entity element name "Customer" and property "Id", the label ID is
					// "CSSilverLabelCustomerId" and the input ID is "CSSilverInputCustomerId". The
					// element two levels up must have a name attribute.
					labelControl = new BaseEntityPropertyMappingLabel(nodConfig.SelectSingleNode(@"Label"));
					labelControl.ControlID = "CSSilverLabel"+nodConfig.ParentNode.ParentNode.Attributes["name"].Value+baseEntityPropertyName;
					
					// The input description receives both its own Input element and the whole
					// Property element.
					inputControl = new BaseEntityPropertyMappingInput(nodConfig.SelectSingleNode(@"Input"), nodConfig);
					inputControl.ControlID = "CSSilverInput"+nodConfig.ParentNode.ParentNode.Attributes["name"].Value+baseEntityPropertyName;
					// When both lookup objects exist, the lookup's key data type is overwritten
					// with this property's dataType.
					if(inputControl.LookUp != null)
					{
						if(inputControl.LookUp.LookUpDomainBase != null)
						{
							inputControl.LookUp.LookUpDomainBase.DataKeyDataType = dataType;
						}
					}
				}
				catch(Exception ex)
				{
					errors.Add(new Error("Error reading BaseEntity property_node: " + ex.Message));
				}

			} 
			else
			{
				errors.Add(new Error("BaseEntityProperty not found."));
			}
		}

		public string BaseEntityPropertyName
		{
			get{ return baseEntityPropertyName; }
			set{ baseEntityPropertyName = value; }
		}

		public string BaseEntityName
		{
			get{ return baseEntityName; }
			set{ baseEntityName = value; }
		}

		/// <summary>
		/// For example, "Customer" and "Id" give "Customer.Id"; if BaseEntityName was never set,
		/// null joins as empty and the result is ".Id".
		/// </summary>
		public string FullBasePropertyName
		{
			get{ return baseEntityName + "." + baseEntityPropertyName; }
		}

		public string DataType
		{
			get{ return dataType; }
			set{ dataType = value; }
		}
		public bool PrimaryKey
		{
			get{ return primaryKey; }
			set{ primaryKey = value; }
		}
		public string PrimaryKeyComposition
		{
			get{ return primaryKeyComposition; }
			set{ primaryKeyComposition = value; }
		}
		public bool Required
		{
			get{ return required; }
			set{ required = value; }
		}
		public bool KeepUnique
		{
			get{ return keepUnique; }
			set{ keepUnique = value; }
		}
		/// <summary>
		/// Read-only; only the XML constructor sets it.
		/// </summary>
		public string ValueFormat
		{
			get
			{
				return valueFormat;
			}
		}
		public string InputMask
		{
			get{ return inputMask; }
			set{ inputMask = value ; }
		}
		public BaseEntityPropertyMappingInput InputControl
		{
			get{ return inputControl; }
			set{ inputControl = value; }
		}
		public BaseEntityPropertyMappingLabel LabelControl
		{
			get{ return labelControl; }
			set{ labelControl = value; }
		}
		public Silver.Core.Errors Errors
		{
			get{ return errors; }
			set{ errors = value; }
		}
		public BaseEntityPropertyMappingDomains Domains
		{
			get{ return domains; }
			set{ domains = value; }
		}
		/// <summary>
		/// These boolean settings are read-only after construction.
		/// </summary>
		public bool TreatAsBoolean
		{
			get{ return treatAsBoolean; }
		}
		public string BooleanTrueValue
		{
			get{ return booleanTrueValue; }
		}
		public string BooleanFalseValue
		{
			get{ return booleanFalseValue; }
		}
		public string PaddingCharacter
		{
			get{ return paddingCharacter; }
			set{ paddingCharacter = value; }
		}
		public int PaddingLength
		{
			get{ return paddingLength; }
			set{ paddingLength = value; }
		}
		public PaddingOrientation PaddingOrientation
		{
			get{ return paddingOrientation; }
			set{ paddingOrientation = value; }
		}
		public string DataStorage
		{
			get { return dataStorage; }
			set { dataStorage = value; }
		}
		public string DataStorageType
		{
			get { return dataStorageType; }
			set { dataStorageType = value; }
		}
		public string DataStorageMethod
		{
			get { return dataStorageMethod; }
			set { dataStorageMethod = value; }
		}
		public string FileServerEndpoint
		{
			get { return fileServerEndpoint; }
			set { fileServerEndpoint = value; }
		}
		public string FileServerRemoveEndpoint
		{
			get { return fileServerRemoveEndpoint; }
			set { fileServerRemoveEndpoint = value; }
		}
		public string DataStorageFileDirectory
		{
			get { return dataStorageFileDirectory; }
			set { dataStorageFileDirectory = value; }
		}
		public bool StorageNamingEncryption
		{
			get { return storageNamingEncryption; }
			set { storageNamingEncryption = value; }
		}
		public string RangeEndProperty
		{
			get { return rangeEndProperty; }
			set { rangeEndProperty = value; }
		}
	}
}
