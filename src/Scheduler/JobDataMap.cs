/*
 * Keeps a list of key/value entries for a job or trigger, read from the Entry children of a
 * JobDataMap element. CreateNode builds a fresh element and keeps it, and UpdateNode replaces that
 * element's content from the list.
 */
using Silver.Core;
using System.Xml;
using System.Collections.Generic;

namespace Silver.Configuration.Scheduler
{
  public class JobDataMap
  {
    /// <summary>
    /// Null until the map is read from XML or created, and UpdateNode does nothing while it is
    /// null.
    /// </summary>
    private XmlNode nodJobDataMap = null;
    private List<JobDataMapEntry> entries = new List<JobDataMapEntry>();

    public JobDataMap()
    {
    }

    public JobDataMap(XmlNode nodConfig)
    {
      nodJobDataMap = nodConfig;
      var nodEntries = nodJobDataMap.SelectNodes("Entry");
      foreach(XmlNode nodEntry in nodEntries)
      {
        entries.Add(new JobDataMapEntry(nodEntry));
      }
    }

    public List<JobDataMapEntry> Entries
    {
      get { return entries; }
    }

    public XmlNode CreateNode(XmlDocument docSchedule)
    {
      nodJobDataMap = docSchedule.CreateElement("JobDataMap");

      foreach (JobDataMapEntry entry in this.entries)
      {
        nodJobDataMap.AppendChild(entry.CreateNode(docSchedule));
      }
      return nodJobDataMap;
    }

    public void UpdateNode()
    {
      if (nodJobDataMap != null)
      {
        // RemoveAll clears the children and attributes, then every entry is rewritten, so removals
        // from Entries are reflected as well.
        nodJobDataMap.RemoveAll();
        foreach (JobDataMapEntry entry in this.entries)
        {
          nodJobDataMap.AppendChild(entry.CreateNode(nodJobDataMap.OwnerDocument));
        }
      }
    }

    /// <summary>
    /// Updates the first entry with a matching key or appends a new one. Calling ("a","1") then
    /// ("a","2") leaves one entry with value 2. The XML changes only on a later UpdateNode or
    /// CreateNode.
    /// </summary>
    public void UpdateEntry(string key, string value)
    {
      var entry = entries.Find(p => p.Key == key);
      if (entry != null)
      {
        entry.Value = value;
      }
      else
      {
        entries.Add(new JobDataMapEntry(key, value));
      }
    }
  }
}
