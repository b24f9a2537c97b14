using System.Collections.Generic;
using FrameWork;

namespace Outset.Model
{
    /// <summary>
    /// The player's consumable items as the item widgets read them: the StorageManager's own
    /// dictionary, keyed by item id.
    /// </summary>
    public class PropInfoModel : Singleton<PropInfoModel>
    {
        public Dictionary<int, PropInfo> ConsumableDict
        {
            get { return Singleton<StorageManager>.Instance.consumableDict; }
        }
    }
}
