/*
 * Shows a pop-up list of achievement rows. Init takes the row list, and RefreshAchievement trims
 * and orders it in place through RankAchieve, then gives the table view a row count and a per-row
 * binder and reloads it. Each row is a dictionary read by the keys achive_id, status, param1 and
 * param2, and the ranking unboxes status, param1 and param2 as int. The page closes itself when
 * its close event is raised; the handler is registered on awake and removed on destroy, so it does
 * not outlive the page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

class AchievementPopPage : PopPageBase
{
    public UITableView _tableView;
    private List<Dictionary<string, object>> AchieveItem;
    public override void OnAwake()
    {
        base.OnAwake();
        EventDispatcher.RegEvent(UIEventKeyDef.UI_DAW_AchiveAward_Close, OnCloseBtnClick);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_DAW_AchiveAward_Close, OnCloseBtnClick);
    }

    public override void Init(params object[] options)
    {
        // The caller's list object is stored as is, so the ranking below trims and reorders that
        // same list.
        AchieveItem = (List<Dictionary<string, object>>)options[0];
        RefreshAchievement();
    }

    object[] OnAchieveAward(bool hasCallback, object[] options)
    {
        RefreshAchievement();
        return null;
    }

    void RefreshAchievement()
    {
        // A null list becomes an empty one, so the table shows zero rows instead of failing on
        // Count.
        if (AchieveItem == null)
        {
            AchieveItem = new List<Dictionary<string, object>>();
        }
        RankAchieve(AchieveItem);

        // Both delegates read the AchieveItem field at the moment the table calls them, not a
        // snapshot taken here.
        _tableView.CellTotalOfTable = () =>
        {
            return AchieveItem.Count;
        };

        _tableView.CellRefreshWithIndex = (cell, index) =>
        {
            AchievementsItem _AchievementsItem = (AchievementsItem)cell;
            var data = AchieveItem[index];
            _AchievementsItem.Refresh(data["achive_id"], data["status"], data["param1"]);
        };
        _tableView.Reload();
    }

    /// <summary>
    /// 成就排序
    /// </summary>
    /// <param name="item"></param>
    void RankAchieve(List<Dictionary<string, object>> item)
    { 
        // The rows to drop go first, so that no row is skipped by a removal in the pass below.
        item.RemoveAll(a => (int)a["param2"] == 0 && (int)a["status"] != 2);

        // Bubble pass: when the first row has status 2 the pair is swapped, so those rows move
        // toward the end. Otherwise the pair is swapped when the first row's integer ratio
        // param2/param1 is not above the second's, so higher ratios rise. Example: 3/5 gives 0 and
        // 5/5 gives 1, so 0 <= 1 swaps the 5/5 row ahead; equal ratios also swap.
        for (int i = 0; i <= item.Count - 1; i++)
        {
            for (int j = 0; j < item.Count - i - 1; j++)
            {
                Dictionary<string, object> temp;
                var one = item[j];
                var two = item[j + 1];

                if ((int)one["param2"] == 0 && (int)one["status"] != 2)
                {
                    item.Remove(one);
                }
                else if ((int)two["param2"] == 0 && (int)one["status"] != 2)
                {
                    item.Remove(two);
                }
                else if ((int)one["status"] == 2)
                {
                    temp = one;
                    one = two;
                    two = temp;
                    item[j] = one;
                    item[j + 1] = two;
                }
                else if ((int)one["param2"] / (int)one["param1"] <= (int)two["param2"] / (int)two["param1"] )
                {
                    temp = one;
                    one = two;
                    two = temp;
                    item[j] = one;
                    item[j + 1] = two;
                }
            }
        }
    }

        public void CloseBtnClick()
        {
            this.Close();
        }

        object[] OnCloseBtnClick(bool hasCallback, object[] options)
        {
            this.Close();
            return null;
        }
    }
