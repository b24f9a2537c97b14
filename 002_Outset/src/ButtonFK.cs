/*
 * Gives a Button press feedback and a click sound. Start caches the Button, the Image's original
 * colour and the original scale, spawns an optional particle effect under the button and adds the
 * sound listener. The pointer handlers rely on these cached values. On press, the chosen FKType
 * shrinks, half-fades or recolours the Image and restarts the particles. On release, the cached
 * scale or colour is tweened back and the Button is set interactable when that tween finishes.
 * Battle UI and sound-only buttons skip both visual steps.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonFK : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Button btn;
    public float changetime = 0.15f;
    public FKType type;
    private Color color;
    public Color changecolor;

    private float scale_x;
    private float scale_y;
    private float scale_z;

    public bool IsBattleUI;


    public GameObject PS;
    public Vector3 V3;
    public float Scale;

    public int canshu;

    public bool IsOnlyNeedMusic;

    private ParticleSystem obj;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (btn.interactable == false)
        {
            return;
        }

        // A press on an Image that takes no raycasts is ignored. The release handler has no such
        // check.
        if (GetComponent<Image>().raycastTarget == false)
        {
            return;
        }

        if (IsBattleUI)
        {
            return;
        }
        if (IsOnlyNeedMusic)
        {
            return;
        }
        switch (type)
        {
            case FKType._default:
                // DOKill stops any running tween on this transform so that the press and release
                // tweens don't overlap. A scale of 1 shrinks to 0.9.
                transform.DOKill();
                transform.DOScaleX(scale_x * 0.9f, changetime);
                transform.DOScaleY(scale_y * 0.9f, changetime);
                transform.DOScaleZ(scale_z * 0.9f, changetime);
                break;
            case FKType._disappear:
                // Fades to half of the cached alpha, not half of the current one.
                Color c = color;
                c.a = 0.5f;
                transform.GetComponent<Image>().DOColor(c, changetime);
                break;
            case FKType._changecolor:
                transform.GetComponent<Image>().DOColor(changecolor, changetime);
                break;
            default:
                break;
        }

        
        if (obj != null)
        {
            obj.gameObject.SetActive(true);
            // Stop then Play restarts the effect from its beginning on each press.
            obj.Stop();
            obj.Play();

        }
        

    }
    public void OnPointerUp(PointerEventData eventData)
    {

        if (btn.interactable == false)
        {
            return;
        }

        if (IsBattleUI)
        {
            
            return;
        }
        if (IsOnlyNeedMusic)
        {
            return;
        }
        switch (type)
        {
            case FKType._default:
                transform.DOKill();
                transform.DOScaleX(scale_x, changetime);
                transform.DOScaleY(scale_y, changetime);
                transform.DOScaleZ(scale_z, changetime).OnComplete(() =>
                {
                    btn.interactable = true;
                });
                break;
            case FKType._disappear:

                transform.GetComponent<Image>().DOColor(color, changetime).OnComplete(() =>
               {
                   btn.interactable = true;
               });
                break;
            case FKType._changecolor:
                transform.GetComponent<Image>().DOColor(color, changetime).OnComplete(() =>
                {
                    btn.interactable = true;
                });
                break;
            default:
                break;
        }


    }


    public enum FKType
    {
        _default,
        _disappear,
        _changecolor,
    }


    // Use this for initialization
    void Start()
    {
        color = gameObject.GetComponent<Image>().color;

        btn = gameObject.GetComponent<Button>();

        if (PS != null)
        {
            obj = Instantiate(PS).GetComponent<ParticleSystem>();
            obj.transform.SetParent(btn.transform);
            obj.transform.localPosition = Vector3.zero;
            // startSize sets the particle size from Scale, while the instance itself is scaled by
            // 40 on each axis.
            obj.transform.GetComponent<ParticleSystem>().startSize = Scale;
            obj.transform.localScale = new Vector3(40, 40, 40);
            obj.gameObject.SetActive(false);
            // A non-zero canshu moves the effect to that sibling index among the button's
            // children.
            if (canshu != 0)
            {
                obj.transform.SetSiblingIndex(canshu);
            }

        }


        btn.onClick.AddListener(() =>
        {
            int value = LocalDataManager.Instance.GetSettingSoundState();
            // Sound plays only when the stored setting equals 1. Battle buttons use their own
            // clip.
            if (value == 1)
            {
                if (IsBattleUI)
                {
                    UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click_Battle);
                }
                else
                {

                    UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click);
                }
            }

        }
        );


        scale_x = gameObject.GetComponent<Transform>().localScale.x;
        scale_y = gameObject.GetComponent<Transform>().localScale.y;
        scale_z = gameObject.GetComponent<Transform>().localScale.z;
    }
}
