// Stand-in for the Unity engine, written from this project's calls: Animator (holds and reports the
// triggers and bools it is given), AnimatorStateInfo, AnimationEvent and StateMachineBehaviour.
// No clips are played: a host calls OnStateEnter or an animation event method as the Animator would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        readonly HashSet<int> triggers = new HashSet<int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

        public List<string> triggerLog = new List<string>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char ch in name) { h ^= ch; h *= 16777619; }
                int id = (int)h;
                names[id] = name;
                return id;
            }
        }

        static string NameOf(int id) => names.TryGetValue(id, out string n) ? n : id.ToString();

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { triggers.Add(id); triggerLog.Add(NameOf(id)); }
        public void ResetTrigger(int id) => triggers.Remove(id);
        public bool IsTriggerSet(string name) => triggers.Contains(StringToHash(name));

        public void SetBool(int id, bool value) => bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;
    }

    public struct AnimatorStateInfo
    {
    }

    public sealed class AnimationEvent
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
