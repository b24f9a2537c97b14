using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button of a tutorial prefab: a click sends the tutorial event the running step waits for.
/// </summary>
public class TutorialEvent : MonoBehaviour
{
    public TutorialEventType eventType = TutorialEventType.SubTutorialButtonEvent;
    public Button button;

    void Awake()
    {
        button.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        EventDispatcher.SendEvent(eventType.ToString());
    }
}
