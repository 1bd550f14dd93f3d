// Stand-in for the Unity engine (UnityEngine.AnimationEvent), not the engine itself: a method (functionName) that
// an Animator calls by SendMessage on its GameObject when its clip passes time (seconds).
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;

        /// <summary>The value handed to the method: the object, string, float or int parameter that was set, else none.</summary>
        internal object Parameter =>
            objectReferenceParameter != null ? objectReferenceParameter
            : !string.IsNullOrEmpty(stringParameter) ? stringParameter
            : floatParameter != 0f ? floatParameter
            : intParameter != 0 ? (object)intParameter
            : null;
    }
}
