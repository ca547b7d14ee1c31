using Casual;
using UnityEngine;

/// <summary>
/// The game's end of the native app shell: holds the native interface and receives the native
/// side's messages, which are sent to the object named "NativeBridge".
/// </summary>
public class NativeBridge : MonoBehaviour
{
    /// <summary>
    /// Calls into the native shell (device params, user info, analytics, video ads).
    /// </summary>
    public NativeInteract Interact { get; private set; }

    /// <summary>
    /// The video button that started the last ad; the ad's result goes back to it.
    /// </summary>
    private AdVideoButton videoAdBtn;

    void Awake()
    {
        // Native code sends its messages by object name, so the instantiated copy drops "(Clone)".
        gameObject.name = "NativeBridge";
        DontDestroyOnLoad(gameObject);
        Interact = new NativeInteract();
    }

    public static NativeBridge GetObj()
    {
        return FindObjectOfType<NativeBridge>();
    }

    /// <summary>
    /// Remembers the button waiting for the ad result; a newer press replaces it.
    /// </summary>
    public void SetAndFreshVideoAdBtn(AdVideoButton btn)
    {
        videoAdBtn = btn;
    }

    /// <summary>
    /// 原生激励视频回调，转给等待中的视频按钮
    /// </summary>
    public void OnVideoAdCallback(string returnJsonString)
    {
        Debug.Log("NativeBridge OnVideoAdCallback:" + returnJsonString);
        if (videoAdBtn != null)
        {
            videoAdBtn.OnVideoAdCallback(returnJsonString);
        }
    }
}
