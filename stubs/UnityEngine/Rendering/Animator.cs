// Stand-in for the Unity engine (UnityEngine.Animator), not the engine itself. It remembers its parameters and
// triggers and plays the clips that whoever builds the scene gives it with AddClip: SetTrigger(name) or Play(hash)
// starts the clip of that name or hash (a trigger with no such clip stays set, and GetBool reads it, as Unity's GetBool
// reads a trigger parameter); each frame the clip advances by Time.deltaTime * speed and every animation event it
// passes is sent to the GameObject by SendMessage(functionName, parameter). A clip that does not loop stops at its end.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        readonly List<AnimationClip> clips = new List<AnimationClip>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        AnimationClip current;
        float time;
        bool finished;
        int started;

        public float speed { get; set; } = 1f;

        /// <summary>Host-facing: gives the Animator a clip (a state) that a trigger or Play of its name starts.</summary>
        public void AddClip(AnimationClip clip) => clips.Add(clip);

        public void SetTrigger(string name)
        {
            var clip = clips.Find(c => c.name == name);
            if (clip != null) Start(clip, 0f);
            else triggers.Add(name);
        }


        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) ? b : triggers.Contains(name);

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            var clip = clips.Find(c => StringToHash(c.name) == stateNameHash || StringToHash("Base Layer." + c.name) == stateNameHash);
            if (clip != null) Start(clip, normalizedTime);
        }

        /// <summary>Back to the start: no clip playing, parameters and triggers cleared.</summary>
        public void Rebind()
        {
            current = null;
            time = 0f;
            started++;
            bools.Clear();
            triggers.Clear();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo { fullPathHash = StringToHash("Base Layer." + current.name) };
        }

        /// <summary>The CRC-32 of the name's UTF-8 bytes.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        void Start(AnimationClip clip, float normalizedTime)
        {
            current = clip;
            time = clip.length * normalizedTime;
            finished = false;
            started++;
        }

        internal override void EngineUpdate()
        {
            if (current == null || finished) return;
            AnimationClip clip = current;
            int run = started;
            float from = time, to = time + Time.deltaTime * speed;
            if (to < clip.length - 1e-4f)
            {
                time = to;
                Fire(clip, run, from, to, false);
                return;
            }
            time = clip.length;
            Fire(clip, run, from, clip.length, true);
            if (started != run) return;
            if (clip.isLooping && clip.length > 0f)
            {
                time = (to - clip.length) % clip.length;
                Fire(clip, run, 0f, time, false);
            }
            else finished = true;
        }

        /// <summary>Sends the events in [from, to) (or [from, to] at the clip's end) while the clip is still playing.</summary>
        void Fire(AnimationClip clip, int run, float from, float to, bool inclusive)
        {
            foreach (var e in clip.events.OrderBy(e => e.time))
            {
                if (started != run || !isActiveAndEnabled) return;
                if (e.time >= from && (e.time < to || (inclusive && e.time <= to)))
                    gameObject.SendMessage(e.functionName, e.Parameter, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
