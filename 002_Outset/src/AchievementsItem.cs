using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// One row of the achievement list: title, progress and whether it is done (its reward can be claimed).
/// </summary>
public class AchievementsItem : UITableCell
{
    public Label title;
    public Text progress;
    public GameObject done;

    /// <summary>
    /// The arguments are the player_achivement columns achive_id, status and param1.
    /// </summary>
    public void Refresh(object achiveId, object status, object param1)
    {
        Achivement achivement = DAO<Achivement>.GetById(System.Convert.ToInt32(achiveId));
        title.Key = achivement.title;
        progress.text = param1 + "/" + achivement.param1;
        done.SetActive(System.Convert.ToInt32(status) == Constant.achieve_finish);
    }
}
