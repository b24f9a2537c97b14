/*
 * Base class for UI pages driven by PageManager. Awake makes sure a CanvasGroup exists, and Enter
 * and Exit route to the overridable OnEnter and OnExit hooks. DoShow and DoHide fade the
 * CanvasGroup alpha over tweenTime while replaying or reversing the DOTweenAnimation components
 * under the page. Subclasses override Init, GetSaveOptions and OnEvent to receive and hand back
 * their parameters. SetUpdate(true) makes the fades run regardless of Time.timeScale.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// UI界面的基类
/// </summary>
public class PageBase : MonoBehaviour
{
	private System.Action _exitCallback;
	public CanvasGroup canvasGroup;
	private Tweener showTweener;
	private Tweener hideTweener;
	private DOTweenAnimation[] animatons;
	
	protected float enterAniDelaySecs = 0.01f;
	protected float exitAniDurationSecs = 0.1f;
	public float tweenTime = 0.5f;

	void Awake()
	{
		OnAwake();
	}

	public virtual void OnAwake()
	{
		// A CanvasGroup is added when missing so the fades always have one to drive.
		canvasGroup = GetComponent<CanvasGroup>();
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
	}

	/// <summary>
	/// 初始化data
	/// </summary>
	public virtual void Init(params object[] options)
	{
	}

	public virtual void Close()
	{
		
	}

	/// <summary>
	/// PageManager.SaveCurPageData stores a non-null result as the page's options for reopening; a
	/// null result keeps the previous options.
	/// </summary>
	public virtual object[] GetSaveOptions()
	{
		return null;
	}

	public void Enter(params object[] options)
	{
		OnEnter(options);
	}

	public void Exit(System.Action exitCallback)
	{
		OnExit();
		// OnExit runs first, then the callback runs synchronously.
		if (exitCallback != null)
		{
			exitCallback();
		}
	}

	public virtual object[] OnEvent(params object[] paras)
	{
		return null;
	}
	
	protected virtual void OnEnter(params object[] options)
	{
		
	}

	protected virtual void OnExit()
	{
		
	}

	protected virtual void OnDestroy()
	{
		// OnExit also runs on destruction, so a page that went through Exit earlier sees the hook
		// twice.
		OnExit();
	}
	
	public Tweener DoShow(System.Action callback)
	{
		// Both tweens are killed without completing, so their OnComplete callbacks do not fire and
		// an earlier fade cannot fight the new one.
		showTweener.Kill(false);
		hideTweener.Kill(false);
		// Child animations replay only once PageManager has created its TopMenu.
		if (FrameWork.Singleton<PageManager>.Instance.topMenu != null)
		{
			TweenEnter();
		}
		if (canvasGroup != null)
		{
			canvasGroup.alpha = 0;
			showTweener = canvasGroup.DOFade(1, tweenTime).SetUpdate(true).OnComplete(() =>
			{
				if (callback != null)
				{
					callback();
				}
			});
			return showTweener;
		}
		else
		{
			if (callback != null)
			{
				callback();
			}
			return null;
		}
	}

	public virtual void TweenEnter()
	{
		if (animatons == null)
		{
			// The child animation list is cached on first use, so children added later are not
			// picked up.
			animatons = GetComponentsInChildren<DOTweenAnimation>();
		}
		Debug.Log("animatons.Length: " + animatons.Length);
		for (int i = 0; i < animatons.Length; i++)
		{
			animatons[i].DORestart(false);
		}
	}

	public virtual void TweenExit()
	{
		if (animatons == null)
		{
			animatons = GetComponentsInChildren<DOTweenAnimation>();
		}
		
		for (int i = 0; i < animatons.Length; i++)
		{
			animatons[i].DOPlayBackwards();
		}
	}

	public Tweener DoHide(System.Action callback)
	{
		showTweener.Kill(false);
		hideTweener.Kill(false);
		TweenExit();
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.GetComponent<CanvasGroup>();
		}
		canvasGroup.alpha = 1;
		hideTweener = canvasGroup.DOFade(0, tweenTime).SetUpdate(true).OnComplete(() =>
		{
			if (callback != null)
			{
				callback();
			}
		});
		return hideTweener;
	}
}
