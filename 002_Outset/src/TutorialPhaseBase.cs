using UnityEngine;

/// <summary>
/// One tutorial step. While it runs it is PageManager.tutorial, which tells it of every page
/// switch; Close ends it.
/// </summary>
public class TutorialPhaseBase
{
    public virtual void Start(GameObject prefab, SubTutorialManager manager)
    {
    }

    public virtual void OnChangePage(PageBase page)
    {
    }

    /// <summary>
    /// Safe to call more than once.
    /// </summary>
    public void Close()
    {
        if (PageManager.Instance.tutorial == this)
        {
            PageManager.Instance.tutorial = null;
        }
    }
}
