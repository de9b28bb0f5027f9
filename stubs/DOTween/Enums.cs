// Stand-in for DOTween's ease, loop, update and rotation kinds.
namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum UpdateType { Normal, Late, Fixed, Manual }

    /// <summary>Fast: the shortest way to the end angles; FastBeyond360 and WorldAxisAdd/LocalAxisAdd: the angles as given.</summary>
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
}
