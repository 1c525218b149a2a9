namespace Silver.Core
{
	/// <summary>
	/// Settings of the running host; the host fills them in at start-up.
	/// </summary>
	public class GlobalConfiguration
	{
		private static readonly GlobalConfiguration instance = new GlobalConfiguration();

		public static GlobalConfiguration Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// The public address of this server.
		/// </summary>
		public string ServerAddress { get; set; }
	}
}
