using System;
using System.IO;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace IO.Swagger.Client
{
	/// <summary>
	/// Settings of the API client.
	/// </summary>
	public static class Configuration
	{
		/// <summary>
		/// The API's address: a setting, from CATCH_API_URL by default.
		/// </summary>
		public static string BasePath = Environment.GetEnvironmentVariable("CATCH_API_URL") ?? "http://127.0.0.1:5080";
	}

	/// <summary>
	/// An HTTP error answer of the API, with its status and message.
	/// </summary>
	public class ApiException : Exception
	{
		public ApiException(int errorCode, string message) : base(message)
		{
			ErrorCode = errorCode;
		}

		public int ErrorCode { get; }
	}

	/// <summary>
	/// Sends one request with the x-parameters as headers and the body as JSON, and reads the JSON answer.
	/// </summary>
	public static class ApiClient
	{
		private static readonly HttpClient client = new HttpClient();

		public static T CallApi<T>(HttpMethod method, string path, string xLanguageKey, string xPlatform, string xVersion, string xUserToken, object body)
		{
			var request = new HttpRequestMessage(method, Configuration.BasePath.TrimEnd('/') + path);
			request.Headers.Add("X-Language-Key", xLanguageKey);
			request.Headers.Add("X-Platform", xPlatform);
			request.Headers.Add("X-Version", xVersion);
			if (!string.IsNullOrEmpty(xUserToken))
			{
				request.Headers.Add("X-User-Token", xUserToken);
			}
			if (body != null)
			{
				request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
			}

			HttpResponseMessage response = client.Send(request);
			string content = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
			if (!response.IsSuccessStatusCode)
			{
				throw new ApiException((int)response.StatusCode, string.Format("Error calling {0} {1}: {2} {3}", method, path, (int)response.StatusCode, content));
			}
			return JsonConvert.DeserializeObject<T>(content);
		}
	}
}
