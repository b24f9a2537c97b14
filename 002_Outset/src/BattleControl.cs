using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's battle controls: the fire button (press, hold and release), the zoom slider,
/// reload, skill items, bullet-time and move buttons, and the ammo display.
/// </summary>
public class BattleControl : MonoBehaviour
{
    [Serializable]
    public class BottomUI
    {
        public Button btn_Fire;
        public Button btn_Reload;
        public GameObject node_Skill;
    }

    public static BattleControl Instance { get; private set; }

    public BottomUI bottom = new BottomUI();
    public Slider SniperSlider;
    public Button Pause;
    public GameObject ShadeLayer;
    public GameObject touchLayer;
    public Button btn_Move;
    public Button btn_Bt;
    public GameObject btEffect;
    public Button btn_SwitchWeapon;
    public Text ammoText;
    public SkillUIItem[] skillItems = new SkillUIItem[0];
    public Sprite[] icons = new Sprite[0];

    public event Action<float> OnPressingFire;
    public event Action OnPressFireDown;
    public event Action OnPressFIreUp;

    [NonSerialized]
    public bool Ispress;
    [NonSerialized]
    public bool IsCanSetShader = true;
    [NonSerialized]
    public bool AutoSetSliderZero;

    // Skill item icons by sprite name.
    public Dictionary<string, Sprite> IconMap = new Dictionary<string, Sprite>();

    private bool _fireEnabled = true;
    private bool _firePressed;
    private bool _scopeOpen;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        IconMap.Clear();
        foreach (Sprite s in icons)
        {
            if (s != null)
            {
                IconMap[s.name] = s;
            }
        }
        _fireEnabled = true;
        SetActive(btn_Move, false);
        SetActive(btn_Bt, false);
        if (btEffect != null)
        {
            btEffect.SetActive(false);
        }
        if (btn_Move != null)
        {
            btn_Move.onClick.AddListener(OnClickMove);
        }
        if (btn_Bt != null)
        {
            btn_Bt.onClick.AddListener(OnClickBt);
        }
        if (bottom.btn_Reload != null)
        {
            bottom.btn_Reload.onClick.AddListener(OnClickReload);
        }
        // The pause button pauses as the Back key does; the fire button answers its press and release, and a drag
        // over the touch layer turns the view.
        Pause.onClick.AddListener(PVEUIManager.Instance.ShowPause);
        EventTrigger fire = bottom.btn_Fire.gameObject.AddComponent<EventTrigger>();
        On(fire, EventTriggerType.PointerDown, data => OnFireDown());
        On(fire, EventTriggerType.PointerUp, data => OnFireUp());
        On(touchLayer.AddComponent<EventTrigger>(), EventTriggerType.Drag, data => EventDispatcher.SendEvent("CameraMoveEvent", ((PointerEventData)data).delta));
        if (SniperSlider != null)
        {
            SniperSlider.value = 0f;
        }
    }

    private static void On(EventTrigger trigger, EventTriggerType id, UnityAction<BaseEventData> call)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = id;
        entry.callback.AddListener(call);
        trigger.triggers.Add(entry);
    }

    private static void SetActive(Component c, bool active)
    {
        if (c != null)
        {
            c.gameObject.SetActive(active);
        }
    }

    private static AIPlayerBase Player
    {
        get
        {
            ActionController ac = ActorManager.Instance.LocalPlayer;
            return ac != null ? ac._aiAgent as AIPlayerBase : null;
        }
    }

    #region fire
    // Fire button pressed (from its pointer-down event): a gun that fires while held starts.
    public void OnFireDown()
    {
        if (!_fireEnabled)
        {
            return;
        }
        _firePressed = true;
        if (OnPressFireDown != null)
        {
            OnPressFireDown();
        }
        if (!BoltAction)
        {
            StartFire();
        }
    }

    // Fire button released: a bolt-action rifle's shot goes, a gun that fires while held stops.
    public void OnFireUp()
    {
        if (!_firePressed)
        {
            return;
        }
        _firePressed = false;
        if (OnPressFIreUp != null)
        {
            OnPressFIreUp();
        }
        if (BoltAction)
        {
            StartFire();
        }
        else if (Player != null)
        {
            Player.StopFire();
        }
    }

    // A bolt-action rifle fires one shot a press; other guns fire while the button is held.
    private static bool BoltAction
    {
        get { return Player != null && Player._weaponManager.CurrentWeapon().WeaponInfo.isbolt == 1; }
    }

    void Update()
    {
        if (_firePressed && OnPressingFire != null)
        {
            OnPressingFire(Time.unscaledDeltaTime);
        }
    }

    public void StartFire()
    {
        AIPlayerBase player = Player;
        if (player != null && _fireEnabled)
        {
            player.StartFire();
        }
    }

    public void RemoveFireBtnTriger()
    {
        _fireEnabled = false;
        _firePressed = false;
    }
    #endregion

    private void OnClickReload()
    {
        AIPlayerBase player = Player;
        if (player != null)
        {
            player.ReloadAmmo();
        }
    }

    // The player goes on to the next phase's bunker.
    private void OnClickMove()
    {
        SetActive(btn_Move, false);
        TaskManager.Instance.IsPush = true;
        TaskManager.Instance.PlayerRealyMove();
    }

    private void OnClickBt()
    {
        BtManager.Instance.EnterBtState();
        SetActive(btn_Bt, false);
    }

    public void ShowMoveBtn()
    {
        SetActive(btn_Move, true);
    }

    public void OnMoveToBunker(Bunker bunker)
    {
        SetActive(btn_Move, false);
    }

    // The bt button is hidden while reloading and shown again afterwards, when it is ready.
    public void PlayerReloadHideBtn(bool show)
    {
        SetActive(btn_Bt, show && BtManager.Instance.isShowbtbtn);
    }

    public void OpenBtEffect()
    {
        if (btEffect != null)
        {
            btEffect.SetActive(BtManager.Instance.isInBt || BtManager.Instance.isShowbtbtn);
        }
        SetActive(btn_Bt, BtManager.Instance.isShowbtbtn);
    }

    public void HideBtEffect()
    {
        if (btEffect != null)
        {
            btEffect.SetActive(false);
        }
    }

    public void HideTouchlayer()
    {
        if (touchLayer != null)
        {
            touchLayer.SetActive(false);
        }
    }

    public void ShowTouchlayer()
    {
        if (touchLayer != null)
        {
            touchLayer.SetActive(true);
        }
    }

    // At the end of the game the screen effects are turned off.
    public void IsGameoverSetShader()
    {
        if (!IsCanSetShader && ShadeLayer != null)
        {
            ShadeLayer.SetActive(false);
        }
    }

    public void EndBreathIcon()
    {
        if (HeartCD.Instance != null)
        {
            HeartCD.Instance.EndHoldBreath();
        }
    }

    #region scope
    public void OnCloseScopr()
    {
        _scopeOpen = false;
    }

    // After moving the scope stays closed and the zoom goes back to zero.
    public void MoveCloseScopr()
    {
        _scopeOpen = false;
        if (SniperSlider != null)
        {
            SniperSlider.value = 0f;
        }
    }

    public void OtherStaOpenScope()
    {
        _scopeOpen = true;
    }

    // Looking through the scope hides the player's own weapon.
    public void HidePlayerWeaponModles()
    {
        AIPlayerBase player = Player;
        if (player == null || player._weaponManager == null || player._weaponManager.MasterWeapon == null)
        {
            return;
        }
        foreach (Renderer r in player._weaponManager.MasterWeapon.GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }
    }
    #endregion

    #region weapon and items
    public void InitWeapons(HWeapon weapon)
    {
        ShowAmmo(weapon.CurrAmmo, weapon.CurrAmmoTotal);
    }

    public void OnEquipWeapon(int weaponId, int cur, int total)
    {
        ShowAmmo(cur, total);
    }

    public void OnFireAmmo(int cur, int total)
    {
        ShowAmmo(cur, total);
    }

    // The reload button, hidden while reloading or working the bolt, comes back.
    public void OnReloadOver(HWeapon weapon)
    {
        ShowAmmo(weapon.CurrAmmo, weapon.CurrAmmoTotal);
        SetActive(bottom.btn_Reload, true);
    }

    private void ShowAmmo(int cur, int total)
    {
        if (ammoText != null)
        {
            ammoText.text = cur + "/" + total;
        }
    }

    public void EnableSwitchWeapon(bool enable)
    {
        SetActive(btn_SwitchWeapon, enable);
    }

    // The fire and skill buttons show while the player can shoot.
    public void OnPlayerStateChange(AI_STATE state)
    {
        bool canShoot = state != AI_STATE.Move && state != AI_STATE.Moveing && state != AI_STATE.Dead;
        SetActive(bottom.btn_Fire, canShoot && _fireEnabled);
        if (bottom.node_Skill != null)
        {
            bottom.node_Skill.SetActive(canShoot);
        }
        // Standing out of cover opens the scope (the view narrows to StandFOV); taking cover closes it.
        PVECameraController cam = PVECameraController.Instance;
        if (cam != null && (state == AI_STATE.Std || state == AI_STATE.Hiding))
        {
            _scopeOpen = state == AI_STATE.Std;
            cam.ChangeFOV(_scopeOpen ? cam.StandFOV : cam.DefaultFOV, false, 0f);
        }
    }

    /// <summary>
    /// One item button per skill, in order; clicking it uses the skill.
    /// </summary>
    public void InitItemCount(List<EquipSkill> skills)
    {
        for (int i = 0; i < skillItems.Length; i++)
        {
            SkillUIItem item = skillItems[i];
            if (item == null)
            {
                continue;
            }
            bool used = skills != null && i < skills.Count;
            item.gameObject.SetActive(used);
            if (!used)
            {
                continue;
            }
            item.Init(skills[i], this);
            Button button = item.GetComponent<Button>();
            if (button != null)
            {
                int skillId = skills[i].skillId;
                button.onClick.AddListener(() => UseSkill(skillId));
            }
        }
    }

    private void UseSkill(int skillId)
    {
        AIPlayerBase player = Player;
        if (player != null)
        {
            player.UseSkill(DAO<SkillBase>.GetById(skillId));
        }
    }

    public void UpdateItemCount(EquipSkill skill, ItemOpType type)
    {
        SkillUIItem item = FindItem(skill.skillId);
        if (item != null)
        {
            item.UpdateSkillItem(skill, type);
        }
    }

    public void ShowCoolDownBySkillId(int skillId, float cd)
    {
        SkillUIItem item = FindItem(skillId);
        if (item != null && item.cooldownController != null)
        {
            item.cooldownController.ShowCoolDown(cd);
        }
    }

    private SkillUIItem FindItem(int skillId)
    {
        foreach (SkillUIItem item in skillItems)
        {
            if (item != null && item.skillId == skillId)
            {
                return item;
            }
        }
        return null;
    }
    #endregion
}
