// Stand-in for the DragonBones armature renderer: nothing is drawn. An armature remembers what it
// plays; a play of playTimes 1 or more raises "complete" to its listeners after one second a time,
// while 0 and -1 loop. Armatures on inactive objects wait.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string COMPLETE = "complete";
        public string type;
        public AnimationState animationState;
    }

    public class AnimationState
    {
        public string name;
        internal int playTimes;
        internal float time;
    }

    public class Animation
    {
        internal UnityArmatureComponent owner;
        internal AnimationState state;
        public List<string> animationNames { get { return owner.animationNames; } }
        public string lastAnimationName { get { return state?.name; } }

        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            state = new AnimationState { name = animationName, playTimes = playTimes };
            Debug.Log("DragonBones.Play(" + owner.name + ", " + animationName + ", " + playTimes + ")");
            return state;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public List<string> animationNames = new List<string>();
        public int sortingOrder;
        [System.NonSerialized] Animation _animation;
        [System.NonSerialized] internal List<(string type, ListenerDelegate<EventObject> listener)> listeners = new List<(string, ListenerDelegate<EventObject>)>();

        public Animation animation { get { return _animation ?? (_animation = new Animation { owner = this }); } }

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            listeners.Add((type, listener));
        }
    }

    internal static class Clock
    {
        internal static void Tick(float dt)
        {
            foreach (var a in World.objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<UnityArmatureComponent>()))
            {
                var st = a.animation.state;
                if (st == null || st.playTimes < 1 || st.time >= st.playTimes) continue;
                st.time += dt;
                if (st.time < st.playTimes - 1e-4f) continue;
                st.time = st.playTimes;
                var e = new EventObject { type = EventObject.COMPLETE, animationState = st };
                foreach (var l in a.listeners.ToList())
                    if (l.type == EventObject.COMPLETE)
                    {
                        try { l.listener(e.type, e); }
                        catch (System.Exception ex) { Debug.LogException(ex); }
                    }
            }
        }
    }
}
