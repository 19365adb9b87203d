// Stand-in for the game engine's animation: clips whose curves set a field on the object's script
// and whose events are sent as messages. Nothing is drawn; effects end and the gust blows through
// these.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode { Once, Loop }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        // Straight lines between the keys, held flat past either end.
        public float Evaluate(float time)
        {
            // Unity interpolates along each key's tangents, not in straight lines; curves from
            // Linear match, but keys given without tangents do not.
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode = WrapMode.Once;
        internal readonly List<(Type type, string field, AnimationCurve curve)> curves = new List<(Type, string, AnimationCurve)>();
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public float length
        {
            get
            {
                float end = 0;
                curves.ForEach(c => end = Math.Max(end, c.curve.keys[c.curve.keys.Length - 1].time));
                events.ForEach(e => end = Math.Max(end, e.time));
                return end;
            }
        }

        /// <summary>
        /// relativePath is ignored, so a curve always drives the component on this object, where
        /// Unity would target the child at that path.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.Add((type, propertyName, curve));
        }

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip playing;
        float time;

        public void AddClip(AnimationClip clip, string newName)
        {
            clips[newName] = clip;
        }

        public bool Play(string animation)
        {
            if (!clips.TryGetValue(animation, out AnimationClip found) || found == null)
                return false;
            playing = found;
            time = 0;
            Sample();
            return true;
        }

        internal void PlayAutomatically()
        {
            if (playAutomatically && clip != null)
            {
                playing = clip;
                time = 0;
                Sample();
            }
        }

        internal void Advance(float deltaTime)
        {
            if (playing == null)
                return;
            AnimationClip current = playing;
            float from = time, length = current.length;
            time += deltaTime;
            if (current.wrapMode != WrapMode.Loop && time >= length)
                time = length;
            Sample();
            foreach (AnimationEvent e in current.events)
                if ((e.time > from || from == 0 && e.time == 0) && e.time <= time)
                    gameObject.SendMessage(e.functionName);
            if (current.wrapMode == WrapMode.Loop && length > 0)
                time %= length;
            else if (time >= length && playing == current)
                playing = null;
        }

        void Sample()
        {
            foreach ((Type type, string field, AnimationCurve curve) in playing.curves)
            {
                Component target = GetComponent(type);
                FieldInfo f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (target != null)
                    f.SetValue(target, curve.Evaluate(time));
            }
        }

        internal override Component CloneFor(GameObject go)
        {
            Animation a = (Animation)base.CloneFor(go);
            a.clips = new Dictionary<string, AnimationClip>(clips);
            a.playing = null;
            return a;
        }
    }
}
