using System.Collections.Generic;
using System.Net.Http;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace IO.Swagger.Api
{
	public class InitApi
	{
		/// <summary>
		/// The user for the token, if any, and the next quiz.
		/// </summary>
		public Init Init(string xLanguageKey, string xPlatform, string xVersion, string xUserToken = null)
		{
			return ApiClient.CallApi<Init>(HttpMethod.Get, "/init", xLanguageKey, xPlatform, xVersion, xUserToken, null);
		}

		public List<Location> Locations(string xLanguageKey, string xPlatform, string xVersion, string xUserToken)
		{
			return ApiClient.CallApi<List<Location>>(HttpMethod.Get, "/locations", xLanguageKey, xPlatform, xVersion, xUserToken, null);
		}
	}
}
