using System.Xml;
using Silver.Configuration;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Silver.Configuration.Tests
{
	/// <summary>
	/// The example's sample application folder, copied to a temporary folder for each test.
	/// </summary>
	public static class Sample
	{
		public static string ExampleApp
		{
			get
			{
				string directory = AppContext.BaseDirectory;
				while (!Directory.Exists(Path.Combine(directory, "example", "App")))
					directory = Path.GetDirectoryName(directory);
				return Path.Combine(directory, "example", "App");
			}
		}

		public static string CopyApp()
		{
			string target = Path.Combine(Path.GetTempPath(), "silver-" + Guid.NewGuid().ToString("N"));
			foreach (string file in Directory.GetFiles(ExampleApp, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(target, Path.GetRelativePath(ExampleApp, file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			return target;
		}

		public static string Xml(string app, string file)
		{
			return Path.Combine(app, "Xml", file);
		}

		/// <summary>
		/// Changes the root element of the copy's SilverApplication.xml.
		/// </summary>
		public static void EditApplication(string app, Action<XmlElement> edit)
		{
			XmlDocument document = new XmlDocument();
			document.Load(Xml(app, "SilverApplication.xml"));
			edit(document.DocumentElement);
			document.Save(Xml(app, "SilverApplication.xml"));
		}

		/// <summary>
		/// Loads the application (which sets the static configuration) and its controllers file.
		/// </summary>
		public static XmlDocument LoadControllers(out SilverApplicationConfiguration application)
		{
			string app = CopyApp();
			application = new SilverApplicationConfiguration(app);
			XmlDocument controllers = new XmlDocument();
			controllers.Load(Xml(app, "Sales.xml"));
			return controllers;
		}
	}
}
