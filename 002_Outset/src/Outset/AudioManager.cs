/*
 * Plays background music and pooled sound effects for the scene. Awake creates one background
 * AudioSource plus effectTrack effect sources on this object and loads an id-to-path, clip and
 * limit table from the Data/AudioConfig asset. Callers hold an EffectHandler. PlayEffect puts the
 * handler on a free source slot, records it in _usedHandlers and raises a per-id play count capped
 * by the config limit. StopEffect, StopAllEffect, or Update once the source has gone idle, free
 * the slot, reset the handler and lower the count. PlayWin and PlayLose reuse the background
 * source.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace Outset
{
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; the last instance to wake replaces any earlier one.
        /// </summary>
        private static AudioManager _instance;
        private AudioSource _backgroundAudiosource;
        private List<AudioSource> _effectAudiosources;
        private Transform _cameraTransform;
        public AudioResourceDic _resourceDic;
        public AudioClip _backgroundClip;
        public AudioClip _winClip;
        public AudioClip _loseClip;
        public static readonly string playWinEvent = "PlayWin";
        public static readonly string playLoseEvent = "PlayLose";
        /// <summary>
        /// Maps an effect source index to the handler holding that source; a slot counts as busy
        /// while it has an entry here.
        /// </summary>
        private Dictionary<int, EffectHandler> _usedHandlers;
        /// <summary>
        /// Number of effect sources created in Awake; changing it later does not add or remove
        /// sources.
        /// </summary>
        public int effectTrack = 50;

        /**
         * For record which effect id 
         * and the path
         * */
        Dictionary<string,string> _pathDic;
        /// <summary>
        /// Per effect id, _trackDic holds the maximum simultaneous plays from the config and
        /// _onPlayDic the plays currently holding a slot.
        /// </summary>
        Dictionary<string, int> _trackDic;
        Dictionary<string, int> _onPlayDic;
        Dictionary<string, AudioClip> _clipDic;

        #region Properties
        public static AudioManager Instance
        {
            get { return _instance; }
        }
        #endregion

        #region EventHandler
        private void Awake()
        {
            _instance = this;

            _backgroundAudiosource = this.gameObject.AddComponent<AudioSource>();

            _usedHandlers = new Dictionary<int, EffectHandler>();

            // These two are created here, before InitDic fills _trackDic; _pathDic and _clipDic
            // are created inside InitDic.
            _trackDic = new Dictionary<string, int>();
            _onPlayDic = new Dictionary<string, int>();

            _effectAudiosources = new List<AudioSource>();
            for (int i = 0; i < effectTrack; i++)
            {
                AudioSource _australeffect_source = this.gameObject.AddComponent<AudioSource>();
                _effectAudiosources.Add(_australeffect_source);
            }
          InitDic();

          // Starts _backgroundClip looping as soon as the object wakes.
          PlayBackground(true);
        }

        private void Start()
        {
            // PlayWithDistance reads this transform, so it can only be used after Start has run.
            _cameraTransform = PVECameraController.Instance.Core.transform;
        }

        void InitDic()
        {
            _pathDic = new Dictionary<string, string> ();
            _clipDic = new Dictionary<string, AudioClip> ();
            // A missing asset or array leaves the tables empty, and every later PlayEffect then
            // warns and returns without playing.
            AudioResourceDic _dic = ResManager.GetInstance ().Load ("Data/AudioConfig", false) as AudioResourceDic;

            if (_dic != null && _dic.audios != null) {
                for(int i = 0; i < _dic.audios.Length; i++) {                  
                    // Add throws on a duplicate id, so every id in the config must be unique.
                    _pathDic.Add (_dic.audios [i].id, _dic.audios [i].path);
                    _trackDic.Add(_dic.audios [i].id, _dic.audios [i].maxTrack);
                    _clipDic.Add(_dic.audios [i].id, _dic.audios [i].audioClip);
                }
            }
        }
        #endregion

        /// <summary>
        /// 跟随音效，计算距离衰减
        /// </summary>
        /// <param name="audio_transform"></param>
        /// <param name="isLoop"></param>
        public void PlayWithDistance(EffectHandler handler, Transform audio_transform, bool isLoop = false)
        {
            Vector3 voice = audio_transform.position - _cameraTransform.position;
            // The squared distance is compared with 20*20, which avoids a square root.
            float distance = voice.sqrMagnitude;

			/*
			 * 20 * 20 = 400, radius
			 * */
            if(distance < ( 20 * 20))
            {
                // Inside 20 units the divisor is fixed at 600, so volume is 400/600 ≈ 0.67 and a
                // zero distance never reaches the division. At 30 units the squared distance of
                // 900 gives 400/900 ≈ 0.44, falling with the square of distance.
                distance = 24 * 25;
            }

            float volumn = ( 20 * 20) / distance;
            this.PlayEffect(handler, isLoop, volumn);
        }

        /// <summary>
        /// 播放非音频物体的音效
        /// </summary>
        /// <param name="sound_id"></param>
        /// <param name="isLoop"></param>
        public EffectHandler PlayEffect(EffectHandler handler, bool isLoop = false, float volumn = 1.0f)
        {
			//already has an instance playing
            if (handler.InstanceId > -1)
            {
                return handler;
            }

            string path = GetPathById(handler.EffectId);
            if (path == null)
            {
                Debug.LogWarning(string.Format("the audio source not exist! id : {0}", handler.EffectId)); 
                return handler;
            }

            // The path is stored on the handler and used below to load the clip; the clip held in
            // _clipDic is not used on this route.
            handler.Path = path;
            /*
             * max track count
             * */
            int counter = 0;
            _onPlayDic.TryGetValue(handler.EffectId, out counter);
            int _maxTrack = 0;
            _trackDic.TryGetValue(handler.EffectId, out _maxTrack);

            // An id missing from either table reads as 0. With the default limit of 5, a sixth
            // concurrent play of the same id is dropped and the handler keeps InstanceId -1.
            if (counter >= _maxTrack)
            {
                return handler;
            }
            // The count goes up only once a free source has been found for the effect.

            for (int i = 0; i < _effectAudiosources.Count; i++)
            {
                // The first slot without a handler is taken. If all slots are held, nothing plays
                // and the handler comes back with InstanceId -1 and the count unchanged.
                if (!CheckOnPlay(i))
                {
                    // The slot is reserved before the clip loads, so if loading fails it stays
                    // held until Update finds the source idle on the next frame and frees it.
                    handler.InstanceId = i; 
                    _usedHandlers.Add(i, handler);
                    IncreaseAudioPlayCount(handler.EffectId);
                    //since we use path to play, so we add a new function
                    PlayEffectWithFullPath(handler.Path, _effectAudiosources[i], isLoop, volumn);
                    break;
                }
            }
            return handler;
        }

        private bool CheckOnPlay( int index )
        {
            // Busy means reserved by a handler, not whether the AudioSource is currently playing.
            return _usedHandlers.ContainsKey(index);
        }

        private void PlayEffectWithId(string audio_id, AudioSource source, bool isLoop, float volumn)
        {
            AudioClip clip;
            _clipDic.TryGetValue (audio_id, out clip);
            if (clip == null) 
            {
                Debug.LogWarning(string.Format("the effect sound not exist {0}", audio_id));
                return;
            }

            if (source != null)
            {
                source.volume = volumn;
                source.clip = clip;
                source.loop = isLoop;
                source.Play();
            }
        }

        private int IncreaseAudioPlayCount(string audio_id)
        {
            // Stores 1 for an id seen for the first time, otherwise adds 1, and returns the new
            // count.
            int counter = 1;
            if (!_onPlayDic.ContainsKey(audio_id))
            {
                _onPlayDic.Add(audio_id, counter);
            }
            else
            {
                _onPlayDic.TryGetValue(audio_id, out counter);
                _onPlayDic[audio_id] = counter + 1;
            }

            return _onPlayDic[audio_id];
        }

        private int DecAudioPlayCount(string audio_id)
        {
            int counter = 0;
            _onPlayDic.TryGetValue(audio_id, out counter);
            // The count never goes below 0. The final indexer read needs the id to be in the
            // table, which holds for ids that were counted up before.
            if (counter > 0)
            {
                _onPlayDic[audio_id] = counter - 1;
            }

            return _onPlayDic[audio_id];
        }

        /// <summary>
        /// path, for play s
        /// </summary>
        /// <param name="audio_id"></param>
        /// <returns></returns>
        private string GetPathById(string audio_id)
        {
            string path;
            _pathDic.TryGetValue (audio_id, out path);
            if (path == null) 
            {
				Debug.LogWarning(string.Format("the audio source not exist! id : {0}", audio_id));
            }
            return path;
        }

        public void StopEffect( EffectHandler handler )
        {
            // A -1 or out-of-range id does nothing. The count is lowered only if the source still
            // exists, but the slot is freed and the handler reset either way.
            if (handler.InstanceId > -1 && handler.InstanceId < _effectAudiosources.Count )
            {
                AudioSource source = _effectAudiosources[handler.InstanceId];
                if ( source )
                {
                    source.Stop();
                    DecAudioPlayCount(handler.EffectId);
                }

                _usedHandlers.Remove(handler.InstanceId);
                handler.ResetInstance();
            }
        }

        /// <summary>
        /// 通过完整播放路径播放音效
        /// </summary>
        /// <param name="filepath"></param>
        private void PlayEffectWithFullPath(string filepath, AudioSource source, bool isLoop, float volumn)
        {
            //we need some way to load the file
            AudioClip clip = ResManager.GetInstance().Load(filepath, false) as AudioClip;
            // ResManager.Load is called on every play; a failed load returns before the source is
            // touched.
            if (clip == null) 
            {
				Debug.LogWarning(string.Format("the effect sound not exist: {0}", filepath));
                return;
            }

            if (source != null)
            {
                source.volume = volumn;
                source.clip = clip;
                source.loop = isLoop;
                source.Play();
            }
        }

        public void StopAllEffect()
        {
            for (int i = 0; i < _effectAudiosources.Count; i++)
            {
                if (_effectAudiosources[i] && _effectAudiosources[i].isPlaying)
                {
                    _effectAudiosources[i].Stop();
                }
            }

            // Keys are copied into a new list because entries are removed inside the loop, which
            // enumerating the dictionary itself would not allow.
            foreach (int instance_id in new List<int>(_usedHandlers.Keys))
            {
                EffectHandler handler;
                _usedHandlers.TryGetValue(instance_id, out handler);

                if (handler != null)
                {
                    DecAudioPlayCount(handler.EffectId);
                    handler.ResetInstance();
                    _usedHandlers.Remove(instance_id);
                }
            }
        }

        #region 播放背景音乐
        public void PlayBackground(string filepath, bool isLoop = true)
        {
            // Replaces the background clip with one loaded from the given path.
            AudioClip clip = ResManager.GetInstance().Load(filepath, false) as AudioClip;
            _backgroundAudiosource.clip = clip;
            _backgroundAudiosource.loop = isLoop;
            _backgroundAudiosource.Play();
        }

        public void PlayBackground(bool isLoop = true)
        {
            _backgroundAudiosource.clip = _backgroundClip;
            _backgroundAudiosource.loop = isLoop;
            _backgroundAudiosource.Play();
        }

        public void StopBackground()
        {
            _backgroundAudiosource.Stop();
        }

        public void PauseBackground()
        {
            if(_backgroundAudiosource.isPlaying)
            {
                _backgroundAudiosource.Pause();
            }
        }

        public void ResumeBackground()
        {
            // Guarded so that resuming a source that is already playing does nothing.
            if(!_backgroundAudiosource.isPlaying)
            {
                _backgroundAudiosource.UnPause();
            }
        }
        #endregion

        #region 播放输赢音效
        public void PlayWin()
        {
            // Win and lose clips take over the background source with looping off, replacing the
            // background track until PlayBackground sets it again.
            _backgroundAudiosource.Stop();
            _backgroundAudiosource.clip = _winClip;
            _backgroundAudiosource.loop = false;
            _backgroundAudiosource.Play();
        }

        public void PlayLose()
        {
            _backgroundAudiosource.Stop();
            _backgroundAudiosource.loop = false;
            _backgroundAudiosource.clip = _loseClip;
            _backgroundAudiosource.Play();
        }
        #endregion

        #region Update
        /// <summary>
        /// 音效播放管理
        /// </summary>
        private void Update()
        {
            //音效
            for (int i = 0; i < _effectAudiosources.Count; i++)
            {
                // Every frame, each idle effect source releases its handler. This is how a
                // finished non-looping effect, or one whose clip failed to load, gives back its
                // slot and count.
                AudioSource _audio = _effectAudiosources[i];
                if (_audio && !_audio.isPlaying)
                {
                    EffectHandler _usedHandler;
                    _usedHandlers.TryGetValue( i, out _usedHandler);
                    if (_usedHandler != null)
                    {
						//上一次播放的已经完成，重置实例，因为统一了句柄接口，统一成StopEffect；
                        _usedHandler.ResetInstance();
                        _usedHandlers.Remove(i);
						DecAudioPlayCount(_usedHandler.EffectId);
                    }

                    if (_audio.clip != null)
                    {
                        // Clearing the clip drops the source's reference to the clip that has
                        // finished.
                        _audio.clip = null;
                    }
                }
                _audio = null;
            }
        }
        #endregion

        private void OnDestroy()
        {
            _effectAudiosources.Clear();
            _effectAudiosources = null;
            _usedHandlers.Clear();
            _usedHandlers = null;

            _pathDic.Clear();
            _pathDic = null;
            _trackDic.Clear();
            _trackDic = null;
            _onPlayDic.Clear();
            _onPlayDic = null;
        }
    }
}
