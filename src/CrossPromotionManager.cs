/*
 * Shows cross-promotion content supplied by CrossPromotionController: a startup video, an app icon
 * and a banner turned into UI sprites, and a link opened on click. When the controller has no
 * content, each display method hides the parent object of its target. The video is shown or hidden
 * by toggling the VideoPlayer's parent.
 */
using LormeTix.CrossPromotion;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class CrossPromotionManager : MonoBehaviour
{
    public static CrossPromotionManager instance;

    public Image sprIconMainPanel;

    public Image sprIconWinGame;

    public Image sprIconLoseGame;

    public Image sprBannerLoseGame;

    public Image sprIconRevive;

    public VideoPlayer videoPlayer;

    public MeshRenderer meshVideo;

    /// <summary>
    /// The first instance to wake claims instance; DontDestroyOnLoad runs either way, so this
    /// object survives scene loads.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The startup video is considered only when its container starts out inactive.
        if (!videoPlayer.transform.parent.gameObject.activeSelf)
        {
            ShowVideo111();
        }
    }

    /// <summary>
    /// With promotion disabled the container is hidden; with promotion enabled but
    /// EnableVideoOnStart at zero, nothing changes.
    /// </summary>
    public void ShowVideo111()
    {
        if (CrossPromotionController.instance.EnableCrossPromotion)
        {
            if (CrossPromotionController.instance.EnableVideoOnStart != 0)
            {
                ResizeVideo();
                ShowVideo();
            }
        }
        else
        {
            videoPlayer.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Scales the first child to a square matching the shorter screen side. Example: 1080x1920
    /// gives a scale of 1080,1080,1.
    /// </summary>
    public void ResizeVideo()
    {
        if (Screen.width < Screen.height)
        {
            videoPlayer.transform.GetChild(0).localScale = new Vector3(Screen.width, Screen.width, 1);
        }
        else
        {
            videoPlayer.transform.GetChild(0).localScale = new Vector3(Screen.height, Screen.height, 1);
        }
    }

    public void ShowIcon(Image icon)
    {
        Debug.Log("Show Icon");
        Texture2D spr2d = CrossPromotionController.instance.appIcon;
        if (spr2d == null)
        {
            Debug.Log("No Icon");
            icon.transform.parent.gameObject.SetActive(false);
            return;
        }
        // Wraps the whole texture in a sprite with a centred pivot.
        Sprite spr = Sprite.Create(spr2d, new Rect(0, 0, spr2d.width, spr2d.height), new Vector2(.5f, .5f));
        icon.sprite = spr;
        icon.transform.parent.gameObject.SetActive(true);
    }

    public void ShowBanner(Image banner)
    {
        Debug.Log("Show Banner");
        Texture2D spr2d = CrossPromotionController.instance.appBanner;
        if (spr2d == null)
        {
            Debug.Log("No Banner");
            banner.transform.parent.gameObject.SetActive(false);
            return;
        }
        Sprite spr = Sprite.Create(spr2d, new Rect(0, 0, spr2d.width, spr2d.height), new Vector2(.5f, .5f));
        banner.sprite = spr;
        banner.transform.parent.gameObject.SetActive(true);
    }

    public void ShowVideo()
    {
        if (string.IsNullOrEmpty(CrossPromotionController.instance.GetVideoURL()))
        {
            Debug.Log("No Video");
            videoPlayer.transform.parent.gameObject.SetActive(false);
            return;
        }

        Debug.Log("Video");
        meshVideo.sortingLayerName = "UI";
        meshVideo.sortingLayerID = 3;
        videoPlayer.transform.parent.gameObject.SetActive(true);
        // The URL is assigned before Play, so playback uses the controller's current value.
        videoPlayer.url = CrossPromotionController.instance.GetVideoURL();
        videoPlayer.Play();
    }

    public void clickCrossPromotionGame()
    {
        string link = CrossPromotionController.instance.QuickLink;
        // An empty link does nothing.
        if (!link.Equals(string.Empty))
        {
            Application.OpenURL(link);
        }
    }

    public void PressedCloseVideo()
    {
        videoPlayer.transform.parent.gameObject.SetActive(false);
    }
}
