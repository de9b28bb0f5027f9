// Stand-in for DOTween's tween settings: marking a tween recyclable (the stand-in keeps no tween pool, so the tween is
// returned as it is).
namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        public static T SetRecyclable<T>(this T t, bool recyclable = true) where T : Tween { return t; }
    }
}
