/*
 * Contract for recording a boolean value against a domain XmlNode.
 */
using System.Xml;

namespace Silver.Configuration
{

public interface IDomainRegistration
{
    void RegisterNode(XmlNode nodDomain, bool value);
}

}
