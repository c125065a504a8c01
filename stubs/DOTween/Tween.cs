// Stand-in for DOTween's core (Tween, Tweener, Sequence, DOTween, DOVirtual): plain, only what the game calls.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        OutSine
    }

    public enum RotateMode
    {
        Fast
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal TweenCallback _onStart;
        internal TweenCallback _onUpdate;
        internal TweenCallback _onStepComplete;
        internal object _target;
        internal float _delay;
        internal float _duration;
        internal int _loops = 1;
        internal Ease _ease = Ease.OutQuad;
        internal bool _relative;
        internal bool _unscaled;
        internal bool _active = true;
        internal bool _playing = true;
        internal bool _started;
        internal bool _complete;
        internal bool _delayDone;
        internal bool _sequenced;
        internal float _elapsedDelay;
        internal float _position;
        internal int _completedLoops;

        internal abstract void Capture();
        internal abstract void ApplyRange(float prev, float pos, bool update);
        internal virtual void RestartLoop()
        {
        }

        internal float FullPosition
        {
            get
            {
                int loops = (_position >= _duration && _completedLoops > 0) ? _completedLoops - 1 : _completedLoops;
                return loops * _duration + _position;
            }
        }

        internal float FullDuration
        {
            get { return _loops < 0 ? float.PositiveInfinity : _duration * _loops; }
        }

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null)
            {
                return;
            }
            try
            {
                cb();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        internal void Startup()
        {
            if (_started)
            {
                return;
            }
            _started = true;
            Capture();
            if (_active)
            {
                Fire(_onStart);
            }
        }

        internal void Update(float dt)
        {
            if (!_active || !_playing || _sequenced)
            {
                return;
            }
            if (!_delayDone)
            {
                _elapsedDelay += dt;
                if (_elapsedDelay < _delay)
                {
                    return;
                }
                dt = _elapsedDelay - _delay;
                _delayDone = true;
            }
            Startup();
            if (_active)
            {
                Advance(dt, true);
            }
        }

        // Moves forward by dt through the loops, firing what is passed; top-level tweens die when complete.
        internal void Advance(float dt, bool update)
        {
            if (_complete)
            {
                return;
            }
            if (dt < 0f)
            {
                dt = 0f;
            }
            int guard = 0;
            while (true)
            {
                float prev = _position;
                if (dt >= _duration - _position - 1e-5f)
                {
                    dt = Math.Max(0f, dt - (_duration - _position));
                    _position = _duration;
                }
                else
                {
                    _position += dt;
                    dt = 0f;
                }
                ApplyRange(prev, _position, update);
                if (!_active)
                {
                    return;
                }
                if (_position < _duration)
                {
                    break;
                }
                _completedLoops++;
                Fire(_onStepComplete);
                if (!_active)
                {
                    return;
                }
                if (_loops >= 0 && _completedLoops >= _loops)
                {
                    _complete = true;
                    break;
                }
                _position = 0f;
                RestartLoop();
                if (!_active || (_duration <= 0f && _loops < 0) || ++guard > 10000)
                {
                    break;
                }
            }
            Fire(_onUpdate);
            if (_complete && _active)
            {
                Fire(onComplete);
                if (!_sequenced)
                {
                    DoKill(false);
                }
            }
        }

        // Seeks to a full position (loops included); backwards restarts from 0.
        internal void Seek(float to, bool update)
        {
            _delayDone = true;
            Startup();
            if (!_active)
            {
                return;
            }
            if (to < FullPosition)
            {
                _complete = false;
                _completedLoops = 0;
                _position = 0f;
                RestartLoop();
            }
            Advance(to >= FullDuration ? float.PositiveInfinity : to - FullPosition, update);
        }

        internal void DoKill(bool complete)
        {
            if (!_active)
            {
                return;
            }
            if (complete && _loops >= 0 && !_complete)
            {
                Seek(FullDuration, false);
            }
            _active = false;
            onComplete = null;
            _onStart = null;
            _onUpdate = null;
            _onStepComplete = null;
            KillChildren();
        }

        internal virtual void KillChildren()
        {
        }

        internal bool IsDeadTarget()
        {
            UnityEngine.Object o = _target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }
    }

    public class Tweener : Tween
    {
        internal Action<bool> _capture;
        internal Action<float> _set;

        internal Tweener()
        {
        }

        internal override void Capture()
        {
            if (IsDeadTarget())
            {
                DoKill(false);
                return;
            }
            try
            {
                _capture(_relative);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        internal override void ApplyRange(float prev, float pos, bool update)
        {
            if (IsDeadTarget())
            {
                DoKill(false);
                return;
            }
            float p = _duration > 0f ? pos / _duration : 1f;
            try
            {
                _set(EaseValue(_ease, p));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        internal static float EaseValue(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2.0);
                default:
                    return t;
            }
        }

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, bool, T> resolve)
        {
            Tweener t = new Tweener();
            T from = default(T);
            T to = end;
            t._target = target;
            t._duration = duration;
            t._capture = rel =>
            {
                from = get();
                to = resolve(from, end, rel);
            };
            t._set = e => set(lerp(from, to, e));
            DOTween.Add(t);
            return t;
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float Time;
            public float End;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Done;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastInsert;

        internal Sequence()
        {
            _ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert(_duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(_lastInsert, t);
        }

        public Sequence AppendInterval(float interval)
        {
            _duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _items.Add(new Item { Time = _duration, End = _duration, Callback = callback });
            return this;
        }

        public Sequence Insert(float at, Tween t)
        {
            if (t == null || !t._active || t._sequenced || t == this)
            {
                return this;
            }
            at += t._delay;
            t._delay = 0f;
            t._delayDone = true;
            t._sequenced = true;
            if (t._loops < 0)
            {
                t._loops = 1;
            }
            Item item = new Item { Time = at, End = at + t._duration * t._loops, Tween = t };
            _items.Add(item);
            _lastInsert = at;
            _duration = Math.Max(_duration, item.End);
            return this;
        }

        internal override void Capture()
        {
            if (IsDeadTarget())
            {
                DoKill(false);
                return;
            }
            if (_relative)
            {
                foreach (Item it in _items)
                {
                    if (it.Tween != null)
                    {
                        it.Tween._relative = true;
                    }
                }
            }
        }

        internal override void ApplyRange(float prev, float pos, bool update)
        {
            float cur = prev;
            while (true)
            {
                float next = pos;
                foreach (Item it in _items)
                {
                    if (it.Done)
                    {
                        continue;
                    }
                    if (it.Time > cur && it.Time < next)
                    {
                        next = it.Time;
                    }
                    if (it.End > cur && it.End < next)
                    {
                        next = it.End;
                    }
                }
                for (int i = 0; i < _items.Count; i++)
                {
                    Item it = _items[i];
                    if (it.Done || it.Time > next)
                    {
                        continue;
                    }
                    if (it.Tween == null)
                    {
                        it.Done = true;
                        if (update)
                        {
                            Fire(it.Callback);
                        }
                    }
                    else
                    {
                        Tween t = it.Tween;
                        if (t._active)
                        {
                            t.Startup();
                        }
                        if (t._active)
                        {
                            t.Advance(next >= it.End ? float.PositiveInfinity : next - it.Time - t.FullPosition, update);
                        }
                        if (!t._active || next >= it.End)
                        {
                            it.Done = true;
                        }
                    }
                    if (!_active)
                    {
                        return;
                    }
                }
                if (next >= pos)
                {
                    break;
                }
                cur = next;
            }
        }

        internal override void RestartLoop()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                Item it = _items[i];
                it.Done = false;
                Tween t = it.Tween;
                if (t != null && t._active && t._started)
                {
                    t._complete = false;
                    t._completedLoops = 0;
                    t._position = 0f;
                    t.RestartLoop();
                    t.ApplyRange(0f, 0f, false);
                }
            }
        }

        internal override void KillChildren()
        {
            foreach (Item it in _items)
            {
                if (it.Tween != null)
                {
                    it.Tween.DoKill(false);
                }
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            lock (_tweens)
            {
                _tweens.Add(t);
            }
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            Tween[] list;
            lock (_tweens)
            {
                list = _tweens.ToArray();
            }
            foreach (Tween t in list)
            {
                if (t._active && !t._sequenced)
                {
                    t.Update(t._unscaled ? unscaledDeltaTime : deltaTime);
                }
            }
            lock (_tweens)
            {
                _tweens.RemoveAll(t => !t._active || t._sequenced);
            }
        }

        public static void KillAll()
        {
            Tween[] list;
            lock (_tweens)
            {
                list = _tweens.ToArray();
                _tweens.Clear();
            }
            foreach (Tween t in list)
            {
                if (t._active && !t._sequenced)
                {
                    t.DoKill(false);
                }
            }
        }

        internal static int Kill(object target, bool complete)
        {
            Tween[] list;
            lock (_tweens)
            {
                list = _tweens.ToArray();
            }
            int n = 0;
            foreach (Tween t in list)
            {
                if (t._active && !t._sequenced && ReferenceEquals(t._target, target))
                {
                    t.DoKill(complete);
                    n++;
                }
            }
            return n;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence s = DOTween.Sequence().AppendInterval(delay);
            s._onStepComplete = callback;
            s._unscaled = ignoreTimeScale;
            return s;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return Tweener.Make<float>(null, () => from, v => onVirtualUpdate(v), to, duration, (a, b, e) => a + (b - a) * e, (a, b, rel) => rel ? a + b : b);
        }
    }
}

namespace DG.Tweening.Core
{
    internal static class CoreNamespace
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    internal static class OptionsNamespace
    {
    }
}
