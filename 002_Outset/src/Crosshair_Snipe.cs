/*
 * Sniper-scope crosshair that plays recoil and glow states on its Animator, shows the target
 * distance, and colours the aim indicators green or red. On the first Awake it adds two animation
 * events to `clip`, and Start caches the local player that later recoil and speed calls read.
 * Placement of the distance indicator is handed to the `KeDuCtrl` in `duCtrl`, which also receives
 * every colour change.
 */
using UnityEngine;
using Multiple.Core.Components;
using UnityEngine.UI;
using FrameWork;

public class Crosshair_Snipe : Crosshair {

	[HideInInspector]
	public Animator _sinpeAnim;
	public AnimationClip clip;
	private bool isInit = false;
	public Image sth;

	AIPlayer player;

	public GameObject flush;

	public GameObject Reticle;
	public GameObject Image1;
	public GameObject Image2;
	public GameObject Sniper1;

	public GameObject[] Killobj;

	public Text Distance;

	public KeDuCtrl duCtrl;

	public GameObject[] DisInfo;

	public Image NorMalIcon;

	public Image Fram;

	public CanvasGroup cg;

	public int distance = 0;

	void Awake()
	{
		if (!isInit)
		{
			Init();
		}
	}

	/// <summary>
	/// Animation events call methods by name on the animated object, so renaming TimeSlowDown or
	/// HideWPmodles stops both 0.18 s events from firing.
	/// </summary>
	void Init()
	{
		_sinpeAnim = GetComponent<Animator>();
		AnimationEvent Event = new AnimationEvent ();
		AnimationEvent Event1 = new AnimationEvent ();
		Event.functionName = "TimeSlowDown";
		Event.time = 0.18f;
		Event1.functionName = "HideWPmodles";
		Event1.time = 0.18f;
		clip.AddEvent (Event);
		clip.AddEvent (Event1);

		isInit = true;
	}

	void OnEnable()
	{
	}
	/// <summary>
	/// Resets the reticle, the first image and every Killobj to hidden, so none of them is still
	/// showing when the scope is enabled again.
	/// </summary>
	void OnDisable() {
		Reticle.SetActive (false);
		Image1.SetActive (false);
		for (int i = 0; i < Killobj.Length; i++) {
			Killobj [i].SetActive (false);
		}
	}

	public override void RecoilEffect()
	{
        PlayRecoil();
        
    }

	public override void BxEffext()
	{
		if (_sinpeAnim != null&&_sinpeAnim.enabled)
		{
			_sinpeAnim.CrossFadeInFixedTime("SniperCamera_glow", 0);
		}
	}



	public override void QuitBX()
	{
		if (_sinpeAnim != null&&_sinpeAnim.enabled)
		{
			_sinpeAnim.CrossFadeInFixedTime("SniperCamera_glow01", 0.1f);
		}
	}

	void HideFlush()
	{
		flush.gameObject.SetActive (false);
	}

	/// <summary>
	/// Reads `player`, which is set in Start, so it must run after Start. LastBullet is set false
	/// when one round is left or the weapon's isbolt is 0, and true otherwise.
	/// </summary>
	public void PlayRecoil()
	{
		Debug.Log ("+++++++++++++++++Recoil++++++++++++++");
		if (_sinpeAnim!=null)
		{
			if (_sinpeAnim.enabled==false)
				_sinpeAnim.enabled=true;
			_sinpeAnim.CrossFadeInFixedTime("Recoil", 0.1f);
			if(player._weaponManager.MasterWeapon.CurrAmmo==1||player._weaponManager.MasterWeapon.WeaponInfo.isbolt==0)
				_sinpeAnim.SetBool ("LastBullet", false);
			else
				_sinpeAnim.SetBool ("LastBullet", true);
		}
	}

	// Use this for initialization
	void Start () {
		player = Outset.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer;
	}

	/// <summary>
	/// Runs from the clip event and slows time to a tenth only while isInBt is set; nothing here
	/// restores timeScale.
	/// </summary>
	public void TimeSlowDown()
	{
		if (BtManager.Instance.isInBt) 
		{
			Time.timeScale = 0.1f;
			Debug.Log ("TimeScale=========="+Time.timeScale);
		}
	}

	public override void ShowMoveAni(float x, float y)
	{
	}

	void Update()
	{
		
	}

	/// <summary>
	/// A non-zero `distance` field overrides the argument. For example, 150 shows "--M" and 800
	/// shows "800M". Out-of-range values are still passed to ShowDianPos, which returns the
	/// indicator's screen position and queues its tween target.
	/// </summary>
	public Vector2 ChangeDistance(int value)
	{
		if (distance != 0) {
			value = distance;
		}
		Distance.text = value.ToString () + "M";
		if (value < 200) {
			Distance.text = "--M";
		}
		if (value > 2000) {
			Distance.text = "--M";
		}
		return duCtrl.ShowDianPos (value);
	}

	bool IsCanSetColor = false;

	/// <summary>
	/// When the newest unlocked chapter is above 1, the Dian indicator is used; otherwise
	/// NorMalIcon is used. The flag stored at the end decides whether ChangeColor may recolour this
	/// object's images.
	/// </summary>
	public void OpenOrCloseRedImage(bool value)
	{
		if (StageManager.Instance.GetNewestChapterUnLocked () > 1) {
			duCtrl.Dian.gameObject.SetActive (value);
			NorMalIcon.gameObject.SetActive (false);
			NorMalIcon.enabled = false;
		} else {
			
			NorMalIcon.gameObject.SetActive (value);
			NorMalIcon.enabled = value;
			duCtrl.Dian.gameObject.SetActive (false);
		}

		IsCanSetColor = value;
	}

	public void OpenOrCloseKeDu(bool value)
	{
		for (int i = 0; i < DisInfo.Length; i++) {
			DisInfo [i].SetActive (value);
		}
	}

	/// <summary>
	/// The indicator owned by duCtrl is recoloured every time, but the icon and frame here change
	/// only after OpenOrCloseRedImage(true).
	/// </summary>
	public void ChangeColor(bool value)
	{
		duCtrl.ChangeColor (value);
		if (!IsCanSetColor) {
			return;
		}
		if (value) {
			NorMalIcon.color = Color.green;
			Fram.color = Color.green;
		} else {
			SetRed ();
		}
	}

	/// <summary>
	/// Only the red channel is compared, so a colour whose red component is already 1 is left as it
	/// is.
	/// </summary>
	public void SetRed()
	{
		Color red = Color.red;
		if(Fram.color.r != red.r)
			Fram.color = Color.red;
		if(NorMalIcon.color.r != red.r)
			NorMalIcon.color = Color.red;
	}

	public void OpenOrCloseShowDistance(bool value)
	{
		Distance.transform.parent.gameObject.SetActive (value);
	}


	public void HideWPmodles(){
		PVEUIManager.Instance.control.HidePlayerWeaponModles ();
	}

	public void PlayRotationSlow()
	{
		if (!_sinpeAnim.enabled)
			_sinpeAnim.enabled = true;

		// The animator speed scales inversely with the fire delay; for example, a FireDelay of 0.9
		// gives a speed of 0.5.
		_sinpeAnim.speed = 0.45f / player._weaponManager.MasterWeapon.FireDelay;
	}

	public void PlayRotationRe()
	{
	}
	public void ShowOver()
	{
		
	}

}
