// Stand-in for the Unity engine's Animator: it keeps the parameters that scripts set and finds the
// bones by name among the object's descendants. No animation is played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        Chest = 8,
        Head = 10,
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized]
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public bool applyRootMotion { get; set; }

        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;

        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0f;

        /// <summary>The descendant named after the bone, else null.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            return Engine.Subtree(gameObject).Skip(1).Select(go => go.transform).FirstOrDefault(t => t.name == humanBoneId.ToString());
        }
    }
}
