/*
 * Popup page that only adds a close handler, which calls Close; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class MissPage : PopPageBase
{
    void Start()
    {
    }

    public override void Init(params object[] options)
    {
        base.Init(options);

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickClose()
    {
        Close();
    }
}
