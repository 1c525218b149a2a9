/*
 * Reads a pair of property names that links a controller to a sub-controller. Both attributes are
 * required, and a missing one throws NullReferenceException.
 */
using System.Xml;

namespace Silver.Configuration;

public class BusinessSubControllerMapping
{

    private XmlNode mappingNode;
    public string ControllerProperty { get; }
    public string SubControllerProperty { get; }

    public BusinessSubControllerMapping(XmlNode mappingNode)
    {
        this.mappingNode = mappingNode;

        ControllerProperty = mappingNode.Attributes["controllerProperty"].Value;
        SubControllerProperty = mappingNode.Attributes["subControllerProperty"].Value;
    }
}
