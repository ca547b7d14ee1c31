using UnityEngine;

/// <summary>
/// Touches for the archers' controls. Without touches the left mouse button acts as one touch
/// (began on press, moved while held, ended on release), so the game plays with a mouse too.
/// </summary>
public class InputWrapper
{
    public static readonly InputWrapper Input = new InputWrapper();

    public int touchCount
    {
        get { return touches.Length; }
    }

    public Touch[] touches
    {
        get
        {
            if (UnityEngine.Input.touchCount > 0)
                return UnityEngine.Input.touches;
            Touch touch = new Touch();
            touch.position = UnityEngine.Input.mousePosition;
            if (UnityEngine.Input.GetMouseButtonDown(0))
                touch.phase = TouchPhase.Began;
            else if (UnityEngine.Input.GetMouseButtonUp(0))
                touch.phase = TouchPhase.Ended;
            else if (UnityEngine.Input.GetMouseButton(0))
                touch.phase = TouchPhase.Moved;
            else
                return new Touch[0];
            return new Touch[] { touch };
        }
    }

    public bool GetMouseButtonDown(int button)
    {
        return UnityEngine.Input.GetMouseButtonDown(button);
    }
}
