/// <summary>
/// A window component of a PopView, released with it.
/// </summary>
public interface IWindow
{
    void Dispose();
}
