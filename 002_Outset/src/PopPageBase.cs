/// <summary>
/// Base of the pop-up pages: Init puts the pop-up on PageManager's pop-up list, and Close takes it
/// off and fades it out before destroying it.
/// </summary>
public class PopPageBase : PageBase
{
    public override void Init(params object[] options)
    {
        FrameWork.Singleton<PageManager>.Instance.PushPopPage(this);
    }

    public override void Close()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPopPage(this);
        DoHide(() => Destroy(gameObject));
    }
}
