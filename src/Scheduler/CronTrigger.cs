/*
 * Holds a cron expression and an optional time zone, and maps them to and from a Cron element with
 * cronExpression and timeZone attributes. TriggerDefinition builds one from its Cron child or
 * through SetCronTrigger, then calls CreateNode or UpdateNode to write it out.
 */
using System;
using Silver.Core;
using System.Xml;
using System.Collections.Generic;

namespace Silver.Configuration.Scheduler
{
  public class CronTrigger
  {
    private string cronExpression;
    /// <summary>
    /// Empty means no zone: both writers omit or remove the timeZone attribute when the length is
    /// zero.
    /// </summary>
    private string timeZone = "";

    public CronTrigger()
    {
    }

    public CronTrigger(string cronExpression, string timeZone)
    {
      this.cronExpression = cronExpression;
      this.timeZone = timeZone;
    }

    public CronTrigger(XmlNode nodCronTrigger)
    {
      // The cronExpression attribute must be present; timeZone is optional.
      cronExpression = nodCronTrigger.Attributes["cronExpression"].Value;
      if(nodCronTrigger.Attributes["timeZone"] != null) timeZone = nodCronTrigger.Attributes["timeZone"].Value;
    }

    public string CronExpression
    {
      get { return cronExpression; }
      set { cronExpression = value; }
    }

    public string TimeZone
    {
      get { return timeZone; }
      set { timeZone = value; }
    }

    public XmlNode CreateNode(XmlDocument docSchedule)
    {
      XmlNode nodCronTrigger = docSchedule.CreateElement("Cron");

      XmlAttribute att = docSchedule.CreateAttribute("cronExpression");
      att.Value = cronExpression;
      nodCronTrigger.Attributes.Append(att);

      if (timeZone.Length > 0)
      {
        att = docSchedule.CreateAttribute("timeZone");
        att.Value = timeZone;
        nodCronTrigger.Attributes.Append(att);
      }

      return nodCronTrigger;
    }

    public void UpdateNode(XmlNode nodCronTrigger)
    {
      nodCronTrigger.Attributes["cronExpression"].Value = cronExpression;
      XmlAttribute att = nodCronTrigger.Attributes["timeZone"];
      if (timeZone.Length > 0)
      {
        if (att == null)
        {
          att = nodCronTrigger.OwnerDocument.CreateAttribute("timeZone");
          // Placed right after cronExpression so that an updated element has the same attribute
          // order CreateNode produces.
          nodCronTrigger.Attributes.InsertAfter(att, nodCronTrigger.Attributes["cronExpression"]);
        }
        att.Value = timeZone;
      }
      else
      {
        if(att != null)
        {
          nodCronTrigger.Attributes.Remove(att);
        }
      }
    }
  }  
}
