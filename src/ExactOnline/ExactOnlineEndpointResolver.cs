using System;
using System.Linq;
using Silver.Models.Authorizations;

namespace Silver.Configuration.ExactOnline
{
	/// <summary>
	/// Derives the regional Exact Online base URL from the endpoints of an OAuth2 profile.
	/// </summary>
	public static class ExactOnlineEndpointResolver
	{
		private static readonly string[] Regions = { "nl", "be", "de", "co.uk", "com", "es", "fr" };

		/// <summary>
		/// False when there is no profile, or when neither endpoint lies on a known region's host.
		/// Both endpoints of a profile must agree on the region.
		/// </summary>
		public static bool TryResolveBaseUrl(AuthorizationProfile profile, out string baseUrl)
		{
			baseUrl = null;
			string[] hosts = new[] { profile?.OAuth2?.AuthorizationEndpoint, profile?.OAuth2?.TokenEndpoint }
				.Where(endpoint => !string.IsNullOrWhiteSpace(endpoint))
				.Select(endpoint => Uri.TryCreate(endpoint, UriKind.Absolute, out Uri uri) ? uri.Host.ToLowerInvariant() : "")
				.Distinct()
				.ToArray();
			if (hosts.Length != 1 || !Regions.Any(region => hosts[0] == "start.exactonline." + region))
				return false;
			baseUrl = "https://" + hosts[0] + "/";
			return true;
		}
	}
}
