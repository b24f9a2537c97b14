// Stand-in for DOTween's plug-in option structs: type tags of TweenerCore (float, vector and colour tweens); they hold no settings here.
namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }
}
