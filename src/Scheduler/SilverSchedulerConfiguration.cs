/*
 * Loads and saves the scheduler's XML file at rootDirectory/Xml/SilverSchedule.xml and gives
 * access to its Solution elements. Load must run before the lookup and append methods. Changes
 * made through returned ScheduleSolution objects live in the loaded document and reach the file
 * only on Save.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;
using Silver.Core;

namespace Silver.Configuration.Scheduler
{
  public class SilverSchedulerConfiguration
  {
    private string silverSchedulerPath;
    private XmlDocument docSilverScheduler = null;
    private List<ScheduleSolution> scheduleSolutions = new List<ScheduleSolution>();


    public SilverSchedulerConfiguration(string rootDirectory)
    {
      this.silverSchedulerPath = Path.Combine(rootDirectory, "Xml", "SilverSchedule.xml");
    }

    public bool Load()
    {
      // A missing file is created with an empty Solutions list and saved at once.
      if (!File.Exists(silverSchedulerPath))
      {
        docSilverScheduler = new XmlDocument();

        string text = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                      "<SilverService xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"C:\\Sources\\Silver2016\\SilverEssencePortal\\xml\\SilverService.xsd\">" +
                      "<Solutions />" +
                      "</SilverService>";

        docSilverScheduler.LoadXml(text);
        docSilverScheduler.Save(silverSchedulerPath);
      }
      else
      {
        docSilverScheduler = new XmlDocument();
        docSilverScheduler.Load(silverSchedulerPath);
      }

      // Failures surface as exceptions, so the result is true whenever the method returns.
      return true;
    }

    public bool Save()
    {
      // Nothing is written before Load.
      if (docSilverScheduler != null)
      {
        docSilverScheduler.Save(silverSchedulerPath);
      }

      return true;
    }

    public bool FindSolution(string solutionName)
    {
      return docSilverScheduler.DocumentElement.SelectSingleNode("Solutions/Solution[@name='" + solutionName + "']") != null;
    }

    public ScheduleSolution GetScheduleSolution(string solutionName)
    {
      XmlNode nodSolution = docSilverScheduler.DocumentElement.SelectSingleNode("Solutions/Solution[@name='" + solutionName + "']");
      if (nodSolution != null) return new ScheduleSolution(nodSolution);
      return null;
    }

    public void AppendSolution(ScheduleSolution solution)
    {
      XmlNode nodSolutions = docSilverScheduler.DocumentElement.SelectSingleNode("Solutions");
      if(nodSolutions != null)
      {
        // The new Solution element comes with empty Jobs and Triggers lists; nothing is added when
        // Solutions is missing.
        nodSolutions.AppendChild(solution.CreateNode(docSilverScheduler));
      }
    }

  }
}
