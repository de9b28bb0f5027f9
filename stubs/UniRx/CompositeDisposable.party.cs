// Stand-in: the capacity form of the constructor (the capacity is only a hint).
namespace UniRx
{
    public sealed partial class CompositeDisposable
    {
        public CompositeDisposable() { }
        public CompositeDisposable(int capacity) { }
    }
}
