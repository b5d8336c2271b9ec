// Stand-in for Unity's VideoPlayer (UnityEngine.Video): holds whether it is playing.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
