/*
 * Answers lookups for basement calls and business entities by passing the stored solution name and
 * solution document to static lookup methods on the configuration classes.
 */
#region Using Directives

using System.Configuration;
using System.Xml;

#endregion

namespace Silver.Configuration
{
/// <summary>
/// Summary description for ConfigurationEnricher.
/// </summary>
    public class ConfigurationEnricher : IConfigurationEnricher
	{

		#region Constructors and Destructors
		/// <summary>
		/// Leaves solutionName empty and docSolution null, and the lookups pass those values on as
		/// they are.
		/// </summary>
		public ConfigurationEnricher()
		{
		}
		/// <summary>
		/// Both values are kept as given, with no null check, and every later lookup uses them.
		/// </summary>
		public ConfigurationEnricher(string solutionName, XmlDocument docSolution)
		{
			this.solutionName = solutionName;
			this.docSolution = docSolution;
		}
        #endregion

        #region IConfigurationEnricher Members

        public BasementCallConfiguration GetBasementCall(string expression)
        {
            var basementCall = BasementCallConfiguration.GetBasementCallConfiguration(this.solutionName, expression, this.docSolution);
            return basementCall;
        }

		public BusinessEntityConfiguration GetBusinessEntity(string businessEntityName)
		{
			var businessEntity = BusinessEntityConfiguration.GetBusinessEntityConfiguration(this.solutionName, businessEntityName, this.docSolution);
			return businessEntity;
		}

		#endregion

		#region Private Fields

		private string solutionName = "";
		private XmlDocument docSolution = null;
        #endregion
    }
}
