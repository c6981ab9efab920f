/*
 * Shows a live camera feed on this object's renderer, preferring a front-facing camera. Start
 * initializes when a camera exists; otherwise Update retries every frame until one appears. Once
 * initialized, Update keeps the object's rotation and width matched to the feed, and a button
 * handler cycles through the devices.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebcamPlayer : MonoBehaviour
{
    private WebCamTexture webcamTexture;
    private int webcamIndex;
    private bool isInited = false;
    private Quaternion baseRotation;

    // Use this for initialization
    void Start()
    {
        if (WebCamTexture.devices.Length > 0)
        {
            Init();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isInited)
        {
            if (WebCamTexture.devices.Length > 0)
            {
                Init();
            }
        }
        else
        {
            // Rotates from the rotation recorded in Init by the feed's reported angle about the up
            // axis, so rotation does not build up across frames.
            transform.rotation = baseRotation * Quaternion.AngleAxis(webcamTexture.videoRotationAngle, Vector3.up);
            // Width follows the aspect ratio, with 1f forcing float division; a 1280x720 feed
            // gives an x scale of about 1.78.
            transform.localScale = new Vector3(1f * webcamTexture.width / webcamTexture.height, 1f, 1f);
        }
    }

    void OnDestroy()
    {
        // Releases the camera device.
        if (webcamTexture != null)
        {
            webcamTexture.Stop();
        }
    }

    void Init()
    {
        webcamTexture = new WebCamTexture();
        Renderer renderer = GetComponent<Renderer>();
        renderer.material.mainTexture = webcamTexture;

        // If no device is front-facing, deviceName is left unset and webcamIndex stays 0.
        for (int i = 0, n = WebCamTexture.devices.Length; i < n; i++)
        {
            WebCamDevice device = WebCamTexture.devices[i];
            if (device.isFrontFacing)
            {
                webcamIndex = i;
                webcamTexture.deviceName = WebCamTexture.devices[webcamIndex].name;
                break;
            }
        }

        baseRotation = this.transform.rotation;
        webcamTexture.Play();
        isInited = true;
    }

    #region Button Event Handle Functions
    public void OnClickChangeWebcam()
    {
        if (webcamTexture == null || !webcamTexture.isPlaying)
        {
            return;
        }

        // Wraps around the device list; with two devices, index 1 becomes 0.
        webcamIndex = (webcamIndex + 1) % WebCamTexture.devices.Length;
        webcamTexture.Stop();
        webcamTexture.deviceName = WebCamTexture.devices[webcamIndex].name;
        webcamTexture.Play();
    }
    #endregion
}
