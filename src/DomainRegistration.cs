/*
 * Finds the data-source domains in each solution of the application configuration that are not yet
 * registered and returns them as a flat string dictionary. It also registers the domains a caller
 * sends back. GetUnregisteredDomains fills the shared unregisteredDomains field with identifier
 * lists keyed "solution|domain". RegisterDomains checks each incoming key and identifier against
 * that field, so one GetUnregisteredDomains overload must run on the same instance first. Each
 * matched domain object is registered against its XML node, the configuration is saved once if any
 * succeeded, and problems are collected in Errors instead of thrown.
 */
using System;
using System.Xml;
using System.Web;
using System.Collections.Generic;
using Silver.Core;
using Silver.Security;
using Silver.Models;
using Silver.Models.EditModel;

namespace Silver.Configuration
{
	public class DomainRegistration
	{
		private SilverApplicationConfiguration applicationConfiguration = null;
		/// <summary>
		/// Identifier lists keyed "solution|domain", e.g. "Sales|OleDB"; rebuilt by each
		/// GetUnregisteredDomains call and read by RegisterDomains.
		/// </summary>
		private Dictionary<string, List<string>> unregisteredDomains = new Dictionary<string, List<string>>();
		/// <summary>
		/// Empty means ConvertDictionary falls back to the global server address.
		/// </summary>
		private string serverAddress = "";
		/// <summary>
		/// Nothing here clears it, so it keeps errors from every RegisterDomains call on this
		/// instance.
		/// </summary>
		private Errors errors = new Errors();
		
		public DomainRegistration(SilverApplicationConfiguration applicationConfiguration)
		{
			this.applicationConfiguration = applicationConfiguration;
		}

		public DomainRegistration(SilverApplicationConfiguration applicationConfiguration, string serverAddress)
		{
			this.applicationConfiguration = applicationConfiguration;
			this.serverAddress = serverAddress;
		}

		public Dictionary<string, string> GetUnregisteredDomains()
		{
			// Replacing the field drops an earlier scan, so RegisterDomains accepts only what this
			// scan found.
			unregisteredDomains = new Dictionary<string, List<string>>();

			foreach (SilverSolutionConfiguration solution in applicationConfiguration.Solutions)
			{
				GetUnregisteredDomains(solution, unregisteredDomains);
			}

			return ConvertDictionary(unregisteredDomains);
		}

		public Dictionary<string, string> GetUnregisteredDomains(string solutionName)
		{
			unregisteredDomains = new Dictionary<string, List<string>>();
 
			// Find returns null for an unknown name; the private overload skips null, so the
			// result then holds only the InstanceID and ServerAddress entries.
			GetUnregisteredDomains(applicationConfiguration.Solutions.Find(p => p.Name == (solutionName)), unregisteredDomains);

			return ConvertDictionary(unregisteredDomains);
		}

		/// <summary>
		/// Expects the shape GetUnregisteredDomains produces: keys "solution|domain", values
		/// identifiers joined by '|'. Returns true only if Errors is empty afterwards.
		/// </summary>
		public bool RegisterDomains(Dictionary<string, string> registeredDomains)
		{
			bool registered = false;
			string[] domains, identifiersArray;

			foreach (KeyValuePair<string, string> registeredDomain in registeredDomains)
			{
				// "Sales|OleDB" gives solution "Sales" and domain "OleDB"; a key without exactly
				// one '|', such as "InstanceID" or "ServerAddress", fails the length check and is
				// recorded as an error.
				domains = registeredDomain.Key.Split('|');
				identifiersArray = registeredDomain.Value.Split('|');

				if (domains.Length == 2)
				{
					string solutionName = domains[0];
					string domain = domains[1];

					// Only keys found by the last scan are accepted; any other key is recorded as
					// an error.
					if (unregisteredDomains.ContainsKey(registeredDomain.Key))
					{
						SilverSolutionDomains solutionDomains = applicationConfiguration.Solutions.Find(p => p.Name == (solutionName)).Domains;
						// XPath to this solution's Domains element in the application document;
						// each case below looks up its node beneath it.
						XmlNode nodeDomains = applicationConfiguration.ApplicationDocument.DocumentElement.SelectSingleNode(string.Format("Solutions/Solution[@name='{0}']/Domains", solutionName));
						
						foreach (string identifier in identifiersArray)
						{
							// An identifier is registered only if the scan listed it under this
							// exact key; an unknown domain name reaches default and is ignored
							// without an error.
							if (unregisteredDomains[registeredDomain.Key].Contains(identifier))
							{
								switch (domain)
								{
									case "OleDB":
										SilverSolutionDomainOleDB domainOleDB = solutionDomains.OleDB.Find(p => p.Identifier == identifier);
										XmlNode nodeOleDB = nodeDomains.SelectSingleNode(string.Format("OleDBDomains/OleDB[@identifier='{0}']", identifier));
										// Both the configuration object and its XML node must
										// exist, otherwise the identifier is skipped without an
										// error.
										if (domainOleDB != null && nodeOleDB != null)
										{
											((IDomainRegistration)domainOleDB).RegisterNode(nodeOleDB, true);
											registered = true;
										}
										break;
									case "ESE":
										SilverSolutionDomainESE domainESE = solutionDomains.ESE.Find(p => p.Identifier == identifier);
										XmlNode nodeESE = nodeDomains.SelectSingleNode(string.Format("ESEDomains/ESE[@identifier='{0}']", identifier));
										if (domainESE != null && nodeESE != null)
										{
											((IDomainRegistration)domainESE).RegisterNode(nodeESE, true);
											registered = true;
										}
										break;
									case "ExactOnline":
										// ExactOnline domains sit in the OData list and were split
										// off by ODataType during the scan; the path here becomes
										// "ExactOnlineDomains/ExactOnline[@identifier='x']".
										SilverSolutionDomainExactOnline domainExactOnline = (SilverSolutionDomainExactOnline)solutionDomains.OData.Find(p => p.Identifier == identifier);
										XmlNode nodeExactOnline = nodeDomains.SelectSingleNode(string.Format("{0}Domains/{0}[@identifier='{1}']", domain, identifier));
										if (domainExactOnline != null && nodeExactOnline != null)
										{
											((IDomainRegistration)domainExactOnline).RegisterNode(nodeExactOnline, true);
											registered = true;
										}
										break;
									case "OData":
										SilverSolutionDomainOData domainOData = solutionDomains.OData.Find(p => p.Identifier == identifier);
										XmlNode nodeOData = nodeDomains.SelectSingleNode(string.Format("{0}Domains/{0}[@identifier='{1}']", domain, identifier));
										if (domainOData != null && nodeOData != null)
										{
											((IDomainRegistration)domainOData).RegisterNode(nodeOData, true);
											registered = true;
										}
										break;
									case "Twilio":
										SilverSolutionDomainTwilio domainTwilio = solutionDomains.Twilio.Find(p => p.Identifier == identifier);
										XmlNode nodeTwilio = nodeDomains.SelectSingleNode(string.Format("TwilioDomains/Twilio[@identifier='{0}']", identifier));
										if (domainTwilio != null && nodeTwilio != null)
										{
											((IDomainRegistration)domainTwilio).RegisterNode(nodeTwilio, true);
											registered = true;
										}
										break;
									default:
										break;
								}
							}
							else
							{
								errors.Add(new Error("RegisterDomains: Unknown identifier."));
							}
						}
					}
					else
					{
						errors.Add(new Error(string.Format("RegisterDomains: Can not register domain {0} for solution {1}", domain, solutionName)));
					}
				}
				else
				{
					errors.Add(new Error("RegisterDomains: Key can not be processed."));
				}
			}
				
			// Saves once after all keys, and only if at least one node was registered.
			if (registered)
			{
				applicationConfiguration.SaveConfiguration();
			}

			return errors.Count == 0;
		}

		public string InstanceID
		{
			get { return applicationConfiguration.InstanceID; }
		}

		public Errors Errors
		{
			get { return errors; }
		}

		/// <summary>
		/// Collects unregistered identifiers per domain type for one solution; a null solution, or
		/// one whose Domains are already marked Registered, adds nothing.
		/// </summary>
		private void GetUnregisteredDomains(SilverSolutionConfiguration solution, Dictionary<string, List<string>> unregisteredDomains)
		{
			if (solution != null)
			{
				if (!solution.Domains.Registered)
				{
					List<string> identifiers = new List<string>();

					foreach (SilverSolutionDomainOleDB domain in solution.Domains.OleDB)
					{
						if (!domain.Registered)
						{
							identifiers.Add(domain.Identifier);
						}
					}

					Add(solution.Name, "OleDB", identifiers);

					identifiers = new List<string>();

					foreach (SilverSolutionDomainESE domain in solution.Domains.ESE)
					{
						if (!domain.Registered)
						{
							identifiers.Add(domain.Identifier);
						}
					}

					Add(solution.Name, "ESE", identifiers);

					List<string> identifiersOData = new List<string>();
					List<string> identifiersExactOnline = new List<string>();

					foreach (SilverSolutionDomainOData domain in solution.Domains.OData)
					{
						if (!domain.Registered)
						{
							// OData domains with ODataType "ExactOnline" get their own key, so
							// RegisterDomains handles them in the ExactOnline case.
							if (domain.ODataType == "ExactOnline")
								identifiersExactOnline.Add(domain.Identifier);
							else
								identifiersOData.Add(domain.Identifier);
						}
					}

					Add(solution.Name, "ExactOnline", identifiersExactOnline);
					Add(solution.Name, "OData", identifiersOData);

					identifiers = new List<string>();

					foreach (SilverSolutionDomainTwilio domain in solution.Domains.Twilio)
					{
						if (!domain.Registered)
						{
							identifiers.Add(domain.Identifier);
						}
					}

					Add(solution.Name, "Twilio", identifiers);
				}
			}
		}

		/// <summary>
		/// Writes to the field, which the public callers have just set to the same dictionary they
		/// pass in. Empty lists are dropped, so every key has at least one identifier.
		/// Dictionary.Add throws if a key repeats, as with two solutions sharing a name.
		/// </summary>
		private void Add(string solution, string domain, List<string> identifiers)
		{
			if (identifiers.Count > 0)
			{
				unregisteredDomains.Add(solution + "|" + domain, identifiers);
			}
		}

		/// <summary>
		/// With InstanceID "A1" and {"Sales|OleDB": ["db1","db2"]}, the result is
		/// {"InstanceID":"A1", "ServerAddress": address if non-empty, "Sales|OleDB":"db1|db2"}.
		/// Domain keys always contain '|', so they cannot clash with the two fixed keys.
		/// </summary>
		private Dictionary<string, string> ConvertDictionary(Dictionary<string, List<string>> domains)
		{
			Dictionary<string, string> convertedDomains = new Dictionary<string, string>();

			if (InstanceID.Length > 0) convertedDomains.Add("InstanceID", InstanceID);
			// The address passed to the constructor comes first, then the global one.
			string address = serverAddress.Length > 0 ? serverAddress : GlobalConfiguration.Instance.ServerAddress;
			// The null-conditional comparison is false for a null global address, so the entry is
			// then left out.
			if (address?.Length > 0) convertedDomains.Add("ServerAddress", address);

			foreach (KeyValuePair<string, List<string>> domain in domains)
			{
				convertedDomains.Add(domain.Key, string.Join("|", domain.Value));
			}

			return convertedDomains;
		}
	}
}
