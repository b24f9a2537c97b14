/*
 * Plays scene sound effects through one AudioSource that it adds to its own object in Awake,
 * reachable through a static instance that each Awake overwrites. A request is dropped when the
 * sound setting is off or while an earlier effect is still playing, so effects never cut each
 * other off.
 */
using UnityEngine;

public class SceneSoundEffectManager : MonoBehaviour 
{
	private AudioSource _effectAudioSource;
	public AudioClip _CarBoomSE;
	public AudioClip _SniperAimSE;
	public AudioClip _CivilianShockSE;
	public AudioClip _EnemyShockSE;
	
	private AudioClip _currentSE;
	private static SceneSoundEffectManager _instance;
	
	public static SceneSoundEffectManager Instance
	{
		get{ return _instance;}
	}
	
	void Awake()
	{
		_instance = this;
		
		_effectAudioSource = gameObject.AddComponent<AudioSource>();
	}
	
	public void PlaySceneSEBySoundType(SceneSoundEffect sse)
	{
		// Only a setting value of exactly 1 lets effects play; any other value makes the call do
		// nothing.
		int isOpen = FrameWork.Singleton<LocalDataManager>.Instance.GetSettingSoundState();
		if(isOpen == 1)
		{
			// A new request is ignored, not queued, while the source is busy.
			if(_effectAudioSource.isPlaying)
				return;
			
			AudioClip ac = null;
			switch(sse)
			{
				case SceneSoundEffect.CarBoomSE:
					ac = _CarBoomSE;
					break;
				case SceneSoundEffect.SniperAimSE:
					ac = _SniperAimSE;
					break;
				case SceneSoundEffect.CivilianShockSE:
					ac = _CivilianShockSE;
					break;
				case SceneSoundEffect.EnemyShockSE:
					ac = _EnemyShockSE;
					break;
			}	
			
			if(ac != null)
			{
				_currentSE = ac;
				_effectAudioSource.Stop();
				_effectAudioSource.loop = false;
				_effectAudioSource.clip = ac;
				// The civilian shock clip starts one second late; the other three clips start at
				// once.
				if(sse == SceneSoundEffect.CivilianShockSE)
					_effectAudioSource.PlayDelayed(1.0f);
				else
					_effectAudioSource.Play();
			}
		}
	}
	
	void Update()
	{
		// Forgets the remembered clip as soon as the source reports it is no longer playing.
		if(_effectAudioSource.isPlaying == false && _currentSE != null)
			_currentSE = null;
	}
}
