/*
 * Widget whose TeamEnter handler opens the page named TeamPage and does not read its button
 * argument.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;


public class Copper : WidgetBase
{
    Button _Btn;
    public void TeamEnter(Button btn)
    {
        PageManager.Instance.GoPage("TeamPage");
    }
}
