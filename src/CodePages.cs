using System.Runtime.CompilerServices;
using System.Text;

namespace Silver.Configuration
{
	/// <summary>
	/// The configuration files declare windows-1252, which .NET only knows through the code-page
	/// encoding provider; it is registered once, when the library loads.
	/// </summary>
	internal static class CodePages
	{
#pragma warning disable CA2255 // the library itself needs the provider, whoever loads it
		[ModuleInitializer]
		internal static void Register()
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		}
#pragma warning restore CA2255
	}
}
