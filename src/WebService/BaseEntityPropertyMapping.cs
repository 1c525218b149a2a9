using System;

namespace Silver.Configuration.WebService
{
	/// <summary>
	/// The web service settings of one base entity property.
	/// </summary>
	[Serializable]
	public class BaseEntityPropertyMapping
	{
	}
}
