/*
 * One key/value pair of a JobDataMap, read from or written to an Entry element with key and value
 * attributes. The element it was read from or last created is kept so that UpdateNode can write
 * changed values back.
 */
using Silver.Core;
using System.Xml;

namespace Silver.Configuration.Scheduler
{
  public class JobDataMapEntry
  {
    private string key;
    private string value;
    private XmlNode nodEntry = null;

    public JobDataMapEntry()
    {
    }

    public JobDataMapEntry(string key, string value)
    {
      this.key = key;
      this.value = value;
    }

    public JobDataMapEntry(XmlNode nodConfig)
    {
      nodEntry = nodConfig;
      // Both the key and value attributes must exist on the element.
      this.key = nodEntry.Attributes["key"].Value;
      this.value = nodEntry.Attributes["value"].Value;
    }

    public string Key
    {
      get { return key; }
      set { key = value; }
    }

    public string Value
    {
      get { return this.value; }
      set { this.value = value; }
    }

    public XmlNode CreateNode(XmlDocument docSchedule)
    { 
      nodEntry = docSchedule.CreateElement("Entry");

      XmlAttribute att = docSchedule.CreateAttribute("key");
      att.Value = key;
      nodEntry.Attributes.Append(att);

      att = docSchedule.CreateAttribute("value");
      att.Value = value;
      nodEntry.Attributes.Append(att);

      return nodEntry;
    }

    public void UpdateNode()
    {
      // An entry built from strings has no element until CreateNode is called.
      if (nodEntry == null) return;
      nodEntry.Attributes["key"].Value = key;
      nodEntry.Attributes["value"].Value = this.value;
    }

  }
}
