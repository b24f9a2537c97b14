using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Skill cool-down overlay: a radial mask that empties and the seconds left.
/// </summary>
public class CoolDownController : MonoBehaviour
{
    public Image mask;
    public Text timeText;

    private float _total;
    private float _left;

    public void ShowCoolDown(float cd)
    {
        _total = cd;
        _left = cd;
        mask.gameObject.SetActive(cd > 0);
        timeText.gameObject.SetActive(cd > 0);
    }

    void Update()
    {
        if (_left <= 0)
        {
            return;
        }
        _left -= Time.deltaTime;
        if (_left <= 0)
        {
            mask.gameObject.SetActive(false);
            timeText.gameObject.SetActive(false);
            return;
        }
        mask.fillAmount = _left / _total;
        timeText.text = Mathf.CeilToInt(_left).ToString();
    }
}
