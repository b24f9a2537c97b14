/*
 * Shows a buyable piggy-bank (ATM) offer from ATMManager: a price in the current language's
 * currency, the gem count held, the bank's sprite and a marker when the bank is full. Buy first
 * stores the gem count, then asks ATMManager to buy, and the callback plays the parent's Animator.
 * A coroutine waits out that clip, plays each effect's particles in turn and then calls PageClose,
 * which pops an achievements page with the stored gem count. When the page sits under
 * "winPage(Clone)", it is only hidden and reset so it can be shown again; otherwise it closes
 * normally.
 */
using System.Collections;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AtmPage : PopPageBase
{
    #region FinalFunc
    /// <summary>
    /// 显示金额
    /// </summary>
    public Text _Money;
    /// <summary>
    /// 剩余珠宝
    /// </summary>
    public Text _Value;
    /// <summary>
    /// 猪
    /// </summary>
    public Image _zhu;
    /// <summary>
    /// 颜色动画转的颜色
    /// </summary>
    public Color _color;
    /// <summary>
    /// 缩放大小
    /// </summary>
    public float _Sicze;
    /// <summary>
    /// 缩放动画间隔时间
    /// </summary>
    public float _Time;
    /// <summary>
    /// 银猪金猪动画
    /// </summary>
    public Transform[] _Effect;
    public GameObject[] _gameEffect;
    public GameObject Closeobj;
    public GameObject MoneyMaxObj;
    public GameObject da;

    /// <summary>
    /// 数据表
    /// </summary>
    private Recharge re;
    private int ShowGem;
    #endregion
    public GameObject ATMMask;
    /// <summary>
    /// Added to the Animator clip length to get the coroutine's first wait; with a 1.5 s clip the
    /// default gives 1.3 s.
    /// </summary>
    public float WaitTime = -0.2f;
    /// <summary>
    /// Added to that same time for the wait after each _Effect entry; with a 1.5 s clip and both
    /// defaults, each step waits 1.3 - 0.2 = 1.1 s.
    /// </summary>
    public float PopPageWaiteTime = -0.2f;
    #region CurFunc
    public override void Init(params object[] options)
    {
        RefashUI();
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    private void RefashUI()
    {
        // Simplified Chinese shows price_cn after "¥". The other listed languages show price_us
        // after "$". Any other language leaves _Money's text unchanged.
        string f = string.Empty;
        switch (Localization.Instance._curl)
        {
            case CurlanguageS.ch_s:
                f = "¥";
                _Money.text = f +FrameWork.Singleton<ATMManager>.Instance.ATM.re.price_cn;
                break;
            case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                f = "$";
                _Money.text = f + FrameWork.Singleton<ATMManager>.Instance.ATM.re.price_us;
                break;
                default:
                break;
        }
        _zhu.sprite = FrameWork.Singleton<ATMManager>.Instance.GetATMLevelSprite(FrameWork.Singleton<ATMManager>.Instance.ATM.ATMType);
        _Value.text = FrameWork.Singleton<ATMManager>.Instance.ATM.gem.ToString();
        // Runs on every refresh, so the full marker always follows ATMisMax() and never stays on
        // from an earlier state.
        if (FrameWork.Singleton<ATMManager>.Instance.ATMisMax())
        {
            MoneyMaxObj.SetActive(true);
        }
        else {
            MoneyMaxObj.SetActive(false);
        }
    }

    /// <summary>
    /// 效果动画
    /// </summary>
    void Effect()
    {
        // Each pass scales the pig to _Sicze and back, and tints it to _color and back to white.
        // When the white tween ends, the method calls itself, so the pulse repeats every 2 * _Time
        // seconds until the tweens are killed.
        _zhu.transform.DOScale(_Sicze, _Time).OnComplete(() =>
        {
            _zhu.transform.DOScale(Vector3.one, _Time);
        });
        _zhu.DOColor(_color, _Time).OnComplete(() =>
        {
            _zhu.DOColor(Color.white, _Time).OnComplete(() =>
            {
                Effect();
            });

        });
    }
    #endregion
    public override void Close()
    {
        // Under the win page the object is only deactivated so it can be reused; anywhere else
        // PopPageBase closes it.
        if (this.transform.parent.name == "winPage(Clone)")
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            base.Close();
        }
    }
    /// <summary>
    /// 购买回调
    /// </summary>
    public void BuyAtm()
    {
        Buy();
    }
    /// <summary>
    /// 发送购买
    /// </summary>
    public void Buy()
    {
        // The gem count is taken before BuyATM runs so that PageClose can pass it to the
        // achievements popup; PageClose then sets it back to 0.
        ShowGem = FrameWork.Singleton<ATMManager>.Instance.ATM.gem;
        FrameWork.Singleton<ATMManager>.Instance.BuyATM(() =>
        {
            BuyCallBack();
        });
    }
    public void BuyCallBack()
    {

        Debug.Log("HudManager.Instance.PopWaitView();666");
        EventDispatcher.SendEvent(UIEventKeyDef.UI_WinPage_ATM_Refreh);
        MoneyMaxObj.SetActive(false);
        Closeobj.SetActive(false);
        // The purchase animation lives on the pig's parent. Without an Animator the page closes at
        // once, and PageClose, along with its achievements popup, never runs.
        var other = this._zhu.transform.parent.GetComponent<Animator>();
        for (int i = 0; i < _gameEffect.Length; i++)
        {
            _gameEffect[i].SetActive(false);
        }
        if (other != null)
        {
            other.enabled = true;
            other.Play(0);
            // The wait is based on the first clip of layer 0 just after Play, so that layer must
            // have a clip playing or the index fails.
            float length = other.GetCurrentAnimatorClipInfo(0)[0].clip.length;
            StartCoroutine(enumerator(length+WaitTime));
        }
        else
        {
            Close();
        }
        
       
    }

    IEnumerator enumerator(float time)
    {
        yield return new WaitForSeconds(time);
        // For each effect, ParticleSystemLength starts its particle systems, then the loop waits
        // time + PopPageWaiteTime before moving on. When all are done, the full wait view is
        // hidden and the page closes.
        for (int i = 0; i < _Effect.Length; i++)
        {
            var ab = ParticleSystemLength(_Effect[i]);
            yield return new WaitForSeconds(time+PopPageWaiteTime);
        }
        Debug.Log("金猪动画播放完毕");
        HudManager.Instance.HideWaitViewFull();
        this.PageClose();

    }
    public void PageClose() {

        // On the win page this path undoes what BuyCallBack changed: it turns Closeobj back on,
        // disables the parent Animator and restores the pig's scale and visibility, so the same
        // instance can be opened again.
        if (this.transform.parent.name == "winPage(Clone)")
        {
            PageManager.Instance.PopPage("AchievementsPopPage", ShowGem);
            this.gameObject.SetActive(false);
            Closeobj.SetActive(true);
            this.transform.parent.GetComponent<Animator>().enabled = false;
            this._zhu.transform.localScale = Vector3.one;
            this._zhu.gameObject.SetActive(true);
            ShowGem = 0;
        }
        else
        {
            // Outside the win page, the popup opened is NewAchievementsPopPage rather than
            // AchievementsPopPage.
            PageManager.Instance.PopPage("NewAchievementsPopPage", ShowGem);
            ShowGem = 0;
            Close();
        }
    }
    /// <summary>
    /// Starts every child particle system it reaches. Among systems with emission on, it returns
    /// the longest of delay + lifetime, or delay + max(duration, lifetime) when the emission rate
    /// is above 0. Example: delay 0.5, rate 10, duration 2, lifetime 1 gives 2.5. It returns -1 at
    /// the first looping system and 0 when none qualify.
    /// </summary>
    private static float ParticleSystemLength(Transform transform)
    {
        //获取动画中所有的粒子组件
        ParticleSystem[] particleSystems = transform.GetComponentsInChildren<ParticleSystem>();

        //定义一个参数作为 容器
        float longestDuration = 0;
        foreach (ParticleSystem p in particleSystems)
        {
            p.Play();
            //判断一个粒子是否在运行
            if (p.emission.enabled)
            {
                //如果粒子是循环播放的就返回
                if (p.loop)
                {
                    return -1;
                }
                float tempDuration = 0;
                //判断粒子发射初速度
                if (p.emissionRate <= 0)
                {
                    //累加延迟+存在周期
                    tempDuration = p.startDelay + p.startLifetime;
                }
                else
                {
                    tempDuration = p.startDelay + Mathf.Max(p.duration, p.startLifetime);
                }
                //判断当前获取的周期是否比已有的还要长，如果比容器里面的粒子周期长，则替换 
                if (tempDuration > longestDuration)
                {
                    longestDuration = tempDuration;
                }
            }
        }
        return longestDuration;
    }

}
