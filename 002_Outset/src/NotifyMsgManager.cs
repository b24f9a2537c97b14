/*
 * Singleton store of pending PvP and GvE invite notifications. The properties hand out the live
 * lists, so callers read or add to them directly, and the remove methods drop entries.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

	public class NotifyMsgManager : FrameWork.Singleton<NotifyMsgManager>
	{
		//Singleton<NotifyMsgManager>is the base singleton class.

	private List<PvpInviteFriendNotifyData> _inviteFriendNotifyList = new List<PvpInviteFriendNotifyData>();
	private List<GvEInviteFriendNotifyData> _gveInviteFriendNotifyList = new List<GvEInviteFriendNotifyData>();

	public List<PvpInviteFriendNotifyData> InviteFriendNotifyList{
		get{return _inviteFriendNotifyList;}
	}

	public List<GvEInviteFriendNotifyData> GvEInviteFriendNotifyList{
		get{return _gveInviteFriendNotifyList;}
	}

	public void Init(){

	}

	void Awake(){
	}

	void OnDestroy(){

	}

	public void RemoveInviteFriendNotify(PvpInviteFriendNotifyData item)
	{
		// Removes the first entry equal to item; with no Equals override shown, that means the
		// same object.
		_inviteFriendNotifyList.Remove(item);
	}

	public void RemoveGvEInviteFriendNotify(int fromId){
		RemoveGvEInviteFriendNotifyWithFromId(fromId);
	}

	private void RemoveGvEInviteFriendNotifyWithFromId(int fromId) {
		// Stops after the first match, so only one invite from that sender is removed even if
		// several are queued.
		for (var i = 0; i < _gveInviteFriendNotifyList.Count; i++) {
			if (_gveInviteFriendNotifyList[i].from_id == fromId) {
				_gveInviteFriendNotifyList.RemoveAt(i);
				break;
			}
		}
	}
}
