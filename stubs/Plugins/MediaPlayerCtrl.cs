// Stand-in for the video player plug-in's MediaPlayerCtrl (a renderer): it keeps what it was told.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public string url;
    public bool isPlaying;

    public void Load(string url)
    {
        this.url = url;
        isPlaying = false;
    }

    public void Play() => isPlaying = true;

    public void Stop() => isPlaying = false;
}
