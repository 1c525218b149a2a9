// The library's start: loads an application folder and prints what it holds.
using System.Xml;
using Silver.Configuration;

// A relative path, including the default, resolves against the current working directory, so the
// run must start where example/App exists.
string applicationPath = Path.GetFullPath(args.Length > 0 ? args[0] : "example/App");
SilverApplicationConfiguration application = new SilverApplicationConfiguration(applicationPath);

Console.WriteLine($"Application: {application.Name}, version {application.Version}");
Console.WriteLine($"Errors: {application.Errors.Count}");
foreach (var error in application.Errors)
    Console.WriteLine($"  {error.Message}");
foreach (SilverSolutionConfiguration solution in application.Solutions)
{
    Console.WriteLine($"Solution: {solution.Name}, version {solution.Version}, errors {solution.Errors.Count}");
    foreach (var domain in solution.Domains.OleDB)
        Console.WriteLine($"  OleDB {domain.Identifier}");
    foreach (var domain in solution.Domains.OData)
        Console.WriteLine($"  {domain.ODataType} {domain.Identifier}");
    foreach (var domain in solution.Domains.ESE)
        Console.WriteLine($"  ESE {domain.Identifier}");
    foreach (var domain in solution.Domains.Twilio)
        Console.WriteLine($"  Twilio {domain.Identifier}");

    // The solution's controllers file: its business controllers and entities.
    XmlDocument controllers = new XmlDocument();
    // Each solution names its controllers file, read from the Xml folder under the application
    // path; a missing file makes Load throw.
    controllers.Load(Path.Combine(applicationPath, "Xml", solution.BusinessControllersConfigurationFile));
    // The XPath selects the name attributes, so each iteration yields one controller's name rather
    // than its element.
    foreach (XmlAttribute name in controllers.SelectNodes("SilverConfiguration/BusinessControllers/BusinessController/@name"))
    {
        // The controller is built from its name and the whole document, along with the solution
        // name and the application document.
        var controller = new BusinessControllerConfiguration(name.Value, applicationPath, controllers, solution.Name, application.ApplicationDocument);
        bool valid = new ConfigurationMaintenance().ValidateBusinessController(controllers, name.Value);
        // MainListConfiguration may be null, and the null-conditional then prints an empty name
        // instead of throwing.
        Console.WriteLine($"  Controller {controller.Name}: main list {controller.MainListConfiguration?.Name}, {controller.Entities.Count} entities, errors {controller.Errors.Count}, valid {valid}");
    }
    foreach (XmlAttribute name in controllers.SelectNodes("SilverConfiguration/BusinessEntities/BusinessEntity/@name"))
    {
        var entity = BusinessEntityConfiguration.GetBusinessEntityConfiguration(solution.Name, name.Value, controllers);
        Console.WriteLine($"  Entity {entity.Name}: {entity.PropertyMappings.Count} properties, {entity.BusinessRules.Count} rules, errors {entity.Errors.Count}");
    }
}

// The configuration server and client on a copy of the Xml folder: the client fetches from the
// server what its local file lacks.
if (application.Errors.Count > 0)
    return;
// A fresh folder per run under the temp path, named with the Guid's 32 hex digits in N format,
// keeps runs from sharing files.
string copy = Path.Combine(Path.GetTempPath(), "silver-example-" + Guid.NewGuid().ToString("N"));
Directory.CreateDirectory(Path.Combine(copy, "Xml"));
// Only the top-level files of the Xml folder are copied; subfolders are not.
foreach (string file in Directory.GetFiles(Path.Combine(applicationPath, "Xml")))
    File.Copy(file, Path.Combine(copy, "Xml", Path.GetFileName(file)));
// Disposing the host at the end of the block closes its listener.
using (ConfigurationHost host = new ConfigurationHost(copy))
{
    SilverConfigurationClient client = new SilverConfigurationClient();
    // The request gives the client the host's address, the local file name Local.xml and the list
    // CustomerList with its entity Customer and base entity tblCustomer; copy is passed as the
    // application directory.
    client.COMResolveConfiguration($"<Root><Request silverConfigurationServerAddress='{host.Address}' silverBusinessControllerConfigurationFileName='Local.xml'>" +
        "<BusinessEntityList name='CustomerList' version='1'><Configuration><BusinessEntity name='Customer' version='1'/>" +
        "<BaseEntities><BaseEntity name='tblCustomer' domain='OleDB' version='1'/></BaseEntities></Configuration></BusinessEntityList></Request></Root>", copy);
    // Local.xml is read back from the copy after the call, and the three counts show what it then
    // holds.
    XmlDocument local = new XmlDocument();
    local.Load(Path.Combine(copy, "Xml", "Local.xml"));
    Console.WriteLine($"Configuration client: Local.xml holds {local.SelectNodes("//BusinessEntityList").Count} list, " +
        $"{local.SelectNodes("//BusinessEntities/BusinessEntity").Count} entity, {local.SelectNodes("//BaseEntities/BaseEntity").Count} base entity, errors {client.Errors.Count}");
}
