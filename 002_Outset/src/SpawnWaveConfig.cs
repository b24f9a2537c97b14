/*
 * Holds inspector data for enemy spawn waves together with each wave's runtime state. A TaskLevel
 * polls CheckIsActive until the wave starts, then calls UpdateSpawn each time, which spawns at
 * most one vehicle or one item per call under an interval and an alive-bot cap. Once every vehicle
 * and item has been handled, CheckWaveFinish resets the wave, counts the repeat and reports the
 * end to the TaskLevel. Spawned units are tracked by instance id until OnUnitDead removes them,
 * and RandomSpawnGroupItem can swap in a weighted random set of items beforehand.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TeammateReceiveEventID
{
	public int WaveEventID;//收到的波次激活id
}

/// <summary>
/// A wave works through these in array order, each one waiting _intervalTime seconds after the
/// wave's previous spawn.
/// </summary>
[System.Serializable]
public class SpawnItem
{
	[Tooltip("出生点")]
	public GameObject _spawnPoint;
	public SPawnType _spawnType;
	[Tooltip("出生间隔")]
	public float _intervalTime;

	[Tooltip("数据库ID")]
	public int _dbId;
	
	[Range(0, 1)]
	[Tooltip("攻击佣兵几率")]
	public float _atkLansChance;

	[Tooltip("友军接受EventID组,仅友军使用")]
	public TeammateReceiveEventID[] WaveEventIDs;

	//出生的怪物死亡后允许多大几率重复出生，最大次数限制
	public bool _autoRespawn;
	public int _maxRespawnTime;
	[HideInInspector]
	public int _incLevel;
	[HideInInspector]
	public bool _isRandomSpawn;
	private int _respawnTime;
	
	/// <summary>
	/// Kept out of serialization; the back-reference to the owning wave is set at runtime by either
	/// Init method.
	/// </summary>
	[System.NonSerialized]
	public SpawnWaveConfig _myWave;
	
	public void Init(SpawnWaveConfig wave)
	{
		this._myWave = wave;
	}
	
	/// <summary>
	/// With _intervalTime 1.5 and lastSpawnTime 10, spawning is allowed from Time.time 11.5 on.
	/// </summary>
	public bool CanSpawn(float lastSpawnTime)
	{
		return (Time.time - lastSpawnTime) >= this._intervalTime;
	}
		
	/// <summary>
	/// Only point, type, interval and respawn settings are copied; the id, attack chance, event
	/// ids, level and wave link keep their defaults.
	/// </summary>
	public SpawnItem Clone()
	{
		SpawnItem si = new SpawnItem();
		si._spawnPoint = this._spawnPoint;
		si._spawnType = this._spawnType;
		si._intervalTime = this._intervalTime;
		si._autoRespawn = this._autoRespawn;
		si._maxRespawnTime = this._maxRespawnTime;
		return si;
	}
	
}
/// <summary>
/// A keyed set of items that RandomSpawnGroupItem can put into a wave in place of its own.
/// </summary>
[System.Serializable]
public class SpawnWaveGroup
{
	public int key;
	public SpawnItem[] spawnItems;
}
/// <summary>
/// The group with this key is picked with a chance of weight divided by the sum of all weights.
/// </summary>
[System.Serializable]
public class RandomGroupItem
{
	public int key;
	public int weight;
}

[System.Serializable]
public class SpawnWaveConfig
{
	[Tooltip("是否参与检查出兵完成")]
	public bool isCheckFinish = true;
	/// <summary>
	/// Zero switches the cap off both when the wave activates and when it spawns.
	/// </summary>
	[Tooltip("场上活的bot数量限制")]
	public int checkMaxAliveBotInScene = 5;
	[Tooltip("生效延迟时间，到达时激活")]
	public float waveDelay = 2.0f;
	[Tooltip("是否随机出兵")]
	public bool isRandomSpawn;
	[Tooltip("随机出兵配置信息")]
	public RandomGroupItem[] randomGroup;
	public SpawnItem[] spawnItems;
	public VehicleItem[] vehicleSpawns;
	[Tooltip("备注名称")]
	public string waveName;
	[Tooltip("波数成长等级")]
	public int incLevel;
	[Tooltip("生效类型")]
	public SpawnWaveActiveType activeType;
	[Tooltip("本波最大重复次数")]
	public int maxRepeatCount;
	[Tooltip("当收到此事件ID时，本波激活")]
	public int eventID;
    [Tooltip("本波激活时触发的事件ID")]
	public int eventIDOnWaveStart;
	[Tooltip("本波完成时触发的事件ID")]
	public int eventIDOnWaveFinish;
	[Tooltip("本波全部死亡时触发的事件ID")]
    public int eventIDOnWaveAllDead;
	[Tooltip("场上所有兵死亡时触发的事件ID")]
	public int eventIDOnAllDead;
	
	[Tooltip("是否使用全局命中率，默认开启")]
	public bool UseGlobalHitRate = true;
	
    [Tooltip("出兵方式：团队出兵或单个出兵")]
	public SpawnQueueType spawnQueueType;
	[Tooltip("任务阶段ID与数据库相对应")]
	public int TaskPhaseID;	
	
	[Tooltip("本波前过场动画ID")]
	public int BeAnimatorID;
	
	[Tooltip("本波后过场动画ID")]
	public int AfAnimatorID;
	
	[Tooltip("文字id")]
	public int TalkFarmId;
	[Tooltip("上方文字内容")]
    public string keyup;
    [Tooltip("下方文字内容")]
    public string keydown;
	[Tooltip("上方文字颜色")]
	public Color _upColor = Color.white;
	[Tooltip("下方文字颜色")]
	public Color _downColor = Color.red;
	
	/// <summary>
	/// Runtime state, reset when CheckIsActive starts the wave and again by Finish when it ends.
	/// </summary>
	private bool _actived = false;
	private bool _isQueued = false;
	private bool _isFinished = false;
    private int _repeatCount;
	private int _currentSpawnIndex = 0;
	private int _curSpawnVehicleIndex = 0;
	
    private ushort _ownerUnitId;

    private float _lastSpawnTime;
	private float _lastSpawnVehicleTime;

	/// <summary>
	/// Units from this wave that still count as alive, keyed by Unity instance id.
	/// </summary>
	Dictionary<int, GameObject> dictAliveBots = new Dictionary<int, GameObject>();

	public bool HasVehicle
    {
		get
		{
			return vehicleSpawns != null && vehicleSpawns.Length > 0;
		}
	}

	public int RepeatCount
    {
		get
		{
			return this._repeatCount;
		}
	}

	public bool IsQueued
    {
		get
		{
			return this._isQueued;
		}
		set
		{
			this._isQueued = value;
		}
	}

	/// <summary>
	/// 波次开始出兵时，初始化自身信息
	/// </summary>
	public void Init()
	{
		// RandomSpawnGroupItem calls this again after replacing spawnItems, so new items also
		// point at this wave.
		for(int j = 0; j < spawnItems.Length; j++)
		{
			spawnItems[j]._myWave = this;
		}
	}

	public bool IsFinished
	{
		get
		{
			return this._isFinished;
		}
	}

	public bool CanRepeat
    {
		get
		{
			// With maxRepeatCount 3 this is still true after two finishes and false after the
			// third.
			return this._repeatCount < this.maxRepeatCount;
		}
	}

	bool _vehicleStart
    {
		get
		{
			// True only when every vehicle item has started, and also for an empty vehicle array.
			int startCountTotal = 0;
			for(int i = 0; i < vehicleSpawns.Length; i++)
            {
				if(vehicleSpawns[i].IsStart)
                {
					startCountTotal++;
				}
			}
			return startCountTotal == vehicleSpawns.Length;
		}
	}

	public int GetAlivedBotsCount()
	{
		return this.dictAliveBots.Count;
	}

	private int GetSpawnItemsCount()
    {
		// Counts each infantry item plus every passenger item listed on each vehicle, which squad
		// activation compares with the cap.
		return this.spawnItems.Length + VehicleSpawnItemsCount();
	}

	private int VehicleSpawnItemsCount()
    {
		int totalCount = 0;
		for(int i = 0; i < vehicleSpawns.Length; i++)
        {
			totalCount += vehicleSpawns[i].SpawnItems.Length;
		}
		return totalCount;
	}
	
	/// <summary>
	/// 判定波次是否激活
	/// 满足出兵条件时，激活波次
	/// </summary>
	/// <param name="manager"></param>
	/// <returns></returns>
	public bool CheckIsActive(TaskLevel manager)
    {
        // Once active, later calls return true without re-running the start logic until Finish
        // clears the flag.
        if (!_actived)
        {
            switch (spawnQueueType)
            {
                //团队出兵
                case SpawnQueueType.SQUAD:
                    if(checkMaxAliveBotInScene == 0) //出兵出死所配置的兵数为一波
                    {
                        _actived = true;
                    }
                    else if(manager.AlivedBots + GetSpawnItemsCount() <= checkMaxAliveBotInScene)//场上活着的兵加上要出的兵不能超过配置数则出
                    {
                        _actived = true;
                    }
                    break;
                //单兵出兵
                case SpawnQueueType.ONE_BY_ONE:
                    // Single spawning starts at once; the cap is then applied before each spawn in
                    // UpdateSpawn.
                    _actived = true;
                    break;
            }
            if (_actived)
            {
                this._currentSpawnIndex = 0;
				this._curSpawnVehicleIndex = 0;
                // Both timers start at activation, so the first item and first vehicle still wait
                // their full intervals.
                this._lastSpawnTime = Time.time;
				this._lastSpawnVehicleTime = Time.time;
                this._isFinished = false;
                manager.OnWaveSpawnStart(this);
            }
        }
        return _actived;
    }

	private void AddEnemy(int InstancdID, GameObject obj)
	{
		// Dictionary.Add throws if the same instance id is added twice.
		dictAliveBots.Add(InstancdID, obj);
	}

	/// <summary>
	/// 判定某兵种是否在此波次的统计内，如在统计内，则移出
	/// </summary>
	/// <param name="unit">Unit.</param>
	public bool OnUnitDead(GameObject unit)
	{
        if (null == unit)
        {
            return false;
        }
        // True only when the unit was counted by this wave; null and units from other waves give
        // false.
        return dictAliveBots.Remove(unit.GetInstanceID());
	}

	private void Finish(TaskLevel manager)
	{
		// The level's all-dead check is started only for a positive event id.
		if(eventIDOnAllDead > 0)
		{
			manager.StartAllDeadCheck(eventIDOnAllDead, false);
		}
	
		this._actived = false;
		this._currentSpawnIndex = 0;
		this._curSpawnVehicleIndex = 0;
		// This count is what CanRepeat compares with maxRepeatCount.
		this._repeatCount++;
		this._isFinished = true;
		
		// Clearing IsStart lets the vehicles be spawned again if the wave runs once more.
		for(int i = 0; i < vehicleSpawns.Length; i++)
        {
            vehicleSpawns[i].IsStart = false;
		}
	}

	public bool CheckWaveFinish(TaskLevel manager)
    {
		// The wave ends when both indices have passed the ends of their arrays, that is when every
		// item has been spawned or attempted, whether or not the units are still alive.
		if(this._currentSpawnIndex < this.spawnItems.Length || this._curSpawnVehicleIndex < this.vehicleSpawns.Length)
		{
			return false;
		}
		Finish(manager);

		manager.OnWaveSpawnEnd(this);

		return true;
	}
	
	public void ActiveVehicle(VehicleItem vehicle, TaskLevel manager, Route route)
	{
		VehicleController ctrl = vehicle.VehicleObject.GetComponent<VehicleController>();
		// Seats no more riders than the vehicle holds; with 6 items and room for 4, only the first
		// 4 are spawned.
		int min = Mathf.Min(vehicle.SpawnItems.Length, ctrl.vehicle.MaxPassengerCount);
		ctrl.vehicle.SeatSide = route.seatType;
		for(int i = 0; i < min; i++)
        {
            vehicle.SpawnItems[i]._incLevel = incLevel;
            GameObject spawned = manager.Spawn(vehicle.SpawnItems[i]);//出兵
            if(null != spawned)
            {
                this._lastSpawnTime = Time.time;
                this._lastSpawnVehicleTime = Time.time;
                AddEnemy(spawned.GetInstanceID(), spawned);
                ActionController aiBehaviorCtrl = spawned.GetComponent<ActionController>();
                // Each rider's own AI is switched off before it is loaded into the vehicle.
                aiBehaviorCtrl._aiAgent.DisableAI();
                ctrl.vehicle.LoadPassenger(aiBehaviorCtrl);
            }
		}
		VehicleMoveAgent agent = vehicle.VehicleObject.GetComponent<VehicleMoveAgent>();
		agent.MovePath = route;
        // Only UAV vehicles get a separate attack route besides the move path.
        if (vehicle._type == SPawnType.UAV)
        {
            agent.AttackPath = vehicle.AttackPath.GetComponent<Route>();
        }
		agent.StartMove();
        vehicle.IsStart = true;
    }

	// 玩家事件通知
	public void OnPlayerEvent(AIPlayer player, PlayerEvent evtType)
	{
		// Forwards the event to each tracked unit that still exists and has a BotAgent.
		foreach(KeyValuePair<int, GameObject> pair in dictAliveBots)
		{
            if (pair.Value != null)
            {
                var behavior = pair.Value.GetComponent<BotAgent>();
                if (behavior != null)
                {
                    behavior.OnPlayerEvent(player, evtType);
                }
			}
		}
	}
	
	/// <summary>
	/// 更新出生内容,出自己所管辖的兵
	/// </summary>
	/// <param name="manager">Manager.</param>
	public void UpdateSpawn(TaskLevel manager)
    {
		// 完成就不用做
		if(this.CheckWaveFinish(manager))
		{
			return;			
		}

		// Nothing spawns while the level's alive count is at or above the cap.
		if(checkMaxAliveBotInScene > 0 && manager.AlivedBots >= checkMaxAliveBotInScene)
		{
			return;	
		}

		// Vehicles come first: items in spawnItems are handled only after every vehicle has
		// started.
		if(this.HasVehicle && !this._vehicleStart)
        {
			if(this._curSpawnVehicleIndex >= this.vehicleSpawns.Length)
			{
                return;
			}
			VehicleItem vehicle = this.vehicleSpawns[this._curSpawnVehicleIndex];
			// A vehicle waits for its own interval, measured from the last vehicle spawn.
			if(vehicle != null && !vehicle.CanSpawn(this._lastSpawnVehicleTime))
			{
				return;
			}

            this._lastSpawnVehicleTime = Time.time;
            GameObject obj = TaskLevel.SpawnVehicle(vehicle);
            Vehicle v = obj.GetComponent<Vehicle>();
            v.MyWave = this;
            v.MyLevel = manager;
            v.SpawnConfig = vehicle;

			vehicle.VehicleObject = obj;
            ActiveVehicle(vehicle, manager, vehicle.MovePath.GetComponent<Route>());
            // Only vehicles flagged CheckDead are tracked here and added to Pawn.AlivedPawns.
            if (vehicle.CheckDead)
            {
                AddEnemy(obj.GetInstanceID(), obj);
                Pawn.AlivedPawns.Add(obj.GetComponent<VehicleController>());
            }

			// One vehicle is spawned per call at most.
			this._curSpawnVehicleIndex++;
		}
		else
		{
			if(this._currentSpawnIndex >= this.spawnItems.Length)
			{
                return;
			}

            SpawnItem itm = this.spawnItems[this._currentSpawnIndex];
			if(itm != null && !itm.CanSpawn(this._lastSpawnTime))
			{
				return;
			}
			

            itm._incLevel = incLevel;
			
            this._lastSpawnTime = Time.time;
			// The index moves on before the spawn, so an item whose spawn returns null is skipped
			// and not retried.
			this._currentSpawnIndex++;
			
			GameObject spawned = manager.Spawn(itm);//出兵

			if (null != spawned && itm._spawnType != SPawnType.FriendlyForces)
            {   // 友军不可计入统计，因为要保证在场上Bot小于设置的数量
                AddEnemy(spawned.GetInstanceID(), spawned);
            }
			
			//全局命中率
			if(spawned != null && UseGlobalHitRate)
			{
				BotAgent agt = spawned.GetComponent<BotAgent>();
				if(agt != null)
				{
					agt.StartFlushHitChance();
				}
			}
		}
	}

	public bool RandomSpawnGroupItem(TaskLevel level, SpawnWaveGroup[] template)
	{
		// Returns false and changes nothing when random spawning is off or no groups are
		// configured.
		if(!this.isRandomSpawn || this.randomGroup.Length == 0)
			return false;
			
		int totalWeight = 0;
		int i;
		for(i = 0; i < this.randomGroup.Length; i++)
			totalWeight += this.randomGroup[i].weight;
			
		// With weights 3 and 7 the total is 10 and the integer Random.Range gives 0 to 9, so 0 to
		// 2 picks the first group and 3 to 9 the second.
		int ra = Random.Range(0, totalWeight);
        
		// On the first call ever, ra is forced to 0, which picks the first group with a weight
		// above zero.
		if(IsNewPlayer)
		{
		  	ra = 0;
		}
		int offsetWeight = 0;
		for(int j = 0; j < this.randomGroup.Length; j++)
		{
			offsetWeight += this.randomGroup[j].weight;
				
			if(ra < offsetWeight)
			{
				// If no template has the chosen key, the loop goes on to later groups, whose
				// running weight also exceeds ra, so the next group with a matching template is
				// used.
				for(int m = 0; m < template.Length; m++)
				{
					if(template[m].key == this.randomGroup[j].key)
					{
						// The wave now shares the template's array itself, and Init points those
						// items at this wave.
						this.spawnItems = template[m].spawnItems;
						this.Init();
						return true;
					}
				}
			}
		}
		
		// Reached when all weights are zero or no chosen key matches any template.
		return false;
	}
	
	/// <summary>
	/// Once the key exists this resets it to 0 and returns false, so it is true only on the first
	/// call, when the key is missing; that call creates the key.
	/// </summary>
	private bool IsNewPlayer{
	
		get{
		   string key = "IsFirstPlayBossIn";
		   if(PlayerPrefs.HasKey(key))
		   {
		       PlayerPrefs.SetInt(key, 0);
		   }else
		   {
		   	   PlayerPrefs.SetInt(key, 0);
		   	   return true;
		   }
		   return false;
		}
	}	
		
}
