using System.Xml;

namespace Silver.Configuration
{
    /// <summary>
    /// Wraps one loaded configuration document and answers XPath lookups against its root element;
    /// the document is held, not copied, so later edits to it show up in every lookup.
    /// </summary>
    public class ApplicationHelper
    {
        private XmlDocument applicationDocument = null;

        public ApplicationHelper(XmlDocument applicationDocument)
        {
            this.applicationDocument = applicationDocument;
        }

        /// <summary>
        /// Returns the Solution node by name.
        /// </summary>
        /// <param name="solutionName">The name of the solution to return.</param>
        public XmlNode GetSolutionNode(string solutionName)
        {
            // The name goes into the XPath between single quotes unescaped, so a name containing
            // an apostrophe produces an invalid expression and XPathException. Returns null when
            // no Solution matches; the first match wins on duplicate names.
            return applicationDocument.DocumentElement.SelectSingleNode(string.Format("Solutions/Solution[@name='{0}']", solutionName));
        }

        /// <summary>
        /// Returns the Solution Domains node, which is the parent of all Domain nodes belonging to this Solution.
        /// </summary>
        /// <param name="solutionName">The name of the solution that owns the Domain nodes</param>
        public XmlNode GetSolutionDomainsNode(string solutionName)
        {
            // Null both when the Solution is missing and when it has no Domains child, so callers
            // cannot tell the two apart.
            return applicationDocument.DocumentElement.SelectSingleNode(string.Format("Solutions/Solution[@name='{0}']/Domains", solutionName));
        }

        /// <summary>
        /// Returns all OleDB Domain nodes that belong to a specified Solution node.
        /// </summary>
        /// <param name="nodSolution">The Solution node.</param>
        public XmlNodeList GetSolutionDomainOleDBNodes(XmlNode nodSolution)
        {
            // The path is relative to nodSolution, so the caller must pass the Solution element
            // itself; an empty list, not null, comes back when nothing matches.
            return nodSolution.SelectNodes("Domains/OleDBDomains/OleDB");
        }

        /// <summary>
        /// Returns all ExactOnline Domain nodes that belong to a specified Solution node.
        /// </summary>
        /// <param name="nodSolution">The Solution node.</param>
        public XmlNodeList GetSolutionDomainExactOnlineNodes(XmlNode nodSolution)
        {
            return nodSolution.SelectNodes("Domains/ExactOnlineDomains/ExactOnline");
        }

        /// <summary>
        /// Returns all ESE Domain nodes that belong to a specified Solution node.
        /// </summary>
        /// <param name="nodSolution">The Solution node.</param>
        public XmlNodeList GetSolutionDomainESENodes(XmlNode nodSolution)
        {
            return nodSolution.SelectNodes("Domains/ESEDomains/ESE");
        }

        /// <summary>
        /// Returns an OleDB Domain node by identifier, that belongs to a certain Solution.
        /// </summary>
        /// <param name="solutionName">The name of the Solution that owns the Domain node.</param>
        /// <param name="identifier">The identifier of the Domain to return</param>
        public XmlNode GetSolutionDomainOleDBNode(string solutionName, string identifier)
        {
            // Both values are placed inside quoted XPath literals, and an apostrophe in either
            // breaks the expression. Identifiers are matched exactly and case-sensitively; only
            // the first duplicate is returned.
            return applicationDocument.DocumentElement.SelectSingleNode(string.Format("Solutions/Solution[@name='{0}']/Domains/OleDBDomains/OleDB[@identifier='{1}']", solutionName, identifier));
        }

        /// <summary>
        /// Returns an ExactOnline Domain node by identifier, that belongs to a certain Solution.
        /// </summary>
        /// <param name="solutionName">The name of the Solution that owns the Domain node.</param>
        /// <param name="identifier">The identifier of the Domain to return</param>
        public XmlNode GetSolutionDomainExactOnlineNode(string solutionName, string identifier)
        {
            return applicationDocument.DocumentElement.SelectSingleNode(string.Format("Solutions/Solution[@name='{0}']/Domains/ExactOnlineDomains/ExactOnline[@identifier='{1}']", solutionName, identifier));
        }

        /// <summary>
        /// Returns an ESE Domain node by identifier, that belongs to a certain Solution.
        /// </summary>
        /// <param name="solutionName">The name of the Solution that owns the Domain node.</param>
        /// <param name="identifier">The identifier of the Domain to return</param>
        public XmlNode GetSolutionDomainESENode(string solutionName, string identifier)
        {
            return applicationDocument.DocumentElement.SelectSingleNode(string.Format("Solutions/Solution[@name='{0}']/Domains/ESEDomains/ESE[@identifier='{1}']", solutionName, identifier));
        }
    }
}
