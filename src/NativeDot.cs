using Casual;
using UnityEngine;

/// <summary>
/// Analytics events of the platform layer itself, sent through Dot to the native shell.
/// </summary>
public class NativeDot : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 登录成功打点
    /// </summary>
    public void LoginSuccDot()
    {
        Singleton<Dot>.GetInstance().Send(new DotModel("LOGIN", "login", "loginSucc"));
    }
}
