/*
 * Singleton that owns navigation between full-screen UI pages and pop-ups. Pages form a back stack
 * of PageData records. GoPage saves the current page's options, hides that page and shows the new
 * one through ShowNewPage, while Back and BackToPage unwind the stack. Page instances are cached
 * by name in _reusePages, so a hidden page is reactivated rather than rebuilt. GoScene detaches
 * every stacked instance and loads a transition scene, and EnterUIScene must then supply the new
 * UI root before pages can be shown.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening.Plugins.Options;
using FrameWork;

public class PageManager : Singleton<PageManager>
{
	/// <summary>
	/// One navigation record per page name. pageBaseModel is the prefab used to recreate page when
	/// it is lost, and Back sends a record whose isDestroyed is true back through ShowNewPage.
	/// </summary>
	public class PageData 
	{
		public string name;
		public object[] options;
		public bool isDestroyed;
		public PageBase page;
		public PageBase pageBaseModel;
		public PageData(string name, object[] op, bool isDestroy, PageBase pb)
		{
			this.name = name;
			options = op;
			isDestroyed = isDestroy;
			page = pb;
		}
		public PageData(string name) : this(name, null, false, null)
		{
		}
	}

	public Image blackMask
	{
		get
		{
			if (_blackMask == null)
			{
				// The mask is looked up as a sibling named "mask" under the main UI root's parent,
				// so EnterUIScene must have set that root first.
				_blackMask = _mainUIRoot.transform.parent.Find ("mask").GetComponent<Image> ();
			}
			return _blackMask;
		}
	}

	public GameObject mainUIRoot
	{
		get { return _mainUIRoot; }
	}

	public Transform popUI
	{
		get
		{
			// Unity's overloaded == treats a destroyed object as null, so after a scene change the
			// root is looked up again. MainUIRoot/PopUI is preferred, with the battle pop-up root
			// as a fallback.
			if (m_pupUi == null)
			{
				var _popUIRootObj = GameObject.Find("MainUIRoot/PopUI");
				if (_popUIRootObj == null)
				{
					_popUIRootObj = PVEUIManager.Instance.BattlePopUIRoot;
				}

				m_pupUi = _popUIRootObj.transform;
			}
			return m_pupUi;
		}
	}

	public Transform TuorialUIRoot
	{
		get
		{
			if (_TuorialUIRoot == null)
			{
				// Same lookup as popUI, and it falls back to the same battle pop-up root.
				var _popUIRootObj = GameObject.Find("MainUIRoot/TutorialUI");
				if (_popUIRootObj == null)
				{
					_popUIRootObj = PVEUIManager.Instance.BattlePopUIRoot;
				}
				_TuorialUIRoot = _popUIRootObj.transform;
			}
			return _TuorialUIRoot;
		}
	}

	public bool IsInUIScene
	{
		get { return _isInUIScene; }
	}

	public PageBase CurActivePage
	{
		get { return _curActivePage; }
	}

	private Transform m_pupUi;

	private GameObject _mainUIRoot;
	private Transform _TuorialUIRoot;
	private Transform topTransform;
	private Image _blackMask;

	private bool _isInUIScene = false;

	private PageBase _curActivePage = null;
	private string _curPageName = null;
	private string _sceneName = null;
	private object[] _sceneParams = null;

	private List<PageData> _pageStack = new List<PageData>();
	private List<PopPageBase> _popPageArray = new List<PopPageBase>();
	private List<string> notDesPages = new List<string>();
	/// <summary>
	/// Keyed by page name and filled by InitPagePrefabsDic and ShowNewPage; this class never
	/// removes entries.
	/// </summary>
	private Dictionary<string, PageData> _reusePages = new Dictionary<string, PageData>();

	public TopMenu topMenu = null;
	/// <summary>
	/// While true, GoScene returns immediately, so only the first scene request of a burst takes
	/// effect.
	/// </summary>
	public static bool _inLoadingS = false;

	public TutorialPhaseBase tutorial { get; set; }

	private Dictionary<string, PageBase> PagePrefabsDic = new Dictionary<string, PageBase>();
	public AsyncLoadProcess Init()
	{
		AsyncLoadProcess task = new AsyncLoadProcess();
		// Page prefabs are preloaded unless a level manager in debug mode exists. The task is
		// completed synchronously before it is returned.
		if (PVELevelManager.Instance == null || !PVELevelManager.Instance.isDebug) {
			InitPagePrefabsDic ();
		}
		notDesPages.Add ("GameMainPage");
		notDesPages.Add ("SelectLevelPage");
		notDesPages.Add ("StoragePage");
		notDesPages.Add ("MissionPage");
		notDesPages.Add ("SettingPage");
		notDesPages.Add ("SurvivalModePage");
		notDesPages.Add ("WeaponReplace");
		notDesPages.Add ("WeaponInfoPage");
		notDesPages.Add ("WeaponSystemPage");
		notDesPages.Add ("WeaponDisplayPage");
		notDesPages.Add ("EnterPage");
		task.SetComplete();
		return task;

	}
	public void InitTopMenu()
	{
		// The TopMenu is created once, and never while EnterPage is current. Its parent is
		// MainUIRoot/TopMenu, or the battle top-menu root when that object is absent. Later calls
		// only reactivate and refresh it.
		if (topMenu == null && _curPageName != "EnterPage")
		{
			var tempTopMenu = ResManager.GetInstance().Load<TopMenu>("ABPath/Prefabs/UI/TopMenu");
			GameObject go = GameObject.Find ("MainUIRoot/TopMenu");
			if (topTransform == null && go != null) {
				topTransform = go.transform;
			} else if (topTransform == null && go == null) {
				go = PVEUIManager.Instance.BattleTopMenuUIRoot;
				topTransform = go.transform; 
			}
			topMenu = UnityEngine.Object.Instantiate(tempTopMenu,topTransform,false);
			topMenu.Init();
			topMenu.Refresh();
		}
		else if (topMenu != null)
		{
			topMenu.gameObject.SetActive(true);
			topMenu.Refresh();
		}
	}

	public object[] GetCurSceneParams()
	{
		return _sceneParams;
	}

	public string GetLoadingSceneName()
	{
		return _sceneName;
	}

	public string GetCurSceneName()
	{
		return _sceneName;
	}

	public string GetCurPageName()
	{
		return _curPageName;
	}

	/// <summary>
	/// <para>pageName --- 要前往的界面名</para>
	/// <para>options --- 传给目的界面的参数</para>
	/// </summary>
	public void GoPage(string pageName, params object[] options)
	{
		Debug.Log ("+++ " + pageName);
		// Assert.Be(false, ...) reports the misuse before the early return. Requesting the current
		// page returns without reshowing it, and its new options are ignored.
		if (!_isInUIScene || string.IsNullOrEmpty(pageName))
		{
			Assert.Be(false, "[PageManager] Can't GoPage When not in UIScene or page name can't be null.");
			return;
		}
		if (pageName == _curPageName)
		{
			return;
		}
		// Options are saved into the top record before it is hidden. DestroyCurPage runs its
		// callback synchronously, so the new page appears in the same frame while the old one is
		// still fading out.
		SaveCurPageData();
		DestroyCurPage(() =>
		{
			ShowNewPage(pageName, options);
		});
	}

	/// <summary>
	/// <para>sceneName --- 要前往的场景的名称</para>
	/// <para>options --- 要前往的场景第一个界面名，要传给目的界面的参数</para>
	/// </summary>
	public void GoScene(string sceneName, params object[] options)
	{
		if (_inLoadingS) { 
			return;
		}

		_inLoadingS = true;
				
		// The stacked records keep their names and options, but their instances are dropped
		// because the scene load destroys them. EnterUIScene later rebuilds from these records.
		// Both branches release the weapon part dictionary; "LeaveGame" is the transition scene
		// toward UIScene and "Loading" is used for every other target.
		_popPageArray.Clear();
		_isInUIScene = false;
		_sceneName = sceneName;
		_sceneParams = options;
		foreach (PageData pd in _pageStack){
			pd.isDestroyed = true;
			pd.page = null;
		}
		_curActivePage = null;
		_curPageName = null;

		if(sceneName == "UIScene")
		{
			EventDispatcher.SendEvent ("OnLeaveGame");
			FrameWork.Singleton<StorageManager>.Instance.weaponModleController.ReleaseWeaponPartDict();
			Application.LoadLevelAsync("LeaveGame");
		}
		else
		{
			FrameWork.Singleton<StorageManager>.Instance.weaponModleController.ReleaseWeaponPartDict();
			Application.LoadLevelAsync("Loading");
		}
	}

	public void Back()
	{
		// Multi-touch is ignored. With one or no entries there is nothing to go back to.
		if (Input.touchCount > 1){
			return;
		}
		if (IsFirstPage() || _pageStack.Count == 1)
		{
			return;
		}
		_curActivePage.TweenExit();
		DestroyCurPage(() =>
		{
			// The current entry is removed before reading the new top.
			_pageStack.RemoveAt(_pageStack.Count - 1);
			// The new top is rebuilt through ShowNewPage with its saved options when marked
			// destroyed; otherwise its stored instance becomes current without Init being called.
			PageData pd = GetTopPageData();
			if (pd != null && pd.isDestroyed)
			{
				ShowNewPage(pd.name, pd.options);
			}
			else{
				_curActivePage = pd.page;
				_curPageName = pd.name;
				_curActivePage.gameObject.SetActive(false);
				_curActivePage.DoShow(null);
			}
			_curActivePage.TweenEnter();
		});
		EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_Back);
	}

	/// <summary>
	/// <para>pageName --- 要返回的界面名</para>
	/// <para>options --- 要返回的界面的参数</para>
	/// </summary>
	public void BackToPage(string pageName, params object[] options)
	{
		if (IsFirstPage())
		{
			return;
		}

		// The matched record has already been popped. ShowNewPage pushes it back, while the other
		// branch only makes its instance current.
		ReloadUIScenDestroyCurPage(() =>
		{
			PageData goalData = null;
			// Records are popped from the top until one matches, but never below two entries. For
			// example, with [EnterPage, GameMainPage, StoragePage, WeaponInfoPage] and target
			// "GameMainPage", WeaponInfoPage and StoragePage are popped, the loop stops at two
			// entries, and GoPage handles the target.
			while (_pageStack.Count > 2)
			{
				PageData pd = GetTopPageData(true);
				if (pd.name == pageName)
				{
					goalData = pd;
					break;
				}
			}
			if (goalData != null)
			{
				if (goalData.isDestroyed)
				{
					ShowNewPage(goalData.name, goalData.options);
				}
				else
				{
					_curActivePage = goalData.page;
					_curPageName = goalData.name;
				}
			}
			else
			{
				GoPage(pageName, options);
			}
		});
	}

	public void EnterUIScene(GameObject uiRoot)
	{
		Debug.Log("EnterUIScene");
		_isInUIScene = true;
		_mainUIRoot = uiRoot;
		
		// An empty stack means the first visit, so EnterPage opens with false as its single
		// option. A non-empty stack means a return from another scene.
		if (_pageStack.Count == 0){
			GoPage("EnterPage",false);
		}else{
			OtherSceneEnterUIScene();
		}
	}

	private void OtherSceneEnterUIScene()
	{
		UIAudioManager.Instance.PlayBgMusic(UIAudioDefs.Bg_Game, 1f, true);
		// The first scene parameter is the target page name and the rest become its options; for
		// example, {"StoragePage", 3} becomes BackToPage("StoragePage", 3). Without parameters the
		// stack top reopens with its stored options.
		if (_sceneParams != null && _sceneParams.Length > 0)
		{
			if (_sceneParams.Length > 1)
			{
				object[] pars = new object[_sceneParams.Length - 1];
				for (int i = 1; i < _sceneParams.Length; i++){
					pars[i - 1] = _sceneParams[i];
				}
				BackToPage((string)_sceneParams[0], pars);
			}else{
				BackToPage((string)_sceneParams[0]);
			}
		}
		else
		{
			PageData pd = _pageStack[_pageStack.Count - 1];
			GoPage(pd.name, pd.options);
		}
	}


	public float GetScaleFactor() {
		// This needs a Canvas on the main UI root.
		return _mainUIRoot.GetComponent<Canvas>().scaleFactor;
	}

	public PopPageBase PopPage(string popPageName, params object[] options)
	{
			// The pop-up is loaded by name, parented under popUI and faded in from alpha 0. It is
			// not added to _popPageArray here; PushPopPage and PopPopPage maintain that list. The
			// prefab must carry both a PopPageBase and a CanvasGroup.
			UnityEngine.Object res = ResManager.GetInstance ().Load (Constant.UIPopPagesPath + popPageName, false);
			GameObject popPage = UnityEngine.Object.Instantiate (res) as GameObject;
			popPage.transform.SetParent (popUI, false);
			popPage.name = popPageName;
			PopPageBase component = popPage.GetComponent<PopPageBase> ();
			component.Init(options);
			UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Popup, true, 1f, false);	
			
			CanvasGroup cg = component.GetComponent<CanvasGroup>();
			cg.alpha = 0;
			cg.DOFade(1f, component.tweenTime).SetUpdate(true);
			return component;
	}

	public PopPageBase GetTopStackPopPage()
	{
		if (_popPageArray.Count > 0)
		{
			return _popPageArray[_popPageArray.Count - 1];
		}
		return null;
	}

	public void PushPopPage(PopPageBase ppb)
	{
		_popPageArray.Add(ppb);
	}

	public void PopPopPage(PopPageBase ppb)
	{
		_popPageArray.Remove(ppb);
	}

	public bool HasPopPage()
	{
		return _popPageArray.Count > 0;
	}

	public bool CloseSignPage()
	{
		// The loop runs from the end, so if Close removes its own entry, the indices not yet
		// visited stay valid. The method always returns true.
		for (int i = _popPageArray.Count - 1; i >= 0; i--)
		{
			if (_popPageArray[i] is Sign7PopPage) {
				_popPageArray[i].Close();
			}
		}
		return true;
	}

	public bool ChangeLanguageRefreshLabel()
	{
		// With a UI root, Label text is reloaded under the main root, the pop-up root and the top
		// menu; otherwise it is reloaded under the BattleUI object. The elapsed milliseconds are
		// logged, and both branches return true.
		if (_mainUIRoot != null) {
			DateTime dtBegin = DateTime.Now;
			foreach (Label l in _mainUIRoot.GetComponentsInChildren<Label>(true)) {
				l.ReLoadText ();
			}
			foreach (Label l in _mainUIRoot.GetComponentsInChildren<Label>(false)) {
				l.ReLoadText ();
			}
			if (m_pupUi != null) {
				foreach (Label l in m_pupUi.GetComponentsInChildren<Label>(true)) {
					l.ReLoadText ();
				}
				foreach (Label l in m_pupUi.GetComponentsInChildren<Label>(false)) {
					l.ReLoadText ();
				}
			}

			if (topMenu != null) {
				foreach (Label l in topMenu.GetComponentsInChildren<Label>(true)) {
					l.ReLoadText ();
				}
				foreach (Label l in topMenu.GetComponentsInChildren<Label>(false)) {
					l.ReLoadText ();
				}
			}

			Debug.Log((DateTime.Now - dtBegin).TotalMilliseconds);

			return true;
		} else {
			GameObject go = GameObject.Find("BattleUI");
			if (go != null) {
				DateTime dtBegin = DateTime.Now;
				foreach (Label l in go.GetComponentsInChildren<Label>(true)) {
					l.ReLoadText();
				}
				foreach (Label l in go.GetComponentsInChildren<Label>(false)) {
					l.ReLoadText();
				}
				Debug.Log((DateTime.Now - dtBegin).TotalMilliseconds);
			}
			return true;
		}
	}

	private void SaveCurPageData()
	{
		if (_curActivePage != null)
		{
			PageData pd = GetTopPageData();
			if (pd!=null) {
				object[] op = _curActivePage.GetSaveOptions();
				if (op!=null)
				{
					pd.options = op;
				}
			}
		}
	}

	private void ShowNewPage(string pageName, object[] options)
	{
		PageData pd = null;
		PageBase page = null;

		// EnterPage is only the first page; any later request for it shows GameMainPage instead.
		if (pageName == "EnterPage" && _pageStack.Count > 0) {
			pageName = "GameMainPage";
		}
		_reusePages.TryGetValue (pageName, out pd);

		// An instance is found in one of three ways. An unknown name loads the prefab from
		// Resources and caches a new record. A known record without a prefab loads it again, and a
		// known record with a prefab instantiates that prefab. Only new instances get Enter(); a
		// live instance is just reparented.
		if (pd == null || pd.page == null)
		{
			if (pd == null) {
				PageBase temPage = Resources.Load<PageBase>(Constant.UIPagesPath + pageName);
				page = UnityEngine.Object.Instantiate(temPage);
				pd = new PageData(pageName, options, true, page);
				pd.pageBaseModel = temPage;
				_reusePages.Add (pageName, pd);
			} else if (pd.pageBaseModel == null) {
				PageBase temPage = Resources.Load<PageBase>(Constant.UIPagesPath + pageName);
				page = UnityEngine.Object.Instantiate(temPage);
				pd.page = page;
			} else {
				page = UnityEngine.Object.Instantiate(pd.pageBaseModel);
				pd.page = page;
			}
			page.transform.SetParent(_mainUIRoot.transform, false);
			page.Enter();
		} else {
			page = pd.page;
			page.transform.SetParent(_mainUIRoot.transform, false);
		}
		
		// The options are stored so that Back or a scene return reopens the page with the same
		// arguments.
		pd.options = options;
		
		page.gameObject.SetActive(true);
		page.transform.SetAsLastSibling();
		
		_curPageName = pageName;
		// _curPageName is set before InitTopMenu because that method checks for EnterPage.
		InitTopMenu();
		
		page.Init(options);

		// The Contains check stops a duplicate record. For example, with [GameMainPage,
		// StoragePage], GoPage("GameMainPage") leaves the stack unchanged, so StoragePage stays on
		// top while GameMainPage becomes current.
		if (!_pageStack.Contains(pd))
		{
			_pageStack.Add(pd);
		}
		
		_curActivePage = page;
		if (tutorial != null) {
			tutorial.OnChangePage(page);
		}
		page.DoShow(null);
	}

	private void DestroyCurPage(System.Action completed)
	{
		// With nothing to hide, the callback runs immediately.
		if (_pageStack.Count <= 0 || _pageStack[_pageStack.Count - 1].page == null)
		{
			if (completed != null){
				completed();
			}
			return;
		}
		PageData curr = _pageStack[_pageStack.Count - 1];
		curr.page.Exit(() =>
		{

		});
		// The page is deactivated only after its fade finishes, while completed runs right away
		// without waiting for the fade.
		curr.page.DoHide(()=>{curr.page.gameObject.SetActive(false);});
		
		if (completed != null){
			completed();
		}
	}
	private void ReloadUIScenDestroyCurPage(System.Action completed)
	{
		if (_pageStack.Count <= 0)
		{
			if (completed != null){
				completed();
			}
			return;
		}
		// Records that lost their instance, such as after GoScene, are rebuilt from their prefab,
		// parented under the main root and kept inactive.
		for (int i = 0; i < _pageStack.Count; i++) {

			if (_pageStack [i].page == null && _pageStack [i].pageBaseModel != null) {
				_pageStack[i].page = UnityEngine.Object.Instantiate (_pageStack [i].pageBaseModel) as PageBase;
				_pageStack[i].page.transform.SetParent(_mainUIRoot.transform, false);
				_pageStack[i].page.gameObject.SetActive(false);
			}
		}

		PageData curr = _pageStack[_pageStack.Count - 1];
		curr.page.Exit(() =>
		{

		});
		curr.page.DoHide(null);
		// Unlike DestroyCurPage, the top page is deactivated at once rather than after its fade.
		curr.page.gameObject.SetActive(false);

		if (completed != null){
			completed();
		}
	}

	private PageData GetTopPageData(bool isRemove = false)
	{
		if (_pageStack.Count == 0)
		{
			return null;
		}
		else
		{
			// isRemove pops the top record as well as returning it; an empty stack gives null.
			if (isRemove)
			{
				PageData data = _pageStack[_pageStack.Count - 1];
				_pageStack.Remove(data);
				return data;
			}
			else
			{
				return _pageStack[_pageStack.Count - 1];
			}
		}
	}

	private bool IsFirstPage()
	{
		return _pageStack.Count == 0;
	}

	public bool IsRootPage()
	{
		return _curPageName == "GameMainPage" || _curPageName == "EnterPage";
	}

	private void InitPagePrefabsDic() {

		// All page prefabs are loaded. Three of them are instantiated up front, inactive under the
		// main root, and the rest get records with a prefab but no instance until ShowNewPage
		// first needs them. Names already cached are not replaced.
		PageBase[] pages = ResManager.GetInstance().LoadAll<PageBase> (Constant.UIPagesPath);
		for (int i = 0; i < pages.Length; i++) {
			PageBase page = null;
			if (pages [i].name == "GameMainPage" ||
				pages [i].name == "SurvivalModePage" ||
				pages [i].name == "WeaponDisplayPage") {

				page = UnityEngine.Object.Instantiate (pages [i]) as PageBase;
				page.gameObject.SetActive (false);
				page.transform.SetParent (_mainUIRoot.transform, false);
			}
			PageData pg = new PageData (pages[i].name, null, true, page);
			pg.pageBaseModel = pages[i];
			if (!_reusePages.ContainsKey (pages [i].name)) {
				_reusePages.Add (pages [i].name, pg);
			
			}
		}
	}
}
