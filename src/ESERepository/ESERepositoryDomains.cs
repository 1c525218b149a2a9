using System;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration.ESERepository
{
	/// <summary>
	/// The ESE repository settings of a business entity (BusinessEntity/Domain/ESERepository) or of
	/// one of its properties (Property/Domain/ESERepository): the term that names it. termID is
	/// optional and stays 0.
	/// </summary>
	[Serializable]
	public class BusinessEntityConfiguration
	{
		private int termID = 0;
		private Errors errors = new Errors();

		public BusinessEntityConfiguration()
		{
		}

		public BusinessEntityConfiguration(XmlNode nodConfig)
		{
			termID = ReadTermID(nodConfig, errors, "BusinessEntityConfiguration");
		}

		public int TermID
		{
			get { return termID; }
			set { termID = value; }
		}

		public Errors Errors
		{
			get { return errors; }
		}

		internal static int ReadTermID(XmlNode nodConfig, Errors errors, string className)
		{
			try
			{
				if (nodConfig?.Attributes["termID"] != null)
					return int.Parse(nodConfig.Attributes["termID"].Value);
			}
			catch (Exception ex)
			{
				errors.Add(new Error("Error reading ESERepository." + className + ": " + ex.Message));
			}
			return 0;
		}
	}

	/// <summary>
	/// The ESE repository settings of a base entity property: Domain/ESERepository@termID.
	/// </summary>
	[Serializable]
	public class BaseEntityPropertyMapping
	{
		private int termID = 0;
		private Errors errors = new Errors();

		public BaseEntityPropertyMapping()
		{
		}

		public BaseEntityPropertyMapping(XmlNode nodConfig)
		{
			termID = BusinessEntityConfiguration.ReadTermID(nodConfig, errors, "BaseEntityPropertyMapping");
		}

		public int TermID
		{
			get { return termID; }
		}

		public Errors Errors
		{
			get { return errors; }
		}
	}

	/// <summary>
	/// The ESE repository settings of an entity method.
	/// </summary>
	[Serializable]
	public class BusinessEntityMethodDomain
	{
		public BusinessEntityMethodDomain()
		{
		}

		public BusinessEntityMethodDomain(XmlNode nodConfig)
		{
		}
	}

	/// <summary>
	/// The ESE repository settings of a controller's extended method.
	/// </summary>
	[Serializable]
	public class ExtendedMethodDomain
	{
		public ExtendedMethodDomain()
		{
		}

		public ExtendedMethodDomain(XmlNode nodConfig)
		{
		}
	}
}
