// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions: plain, only what the game calls.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t._ease = ease;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t._sequenced)
            {
                t._loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t._sequenced && !t._started)
            {
                t._delay = delay;
            }
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (t != null && !t._started)
            {
                t._relative = true;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t._active)
            {
                t._onStart = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t._active)
            {
                t._onUpdate = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t._active)
            {
                t.onComplete = action;
            }
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.DoKill(complete);
            }
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t._active && !t._sequenced)
            {
                t._playing = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t._active && !t._sequenced)
            {
                t._playing = true;
            }
            return t;
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || !t._active || t._sequenced)
            {
                return;
            }
            t._playing = andPlay;
            t.Seek(to < 0f ? 0f : to, false);
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t._active && t._playing && !t._complete;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t._active && t._complete;
        }

        public static float Elapsed(this Tween t)
        {
            if (t == null || !t._active)
            {
                return 0f;
            }
            return t.FullPosition;
        }
    }
}
