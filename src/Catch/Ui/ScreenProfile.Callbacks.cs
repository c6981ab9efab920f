using IO.Swagger;

namespace Catch.Ui
{
	public partial class ScreenProfile
	{
		/// <summary>
		/// Handles the locations reply once and unsubscribes itself.
		/// </summary>
		private void OnLocations(bool success)
		{
			SwaggerWrapper.OnLocations -= OnLocations;
		}

		/// <summary>
		/// Keeps the recorded video as the profile's video.
		/// </summary>
		private void OnVideoRecorded(string path)
		{
			user.linkVideo = path;
		}
	}
}
