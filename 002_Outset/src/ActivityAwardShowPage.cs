using UnityEngine;
using Outset;

/// <summary>
/// Popup shown after a sign-in day is claimed. Option is the day's NewbieSignAward; each of its items
/// (item1..item6 with an id) shows as an award cell.
/// </summary>
public class ActivityAwardShowPage : PopPageBase
{
	public GameObject giftContent;
	public GameObject awardWidgetPrefab;

	public override void Init(params object[] options)
	{
		base.Init(options);

		NewbieSignAward award = (NewbieSignAward)options[0];
		int[,] items = {
			{ award.item1_id, award.item1_rev_id, award.item1_num },
			{ award.item2_id, award.item2_rev_id, award.item2_num },
			{ award.item3_id, award.item3_rev_id, award.item3_num },
			{ award.item4_id, award.item4_rev_id, award.item4_num },
			{ award.item5_id, award.item5_rev_id, award.item5_num },
			{ award.item6_id, award.item6_rev_id, award.item6_num },
		};
		for (int i = 0; i < items.GetLength(0); ++i)
		{
			if (items[i, 0] == 0)
				continue;
			GameObject go = GameObject.Instantiate(awardWidgetPrefab);
			go.transform.SetParent(giftContent.transform, false);
			go.GetComponent<AwardWidget>().Init(new AwardData { id = items[i, 0], rev = items[i, 1], count = items[i, 2] });
		}
	}

	public void OkBtnClicked()
	{
		Close();
	}
}
