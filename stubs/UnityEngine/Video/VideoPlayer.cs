// Stand-in for the Unity engine (UnityEngine.Video.VideoPlayer), not the engine itself: shows nothing, but while
// playing its time advances with the frames, and when the clip's length has passed it raises loopPointReached and
// then starts over (isLooping) or stops.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public VideoClip clip { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public Camera targetCamera { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        /// <summary>Seconds played since the start of the clip.</summary>
        public double time { get; private set; }

        public void Play() => isPlaying = true;

        internal override void EngineUpdate()
        {
            if (!isPlaying || clip == null) return;
            time += Time.deltaTime;
            if (time < clip.length) return;
            if (isLooping) time -= clip.length;
            else { time = clip.length; isPlaying = false; }
            loopPointReached?.Invoke(this);
        }
    }
}
