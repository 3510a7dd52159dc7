// Stand-in for the NGUI widgets that the game's scripts use (UILabel, UIButton, UICamera,
// UIForwardEvents): only the members that they, the example and the tests call. NGUI itself can't
// be had here.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UICamera : MonoBehaviour
{
    public static RaycastHit lastHit;

    /// <summary>A click on a collider, as a touch or mouse click reaches it: a disabled button takes
    /// none; otherwise lastHit is the collider and its object is sent OnClick.</summary>
    public static void Click(Collider hit)
    {
        var button = hit.GetComponent<UIButton>();
        if (button && !button.isEnabled) return;
        lastHit = new RaycastHit { collider = hit };
        hit.gameObject.SendMessage("OnClick");
    }
}

/// <summary>Passes the clicks on its object on to target.</summary>
public class UIForwardEvents : MonoBehaviour
{
    public GameObject target;
    public bool onClick;

    void OnClick()
    {
        if (onClick && target) target.SendMessage("OnClick");
    }
}
