/*
 * Runs a countdown with a fill image and a seconds label. Begin shows the object and starts
 * timing, and Update fills preImage from 0 to 1. Once the time is up, Update fires onFinished.
 * Pause and Continue freeze and resume the timer. Cancel stops it, drops every subscriber and
 * hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundIndicator : MonoBehaviour
{

    public Image preImage;
    public Text text;

    private float _duration;
    private float _passDuration;

    private bool _needShow;
    private bool _needPause;

    public delegate void FinishHandler();
    private FinishHandler mOnFinished;

    /// <summary>
    /// Starts at 15, so a countdown whose first whole-seconds value is 15, such as Begin(15.5),
    /// leaves the text empty until it reaches 14.
    /// </summary>
    private int _curSeconds = 15;

    public event FinishHandler onFinished { add { mOnFinished += value; }
        remove { mOnFinished -= value; }
    }
    public void Awake()
    {
        text.text = string.Empty;
        _passDuration = 0;
        preImage.fillAmount = 0;
    }

    void Update()
    {

        if (!_needShow || _needPause)
            return;


        _passDuration += Time.deltaTime;

        // Clamping keeps the fill at no more than 1.
        if (_passDuration > _duration)
            _passDuration = _duration;


        preImage.fillAmount = _passDuration / _duration;


        if (_passDuration > 0)
        {
            // Truncates toward zero: a 10-second countdown after 3.4 seconds shows 6.
            int temp = (int)(_duration - _passDuration);
            if (temp != _curSeconds)
            {
                _curSeconds = temp;
                UpdateText();
            }
        }


        if (_passDuration >= _duration)
        {
            _needShow = false;
            _passDuration = 0;

            // Subscribers are kept after finishing, so a later Begin fires them again; only Cancel
            // removes them.
            if (mOnFinished != null)
                mOnFinished();
        }
    }

    public void Begin(float duration)
    {
        // A zero or negative duration is ignored, which also keeps Update from dividing by zero.
        if (duration <= 0)
        {
            return;
        }

        Show();

    	_duration = duration;
        _passDuration = 0;
        _needShow = true;
        _needPause = false;
    }

    public void Cancel()
    {
        _needShow = false;
        _needPause = false;
        _passDuration = 0;

        mOnFinished = null;
        Hide();
    }

    public void Pause()
    {
        _needPause = true;
    }

    public void Continue()
    {
        _needPause = false;
    }

    private void Show()
    {
    	base.gameObject.SetActive(true);
    }

    private void Hide()
    {
    	base.gameObject.SetActive(false);
    }

    void UpdateText()
    {
        text.text = string.Format("{0}", _curSeconds);
    }
}
