/*
 * Represents a scheduler job as a Job element. Name and type are required attributes; group,
 * description, consumerUser and consumerKey are written only when non-empty or set, and a
 * JobDataMap child is written only when it has entries. An instance is either read from an
 * existing element, whose fields UpdateNode then syncs back, or starts empty and gets its element
 * from CreateNode, which ScheduleSolution.AppendJob attaches. Either way the element is kept in
 * nodJob, so UpdateNode must follow one of these two paths.
 */
using System;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration.Scheduler
{
  public class JobDefinition
  {
    private string name;
    private string jobType;
    private XmlNode nodJob = null;
    /// <summary>
    /// Optional strings start empty rather than null because the writers test their Length to
    /// decide whether to emit the attribute.
    /// </summary>
    private string group = "";
    private string description = "";
    private string consumerUser = "";
    /// <summary>
    /// Null means no consumerKey attribute.
    /// </summary>
    private Guid? consumerKey = null;
    private JobDataMap jobDataMap = new JobDataMap();

    public JobDefinition()
    {
    }

    public JobDefinition(XmlNode nodConfig)
    {
      nodJob = nodConfig;

      // The name and type attributes are required.
      name = nodJob.Attributes["name"].Value;
      if (nodJob.Attributes["group"] != null) group = nodJob.Attributes["group"].Value;
      if (nodJob.Attributes["description"] != null) description = nodJob.Attributes["description"].Value;
      jobType = nodJob.Attributes["type"].Value;

      if (nodJob.Attributes["consumerUser"] != null) consumerUser = nodJob.Attributes["consumerUser"].Value;
      // The attribute text is decoded by Utils.XmlDecode in its guid form and cast to Guid.
      if (nodJob.Attributes["consumerKey"] != null) consumerKey = (Guid)Utils.XmlDecode(nodJob.Attributes["consumerKey"].Value, "guid");

      XmlNode nodJobDataMap = nodJob.SelectSingleNode("JobDataMap");
      // Without a JobDataMap child, the default empty map is kept, and it has no element of its
      // own.
      if(nodJobDataMap != null)
      {
        jobDataMap = new JobDataMap(nodJobDataMap);
      }
    }


    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    public string Group
    {
      get { return group; }
      set { group = value; }
    }

    public string Description
    {
      get { return description; }
      set { description = value; }
    }

    public string JobType
    {
      get { return jobType; }
      set { jobType = value; }
    }

    public string ConsumerUser
    {
      get { return consumerUser; }
      set { consumerUser = value; }
    }

    public Guid? ConsumerKey
    {
      get { return consumerKey; }
      set { consumerKey = value; }
    }

    public JobDataMap JobDataMap
    {
      get { return jobDataMap; }
    }

    public XmlNode CreateNode(XmlDocument docSchedule)
    {
      nodJob = docSchedule.CreateElement("Job");

      XmlAttribute att = docSchedule.CreateAttribute("name");
      att.Value = name;
      nodJob.Attributes.Append(att);

      if (group.Length > 0)
      {
        att = docSchedule.CreateAttribute("group");
        att.Value = group;
        nodJob.Attributes.Append(att);
      }

      if (description.Length > 0)
      {
        att = docSchedule.CreateAttribute("description");
        att.Value = description;
        nodJob.Attributes.Append(att);
      }

      att = docSchedule.CreateAttribute("type");
      att.Value = jobType;
      nodJob.Attributes.Append(att);

      if (consumerUser.Length > 0)
      {
        att = docSchedule.CreateAttribute("consumerUser");
        att.Value = consumerUser;
        nodJob.Attributes.Append(att);
      }

      if (consumerKey != null)
      {
        att = docSchedule.CreateAttribute("consumerKey");
        att.Value = Utils.XmlEncode(consumerKey, "guid");
        nodJob.Attributes.Append(att);
      }

      // An empty map adds no element; UpdateNode adds one later once entries exist.
      if (jobDataMap.Entries.Count > 0)
      {
        nodJob.AppendChild(jobDataMap.CreateNode(docSchedule));
      }

      return nodJob;
    }

    /// <summary>
    /// Syncs the fields into the kept element while keeping the attribute order name, group,
    /// description, type, consumerUser, consumerKey. lastAtt anchors any missing optional
    /// attribute: with no group and a new description "Nightly", description is inserted after
    /// name. An empty optional value removes its attribute. The name and type attributes must
    /// already exist.
    /// </summary>
    public void UpdateNode()
    {
      XmlAttribute lastAtt = null;

      nodJob.Attributes["name"].Value = name;
      lastAtt = nodJob.Attributes["name"];

      XmlAttribute att = nodJob.Attributes["group"];
      if (group.Length > 0)
      {
        if (att == null)
        {
          att = nodJob.OwnerDocument.CreateAttribute("group");
          nodJob.Attributes.InsertAfter(att, lastAtt);
        }
        att.Value = group;
        lastAtt = att;
      }
      else
      {
        if (att != null)
        {
          nodJob.Attributes.Remove(att);
        }
      }
      
      XmlAttribute attDescription = nodJob.Attributes["description"];
      if (description.Length > 0)
      {
        if (attDescription == null)
        {
          attDescription = nodJob.OwnerDocument.CreateAttribute("description");
          nodJob.Attributes.InsertAfter(attDescription, lastAtt);
        }
        attDescription.Value = description;
        lastAtt = attDescription;
      }
      else
      {
        if (attDescription != null)
        {
          nodJob.Attributes.Remove(attDescription);
        }
      }
      
      // The type attribute is required, so it becomes the anchor for the consumer attributes
      // whatever happened above.
      nodJob.Attributes["type"].Value = jobType;
      lastAtt = nodJob.Attributes["type"];

      XmlAttribute attUser = nodJob.Attributes["consumerUser"];
      if (consumerUser.Length > 0)
      {
        if (attUser == null)
        {
          attUser = nodJob.OwnerDocument.CreateAttribute("consumerUser");
          nodJob.Attributes.InsertAfter(attUser, lastAtt);
        }
        attUser.Value = consumerUser;
        lastAtt = attUser;
      }
      else
      {
        if (attUser != null)
        {
          nodJob.Attributes.Remove(attUser);
        }
      }


      XmlAttribute attKey = nodJob.Attributes["consumerKey"];
      if (consumerKey != null)
      {
        if (attKey == null)
        {
          attKey = nodJob.OwnerDocument.CreateAttribute("consumerKey");
          nodJob.Attributes.InsertAfter(attKey, lastAtt);
        }
        // Encoded in the same guid form used when reading.
        attKey.Value = Utils.XmlEncode(consumerKey, "guid");
        lastAtt = attKey;
      }
      else
      {
        if (attKey != null)
        {
          nodJob.Attributes.Remove(attKey);
        }
      }

      // A job read without a data map gets one here once it has entries.
      if (nodJob.SelectSingleNode("JobDataMap") == null && jobDataMap.Entries.Count > 0)
        nodJob.AppendChild(jobDataMap.CreateNode(nodJob.OwnerDocument));
      else
        jobDataMap.UpdateNode();
    }

  }
}
