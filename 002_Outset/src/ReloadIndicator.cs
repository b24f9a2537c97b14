/*
 * Counts down a reload with a fill image and a one-decimal text while showReloadIndicator is set.
 * SetReloadTime starts it and can begin part way through. It needs child objects named "Sprite"
 * and "Text".
 */
using UnityEngine;
using UnityEngine.UI;

public class ReloadIndicator : MonoBehaviour {

	private Image progress;

	private Text progressText;

	private float reloadTime = 5.0f;

	private float duration;

    [HideInInspector]
    public bool showReloadIndicator;
    void Awake () {
        progress = transform.Find ("Sprite").GetComponent<Image> ();
		progressText = transform.Find ("Text").GetComponent<Text> ();
	}

	void Update() {
		if (!showReloadIndicator)
			return;
		duration += Time.deltaTime;
		// On the finishing frame, duration resets before drawing, so the fill reads empty and the
		// text shows the full reload time.
		if (duration >= reloadTime) {
			duration = 0.0f;
			showReloadIndicator = false;
		}
		progress.fillAmount = duration / reloadTime;
		progressText.text = string.Format ("{0:0.0}", reloadTime - duration);
	}

	public void SetReloadTime(float rt, float d = 0.0f) {
		reloadTime = rt;
		duration = d;
		showReloadIndicator = true;
	}
}
