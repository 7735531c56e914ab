// Stand-in for DOTween (DG.Tweening): a small working replacement with only what the game calls. Tweens move
// their values over scaled game time, stepped each frame by a component of their own; a sequence plays its
// tweens and fires its callbacks at their times.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine,
        OutQuad,
        OutBack
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }

    public abstract class Tween
    {
        internal object m_target;
        internal float m_duration;
        internal Ease m_ease = Ease.OutQuad;
        internal int m_loops = 1;
        internal bool m_paused;
        float m_elapsed;
        int m_loopsDone;

        /// <summary>
        /// Returns nothing here, while DOTween's Pause returns the tween for chaining.
        /// </summary>
        public void Pause()
        {
            m_paused = true;
        }

        /// <summary>
        /// Takes no argument here, while DOTween's Kill(bool complete) can first jump the tween to
        /// its end.
        /// </summary>
        public void Kill()
        {
            Pause();
            DOTween.s_tweens.Remove(this);
        }

        // Plays deltaTime more seconds; true once every loop is done.
        internal bool update(float deltaTime)
        {
            if (m_paused)
            {
                return false;
            }
            m_elapsed += deltaTime;
            while (m_duration > 0 && m_elapsed >= m_duration && (m_loops < 0 || m_loopsDone < m_loops - 1))
            {
                render(m_duration);
                m_elapsed -= m_duration;
                m_loopsDone++;
                restart();
            }
            render(Math.Min(m_elapsed, m_duration));
            return m_loops >= 0 && m_elapsed >= m_duration;
        }

        internal void render(float time)
        {
            apply(m_duration > 0 ? ease(time / m_duration) * m_duration : time);
        }

        float ease(float x)
        {
            switch (m_ease)
            {
                case Ease.Linear:
                    return x;
                case Ease.InSine:
                    return 1 - (float)Math.Cos(x * Math.PI / 2);
                case Ease.OutBack:
                    return 1 + 2.70158f * (x - 1) * (x - 1) * (x - 1) + 1.70158f * (x - 1) * (x - 1);
                default:
                    return 1 - (1 - x) * (1 - x);
            }
        }

        internal abstract void apply(float time);

        internal virtual void restart()
        {
        }

        internal virtual IEnumerable<Tween> tree()
        {
            yield return this;
        }
    }

    public class Tweener : Tween
    {
        Func<Vector3> m_get;
        Action<Vector3> m_set;
        Vector3 m_start;
        Vector3 m_end;
        RotateMode? m_mode;
        bool m_started;

        internal Tweener(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, RotateMode? mode = null)
        {
            m_target = target;
            m_get = get;
            m_set = set;
            m_end = end;
            m_duration = duration;
            m_mode = mode;
            DOTween.add(this);
        }

        internal Tweener(object target, Func<float> get, Action<float> set, float end, float duration)
            : this(target, () => new Vector3(get(), 0, 0), v => set(v.x), new Vector3(end, 0, 0), duration)
        {
        }

        internal override void apply(float time)
        {
            if (!m_started)
            {
                m_started = true;
                m_start = m_get();
                if (m_mode == RotateMode.LocalAxisAdd)
                {
                    m_end = m_start + m_end;
                }
                else if (m_mode == RotateMode.Fast)
                {
                    Vector3 d = m_end - m_start;
                    m_end = m_start + new Vector3(shortest(d.x), shortest(d.y), shortest(d.z));
                }
            }
            m_set(m_start + (m_end - m_start) * (m_duration > 0 ? time / m_duration : 1));
        }

        static float shortest(float degrees)
        {
            return ((degrees % 360) + 540) % 360 - 180;
        }
    }

    public class Sequence : Tween
    {
        class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        List<Item> m_items = new List<Item>();

        internal Sequence()
        {
            m_ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert(m_duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.s_tweens.Remove(t);
            m_items.Add(new Item { at = atPosition, tween = t });
            m_duration = Math.Max(m_duration, atPosition + t.m_duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return InsertCallback(m_duration, callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            m_items.Add(new Item { at = atPosition, callback = callback });
            m_duration = Math.Max(m_duration, atPosition);
            return this;
        }

        internal override void apply(float time)
        {
            foreach (Item item in m_items.Where(i => !i.done && time >= i.at).ToList())
            {
                if (item.callback != null)
                {
                    item.done = true;
                    item.callback();
                }
                else if (!item.tween.m_paused)
                {
                    float local = Math.Min(time - item.at, item.tween.m_duration);
                    item.tween.render(local);
                    item.done = local >= item.tween.m_duration;
                }
            }
        }

        internal override void restart()
        {
            m_items.ForEach(i => i.done = false);
        }

        internal override IEnumerable<Tween> tree()
        {
            return base.tree().Concat(m_items.Where(i => i.tween != null).SelectMany(i => i.tween.tree()));
        }
    }

    public static class DOTween
    {
        internal static List<Tween> s_tweens = new List<Tween>();
        static DOTweenComponent s_component;

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            add(sequence);
            return sequence;
        }

        internal static void add(Tween t)
        {
            if (s_component == null)
            {
                s_component = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            s_tweens.Add(t);
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween t in DOTween.s_tweens.ToList())
            {
                if (t.update(Time.deltaTime))
                {
                    DOTween.s_tweens.Remove(t);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_loops = loops;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition.y, y => target.localPosition.y = y, endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition.z, z => target.localPosition.z = z, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, () => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, mode);
        }

        // Pauses every tween of this target, inside sequences too.
        public static int DOPause(this Transform target)
        {
            List<Tween> found = DOTween.s_tweens.SelectMany(t => t.tree()).Where(t => t.m_target == target).ToList();
            found.ForEach(t => t.Pause());
            return found.Count;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, () => target.color.a, a => target.color.a = a, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new Tweener(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return new Tweener(target, () => target.value, v => target.value = v, endValue, duration);
        }
    }
}
