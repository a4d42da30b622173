// Small working replacement for DOTween (DG.Tweening), not DOTween itself: the linear tweens that src/ makes.
// A tween starts by itself when made, moves its value from where it is to the target over its duration, sets
// the target exactly at the end, then calls OnComplete once. The library's own hidden component advances them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tween
    {
        private readonly float _duration;
        private readonly Action<float> _apply;
        private float _elapsed;
        private bool _realTime;
        private Action _onComplete;

        internal Tween(float duration, Action<float> apply)
        {
            _duration = duration;
            _apply = apply;
            TweenRunner.Add(this);
        }

        public Tween OnComplete(Action action)
        {
            _onComplete = action;
            return this;
        }

        // true runs the tween on real time, so it goes on while timeScale is 0.
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            _realTime = isIndependentUpdate;
            return this;
        }

        public Tween Play() => this;

        // False once it has ended.
        internal bool Advance()
        {
            _elapsed += _realTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (_elapsed < _duration)
            {
                _apply(_elapsed / _duration);
                return true;
            }
            _apply(1);
            _onComplete?.Invoke();
            return false;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner _instance;
        private readonly List<Tween> _tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (!_instance)
                _instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            _instance._tweens.Add(tween);
        }

        private void Update()
        {
            foreach (var tween in _tweens.ToArray())
                if (!tween.Advance())
                    _tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            var start = target.color;
            return new Tween(duration, t => target.color = Color.Lerp(start, endValue, t));
        }

        public static Tween DOColor(this Light target, Color endValue, float duration)
        {
            var start = target.color;
            return new Tween(duration, t => target.color = Color.Lerp(start, endValue, t));
        }

        // Moves the world position.
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.position;
            return new Tween(duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localPosition;
            return new Tween(duration, t => target.localPosition = Vector3.Lerp(start, endValue, t));
        }
    }
}
