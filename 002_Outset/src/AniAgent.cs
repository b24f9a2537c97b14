/*
 * Drives a character's animation through a Mecanim Animator or, when the object also has a legacy
 * Animation component, through that component instead. Play and PlayState calls record a request
 * per layer (layers 0 to 2) in parallel arrays. Update carries these requests out: each layer has
 * a frame countdown that only ticks while the layer is not in transition, and a pending request
 * fires when its countdown reaches zero. State-mode requests set an integer parameter and later
 * reset it to -1, while hash requests crossfade directly. LateUpdate can also twist the owning
 * ActionController's chest bone after the pose is evaluated.
 */
using System;
using UnityEngine;
using Outset;
using AniRoot = UnityEngine.Animator;
public class AniAgent : MonoBehaviour, HLAgent
{
    public Animator animator
    {
        get;
        set;
    }

    private Animation _animations;
    private Pawn _objOwner;

    private int _stateID;
    /// <summary>
    /// One flag for all layers: whichever of Play or PlayState ran last decides how PlayAni handles
    /// every pending layer.
    /// </summary>
    private bool _inStateMode = false;
    public bool needUpdateRotation = false;
    [Range(-45, 45)]
    public float AngleVertical = 0;
    [Range(-45, 45)]
    public float AngleHorizontal = 0;
    private Vector3 _scale;
    protected ActionController _ac;
    protected Transform _currRight;
    protected Transform _currLeft;

    protected Vector3 _rightPos;
    protected Vector3 _leftPos;
    protected Quaternion _rightR;
    protected Quaternion _leftR;
    protected Transform _rightP;
    protected Transform _leftP;

    public Action ExitStateCallBack;

    private int attackPose = 0;
    public int AttackPose
    {
        set { attackPose = value; }
        get { return attackPose; }
    }

    private void Awake()
    {
        animator = GetComponent<Animator>();
        _animations = GetComponent<Animation>();
        if (animator != null)
        {
            _speed = animator.speed;
        }
    }

    /// <summary>
    /// Sets the "layer"+layerID integer to stateID and starts a two-frame countdown; Update later
    /// calls PlayAni, which writes -1 to the same parameter. Example: PlayState(5, 1, 1) sets
    /// "layer1" to 5, and after two non-transition frames "layer1" becomes -1.
    /// </summary>
    public void PlayState(int stateID, int layerID, int weight)
    {
        // Clearing the stored key makes PlayAni fall back to the "layer"+layerID parameter name.
        _keys[layerID] = null;
        animator.SetLayerWeight(layerID, weight);
        animator.SetInteger("layer" + layerID, stateID);
        _needPlay[layerID] = true;
        _aniHashCode[layerID] = stateID;
        _inStateMode = true;
        _frameCount[layerID] = 2;
    }

    public void Disabled()
    {
        animator.enabled = false;
    }

    public void Reable()
    {
        animator.enabled = true;
        animator.Rebind();
    }

    public void ApplyRootMotion(bool apply)
    {
        animator.applyRootMotion = apply;
    }

    //此处key决定动画机使用哪个变量控制状态机转换。
    // 如果为null则使用layer#的状态来控制，如"layer0","layer1"等
    public void PlayBaseState(string key, int stateID)
    {
        PlayState(key, stateID, 0, 1);
    }

    /// <summary>
    /// The key is stored so PlayAni later resets the same parameter this call set.
    /// </summary>
    public void PlayState(string key, int stateID, int layerID, int weight)
    {
        _keys[layerID] = key;
        animator.SetLayerWeight(layerID, weight);
        if (key != null)
        {
            animator.SetInteger(key, stateID);
        }
        else
        {
            animator.SetInteger("layer" + layerID, stateID);
        }
        _needPlay[layerID] = true;
        _aniHashCode[layerID] = stateID;
        _inStateMode = true;
        _frameCount[layerID] = 2;
    }

    /// <summary>
    /// Parallel arrays indexed by layer; a layer index of 3 or more throws IndexOutOfRangeException
    /// in every method that indexes them.
    /// </summary>
    private int[] _frameCount = new int[3];
    private bool[] _needPlay = new bool[3];
    private int[] _aniHashCode = new int[3];

    private string[] _keys = new string[3];

    /// <summary>
    /// Plays at once only when the layer's countdown is already zero; otherwise Update plays it
    /// later, and a newer request on the same layer overwrites the stored hash first, so the latest
    /// one wins.
    /// </summary>
    public void Play(int stateNameHash, int layerIndex = 0, float weight = 1)
    {
        _needPlay[layerIndex] = true;
        _aniHashCode[layerIndex] = stateNameHash;
        _inStateMode = false;

        animator.SetLayerWeight(layerIndex, weight);

        if (_frameCount[layerIndex] == 0)
        {
            PlayAni(layerIndex);
        }
    }

    public void Play(string aniName, string layerName)
    {
        // layerName only forms the "Layer.State" path for the hash; the request itself goes to
        // layer index 0 with weight 1.
        string stateName = string.Format("{0}.{1}", layerName, aniName);
        Play(AniRoot.StringToHash(stateName));
    }

    /// <summary>
    /// Legacy path: aniName plays on layer -1 and, above it on layer 0, a copy of aniName1 limited
    /// by a recursive mixing transform to the part bone, so that part follows aniName1 and the rest
    /// follows aniName. The copy is named aniName+aniName1 and is built once; without a legacy
    /// component only aniName goes to the Animator.
    /// </summary>
    public void Play(string aniName, string aniName1, string part)
    {
        if (_animations != null)
        {
            string newName = aniName + aniName1;
            if (_animations.GetClip(newName) == null)
            {
                _animations.AddClip(_animations.GetClip(aniName1), newName);
                Transform p = _ac.cachedTr.Find(part);
                _animations[newName].AddMixingTransform(p);
                _animations[newName].wrapMode = _animations.GetClip(aniName1).wrapMode;
            }
            _animations[newName].layer = 0;
            // Separate layers stop the second Play, whose default mode stops clips on the same
            // layer, from ending the first.
            _animations[aniName].layer = -1;
            _animations.Play(aniName);
            _animations.Play(newName);
        }
        else
        {
            Play(AniRoot.StringToHash("Base." + aniName));
        }
    }

    /// <summary>
    /// fadeTime is not a duration: a negative value keeps the clip's layer, any other value moves
    /// it to layer 0, and both use CrossFade's default fade length.
    /// </summary>
    public void Play(string aniName, float fadeTime = 0.0f)
    {
        if (_animations == null)
        {
            Play(AniRoot.StringToHash("Base." + aniName));
            return;
        }

        if (fadeTime < 0)
        {
            _animations.CrossFade(aniName);
        }
        else
        {
            _animations[aniName].layer = 0;
            _animations.CrossFade(aniName);
        }
    }

    public void AddAnimatorEvent(string name,float timer)
    { 
        AnimationEvent e = new AnimationEvent(); 
        e.functionName = name; 
        e.time = timer;
        // Targets the first clip playing on layer 1; with no clip info on that layer the [0] index
        // throws.
        animator.GetCurrentAnimatorClipInfo(1)[0].clip.AddEvent(e);
    }

    /// <summary>
    /// Callback runs right after the crossfade starts, not when it ends.
    /// </summary>
    public void CrossFade(string name, float duration = 0.1f, Action Callback = null)
    {
        animator.CrossFadeInFixedTime(name, duration);
        if (Callback != null)
            Callback();
    }
    public void StopState(int layerID)
    {
        animator.SetLayerWeight(layerID, 0);
        // Pending-play arrays are left as they are, so a queued request on this layer can still
        // fire in Update.
        animator.SetInteger("layer" + layerID, 65535);
    }

    private float _speed;

    /// <summary>
    /// A second Pause before Resume saves 0, and Resume then leaves the animator stopped.
    /// </summary>
    public void Pause()
    {
        _speed = animator.speed;
        animator.speed = 0;
    }

    public void Resume()
    {
        animator.speed = _speed;
    }

    public void Stop()
    {
        if (_animations != null)
        {
            _animations.Stop();
            _animations.clip = null;
            _animations.enabled = false;
        }
        else
        {
            animator.enabled = false;
        }
    }

    public void SetSpeed(float speed)
    {
        animator.speed = speed;
    }

    private bool beFlip;

    //这里必须是CrossFade(int)，不然多层动画会有问题
    private void PlayAni(int index = 0)
    {
        // Hash mode crossfades over 0.2 of the target state's length, starting it from time 0;
        // state mode writes -1 to the stored key, or to "layer"+index when none is stored.
        if (!_inStateMode)
        {
            _needPlay[index] = false;
            animator.CrossFade(_aniHashCode[index], 0.2f, index
                , 0);
        }
        else
        {
            _needPlay[index] = false;
            animator.SetInteger(_keys[index] ?? "layer" + index, -1);
        }

        // The restarted countdown makes a follow-up request wait two more non-transition frames.
        _frameCount[index] = 2;
        if (index == 0)
            _playbackTime = 0;
    }

    private float _playbackTime = 0;

    private void Update()
    {
        // Objects with a legacy Animation skip the request queue entirely.
        if (_animations != null)
        {
            return;
        }

        // Only layers 0..2 are tracked; further layers of the Animator are left to it.
        for (int i = 0; i < animator.layerCount && i < _frameCount.Length; i++)
        {
            // Transitions pause the countdown, so "2" means two frames outside a transition.
            if (_frameCount[i] > 0 && !animator.IsInTransition(i))
            {
                _frameCount[i]--;
            }

            if (_needPlay[i] && _frameCount[i] == 0)
            {
                PlayAni(i);
            }
            else
            {
                if (animator.IsInTransition(i))
                    continue;

                if (i == 0)
                {
                    // Layer 0's time is cached only in frames where no request fired and no
                    // transition runs.
                    _playbackTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 while the layer counts down; otherwise normalized time, whose integer part counts
    /// completed loops.
    /// </summary>
    public float GetPlayTime(int index = 0)
    {
        if (_frameCount[index] != 0)
        {
            return 0;
        }

        return animator.GetCurrentAnimatorStateInfo(index).normalizedTime;
    }

    /// <summary>
    /// Searches all controller clips by name, then falls back to the first clip playing on layer 0,
    /// then to 0.
    /// </summary>
    public float GetPlayTimeLength(string _name)
    {
        for (int i = 0; i < animator.runtimeAnimatorController.animationClips.Length; i++)
        {
            if (animator.runtimeAnimatorController.animationClips[i].name == _name)
            {
                return animator.runtimeAnimatorController.animationClips[i].length;
            }
        }
        if (animator.GetCurrentAnimatorClipInfo(0).Length > 0)
        {
            return animator.GetCurrentAnimatorClipInfo(0)[0].clip.length;
        }
        else
        {
            return 0f;
        }
    }

    /// <summary>
    /// Needed before Flip, UpdateChestRotation or the part-mixing Play, which all use _ac; the
    /// scale saved here is the one Flip restores.
    /// </summary>
    public void Init(HObject owner)
    {
        _objOwner = owner as Pawn;
        _scale = _objOwner.transform.localScale;
        _ac = owner as ActionController;
    }
       
    public virtual void UpdateChestRotation()
    {
        if (_ac != null)
        {             
            Vector3 worldUp = _ac.Chest.parent.transform.InverseTransformDirection(_ac.cachedTr.up);
            Vector3 worldRight = _ac.Chest.parent.transform.InverseTransformDirection(_ac.cachedTr.right);
            // Yaw by AngleHorizontal about the character's up axis, then pitch by -AngleVertical
            // about its right axis, both mapped into the chest parent's space.
            _ac.Chest.localRotation = _ac.Chest.localRotation * Quaternion.AngleAxis(AngleHorizontal, worldUp);
            _ac.Chest.localRotation = _ac.Chest.localRotation * Quaternion.AngleAxis(-AngleVertical, worldRight);
        }  
    }

    public void ResetChestRotation()
    {
        AngleHorizontal = 0;
        AngleVertical = 0;
        // Zero angles give identity rotations, so this call leaves the chest unchanged; the zeroes
        // matter on later frames.
        UpdateChestRotation();
    }

    /// <summary>
    /// Runs after the Animator has written this frame's pose, so the chest offset is applied on top
    /// of the animation.
    /// </summary>
    void LateUpdate()
    {
        if (!animator.enabled)
            return;
        if (!needUpdateRotation)
        {
            return;
        }
        UpdateChestRotation();        
    }

    /// <summary>
    /// 翻转方向
    /// </summary>
    /// <param name="flip"></param>
    public void Flip(bool flip)
    {
        // Example: a saved scale of (2, 1, 1) becomes (-2, 1, 1) when flipped and goes back to (2,
        // 1, 1) otherwise; since it is built from the saved scale, repeated calls don't toggle.
        if (flip)
            _ac.cachedTr.localScale = new Vector3(-1 * _scale.x, _scale.y, _scale.z);
        else
            _ac.cachedTr.localScale = _scale;
    }

    public void PlayExitCallBack(string AniName,Action CallBack)
    {
        // The zero-length crossfade runs the lambda at once, so ExitStateCallBack is only stored;
        // nothing in this class invokes it.
        CrossFade(AniName, 0, () => { ExitStateCallBack=CallBack; });
    }

}
