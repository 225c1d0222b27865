// Stand-in for the Unity engine's built-in components (Animator, AudioSource, ParticleSystem,
// CanvasGroup) and Sprite: they record their state, nothing is drawn or heard. An animation clip's
// events are scene data, given by the host's scene setup. Unity is not rebuilt here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;
        public string state = "";
        public float stateTime;
        public readonly HashSet<string> triggers = new HashSet<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, (float length, string method)> clipEvents = new Dictionary<string, (float, string)>();
        bool eventFired;

        /// <summary>Scene data: once the state has played for length seconds, method is sent to this object.</summary>
        public void SetClipEvent(string stateName, float length, string method)
        {
            clipEvents[stateName] = (length, method);
        }

        public void Play(string stateName)
        {
            if (stateName != state) Play(stateName, -1, 0);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            stateTime = 0;
            eventFired = false;
        }

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }

        internal void Advance()
        {
            if (speed <= 0) return;
            stateTime += Time.deltaTime * speed;
            if (!eventFired && clipEvents.TryGetValue(state, out var e) && stateTime >= e.length)
            {
                eventFired = true;
                gameObject.SendMessage(e.method);
            }
        }
    }

    /// <summary>A played source that is not muted prints one line naming itself.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (!mute) Console.WriteLine("Sound: " + name);
        }

        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public float time;

        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart) time = 0;
            time += t;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>Art is a blank placeholder with a name and a size.</summary>
    public class Sprite : Object
    {
        public Rect rect;

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            rect = new Rect(0, 0, width, height);
        }
    }
}
