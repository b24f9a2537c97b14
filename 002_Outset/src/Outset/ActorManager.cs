using System.Collections.Generic;
using FrameWork;

namespace Outset
{
    /// <summary>
    /// Registry of the battle's units by group; the unit registered as LocalPlayer is the player.
    /// </summary>
    public class ActorManager : Singleton<ActorManager>
    {
        private readonly Dictionary<GROUP_ID, List<ActionController>> _groups = new Dictionary<GROUP_ID, List<ActionController>>();
        private ActionController _localPlayer;

        public ActionController LocalPlayer
        {
            get { return _localPlayer; }
        }

        /// <summary>
        /// Puts the unit in its group and gives its agent the group; dead units left over from
        /// an earlier battle are dropped from the list first.
        /// </summary>
        public void RegisterActor(ActionController actor, GROUP_ID groupId)
        {
            List<ActionController> list;
            if (!_groups.TryGetValue(groupId, out list))
            {
                list = new List<ActionController>();
                _groups.Add(groupId, list);
            }
            list.RemoveAll(a => a == null);
            if (!list.Contains(actor))
            {
                list.Add(actor);
            }
            if (actor._aiAgent != null)
            {
                actor._aiAgent._groupId = groupId;
            }
            if (groupId == GROUP_ID.LocalPlayer)
            {
                _localPlayer = actor;
            }
        }
    }
}
