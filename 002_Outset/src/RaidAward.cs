/*
 * Holds references to a title, gold and exp text and an awards object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaidAward : WidgetBase
{
    public Text title;

    public Text gold;

    public Text exp;

    public GameObject awards;

}
