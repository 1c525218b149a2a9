// The library's start: loads an application folder and prints what it holds.
using Silver.Configuration;

string applicationPath = args.Length > 0 ? args[0] : "example/App";
SilverApplicationConfiguration application = new SilverApplicationConfiguration(Path.GetFullPath(applicationPath));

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
}
