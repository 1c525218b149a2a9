namespace Silver.Core
{
	/// <summary>
	/// The domain names the configuration files use.
	/// </summary>
	public static class CommonHelper
	{
		public const string OleDBDataDomainName = "OleDB";
		public const string ODataDataDomainName = "OData";
		public const string ESEDataDomainName = "ESE";
	}
}
