/*
 * Represents a scheduler trigger as a Trigger element, linked to its job through jobName and an
 * optional jobGroup, with its cron schedule as a Cron child. The XmlNode constructor reads name,
 * jobName, the optional attributes, the data map and the Cron child. CreateNode and UpdateNode
 * write name, group, description, jobName, jobGroup and the Cron child; neither writes priority,
 * calendar, start or end time, or the data map. The element is kept in nodTrigger, which
 * CreateNode or the XmlNode constructor sets.
 */
using System;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration.Scheduler
{
  public class TriggerDefinition
  {
    private string name;
    private string jobName;
    private XmlNode nodTrigger = null;
    /// <summary>
    /// Optional strings start empty because the writers test their Length to decide whether to emit
    /// the attribute.
    /// </summary>
    private string group = "";
    private string description = "";
    private string jobGroup = "";
    private int priority = 0;
    private string calendar = "";
    /// <summary>
    /// Stays zero when the attribute is absent.
    /// </summary>
    private TimeSpan startTime = TimeSpan.Zero;
    private TimeSpan endTime = TimeSpan.Zero;
    private JobDataMap jobDataMap = new JobDataMap();
    private CronTrigger cronTrigger = null;
    private SimpleTrigger simpleTrigger = null;
    private CalendarTrigger calendarTrigger = null;


    public TriggerDefinition()
    {

    }

    /// <summary>
    /// Starts a trigger for the given job; the name and schedule are set afterwards, the schedule
    /// through SetCronTrigger.
    /// </summary>
    public TriggerDefinition(string jobName, string jobGroup)
    {
      this.jobName = jobName;
      this.jobGroup = jobGroup;
    }

    public TriggerDefinition(XmlNode nodConfig)
    {
      nodTrigger = nodConfig;

      name = nodTrigger.Attributes["name"].Value;
      if (nodTrigger.Attributes["group"] != null) group = nodTrigger.Attributes["group"].Value;
      if (nodTrigger.Attributes["description"] != null) description = nodTrigger.Attributes["description"].Value;
      jobName = nodTrigger.Attributes["jobName"].Value;

      if (nodTrigger.Attributes["jobGroup"] != null) jobGroup = nodTrigger.Attributes["jobGroup"].Value;
      // int.Parse throws when priority isn't an integer.
      if (nodTrigger.Attributes["priority"] != null) priority = int.Parse(nodTrigger.Attributes["priority"].Value);
      if (nodTrigger.Attributes["calendar"] != null) calendar = nodTrigger.Attributes["calendar"].Value;
      // The value is decoded by Utils.XmlDecode in its time form and cast to DateTime. TimeOfDay
      // keeps only the clock time, so a value at 08:30 becomes 08:30:00.
      if (nodTrigger.Attributes["startTime"] != null) startTime = ((DateTime)Utils.XmlDecode(nodTrigger.Attributes["startTime"].Value, "time")).TimeOfDay;
      if (nodTrigger.Attributes["endTime"] != null) endTime = ((DateTime)Utils.XmlDecode(nodTrigger.Attributes["endTime"].Value, "time")).TimeOfDay;

      XmlNode nodJobDataMap = nodTrigger.SelectSingleNode("JobDataMap");
      if (nodJobDataMap != null)
      {
        jobDataMap = new JobDataMap(nodJobDataMap);
      }

      XmlNode nodCron = nodTrigger.SelectSingleNode("Cron");
      if (nodCron != null)
      {
        // Only a Cron child is read; no other schedule kind is taken from the element.
        cronTrigger = new CronTrigger(nodCron);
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

    public string JobName
    {
      get { return jobName; }
      set { jobName = value; }
    }

    public string JobGroup
    {
      get { return jobGroup; }
      set { jobGroup = value; }
    }

    public int Priority
    {
      get { return priority; }
      set { priority = value; }
    }

    public string Calendar
    {
      get { return calendar; }
      set { calendar = value; }
    }

    public TimeSpan StartTime
    {
      get { return startTime; }
      set { startTime = value; }
    }

    public TimeSpan EndTime
    {
      get { return endTime; }
      set { endTime = value; }
    }

    public string TriggerType
    {
      get 
      {
        // Checked in this order, so cron wins if more than one kind is set. SetCronTrigger clears
        // the others, and an empty string means no schedule.
        if (cronTrigger != null) return "Cron";
        else if (simpleTrigger != null) return "Simple";
        else if (calendarTrigger != null) return "Calendar";
        else return "";
      }
    }

    public CronTrigger CronTrigger
    {
      get { return cronTrigger; }
    }

    public XmlNode CreateNode(XmlDocument docSchedule)
    {
      nodTrigger = docSchedule.CreateElement("Trigger");

      XmlAttribute att = docSchedule.CreateAttribute("name");
      att.Value = name;
      nodTrigger.Attributes.Append(att);

      if (group.Length > 0)
      {
        att = docSchedule.CreateAttribute("group");
        att.Value = group;
        nodTrigger.Attributes.Append(att);
      }

      if (description.Length > 0)
      {
        att = docSchedule.CreateAttribute("description");
        att.Value = description;
        nodTrigger.Attributes.Append(att);
      }

      att = docSchedule.CreateAttribute("jobName");
      att.Value = jobName;
      nodTrigger.Attributes.Append(att);

      if (jobGroup.Length > 0)
      {
        att = docSchedule.CreateAttribute("jobGroup");
        att.Value = jobGroup;
        nodTrigger.Attributes.Append(att);
      }

      if(cronTrigger != null)
      {
        XmlNode nodCron = cronTrigger.CreateNode(docSchedule);
        nodTrigger.AppendChild(nodCron);
      }

      return nodTrigger;
    }

    public void UpdateNode()
    {
      // Does nothing for an object that has never been read from or written to an element.
      if (nodTrigger == null) return;
      
      nodTrigger.Attributes["name"].Value = name;
      // lastAtt anchors any missing optional attribute so that the order matches CreateNode: name,
      // group, description, jobName, jobGroup.
      XmlAttribute lastAtt = nodTrigger.Attributes["name"];

      XmlAttribute att = nodTrigger.Attributes["group"];
      if (group.Length > 0)
      {
        if (att == null)
        {
          att = nodTrigger.OwnerDocument.CreateAttribute("group");
          nodTrigger.Attributes.InsertAfter(att, lastAtt);
        }
        att.Value = group;
        lastAtt = att;
      }
      else
      {
        if (att != null)
        {
          nodTrigger.Attributes.Remove(att);
        }
      }

      XmlAttribute attDescription = nodTrigger.Attributes["description"];
      if (description.Length > 0)
      {
        if (attDescription == null)
        {
          attDescription = nodTrigger.OwnerDocument.CreateAttribute("description");
          nodTrigger.Attributes.InsertAfter(attDescription, lastAtt);
        }
        attDescription.Value = description;
        lastAtt = attDescription;
      }
      else
      {
        if (attDescription != null)
        {
          nodTrigger.Attributes.Remove(attDescription);
        }
      }

      nodTrigger.Attributes["jobName"].Value = jobName;
      // The jobName attribute is required, so it becomes the anchor for jobGroup whatever happened
      // above.
      lastAtt = nodTrigger.Attributes["jobName"];

      XmlAttribute attJobGroup = nodTrigger.Attributes["jobGroup"];
      if (jobGroup.Length > 0)
      {
        if (attJobGroup == null)
        {
          attJobGroup = nodTrigger.OwnerDocument.CreateAttribute("jobGroup");
          nodTrigger.Attributes.InsertAfter(attJobGroup, lastAtt);
        }
        attJobGroup.Value = jobGroup;
        lastAtt = attJobGroup;
      }
      else
      {
        if (attJobGroup != null)
        {
          nodTrigger.Attributes.Remove(attJobGroup);
        }
      }

      XmlNode nodCron = nodTrigger.SelectSingleNode("Cron");
      if (cronTrigger != null)
      {
        // A trigger read without a schedule gets a Cron element once SetCronTrigger has been
        // called.
        if (nodCron == null)
        {
          nodCron = cronTrigger.CreateNode(nodTrigger.OwnerDocument);
          nodTrigger.AppendChild(nodCron);
          cronTrigger.UpdateNode(nodCron);
        }
        cronTrigger.UpdateNode(nodCron);
      }
      else
      {
        // With no cron schedule, any old Cron element is removed.
        if(nodCron != null)
        {
          nodTrigger.RemoveChild(nodCron);
        }
      }
    }

    /// <summary>
    /// Replaces any schedule with a cron one; the element changes on the next CreateNode or
    /// UpdateNode.
    /// </summary>
    public void SetCronTrigger(string cronExpression, string timeZone)
    {
      cronTrigger = new CronTrigger(cronExpression, timeZone);
      simpleTrigger = null;
      calendarTrigger = null;
    }
  }
}
