/*
 * On Awake, switches to full screen and stores its own GameObject. On Start, it resumes the game
 * and passes that object to the page manager as the UI scene root.
 */
using UnityEngine;
using FrameWork;

public class UISceneRoot : MonoBehaviour
{
	private GameObject _uiRoot;
	
	private GameObject Scenes;
	
	void Awake()
	{
		
		_uiRoot = this.gameObject;
		Screen.fullScreen = true;

	}

	void Start()
	{
        GameRoot.Instance.ResumeGame();
    
        //进入UIScene
        PageManager.Instance.EnterUIScene(this._uiRoot);
		
	}
}
