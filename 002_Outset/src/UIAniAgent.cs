/*
 * Plays Animator states on this object by name, either at once or after a delay. PlayWithTime
 * hides the object and schedules PlayDelay, which shows it again, runs the optional start callback
 * and then plays the state. OnClose destroys the object.
 */
using System;
using UnityEngine;

public class UIAniAgent : MonoBehaviour {

    private Animator _animator;

    private string _aniName;
    private Action _aniStartDelegate;

	private void Awake()
	{
	    _animator = GetComponent<Animator>();
	}
    public void Play(string aniName) 
    {
        // The state is hashed under the full path "Base Layer.<name>", so only states on the base
        // layer match.
        PlayAni(Animator.StringToHash("Base Layer." + aniName));
    }

    public void PlayWithTime(string aniName, float time, Action startDelegate = null) 
    {
        _aniName = aniName;
        _aniStartDelegate = startDelegate;
        gameObject.SetActive(false);
        Invoke("PlayDelay", time);
    }

    private void PlayDelay()
    {
        if (_aniName != null)
        {
            gameObject.SetActive(true);
            if (_aniStartDelegate != null)
            {
                _aniStartDelegate();
            }
            Play(_aniName);
            // Clearing the name marks that no delayed play is pending any more.
            _aniName = null;
        }
    }

    void PlayAni(int name) 
    {
        _animator.Play(name);
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
