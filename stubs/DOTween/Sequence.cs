// Stand-in for DOTween's sequences: tweens and callbacks placed on one timeline (appended after what is there, or
// joined to the last appended; intervals prepended or appended); the sequence moves its children to its own
// position and fires each callback once per loop when its time is passed.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastAppendAt;
        private float _lastPosition = -1f;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        private void Shift(float by)
        {
            foreach (var item in _items) item.at += by;
            _lastAppendAt += by;
        }

        private void Place(float at, Tween tween)
        {
            DOTween.Remove(tween);
            tween.sequenceParent = this;
            tween.isPlaying = true;
            _items.Add(new Item { at = at, tween = tween });
            if (at + tween.FullDuration > duration) duration = at + tween.FullDuration;
        }

        internal Sequence Append(Tween tween) { _lastAppendAt = duration; Place(duration, tween); return this; }
        /// <summary>
        /// Join lines up only with the last appended tween, while DOTween joins at the time of the
        /// last tween, callback or interval added. For example, after appending a 1-second tween
        /// and then AppendInterval(2), Join starts at 0 here but at 1 in DOTween.
        /// </summary>
        internal Sequence Join(Tween tween) { Place(_lastAppendAt, tween); return this; }

        internal Sequence AppendInterval(float interval) { duration += interval; return this; }

        internal Sequence PrependInterval(float interval)
        {
            Shift(interval);
            duration += interval;
            return this;
        }

        private Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            _items.Add(new Item { at = atPosition, callback = callback });
            if (atPosition > duration) duration = atPosition;
            return this;
        }

        internal Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);

        internal override void Apply()
        {
            float p = duration <= 0f ? 0f : EasedFraction() * duration;
            bool wentBack = p < _lastPosition;
            _lastPosition = p;
            if (wentBack)
            {
                // A new loop or a rewind: children go back to where this position puts them, latest first.
                for (int i = _items.Count - 1; i >= 0; i--)
                {
                    var item = _items[i];
                    if (item.at > p) item.fired = false;
                    if (item.tween != null && item.tween.started && item.at + item.tween.FullDuration > p)
                        item.tween.GotoTotal(p - item.at);
                }
            }
            foreach (var item in _items.ToArray())
            {
                if (!active) return;
                if (item.at > p) continue;
                if (item.callback != null)
                {
                    if (item.fired) continue;
                    item.fired = true;
                    item.callback();
                }
                else if (item.tween.active && !(item.tween.isComplete && p - item.at >= item.tween.FullDuration))
                {
                    item.tween.GotoTotal(p - item.at);
                }
            }
        }

        internal void KillChildren()
        {
            foreach (var item in _items)
                if (item.tween != null) item.tween.active = false;
        }
    }
}
