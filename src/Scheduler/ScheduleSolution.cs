/*
 * Wraps one Solution element of the schedule file, with its name and hostBaseURL attributes and
 * its Jobs and Triggers child lists. Lookup methods build XPath queries from the given names. Each
 * matching Job or Trigger is wrapped in a new JobDefinition or TriggerDefinition bound to that
 * element, so editing one and calling its UpdateNode changes this document. A trigger belongs to a
 * job through its jobName attribute. Apart from CreateNode, FindJob and FindTrigger, the methods
 * need the element from the XmlNode constructor or from CreateNode.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration.Scheduler
{
  public class ScheduleSolution
  {
    private string name;
    private string hostBaseURL;
    private XmlNode nodSolution = null;

    public ScheduleSolution()
    {

    }

    public ScheduleSolution(string name, string hostBaseURL)
    {
      this.name = name;
      this.hostBaseURL = hostBaseURL;
    }

    public ScheduleSolution(XmlNode nodConfig)
    {
      nodSolution = nodConfig;

      name = nodSolution.Attributes["name"].Value;
      hostBaseURL = nodSolution.Attributes["hostBaseURL"].Value;
    }

    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    public string HostBaseURL
    {
      get { return hostBaseURL; }
      set { hostBaseURL = value; }
    }

    public XmlNode CreateNode(XmlDocument docSchedule)
    {
      // The new element is kept, so later calls on this object read and edit it.
      nodSolution = docSchedule.CreateElement("Solution");

      XmlAttribute att = docSchedule.CreateAttribute("name");
      att.Value = name;
      nodSolution.Attributes.Append(att);

      att = docSchedule.CreateAttribute("hostBaseURL");
      att.Value = hostBaseURL;
      nodSolution.Attributes.Append(att);

      //Jobs
      XmlElement nodJobs = docSchedule.CreateElement("Jobs");
      // Jobs and Triggers start empty. AppendJob and AppendTrigger add to them, and do nothing if
      // these elements are missing.
      nodSolution.AppendChild(nodJobs);

      //Triggers
      XmlElement nodTriggers = docSchedule.CreateElement("Triggers");
      nodSolution.AppendChild(nodTriggers);

      return nodSolution;
    }

    /// <summary>
    /// Writes back only the two attributes; jobs and triggers are written through their own
    /// definitions.
    /// </summary>
    public void UpdateNode()
    {
      nodSolution.Attributes["name"].Value = name;
      nodSolution.Attributes["hostBaseURL"].Value = hostBaseURL;
    }

    public List<JobDefinition> GetJobs()
    {
      XmlNodeList nodJobs = nodSolution.SelectNodes("Jobs/Job");
      List<JobDefinition> jobs = new List<JobDefinition>();

      foreach (XmlNode nodJob in nodJobs)
      {
        jobs.Add(new JobDefinition(nodJob));
      }

      return jobs;
    }

    public List<TriggerDefinition> GetTriggers(string jobName)
    {
      // Returns every trigger whose jobName matches, in document order.
      XmlNodeList nodTriggers = nodSolution.SelectNodes("Triggers/Trigger[@jobName='" + jobName + "']");
      List<TriggerDefinition> triggers = new List<TriggerDefinition>();

      foreach (XmlNode nodTrigger in nodTriggers)
      {
        triggers.Add(new TriggerDefinition(nodTrigger));
      }

      return triggers;
    }

    public bool FindJob(string jobName)
    {
      // Returns false rather than throwing when this object has no element.
      return (nodSolution != null ? nodSolution.SelectSingleNode("Jobs/Job[@name='" + jobName + "']") != null : false);
    }

    public bool FindTrigger(string triggerName)
    {
      return (nodSolution != null ? nodSolution.SelectSingleNode("Triggers/Trigger[@name='" + triggerName + "']") != null : false);
    }

    public JobDefinition GetJob(string name)
    {
      XmlNode node = nodSolution.SelectSingleNode("Jobs/Job[@name='" + name + "']");

      if (node != null) return new JobDefinition(node);

      return null;
    }

    public TriggerDefinition GetTrigger(string name)
    {
      // Matches by name alone and returns the first such trigger, whichever job it belongs to. The
      // overload below also requires the job name.
      XmlNode node = nodSolution.SelectSingleNode("Triggers/Trigger[@name='" + name + "']");

      if (node != null) return new TriggerDefinition(node);

      return null;
    }

    public TriggerDefinition GetTrigger(string triggerName, string jobName)
    {
      XmlNode node = nodSolution.SelectSingleNode("Triggers/Trigger[@name='" + triggerName + "' and @jobName='"+ jobName + "']");

      if (node != null) return new TriggerDefinition(node);

      return null;
    }

    public void AppendJob(JobDefinition jobDefinition)
    {
      XmlNode nodJobs = nodSolution.SelectSingleNode("Jobs");
      if (nodJobs != null)
      {
        nodJobs.AppendChild(jobDefinition.CreateNode(nodSolution.OwnerDocument));
      }
    }

    public void AppendTrigger(TriggerDefinition triggerDefinition)
    {
      XmlNode nodTriggers = nodSolution.SelectSingleNode("Triggers");
      if (nodTriggers != null)
      {
        nodTriggers.AppendChild(triggerDefinition.CreateNode(nodSolution.OwnerDocument));
      }
    }

    /// <summary>
    /// Removes only the Job element; triggers whose jobName points at it stay until DeleteTrigger
    /// removes them.
    /// </summary>
    public void DeleteJob(string jobName)
    {
      XmlNode node = nodSolution.SelectSingleNode("Jobs/Job[@name='" + jobName + "']");
      if (node != null)
      {
        nodSolution.SelectSingleNode("Jobs").RemoveChild(node);
      }
    }

    public void DeleteTrigger(string triggerName, string jobName)
    {
      XmlNode node = nodSolution.SelectSingleNode("Triggers/Trigger[@name='" + triggerName + "' and @jobName='" + jobName + "']");
      if (node != null)
      {
        nodSolution.SelectSingleNode("Triggers").RemoveChild(node);
      }
    }

    /// <summary>
    /// Collects distinct non-empty group values in first-seen order: jobs with groups A, none, A
    /// and B give [A, B].
    /// </summary>
    public List<string> GetJobGroups()
    {
      List<string> groups = new List<string>();

      XmlNodeList nodJobs = nodSolution.SelectNodes("Jobs/Job");
      foreach (XmlNode nodJob in nodJobs)
      {
        XmlAttribute group = nodJob.Attributes["group"];
        if (group != null && group.Value.Length > 0 && !groups.Contains(group.Value)) groups.Add(group.Value);
      }

      return groups;
    }

    /// <summary>
    /// Applies the same rule as GetJobGroups, limited to the triggers of the given job.
    /// </summary>
    public List<string> GetTriggerGroups(string jobName)
    {
      List<string> groups = new List<string>();

      XmlNodeList nodTriggers = nodSolution.SelectNodes("Triggers/Trigger[@jobName='"+ jobName + "']");
      foreach (XmlNode nodTrigger in nodTriggers)
      {
        XmlAttribute group = nodTrigger.Attributes["group"];
        if (group != null && group.Value.Length > 0 && !groups.Contains(group.Value)) groups.Add(group.Value);
      }

      return groups;
    }
  }
}
