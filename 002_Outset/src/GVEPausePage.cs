/*
 * Pause panel that lets the player read and change the global sensitivity. Show copies
 * GlobalMiscData's value into the slider. Every slider change or add/decrease click writes the
 * slider value back to GlobalMiscData and refreshes the label. Exit asks for confirmation through
 * HudManager before loading CoopPage in UIScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GVEPausePage : MonoBehaviour {
	public Label title;
	public Label description;
	public Slider slider;
	public Text sliderText;

	private float sensitivity;
	void Awake(){
		RefreshSliderText();
	}

	public void Show() {
		gameObject.SetActive(true);
		sensitivity = GlobalMiscData.Instance.Sensitivity;
		slider.value = sensitivity;
		RefreshSliderText();
	}

	public void Close() {
		gameObject.SetActive(false);
	}

	private void RefreshSliderText() {
		// Shows the slider value as a two-digit percentage, e.g. 0.05 becomes 5 and prints "05",
		// and 0.5 prints "50".
		sliderText.text = string.Format("{0:D2}",  System.Convert.ToInt32(slider.value * 100));
	}

	public void OnSliderValueChanged() {
		RefreshSliderText();
		sensitivity = slider.value;
		GlobalMiscData.Instance.Sensitivity = sensitivity;
	}

	public void OnExitBtnClicked() {
		HudManager.Instance.PopGVEWillExitDialog(() => { PageManager.Instance.GoScene("UIScene", "CoopPage");
			});
	}

	public void OnContinueBtnClicked() {
		Close();
	}

    public void OnClickAdd()
        {
        slider.value += 0.01f;
        RefreshSliderText();
        sensitivity = slider.value;
        GlobalMiscData.Instance.Sensitivity = sensitivity;
        }
    public void OnClickDec()
        {
        slider.value -= 0.01f;
        RefreshSliderText();
        sensitivity = slider.value;
        GlobalMiscData.Instance.Sensitivity = sensitivity;
        }
}
