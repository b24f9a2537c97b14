/*
 * Runs a level's enemy waves: it holds the wave configs, queues them when they should start and
 * spawns bots from database rows, using a pool of inactive clones built in Start. FixedUpdate
 * drives the flow: CheckNeedActiveWave queues AUTO and TIMER waves, ProcessWaveQueue advances only
 * the wave at the head of the queue, and events fired by waves or tasks (OnEventFire,
 * OnTaskPhaseEventFire) queue EVENT and EVENT_AUTO waves. Spawning waits until StartSpawnEnemy
 * sets _isStart and the pool is ready. Deaths come in through OnAIDead, which can fire a wave's
 * follow-up event and a one-shot "all dead" event, and listeners are told of spawns, deaths and
 * wave events. The small classes after TaskLevel carry task and game event data.
 */
using DG.Tweening;
using Outset;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using System.Linq;
using System;

public class TaskLevel : MonoBehaviour
{
	/// <summary>
	/// This attribute applies to CurEventID, the first field after the region directive.
	/// </summary>
	[HideInInspector]
    #region
    public int CurEventID;
    public BossMode bossMode;
    /// <summary>
    /// Templates passed to each wave's RandomSpawnGroupItem when that wave starts spawning.
    /// </summary>
    public SpawnWaveGroup[] randomSpawnWaveTemplate;
    #endregion

    [Tooltip("")]
	public SpawnWaveConfig[] _waves;

    [Tooltip("")]
    public bool _forceLansquenetCrouch = false;

    public int _levelId;

    /// <summary>
    /// Waves wait here in start order. Only the head is advanced, so a wave that has not finished
    /// holds back every wave queued after it.
    /// </summary>
    protected Queue<SpawnWaveConfig> _waveQueue;

    /// <summary>
    /// Set from the isCheckFinish of the last wave dequeued, and reset to false by
    /// OnTaskPhaseEventFire.
    /// </summary>
    private bool _isAllWaveFinish;
    
    /// <summary>
    /// Set in Start. TIMER waves compare their waveDelay against the time elapsed since this value.
    /// </summary>
    private float _startTime;

    /// <summary>
    /// Armed by StartAllDeadCheck and cleared by OnAIDead once it has handled a moment with no bots
    /// alive, so each arming fires at most once.
    /// </summary>
    private bool _checkAllDead;

    private bool _isStart;
	public bool IsStart
	{
		get { return _isStart; }
	}
	public bool IsFinishSpawn
	{
		get { return _isAllWaveFinish; }
	}

	/// <summary>
	/// Settings saved by StartAllDeadCheck and read by OnAIDead when the alive count reaches zero.
	/// </summary>
	protected int _eventIDOnAllDead;
	protected bool _notifyShowResultOnAllDead;
	protected bool _notifyShowAwardTimeOnAllDead;
	protected bool _notifyPlayerMoveOnAllDead;
	protected float _notifyPlayerMoveOnAllDeadDelayTime;

    /// <summary>
    /// True for the two seconds of a stage transition, and FixedUpdate spawns nothing while it is
    /// set.
    /// </summary>
    protected bool _pauseSpawn;

    /// <summary>
    /// Counts tutorial waves. It starts at 0, so the first NotifySpawnNextTutorialWave fires event
    /// 1.
    /// </summary>
    private int _tutorialWaveEventID;

    /// <summary>
    /// Notified in list order for spawns, deaths and wave-dead events. OnDestroy sets it to null.
    /// </summary>
    protected List<LevelEventListener> _eventListeners = new List<LevelEventListener>();

    private static TaskLevel _instance = null;

	public static TaskLevel Instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// Counts every live Pawn, not only the bots from this level's waves.
	/// </summary>
	public int AlivedBots
	{
		get
		{
			return Pawn.AlivedPawns.Count;
		}
	}

	/// <summary>
	/// Keeps a single instance. A second TaskLevel destroys only its own component, not its
	/// GameObject, and returns before it can register with PVEGameManager.
	/// </summary>
	private void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
		}
		else
		{
			Destroy(this);
			return;
		}

        PVEGameManager.Instance.gameLevel = this;

		_waveQueue = new Queue<SpawnWaveConfig>();
	}

    // Use this for initialization
    private void Start()
    {
		// Start time for TIMER waves.
		_startTime = Time.time;
		
		for (int i = 0; i < _waves.Length; i++)
		{
			_waves[i].Init();
        }
        // Fills a lookup of BotWeapon rows by id. Dictionary.Add throws if two rows share an id.
        _botweapon.Clear();
        List<BotWeapon> bwlist = DAO<BotWeapon>.GetAllInfos("BotWeapon");
        for (int i = 0; i < bwlist.Count; i++)
        {
            BotWeapon btw = bwlist[i];
            _botweapon.Add(btw.id, bwlist[i]);
            btw = null;
        }
        // Level 100001 builds the bot pool synchronously and allows spawning at once. Other levels
        // build it in InitBotAddDic, which sets isStartProduceBot when it ends.
        if (SectionManager.Instance.CurLevelId == 100001)
        {
            InitBotAddDicV();
            isStartProduceBot = true;
        }
        else
        { 
            isStartProduceBot = false;
            StartCoroutine(InitBotAddDic());
        }
    }

    /// <summary>
    /// Builds the bot pool: one inactive clone per spawn item of every wave. Each clone is stored
    /// by instance id, and its id is added to the list kept under its bot row id. There is no yield
    /// return, so the loop runs in full during the StartCoroutine call. A missing row or blank
    /// prefab path stops the coroutine before isStartProduceBot is set, and FixedUpdate then keeps
    /// returning early. A failed resource load only skips that item.
    /// </summary>
    IEnumerator InitBotAddDic()
    {
        for (int i = 0; i < _waves.Length; i++)
        {
            for (int j = 0; j < _waves[i].spawnItems.Length; j++)
            {
                int dbid = _waves[i].spawnItems[j]._dbId;
                BotBase bb = DAO<BotBase>.GetById(dbid);
                if (bb == null)
                {
                    Log.E("id {0} enemy's DB  is null ", _waves[i].spawnItems[j]._dbId);
                    yield break;
                }
                if (bb.szPrefabPath.Trim().Equals(string.Empty))
                {
                    Log.E("id {0} enemy's prefab path is null ", bb.id);
                    yield break;
                }
                string ResPath = Constant.Path_AI + bb.szPrefabPath;
                Debug.Log("Test 1--------------");
                UnityEngine.Object tempObj = ResManager.GetInstance().Load(ResPath);
                Debug.Log("Test 2--------------");
                if (tempObj == null)
                {
                    Debug.Log(ResPath + " --------------is null!!!");
                }
                else
                {
                    GameObject temp = Instantiate(tempObj) as GameObject;
                    Debug.Log("kakakakakakakakakaakakakakakakakakakaak" + Time.time);
                    // Clones stay inactive until Spawn takes them out of the pool and activates
                    // them.
                    temp.SetActive(false);
                    int TempId = temp.GetInstanceID();
                    // Instance ids are unique per object, so this check only guards against adding
                    // the same key twice.
                    if (!BotGameObjectDic.ContainsKey(TempId))
                    {
                        BotGameObjectDic.Add(TempId, temp);
                    }
                    // Two items with the same bot id give that id a list of two clones, and two
                    // spawns of that bot can then reuse them.
                    if (BotIdDic.ContainsKey(bb.id))
                    {
                        BotIdDic[bb.id].Add(TempId);
                    }
                    else
                    {
                        List<int> TempList = new List<int>();
                        TempList.Add(TempId);
                        BotIdDic.Add(bb.id, TempList);
                    }
                }
            }
        }
        isStartProduceBot = true;
    }

    /// <summary>
    /// Does the same pooling synchronously for level 100001. Here a bad row only breaks out of the
    /// current wave's items, and a failed load only skips that one item.
    /// </summary>
    private void InitBotAddDicV()
    {
        for (int i = 0; i < _waves.Length; i++)
        {
            for (int j = 0; j < _waves[i].spawnItems.Length; j++)
            {
                int dbid = _waves[i].spawnItems[j]._dbId;
                BotBase bb = DAO<BotBase>.GetById(dbid);
                if (bb == null)
                {
                    Log.E("id {0} enemy's DB  is null ", _waves[i].spawnItems[j]._dbId);
                    // This break leaves only the inner loop, so the next wave's items are still
                    // pooled.
                    break;
                }
                if (bb.szPrefabPath.Trim().Equals(string.Empty))
                {
                    Log.E("id {0} enemy's prefab path is null ", bb.id);
                    break;
                }
                GameObject obj = null;
                string ResPath = Constant.Path_AI + bb.szPrefabPath;
                UnityEngine.Object tempObj = null;
                tempObj = ResManager.GetInstance().Load(ResPath);
                if (tempObj == null)
                {
                    Debug.Log(ResPath + " --------------is null!!!");
                    continue;
                }
                obj = Instantiate(tempObj) as GameObject;
                Debug.Log("VVVVVVVVVVVVVVVVVVVVVVVVV" + Time.time);
                obj.SetActive(false);
                int TempId = obj.GetInstanceID();
                if (!BotGameObjectDic.ContainsKey(TempId))
                {
                    BotGameObjectDic.Add(TempId, obj);
                }
                if (BotIdDic.ContainsKey(bb.id))
                {
                    BotIdDic[bb.id].Add(TempId);
                }
                else
                {
                    List<int> TempList = new List<int>();
                    TempList.Add(TempId);
                    BotIdDic.Add(bb.id, TempList);
                }
            }
        }
    }

    /// <summary>
    /// Gate for FixedUpdate. Set at once for level 100001, otherwise when InitBotAddDic completes.
    /// </summary>
    private bool isStartProduceBot = false;

    /// <summary>
    /// Nothing is queued or spawned until the level is started, not paused and pooled. While a
    /// local player exists, no spawning happens during its riot attack, float or grab states.
    /// Because CheckAllWavesFinish returns false, the else-if branch is the one that runs.
    /// </summary>
    private void FixedUpdate()
    {
        if (!_isStart || _pauseSpawn || !isStartProduceBot)
        {
            return;
        }
        if (CheckAllWavesFinish())
        {
        }
        else if(ActorManager.Instance.LocalPlayer != null)
        {
            AI_STATE tempState = ActorManager.Instance.LocalPlayer.AIAgent.StateMech._state;
            if (tempState == AI_STATE.RiotAttck || tempState == AI_STATE.RiotAttckHead || tempState == AI_STATE.StartFloat || tempState == AI_STATE.StartGrab)
            {
                return;
            }
            // The head wave is advanced before new waves are queued, so a wave queued here first
            // updates on the next FixedUpdate.
            ProcessWaveQueue();
            CheckNeedActiveWave();
        }
    }

    /// <summary>
    /// Clears the static reference only if it points at this object, so a duplicate that destroyed
    /// itself in Awake leaves the live instance in place.
    /// </summary>
    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }

        _eventListeners.Clear();
        _eventListeners = null;

        CancelInvoke("CostomUpdate");
    }

    private int TotalPower = 0;

    /// <summary>
    /// Picks a random weapon id among the BotWeapon rows of the given type, leaving out those with
    /// power 0. Type 0 returns 0 at once. The loop reads keys 1 to Count, so row ids must run from
    /// 1 with no gaps, or the indexer throws. The reverse walk removes entries without moving the
    /// indexes still to be checked. For example, powers [5, 0, 3] leave two candidates. If no
    /// candidate is left, indexing the empty list throws.
    /// </summary>
    public int RandomWeaponwithType(int type)
    {
        WaitToRandom.Clear();
        PowrToRandom.Clear();
        if (type == 0) 
        {
            return 0;
        }
        for (int i = 1; i <= _botweapon.Count; i++)
        {
            if (_botweapon[i].type == type)
            {
                TotalPower = TotalPower + 1;
                WaitToRandom.Add(_botweapon[i].weaponid);
                PowrToRandom.Add(_botweapon[i].power);
            }
        }
        for (int i = PowrToRandom.Count - 1; i >= 0; i--)
        {
            if (PowrToRandom[i] == 0)
            {
                WaitToRandom.RemoveAt(i);
            }
        }
        int tmp = UnityEngine.Random.Range(0, WaitToRandom.Count);
        return WaitToRandom[tmp];
    }

    private List<int> WaitToRandom = new List<int>();
    private List<int> PowrToRandom = new List<int>();

    /// <summary>
    /// Advances only the head of the queue. A wave that is queued but not yet active blocks the
    /// waves behind it until CheckIsActive returns true.
    /// </summary>
    public void ProcessWaveQueue()
    {
        if(_waveQueue.Count == 0)
        {
            return;
        }

        SpawnWaveConfig currentWave = _waveQueue.Peek();

        if(!currentWave.CheckIsActive(this))
        {
            return;
        }

        currentWave.UpdateSpawn(this);

        if (currentWave.IsFinished)
        {
			// The flag follows the last wave to finish, so a later wave with isCheckFinish false
			// sets it back to false.
			_isAllWaveFinish = currentWave.isCheckFinish;
            _waveQueue.Dequeue();
        }
    }

    /// <summary>
    /// Queues AUTO waves on the first call and TIMER waves once more than waveDelay seconds have
    /// passed since Start. For example, a waveDelay of 10 is queued on the first FixedUpdate after
    /// 10 s. IsQueued keeps each from being queued twice. EVENT waves are queued only through the
    /// event methods.
    /// </summary>
    public void CheckNeedActiveWave()
    {
        for (int i = 0; i < _waves.Length; i++)
        {
            switch (_waves[i].activeType)
            {
                case SpawnWaveActiveType.AUTO:
                    if (!_waves[i].IsQueued)
                    {
                        _waveQueue.Enqueue(_waves[i]);
                        _waves[i].IsQueued = true;
                    }
                    break;
                case SpawnWaveActiveType.TIMER:
                    if (!_waves[i].IsQueued && Time.time - _startTime > _waves[i].waveDelay)
                    {
                        _waveQueue.Enqueue(_waves[i]);
                        _waves[i].IsQueued = true;
					}
                    break;
            }
        }
    }

    private void GameOver()
    {
        Debug.Log("Game Over!");
    }

    /// <summary>
    /// Always returns false, so FixedUpdate goes on to the player check every tick.
    /// </summary>
    private bool CheckAllWavesFinish()
    {
        return false;
    }

    /// <summary>
    /// Always adds four skill entries, one for each skill column of the bot row, each with the
    /// weight from its matching column.
    /// </summary>
    private static void EquipSkillForBot(ActorData data, BotBase bb)
    { 
        EquipSkill equipSkill = new EquipSkill(bb.iSkillType, bb.iSkillID, 99, 0);
        EquipSkill equipSkill1 = new EquipSkill(bb.iSkillType1, bb.iSkillID1, 99, 0);
        EquipSkill equipSkill2 = new EquipSkill(bb.iSkillType2, bb.iSkillID2, 99, 0);
        EquipSkill equipSkill3 = new EquipSkill(bb.iSkillType3, bb.iSkillID3, 99, 0);

        equipSkill.SkillWeight = bb.iSkillWeight;
        equipSkill1.SkillWeight = bb.iSkillWeight1;
        equipSkill2.SkillWeight = bb.iSkillWeight2;
        equipSkill3.SkillWeight = bb.iSkillWeight3;
        data.skills.Add(equipSkill);
        data.skills.Add(equipSkill1);
        data.skills.Add(equipSkill2);
        data.skills.Add(equipSkill3);
    }

    /// <summary>
    /// Copies the bot row's strick columns into the actor data. The strick value is also stored as
    /// the actor's st.
    /// </summary>
    private static void EquipStrickForBot(ActorData data, BotBase bb)
    { 
        StrickData strickData = new StrickData();
        strickData.sType = bb.iStrickType;
        strickData.sValue = bb.iStrickValue;
        strickData.sValueFactor = bb.iStrickValueFactor;
        strickData.sDamageFactor = bb.iStrickDamageFactor;
        strickData.sDuration = bb.iStrickDuration;
        data.strick = strickData;
        data.st = bb.iStrickValue;
    }

    private Dictionary<int, BotWeapon> _botweapon = new Dictionary<int, BotWeapon>();

    /// <summary>
    /// 内存池。
    /// </summary>
    private Dictionary<int, GameObject> BotGameObjectDic = new Dictionary<int, GameObject>();

    /// <summary>
    /// Maps a bot row id to the instance ids of clones not yet handed out by Spawn.
    /// </summary>
    private Dictionary<int, List<int>> BotIdDic = new Dictionary<int, List<int>>();
    
    /// <summary>
    /// Creates one bot for a spawn item. It reads the bot's BotBase row, takes a pooled clone for
    /// that row id or instantiates the prefab, places and activates it, and builds its ActorData
    /// from BotBase and the BotProp row of its attribute type. It then sets up AI, registers it as
    /// an enemy, applies materials and notifies listeners. It returns null only when the row or
    /// prefab path is missing.
    /// </summary>
    public GameObject Spawn(SpawnItem item)
    {
        Vector3 pos = item._spawnPoint.transform.position;
        Quaternion rot = item._spawnPoint.transform.rotation;
        int dbid = item._dbId;
        BotBase bb = DAO<BotBase>.GetById(dbid);
        if (bb == null)
        {
            Outset.Log.E("id {0} enemy's DB  is null ", dbid);
            return null;
        }
        UnityEngine.Object TempObj = null;
        if (bb.szPrefabPath.Trim().Equals(string.Empty))
        {
            Outset.Log.E("id {0} enemy's prefab path is null ", dbid);
            return null;
        }
        string ResPath = Constant.Path_AI + bb.szPrefabPath;
        // Loaded even when a pooled clone is used. Only the instantiate branch needs it.
        TempObj = ResManager.GetInstance().Load(ResPath);
        
        GameObject TempGameObject = null;
          
        // Takes the first free clone for this row id and removes its id from the list, so the next
        // spawn of the same bot takes the following clone or falls back to Instantiate.
        if (BotIdDic.ContainsKey(dbid) && BotIdDic[dbid].Count > 0)
        {
            List<int> TempList;
            BotIdDic.TryGetValue(dbid, out TempList);
            BotGameObjectDic.TryGetValue(TempList[0], out TempGameObject);
            TempList.Remove(TempList[0]);
        }
        else
        {
            TempGameObject = Instantiate(TempObj, pos, rot) as GameObject;
        }
        Pawn pawn = TempGameObject.GetComponent<Pawn>();
        
        // Set again for pooled clones, which were created at the prefab's default pose.
        TempGameObject.transform.position = pos;
        TempGameObject.transform.rotation = rot;
        TempGameObject.SetActive(true);
        
        pawn.Type = item._spawnType;
        
        BotProp bp = DAO<BotProp>.GetById(bb.iAttrType);
        ActorData data = new ActorData();
        // The item's level offset is added to the row's base level, and a total of 0 is raised to
        // 1. A negative total is kept.
        int level = item._incLevel + bb.iLevel;
        if (level == 0) level = 1;
            
        data.dbid = dbid;
        data.name = bb.szDisplayName;
        data.icon = bb.icon;
        data.level = level;
        data.titleColor = bb.szTitle;
        data.rewardScoreFactor = bb.fRewardScoreFactor;
        data.atkLansChance = item._atkLansChance;
        data.WaveEventIDs = item.WaveEventIDs;
        // Growth applies from level 2. For example, base 100, growth 10, level 3 and health factor
        // 1.5 give (100 + 20) × 1.5 = 180. The result is cut to an int and raised to at least 1.
        data.hp = (int)((bp.fBaseHP + bp.fGrowHP * (level - 1)) * bb.fHealthFactor);
        if (data.hp <= 0) data.hp = 1;
        // Armor grows with the full level, so level 1 already adds one growth step.
        data.armor = bp.fBaseArmor + bp.fGrowArmor * level;
        // For example, base 20, growth 5, level 2 and damage factor 1 give (20 + 10 − 1) × 1 = 29,
        // cut to an int.
        data.weaponDamage = (int)((bp.fBaseDamage + (bp.fGrowDamage * level) - 1) * bb.fDamageFactor);
        data.fSkillPowerFactor = bb.fSkillPowerFactor;

        data.skillPower = bp.fBaseSkillDamage + (bp.fGrowSkillDamage * level);
        data.aiHitPercent = bp.fHitPercent * bb.fHitRateFactor;
        data.speed = bb.fMoveSpeed;
        data.tag = bb.iTag;
        data.headIcon = bb.szHeadIconID;
        data.botWeaponIds = new int[] { bb.iMainWeaponResId };
        data.dropId = bb.iDropItemTableID;

        data.killDropId = bb.pkg_id;
        data.DropRate = bb.drop_rate;
        

        data.spawnPoint = item._spawnPoint.transform;
        
        data._needBornAnim = bb.iPlaySpawnAnim == 1;
        data.BornAnimTime = bb.fSpawnAnimDuration;
        data.damagePercent = bp.fDamagePercent;
        data.energyFactor = bp.fEnergyFactor;

        data.iUnitype = bb.iUnitType;
        data.speed2 = bb.fMoveSpeed2;
        data.CSpeed_health = bb.Speed_HealthFactor;
        data.pulse_off = bb.pulse_off;
        data.stoic_hurt = bb.stoic_hurt;
        data.stoic_value1 = bb.stoic_value1;
        data.stoic_value2 = bb.stoic_value2;
        data.Color = bb.Color;
        data.clothes = bb.clothes;
        data.number = bb.number;

        data.heatBeHit = bb.heatBeHit;
        data.limbBeHit = bb.limbBeHit;
        data.chestBeHit = bb.chestBeHit;
        data.shieldBeHit = bb.shieldBeHit;
        data.head = bb.head;
        data.back = bb.back;

        // Strick data is set before InitWithData, but skills are added to data after it, and only
        // when an AIBehaviorAgent is present.
        EquipStrickForBot(data, bb);
        pawn.InitWithData(data);
        AIBehaviorAgent agent = TempGameObject.GetComponent<AIBehaviorAgent>();
        if (null != agent)
        {
            agent.spawnPos = item._spawnPoint.GetComponent<SpawnPoint>();
            TempGameObject.transform.rotation = item._spawnPoint.transform.rotation;
            
            //解析技能数据
            EquipSkillForBot(data, bb);
            AIBehaviorAgent AIAgent = TempGameObject.GetComponent<AIBehaviorAgent>();
            //解析AI id
            AIAgent._botAIConfig = DAO<BotAIConfig>.GetById(bb.iAIID);
            AIAgent.InitBot();
            
        }
        
           
        if (pawn is ActionController)
        {
            ActorManager.Instance.RegisterActor((ActionController)pawn, GROUP_ID.Enemy);
            // A clothes value containing "|1" sets a fixed material from the part before the first
            // '|'. Any other value except "0" picks a random material. For example, "mat|1" uses
            // "mat", and "0" leaves the material unchanged.
            if (data.clothes.Contains("|1"))
            {
                string aa = data.clothes.Split('|')[0];
                Debug.Log("path:" + aa);
                Debug.Log("number:" + data.number);
                TempGameObject.GetComponent<ActionController>().SetMaterial(aa, data.number);
                Debug.Log(string.Format("{0}:设置材质：{1}",TempGameObject.name,data.number));
            }
            else if (data.clothes != "0" && !data.clothes.Contains("|1"))
            { 
                TempGameObject.GetComponent<ActionController>().RandomMaterial(data.clothes, data.number);  
            }
        }
        TempGameObject.GetComponent<Pawn>().Spawn();

        // Unit type 10 shows the boss warning.
        if(bb.iUnitType == 10)
        {
            PVEUIManager.Instance.indicator.ShowBossWarning();
        }

		// Listeners hear of the spawn after the pawn's Spawn call.
		Instance.TriggerEvent_OnUnitSpawn(TempGameObject);
        // The code assumes an ActionController is present. GetComponent returns null otherwise,
        // and the next call throws.
        ActionController actioncontroller = TempGameObject.GetComponent<ActionController>();
        actioncontroller.SelfXray(1);
        actioncontroller.SelfBlurEffect(data.Color);
        // Color 2 and bomb or target controllers get no delayed WaitScendLater call.
        if (data.Color != 2 && !(actioncontroller is BombActionController) && !(actioncontroller is TargetActionController))
        {

            StartCoroutine(Wait4Second(actioncontroller, data.Color));
        }
        return TempGameObject;
    }

    /// <summary>
    /// Waits 9999 seconds by default, or 8 seconds on stages numbered over 20 or chapters after 1,
    /// then calls WaitScendLater with the color. Spawn skips this wait for color 2 and for bomb and
    /// target controllers.
    /// </summary>
    private IEnumerator Wait4Second(ActionController controlle, int Color)
    {
        int i = 9999;
        StageLevel stageLevel = DAO<StageLevel>.GetById(SectionManager.Instance.CurLevelId);
        if (stageLevel != null)
        {
            if (stageLevel.stage_no > 20 || stageLevel.chapter_id > 1)
            {

                i = 8;
            }
        }
        yield return new WaitForSeconds(i);
        controlle.WaitScendLater(Color);
    }

    /// <summary>
    /// 生成载具
    /// </summary>
    public static GameObject SpawnVehicle(VehicleItem vehicle)
    {
        VehicleInfo info = DAO<VehicleInfo>.GetById(vehicle.dbid);
        Assert.Be(info != null, string.Format("invalid vehicle data id : {0}", vehicle.dbid));
        string respath = string.Format(Constant.Path_AI + "{0}", info.szPrefabPath);
        GameObject vehicleObject = Instantiate(ResManager.GetInstance().Load(respath), vehicle.SpawnPoint.transform.position, vehicle.SpawnPoint.transform.rotation) as GameObject;

        VehicleController vehicleCtrl = vehicleObject.GetComponent<VehicleController>();
        vehicleCtrl.Type = vehicle._type;

        ActorData ad = new ActorData();
        vehicleCtrl.InitWithData(ad, info, vehicle.incLevel);
      
        vehicleCtrl.Spawn();

        return vehicleObject;
    }

    /// <summary>
    /// Arms a one-shot check. The next OnAIDead that finds no live pawns fires eventID if it is
    /// positive, and moves the player if asked, then disarms.
    /// </summary>
    public void StartAllDeadCheck(int eventID, bool notifyShowResult, bool notifyShowAwardTime = false, bool notifyPlayerMove = false, float notifyPlayerMoveDelayTime = 0f)
	{
		_checkAllDead = true;

		_eventIDOnAllDead = eventID;
		_notifyShowResultOnAllDead = notifyShowResult;
		_notifyShowAwardTimeOnAllDead = notifyShowAwardTime;
		_notifyPlayerMoveOnAllDead = notifyPlayerMove;
		_notifyPlayerMoveOnAllDeadDelayTime = notifyPlayerMoveDelayTime;
	}

	/// <summary>
	/// Listeners always hear the id, even 0 or negative. Only positive ids reach OnEventFire and
	/// can queue waves.
	/// </summary>
	public void FireEvent(int eventID)
	{
		// 优先向剧情传递波次死亡的通知
		TriggerEvent_OnWaveDead(eventID);
		if (eventID > 0)
		{	
			OnEventFire(eventID);
		}
	}

	public void StartSpawnEnemy()
	{
		_isStart = true;
	}

	public void StopSpawnEnemy()
	{
		_isStart = false;
	}

	/// <summary>
	/// Pauses spawning and starts a transition of two steps, about one second apart, that ends with
	/// spawning resumed.
	/// </summary>
	public void ProceedToNextStage(Route enterRoute, StageType stageType = StageType.Pass)
	{
		_pauseSpawn = true;
		nextStageEnterRoute = enterRoute;
		Invoke("ProceedToNextStage_Transmit", 1.0f);
	}

	public void NotifySpawnNextTutorialWave()
	{
		_tutorialWaveEventID = _tutorialWaveEventID + 1;
		FireEvent(_tutorialWaveEventID);
	}

	protected Route nextStageEnterRoute;

	/// <summary>
	/// Moves the local player to the route's start and sends them pathing back to their current
	/// bunker, then schedules the end of the pause. It assumes the local player's agent is an
	/// AIPlayer.
	/// </summary>
	protected void ProceedToNextStage_Transmit()
	{
		AIPlayer player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer;
		player.StopMove();
		ActorManager.Instance.LocalPlayer.transform.position = nextStageEnterRoute.GetStartPosition();

		Bunker bunker = player.CurrentBunker;
		player.FindPathToPos(bunker.gameObject.transform.position, bunker);
		Invoke("ProceedToNextStage_Finish", 1.0f);
	}

	protected void ProceedToNextStage_Finish()
	{
		_pauseSpawn = false;
	}

    public void AddEventListener(LevelEventListener listener)
    {
        _eventListeners.Add(listener);
    }

    public void ClearEventListener()
    {
        _eventListeners.Clear();
    }

	#region TriggerEvent

	/// <summary>
	/// Listeners are called in the order they were added.
	/// </summary>
	protected void TriggerEvent_OnUnitSpawn(GameObject spawn)
	{
		SpawnEventArgs args = new SpawnEventArgs();
		args.sender = gameObject;
		args.spawn = spawn;

		for(int i=0; i<_eventListeners.Count; ++i)
		{
			_eventListeners[i].OnUnitSpawn(args);
		}
	}

	protected void TriggerEvent_OnWaveDead(int eventIDOnWaveAllDead)
	{
		WaveAllDeadEventArgs args = new WaveAllDeadEventArgs();
		args.sender = gameObject;
		args.eventID = eventIDOnWaveAllDead;

		for(int i=0; i<_eventListeners.Count; ++i)
		{
			_eventListeners[i].OnWaveAllDead(args);
		}
	}

	/// <summary>
	/// Passes a player event to every wave, queued or not.
	/// </summary>
	public void OnPlayerEvent(AIPlayer player, PlayerEvent evtType)
	{
		for(int i=0; i<_waves.Length; ++i)
		{
			_waves[i].OnPlayerEvent(player, evtType);
		}
	}

    #endregion

	#region SpawnWave Event
	/// <summary>
	/// The first wave whose OnUnitDead claims the unit handles it, and the loop stops there. If
	/// that wave has finished spawning and has no live bots, its all-dead event fires, after its
	/// outro cutscene when AfAnimatorID is set. After this loop the level-wide all-dead check runs,
	/// and then listeners are told of the death.
	/// </summary>
	public void OnAIDead(GameObject ai)
	{
		for(int i=0; i<_waves.Length; ++i)
		{
			SpawnWaveConfig config = _waves[i];
			if (config.OnUnitDead(ai))
			{
				if (config.IsFinished && config.GetAlivedBotsCount() <= 0)
				{
					if (config.AfAnimatorID != 0)
					{
                        GameRoutineAnimation.Instance.Playecutscenes(config.AfAnimatorID, () =>
                        {
                            if (config.eventIDOnWaveAllDead > 0)
                            {
                                FireEvent(config.eventIDOnWaveAllDead);
                            }
                        });
						break;
					}
                    if (config.eventIDOnWaveAllDead > 0)
                    {
                        FireEvent(config.eventIDOnWaveAllDead);
                    }
                    break;
				}
				break;
			}
		}

		// 如果当前处理的敌人存活数为0且是全灭检查阶段
		if(_checkAllDead && AlivedBots == 0)
		{
			if(_eventIDOnAllDead > 0)
			{
				FireEvent(_eventIDOnAllDead);
			}
			if(_notifyShowResultOnAllDead)
			{
			}
			if(_notifyPlayerMoveOnAllDead)
			{
                // The player is made invincible, with 1.5 passed as the time, before being told to
                // move on.
                ActorManager.Instance.LocalPlayer.SetInvincible(true,1.5f);
				NotifyPlayerMove();
			}
			if(_notifyShowAwardTimeOnAllDead)
			{
			}

			_checkAllDead = false;
		}

		UnitDeadEventArgs args = new UnitDeadEventArgs();
		args.sender = gameObject;
		args.dead = ai;

		for(int i=0; i<_eventListeners.Count; ++i)
		{
			_eventListeners[i].OnUnitDead(args);
		}
	}

	private void NotifyPlayerMove()
	{
		(ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer).OnNotifyMove();
	}

	/// <summary>
	/// Called when a wave begins spawning. It first lets the wave pick random groups from the
	/// templates. If BeAnimatorID is set, the start event fires only after that cutscene. Otherwise
	/// it fires at once.
	/// </summary>
	public void OnWaveSpawnStart(SpawnWaveConfig wave)
	{
        wave.RandomSpawnGroupItem(this, randomSpawnWaveTemplate);


        if (wave.BeAnimatorID != 0)
        {
            GameRoutineAnimation.Instance.Playecutscenes(wave.BeAnimatorID, () => 
            {
                if (wave.eventIDOnWaveStart > 0)
                {
                    FireEvent(wave.eventIDOnWaveStart);
                }
            }
            );
        }
        else if (wave.eventIDOnWaveStart > 0)
        {
            FireEvent(wave.eventIDOnWaveStart);
        }
        if (Instance._waves.Length > 0)
        {
            // Shows the target task panel once per indicator, after which isShowedTargetTask
            // blocks it. This needs the first wave in the array to have no intro cutscene, a level
            // other than 100103 and a mode other than target range, whichever wave is starting.
            if (Instance._waves[0].BeAnimatorID == 0 && SectionManager.Instance.CurLevelId != 100103 && GlobalMiscData.Instance._gameMode!= GlobalMiscData.GameMode.TargetRange && !PVEUIManager.Instance.indicator.isShowedTargetTask)
            {
                PVEUIManager.Instance.HideAttackControl(true);
                PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
                PVEUIManager.Instance.indicator.TaskShow();

                PVEUIManager.Instance.indicator.isShowedTargetTask = true;
            }
        }        
	}

	public void OnWaveSpawnEnd(SpawnWaveConfig wave)
	{
        if (wave.eventIDOnWaveFinish > 0)
        {
            FireEvent(wave.eventIDOnWaveFinish);
        }
        
	}
    #endregion

    /// <summary>
    /// Passes the top and bottom lines and their colors on to the UI talk display.
    /// </summary>
    public void TalkFame(Color colorup, string up, Color colordown, string down)
    {
        PVEUIManager.Instance.ShowTalkFarm(colorup, up, colordown, down);
    }
	
	#region TaskEvent - 简易任务事件管理

	/// <summary>
	/// Queues every wave whose eventID matches and whose TaskPhaseID is 0, meaning any phase, or
	/// equal to the current phase. EVENT waves need maxRepeatCount of 0 or less, or CanRepeat.
	/// EVENT_AUTO waves are always queued. These waves are not marked IsQueued, so a wave can be
	/// queued again when its event fires again. Any wave whose TalkFarmId matches shows its talk
	/// lines.
	/// </summary>
	public void OnEventFire(int eventID)
	{
		TaskEventData tedata = new TaskEventData();		
		Singleton<TaskManager>.Instance.OnUpdateTaskPhase(tedata);

        CurEventID = eventID;
        for (int i = 0; i < _waves.Length; ++i)
        {
            SpawnWaveConfig config = _waves[i];
            if (config.eventID == eventID)
            {
                if (config.TaskPhaseID == 0 ||
                    config.TaskPhaseID == Singleton<TaskManager>.Instance.CurTaskPhase)
                {
                    switch (config.activeType)
                    {
                        case SpawnWaveActiveType.EVENT:
                            if (config.maxRepeatCount <= 0 || config.CanRepeat)
                            {
                                _waveQueue.Enqueue(config);
                            }
                            break;
                        case SpawnWaveActiveType.EVENT_AUTO:
                            _waveQueue.Enqueue(config);
                            break;
                    }
                }
            }
            if (config.TalkFarmId == eventID)
            {
                TalkFame(config._upColor, config.keyup, config._downColor, config.keydown);
            }
        }
	}
	
	/// <summary>
	/// Finds the first wave assigned to the current task phase. If it is EVENT or EVENT_AUTO, the
	/// queue is emptied and that wave replaces it, with the same repeat rule as OnEventFire. The
	/// loop stops at that first match whatever its type, so a later wave of the same phase is never
	/// considered.
	/// </summary>
	public void OnTaskPhaseEventFire()
	{	
		TaskEventData tedata = new TaskEventData();		
		Singleton<TaskManager>.Instance.OnUpdateTaskPhase(tedata);
        
        // Reset so the flag reflects the new phase's waves.
        _isAllWaveFinish = false;

        for (int i = 0; i < _waves.Length; ++i)
        {
            SpawnWaveConfig config = _waves[i];
            if (config.TaskPhaseID == Singleton<TaskManager>.Instance.CurTaskPhase)
            {
                switch (config.activeType)
                {
                    case SpawnWaveActiveType.EVENT:
                        _waveQueue.Clear();
                        if (config.maxRepeatCount <= 0 || config.CanRepeat)
                        {
                            _waveQueue.Enqueue(config);
                        }
                        break;
                    case SpawnWaveActiveType.EVENT_AUTO:
                        _waveQueue.Clear();
                        _waveQueue.Enqueue(config);
                        break;
                }
                break;
            }
        }
	}

	#endregion
}


#region TaskLevelEvent 接口数据

/// <summary>
/// Base payload for task events. victim is the object the event concerns.
/// </summary>
public class TaskEventData
{
	public UnityEngine.Object victim;
}

#region euipment
public class TaskEventBarrelData : TaskEventData
{
}

public class TaskEventDoubleHeadShootData : TaskEventData
{
    /// <summary>
    /// Kill count for the double headshot task event.
    /// </summary>
    public int DeadNum;
}
public class TaskEventTribleHeadShootData : TaskEventData
{
    public int deadnum;
}



#endregion

#region achievement
/// <summary>
/// Records which skill type triggered the event.
/// </summary>
public class TaskEventSkillData : TaskEventData
{
	public SkillType skillType;
}

public class TaskEventComboData : TaskEventData
{
    /// <summary>
    /// Combo event data: whether the kill was a headshot and the combo level reached.
    /// </summary>
    public bool isHeadShot;
    public int comboLevel;
	/// <summary>
	/// Gets or sets the gameobject who received combo kill.
	/// </summary>
	/// <value>The killer.</value>
	public ActionController killer;
}
public class TaskEventCombeHeadShoot :TaskEventData
{
    /// <summary>
    /// Headshot combo level and the controller that made the kills.
    /// </summary>
    public int headshootcomboLevel;
    public ActionController killer;
}
public class TaskEventRankLevel : TaskEventData
{
    /// <summary>
    /// Rank level for the rank task event.
    /// </summary>
    public int Ranklevel;
}
#endregion

#region PVEGameEvent
public class GameEventTaskFail : PVEGameEvents.GameEventArgs
{
    /// <summary>
    /// Tasks reported with a task-fail game event. The list starts empty.
    /// </summary>
    public List<Task> list = new List<Task>();
}

public class GameEventTaskWin : PVEGameEvents.GameEventArgs
{
    /// <summary>
    /// Tasks reported with a task-win game event. The list starts empty.
    /// </summary>
    public List<Task> list = new List<Task>();

}
#endregion
#endregion
