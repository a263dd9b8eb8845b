// Stand-in for the Unity engine: an audio source that plays nothing.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public void Play() { }
    }
}
