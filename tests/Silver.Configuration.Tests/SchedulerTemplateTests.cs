/*
 * Tests persistence of the scheduler configuration in SilverSchedule.xml inside a fresh copy of
 * the example application, and the template descriptor read from the Data folder. Scheduler tests
 * build solutions, jobs and triggers, write them with Append or UpdateNode calls, call Save, then
 * Load into the same or a new instance and compare. Template tests round-trip through CreateNode
 * and check that a missing element is recorded as an error.
 */
using System.Xml;
using Silver.Configuration;
using Silver.Configuration.Scheduler;

namespace Silver.Configuration.Tests
{
	public class SchedulerTemplateTests
	{
		[Fact]
		public void SchedulerFileKeepsSolutionsJobsAndTriggersAcrossSaveAndLoad()
		{
			string app = Sample.CopyApp();
			SilverSchedulerConfiguration scheduler = new SilverSchedulerConfiguration(app);
			// Load reports success, and afterwards the schedule file exists in the copy's Xml
			// folder; the fresh copy has no Sales solution yet.
			Assert.True(scheduler.Load());
			Assert.True(File.Exists(Sample.Xml(app, "SilverSchedule.xml")));
			Assert.Null(scheduler.GetScheduleSolution("Sales"));

			scheduler.AppendSolution(new ScheduleSolution("Sales", "http://127.0.0.1:5005/"));
			Assert.True(scheduler.FindSolution("Sales"));
			ScheduleSolution solution = scheduler.GetScheduleSolution("Sales");
			JobDefinition job = new JobDefinition { Name = "Mail", Group = "G", JobType = "Silver.Jobs.Mail", ConsumerKey = new Guid("0b7c2f9e-1111-2222-3333-444455556666") };
			job.JobDataMap.UpdateEntry("to", "a@example.test");
			solution.AppendJob(job);
			// The constructor's first argument names the job, Mail, which GetTriggers uses below
			// to find this trigger.
			TriggerDefinition trigger = new TriggerDefinition("Mail", "G") { Name = "Hourly" };
			trigger.SetCronTrigger("0 0 * * * ?", "Europe/Amsterdam");
			solution.AppendTrigger(trigger);
			// Save writes the solution with its job, data map and trigger; the second instance
			// then reads only from the file.
			scheduler.Save();

			SilverSchedulerConfiguration reloaded = new SilverSchedulerConfiguration(app);
			reloaded.Load();
			ScheduleSolution stored = reloaded.GetScheduleSolution("Sales");
			JobDefinition storedJob = Assert.Single(stored.GetJobs());
			Assert.Equal(("Mail", "G", "Silver.Jobs.Mail", new Guid("0b7c2f9e-1111-2222-3333-444455556666")), (storedJob.Name, storedJob.Group, storedJob.JobType, storedJob.ConsumerKey.Value));
			Assert.Equal("a@example.test", Assert.Single(storedJob.JobDataMap.Entries).Value);
			TriggerDefinition storedTrigger = Assert.Single(stored.GetTriggers("Mail"));
			// SetCronTrigger makes the trigger type Cron and keeps the expression and time zone as
			// given.
			Assert.Equal(("Cron", "0 0 * * * ?", "Europe/Amsterdam"), (storedTrigger.TriggerType, storedTrigger.CronTrigger.CronExpression, storedTrigger.CronTrigger.TimeZone));
			Assert.Equal(new[] { "G" }, stored.GetJobGroups());
			Assert.True(stored.FindTrigger("Hourly"));

			// The trigger is removed by its own name and its job's name before the job itself is
			// deleted.
			stored.DeleteTrigger("Hourly", "Mail");
			stored.DeleteJob("Mail");
			Assert.False(stored.FindJob("Mail"));
			Assert.Empty(stored.GetTriggers("Mail"));
		}

		[Fact]
		public void TriggerTimesAnEditedCronAndNewJobDataSurviveUpdateNodeSaveAndLoad()
		{
			string app = Sample.CopyApp();
			// The file is written by hand so the trigger carries a priority and start and end
			// times that the test never sets, and the job has no data map.
			File.WriteAllText(Sample.Xml(app, "SilverSchedule.xml"), "<SilverService><Solutions><Solution name='Sales' hostBaseURL='http://127.0.0.1:5005/'><Jobs><Job name='Mail' type='Silver.Jobs.Mail'/></Jobs><Triggers>" +
				"<Trigger name='Day' jobName='Mail' priority='5' startTime='08:00:00' endTime='18:30:00'><Cron cronExpression='0 0 * * * ?' timeZone='UTC'/></Trigger>" +
				"</Triggers></Solution></Solutions></SilverService>");
			SilverSchedulerConfiguration scheduler = new SilverSchedulerConfiguration(app);
			scheduler.Load();

			TriggerDefinition trigger = scheduler.GetScheduleSolution("Sales").GetTrigger("Day");
			trigger.SetCronTrigger("0 30 * * * ?", "Europe/Amsterdam");
			// UpdateNode writes the changed cron back into the trigger's XML node before Save; the
			// same instance's second Load then re-reads the file.
			trigger.UpdateNode();
			// A job read without a data map keeps the entries added to it.
			JobDefinition job = Assert.Single(scheduler.GetScheduleSolution("Sales").GetJobs());
			job.JobDataMap.UpdateEntry("to", "a@example.test");
			job.UpdateNode();
			scheduler.Save();
			scheduler.Load();

			TriggerDefinition stored = scheduler.GetScheduleSolution("Sales").GetTrigger("Day");
			// The times read back as TimeSpan values, 08:00:00 as 8 hours and 18:30:00 as 18 hours
			// 30 minutes, and the priority stays 5, so editing the cron leaves the other
			// attributes in place.
			Assert.Equal((new TimeSpan(8, 0, 0), new TimeSpan(18, 30, 0), 5), (stored.StartTime, stored.EndTime, stored.Priority));
			Assert.Equal(("0 30 * * * ?", "Europe/Amsterdam"), (stored.CronTrigger.CronExpression, stored.CronTrigger.TimeZone));
			Assert.Equal("a@example.test", Assert.Single(Assert.Single(scheduler.GetScheduleSolution("Sales").GetJobs()).JobDataMap.Entries).Value);
		}

		[Fact]
		public void TemplateDescriptorRoundTripsAndFiltersItsFiles()
		{
			XmlDocument source = new XmlDocument();
			source.Load(Path.Combine(AppContext.BaseDirectory, "Data", "Template.xml"));
			SilverTemplateConfiguration template = new SilverTemplateConfiguration(source.DocumentElement);
			Assert.Empty(template.Errors);

			XmlDocument document = new XmlDocument();
			// CreateNode writes the whole descriptor into an empty document, and the copy is read
			// from that node, so every assertion checks both writing and reading.
			SilverTemplateConfiguration copy = new SilverTemplateConfiguration(template.CreateNode(document));

			Assert.Empty(copy.Errors);
			Assert.Equal(("Sales", "S-1", true, "Sales.xml", "Circles.xml", "ReportDefinitions.xml"), (copy.Name, copy.SourceSolutionID, copy.Active, copy.SolutionFile, copy.CirclesFile, copy.ReportDefinitionsFile));
			Assert.Equal(("internal", "a", "d"), (copy.DefaultAccessControllerType, copy.InternalBusinessController, copy.ExternalBusinessControllerLookupName));
			Assert.Equal("orders.xlsx", Assert.Single(copy.ExportTemplateFiles).Filename);
			Assert.Equal("card.docx", Assert.Single(copy.PrintTemplateFiles).Filename);
			Assert.Equal("ux.json", Assert.Single(copy.TemplateUXFiles).Filename);
			TemplateDatabase database = Assert.Single(copy.TemplateDatabases);
			Assert.Equal(("Sales_", "create.sql"), (database.DatabaseNamePrefix, Assert.Single(database.DatabaseScripts).Filename));
			TemplateIdentifier identifier = Assert.Single(copy.TemplateIdentifiers);
			Assert.Equal((true, "b"), (identifier.AutoConnect, identifier.Settings["a"]));
			Assert.Equal("any", Assert.Single(copy.TemplateRequirements).Comments);
		}

		[Fact]
		public void TemplateWithoutItsSolutionFileRecordsTheError()
		{
			XmlDocument source = new XmlDocument();
			source.Load(Path.Combine(AppContext.BaseDirectory, "Data", "Template.xml"));
			// Removing the SolutionFile element makes the constructor record an error; the name is
			// still read, but no template files are.
			source.DocumentElement.RemoveChild(source.DocumentElement.SelectSingleNode("SolutionFile"));

			SilverTemplateConfiguration template = new SilverTemplateConfiguration(source.DocumentElement);

			Assert.StartsWith("Error reading Template", Assert.Single(template.Errors).Message);
			Assert.Equal("Sales", template.Name);
			Assert.Empty(template.TemplateFiles);
		}
	}
}
