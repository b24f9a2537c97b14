/*
 * Plain data holders for push notifications: invites to PvP and GvE rooms and friend additions.
 * Each CreateWithJson lets LitJson's JsonMapper fill the public fields whose names match the JSON
 * keys, e.g. "from_id" fills from_id.
 */
using UnityEngine;
using LitJson;

public class PvpInviteFriendNotifyData {
	public int type;
	public int room;
	public int from_id;
	public int gid;

	public static PvpInviteFriendNotifyData CreateWithJson(string json)
	{
		
		PvpInviteFriendNotifyData data = JsonMapper.ToObject<PvpInviteFriendNotifyData>(json);
		
		return data;
	}
}

//Push notify sample : "player_id":1427255377, "friend_id":1427255376
public class AddFriendNotifyData {
	public int player_id;
	public int friend_id;

	public static AddFriendNotifyData CreateWithJson(string json)
	{
		
		AddFriendNotifyData data = JsonMapper.ToObject<AddFriendNotifyData>(json);
		
		return data;
	}
}

public class GvEInviteFriendNotifyData
{
	public int type;
	public int room;
	public int from_id;
	public int gid;
	/// <summary>
	/// Only the GvE invite carries a stage.
	/// </summary>
	public int stage;

	public static GvEInviteFriendNotifyData CreateWithJson(string json)
	{
		
		GvEInviteFriendNotifyData data = JsonMapper.ToObject<GvEInviteFriendNotifyData>(json);
		
		return data;
	}
}
