// Stand-in for Unity's built-in components and assets (audio, particles, animation, canvas, camera, textures): nothing is drawn or heard, plays are printed.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;

        public void PlayOneShot(AudioClip oneShot)
        {
            Engine.Print("[sound] " + oneShot.name);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            Engine.Print("[sound] " + oneShot.name + " at volume " + volumeScale);
        }

        public void Play()
        {
            Engine.Print("[sound] " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : string.Empty));
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, where Stop halts the clip the source is playing.
        /// </summary>
        public void Stop()
        {
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    public class Animation : Behaviour
    {
        public void Play()
        {
        }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string trigger)
        {
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This stub returns the first awake Camera on an active object and never checks the
        /// MainCamera tag, which Unity's Camera.main requires.
        /// </summary>
        public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name };
        }
    }
}
