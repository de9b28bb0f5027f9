// Stand-in for DOTween's callback, getter and setter delegates.
namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);
}
