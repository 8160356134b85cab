// Stand-in for the Unity engine's assets and drawing and sound components: Sprite, AudioClip,
// Texture2D, SpriteRenderer and AudioSource. Nothing is drawn; AudioSource prints what it would play.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            System.Console.WriteLine("[sound] music " + (clip == null ? "none" : clip.name));
        }

        public void PlayOneShot(AudioClip clip)
        {
            System.Console.WriteLine("[sound] " + clip.name);
        }
    }
}
