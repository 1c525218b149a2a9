/*
 * Wraps the optional ESERepository part of an extended method's configuration, building the
 * same-named type from the ESERepository namespace out of the child element and recording failures
 * in Errors.
 */
using System;
using System.Xml;
using Silver.Core;
using Silver.Configuration.ESERepository;

namespace Silver.Configuration
{
	[Serializable]
	public class ExtendedMethodDomain
	{
		private Silver.Configuration.ESERepository.ExtendedMethodDomain domainESERepository;
		private Errors errors = new Errors();

		public ExtendedMethodDomain()
		{
		}

		public ExtendedMethodDomain(XmlNode nodConfig)
		{
			if (nodConfig != null)
			{
				try
				{
					// Without an ESERepository child the property stays null and no error is
					// added; exceptions from the nested constructor are caught and recorded.
					if (nodConfig.SelectSingleNode("ESERepository") != null)
					{
						domainESERepository = new Silver.Configuration.ESERepository.ExtendedMethodDomain(nodConfig.SelectSingleNode("ESERepository"));
					}
				}
				catch (Exception e)
				{
					errors.Add(new Error("Error reading ExtendedMethodDomain: " + e.Message));
				}
			}
			else
			{
				// Unlike a missing child, a null node itself counts as an error.
				errors.Add(new Error("ExtendedMethodDomain not found."));
			}
		}

		public Errors Errors
		{
			get { return errors; }
			set { errors = value; }
		}

		public Silver.Configuration.ESERepository.ExtendedMethodDomain ESERepository
		{
			get { return domainESERepository; }
		}
	}
}
