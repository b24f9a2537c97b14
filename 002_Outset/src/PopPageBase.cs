/// <summary>
/// Base of the pop-up pages: Init puts the pop-up on PageManager's pop-up list, and Close takes it
/// off and fades it out before destroying it.
/// </summary>
public class PopPageBase : PageBase
{
    public override void Init(params object[] options)
    {
        // Only a pop-up shown under PopUI is listed; a PopPageBase shown as a page (the store) is not.
        if (transform.parent == FrameWork.Singleton<PageManager>.Instance.popUI)
            FrameWork.Singleton<PageManager>.Instance.PushPopPage(this);
    }

    public override void Close()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPopPage(this);
        DoHide(() => Destroy(gameObject));
    }
}
