/*
 * A reward cell that shows an icon sprite, a background tinted by the prop's colour value and a
 * count. When the reward is doubled, the count is followed by a green "+N" of the same amount.
 */
using UnityEngine;

using UnityEngine.UI;
public class AwardCell : MonoBehaviour
{

    public Image icon;
    public Text count;

    public Image bg;

    public void OnCreate(Sprite sprite,int count,int color,int id,bool isdouble)
    {
        icon.overrideSprite = sprite;
        bg.color = Outset.ResUtil.GetColorByPropColor(color);
        int countint = 0;
        // For this id only, the count is first converted through MaxChapterAwardInt. Every other
        // id shows the raw count.
        if (id == 900001)
        {
            countint = count.MaxChapterAwardInt();
        }
        else
        {
            countint = count;
        }
        if (isdouble==true)
        {
            // A doubled count of 3 shows "3" followed by a rich-text colour tag around "+3".
            this.count.text = countint.ToString()+"<color=#00FF16FF>+" + countint.ToString()+"</color>";
        }
        else
        {
            this.count.text = countint.ToString();
        }
    }

}
