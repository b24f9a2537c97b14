/*
 * Caller-held handle for an effect id. AudioManager stores the chosen source slot in InstanceId
 * and the resolved path in Path, and ResetInstance returns InstanceId to -1, meaning no slot is
 * held.
 */
using UnityEngine;

namespace Outset
{
	[System.Serializable]
	public class EffectHandler 
	{
		public string EffectId;
		private int _instanceId = -1;
		public EffectTypes EffectType = EffectTypes.TypeDefault;

		public string Path
		{
			get;
			set;
		}

		public int InstanceId
		{
			get { return _instanceId; }
			set { _instanceId = value; }
		}

		public void ResetInstance()
		{
			_instanceId = -1;
		}

		public enum EffectTypes
		{
			TypeDefault = -1,
            TypeAudio = 0,
            TypeParticle = 1,
            TypeCamera = 2,
		}
    }
}
