using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using FrameWork;

/// <summary>
/// A page's view of the "Player3D" preview rig (made by Player3DManager): it builds the chosen
/// weapon from its parts under Weaponparent, turns and shakes it, points the preview camera, and
/// shows item models under PropModel. Dragging over it turns the weapon while IsRotate is set.
/// </summary>
public class Player3DShow : MonoBehaviour, IDragHandler
{
    public GameObject _weaponParent;
    public wpPartShow wpnow;
    public float dragSpeed = 0.5f;

    private Transform _rotateRoot;
    private Transform _propModel;
    private Camera _camera;
    private bool _isRotate;
    /// <summary>
    /// The model pool takes the mount while no weapon is shown, so it is found once and kept.
    /// </summary>
    private static GameObject mount;

    public bool IsRotate
    {
        set { _isRotate = value; }
    }

    /// <summary>
    /// A page may wake before GameRoot has made the rig, so it is made here if need be.
    /// </summary>
    void Awake()
    {
        Player3DManager.Instance.Init();
        Transform root = Player3DManager.Instance.Player3Dobj.transform;
        _rotateRoot = root.Find("WeaponModel/RotateRoot");
        if (mount == null)
        {
            mount = _rotateRoot.Find("Weaponparent").gameObject;
        }
        _weaponParent = mount;
        _propModel = root.Find("PropModel");
        _camera = root.GetComponentInChildren<Camera>(true);
    }

    /// <summary>
    /// The stage page hides the whole rig, so a page with a preview shows its camera and weapon model
    /// again.
    /// </summary>
    void OnEnable()
    {
        _camera.gameObject.SetActive(true);
        _rotateRoot.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// partId 0 builds the whole weapon; 1..5 swaps only that part for its current level. Weapon
    /// id 0 only clears the model.
    /// </summary>
    public void RefreshWeapon(int weaponId, Action onLoaded = null, int partId = 0)
    {
        if (partId == 0)
        {
            Deletemodel();
        }
        if (weaponId == 0)
        {
            return;
        }
        _weaponParent.transform.SetParent(_rotateRoot, false);
        _weaponParent.transform.SetAsFirstSibling();
        _weaponParent.SetActive(true);
        _propModel.gameObject.SetActive(false);
        Singleton<StorageManager>.Instance.weaponModleController.GameMainPageModel(weaponId, _weaponParent, partId);
        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    public void RefeshWeaponModel(Vector3 pos, Vector3 rot)
    {
        _weaponParent.transform.localPosition = pos;
        _weaponParent.transform.localEulerAngles = rot;
    }

    /// <summary>
    /// Gives the parts (and the mount with them) back to the model pool; the hidden mount stays on the rig.
    /// </summary>
    public void Deletemodel()
    {
        Singleton<StorageManager>.Instance.weaponModleController.DeletModel();
        _weaponParent.transform.SetParent(_rotateRoot, false);
    }

    /// <summary>
    /// vip marks the VIP showcase weapons; they turn like the others.
    /// </summary>
    public void startRote(bool vip)
    {
        _rotateRoot.GetComponent<ItemAutoRotate>()._beRotate = true;
    }

    public void StopRote(bool vip)
    {
        _rotateRoot.GetComponent<ItemAutoRotate>()._beRotate = false;
    }

    public void KillDo()
    {
        DOTween.Kill(_weaponParent.transform);
    }

    /// <summary>
    /// offset moves the camera sideways, e.g. -0.3 keeps the weapon clear of the part panel.
    /// </summary>
    public void ChangeCameraFov(float fov, float offset = 0)
    {
        _camera.fieldOfView = fov;
        Vector3 pos = _camera.transform.localPosition;
        pos.x = offset;
        _camera.transform.localPosition = pos;
    }

    /// <summary>
    /// A short jolt of the weapon after an upgrade or equip.
    /// </summary>
    public void ModelDoudong()
    {
        Transform tf = _weaponParent.transform;
        Vector3 pos = tf.localPosition;
        tf.DOLocalMove(pos + new Vector3(0, 0, 0.05f), 0.05f).OnComplete(delegate
        {
            tf.DOLocalMove(pos, 0.1f);
        });
    }

    /// <summary>
    /// Highlights one attachment of the shown weapon.
    /// </summary>
    public void WeaponShowPart(wpPartShow part)
    {
        wpnow = part;
        WeponPartSelect select = _weaponParent.GetComponent<WeponPartSelect>();
        switch (part)
        {
            case wpPartShow.Muzzle:
                select.ShowMuzzle();
                break;
            case wpPartShow.Clip:
                select.ShowClip();
                break;
            case wpPartShow.Scoper:
                select.ShowScoper();
                break;
            case wpPartShow.Stock:
                select.ShowStock();
                break;
            case wpPartShow.Barrel:
                select.ShowBarrel();
                break;
        }
    }

    /// <summary>
    /// Shows the model of an item: the child of PropModel named by its goods id.
    /// </summary>
    public void PropShow(string goodsId)
    {
        _weaponParent.SetActive(false);
        _propModel.gameObject.SetActive(true);
        foreach (Transform child in _propModel)
        {
            child.gameObject.SetActive(child.name == goodsId);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_isRotate)
        {
            _weaponParent.transform.localEulerAngles += new Vector3(0, -eventData.delta.x * dragSpeed, 0);
        }
    }
}
