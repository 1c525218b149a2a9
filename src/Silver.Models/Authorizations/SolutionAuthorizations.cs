using System.Collections.Generic;
using System.Xml.Serialization;

namespace Silver.Models.Authorizations
{
	/// <summary>
	/// The authorization profiles of a solution, stored as its Authorizations element.
	/// </summary>
	public class SolutionAuthorizations
	{
		[XmlElement("AuthorizationProfile")]
		public List<AuthorizationProfile> Profiles { get; set; } = new List<AuthorizationProfile>();
	}

	public enum AuthorizationType
	{
		OAuth2,
		ApiKey,
		Basic,
		Bearer
	}

	/// <summary>
	/// How a solution authenticates against one outside service. Only the child of the profile's
	/// Type is stored.
	/// </summary>
	public class AuthorizationProfile
	{
		[XmlAttribute]
		public string ProfileId { get; set; }

		[XmlAttribute]
		public AuthorizationType Type { get; set; }

		public OAuth2Settings OAuth2 { get; set; }

		public AppCredentials AppCredentials { get; set; }

		public ApiKeySettings ApiKey { get; set; }
	}

	public class OAuth2Settings
	{
		public string ClientSecret { get; set; }

		public string AuthorizationEndpoint { get; set; }

		public string TokenEndpoint { get; set; }
	}

	public class AppCredentials
	{
		public string Username { get; set; }

		public string Password { get; set; }

		public string BearerToken { get; set; }

		public string ApiKeyValue { get; set; }
	}

	public class ApiKeySettings
	{
	}
}
