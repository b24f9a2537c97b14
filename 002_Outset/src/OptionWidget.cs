using UnityEngine;

/// <summary>
/// On/off switch of the settings page: shows the "on" or the "off" look.
/// </summary>
public class OptionWidget : MonoBehaviour
{
    public GameObject on;
    public GameObject off;

    public void SetState(bool isOn)
    {
        on.SetActive(isOn);
        off.SetActive(!isOn);
    }
}
