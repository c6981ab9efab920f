using System;
using System.Net.Http;
using UnityEngine;

namespace Catch
{
	/// <summary>
	/// Fetches an image and makes a texture of it; the callback gets false on a failed fetch or on
	/// data that is not an image.
	/// </summary>
	public static class ImageDownload
	{
		private static readonly HttpClient client = new HttpClient();

		public static void Download(string link, Action<bool, Texture> callback)
		{
			Texture2D texture = new Texture2D(2, 2);
			bool success;
			try
			{
				HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, link));
				response.EnsureSuccessStatusCode();
				success = texture.LoadImage(response.Content.ReadAsByteArrayAsync().Result);
			}
			catch (Exception e)
			{
				Debug.Log("Image download failed: " + link + ": " + e.Message);
				success = false;
			}
			callback(success, success ? texture : null);
		}
	}
}
