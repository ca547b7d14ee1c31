using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings screen. It shows the user ID and version, copies the ID natively, and toggles sound and
/// music. Each toggle is a 0 or 1 flag in GameController, saved to PlayerPrefs under Sound or
/// Audio. Each flag indexes a two-object array: the object at the flag's index is hidden and the
/// other is shown. Init syncs both toggles and shows the debug button when the native layer reports
/// debug mode.
/// </summary>
public class UISettingPanel : MonoBehaviour
{
    public Text txtGameId;

    public Text txtVersion;
    /// <summary>
    /// debug按钮
    /// </summary>
    public GameObject objDebug;
    /// <summary>
    /// 音效开关
    /// </summary>
    public GameObject[] soundSettingPanel;
    /// <summary>
    /// 音乐开关
    /// </summary>
    public GameObject[] musicSettingPanel;

    private void Start()
    {
        txtGameId.text = Casual.LoginDataManager.GetInstance().getUserId();
        txtVersion.text = "版本号：" + Casual.NativeDataManager.GetInstance().GetVersion(); 
    }

    public void Init()
    {
        SetSoundSettingPanel();
        SetMusicSettingPanel();

        // The debug button is only ever shown here, never hidden again.
        if (Casual.NativeDataManager.GetInstance().getIsDebug())
        {
            objDebug.SetActive(true);
        }
    }

    /// <summary>
    /// 复制id按钮
    /// </summary>
    public void OnBtnClickCopyId()
    {
        NativeBridge.GetObj().Interact.SetNativeCopyStr(Casual.LoginDataManager.GetInstance().getUserId());
        Casual.CasualOpenPop.OpenToast("复制成功");
    }
    /// <summary>
    /// 音效开关
    /// </summary>
    public void PressedSoundBtnSettingPanel()
    {
        // 1 minus the flag flips 0 and 1. Any other value would index outside the two-entry
        // arrays.
        GameController.instance.sound = 1 - GameController.instance.sound;
        PlayerPrefs.SetInt("Sound", GameController.instance.sound);
        SetSoundSettingPanel();
    }
    
    public void SetSoundSettingPanel()
    {
        // With sound 1, element 1 is hidden and element 0 is shown.
        soundSettingPanel[GameController.instance.sound].SetActive(false);
        soundSettingPanel[1 - GameController.instance.sound].SetActive(true);
        // The manager's AudioSource is updated to match the new flag.
        SoundAndAudioManager.instance.SetSound(SoundAndAudioManager.instance.GetComponent<AudioSource>());
    }
    /// <summary>
    /// 音乐开关
    /// </summary>
    public void PressedMusicBtnSettingPanel()
    {
        GameController.instance.music = 1 - GameController.instance.music;
        PlayerPrefs.SetInt("Audio", GameController.instance.music);
        SetMusicSettingPanel();
    }
    
    public void SetMusicSettingPanel()
    {
        musicSettingPanel[GameController.instance.music].SetActive(false);
        musicSettingPanel[1 - GameController.instance.music].SetActive(true);
    }
}
