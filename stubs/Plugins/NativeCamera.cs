// Stand-in for the NativeCamera plug-in (a device): a recording is an empty video file, and the
// callback gets its path.
using System;
using System.IO;

public static class NativeCamera
{
    public enum Quality { Default = -1, Low = 0, Medium = 1, High = 2 }

    public delegate void CameraCallback(string path);

    public static void RecordVideo(CameraCallback callback, Quality quality = Quality.Default, int maxDuration = 0, long maxSizeBytes = 0L)
    {
        string path = Path.Combine(Path.GetTempPath(), "video_" + Guid.NewGuid().ToString("N") + ".mp4");
        File.WriteAllBytes(path, new byte[0]);
        callback(path);
    }
}
