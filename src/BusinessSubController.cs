/*
 * Reads a sub-controller definition from an XML element: several string attributes, a visibility
 * flag and two nested objects obtained through TryParse.
 */
using Silver.Core.Extensions;
using Silver.Models.Actions;
using Silver.Models.EditModel.CopyAction;
using System.Xml;

namespace Silver.Configuration;

public class BusinessSubController
{

    private XmlNode xmlNode;

    public MethodCallerAction VisibilityMethodAction { get; }

    public string BusinessController { get; set; }            
    public string BusinessEntityListName { get; set; }
    public string UiName { get; private set; }

    public string Id { get; private set; }

    private bool visibility;
    public bool Visibility { get => visibility; set => visibility = value; }
    private ConstraintsEditModel where;
    public ConstraintsEditModel Where { get=>where; set => where = value; }

    public BusinessSubController(XmlNode xmlNode)
    {
        this.xmlNode = xmlNode;
       
        // The null-conditional reads turn a missing attribute into null instead of an exception;
        // the node itself must not be null.
        BusinessController = xmlNode.Attributes["businessController"]?.Value;
        UiName = xmlNode.Attributes["uiName"]?.Value;
        Id = xmlNode.Attributes["id"]?.Value;
        // Only the exact text "true" sets visibility; "True", "1" or a missing attribute all give
        // false.
        visibility = xmlNode.Attributes["visibility"]?.Value== "true";
        BusinessEntityListName = xmlNode.Attributes["businessEntityListName"]?.Value;
        VisibilityMethodAction = xmlNode.TryParse<MethodCallerAction>("VisibilityMethodAction");
        Where = xmlNode.TryParse<ConstraintsEditModel>("Where");
    }
}
