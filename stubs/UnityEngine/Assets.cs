// Stand-in for Unity's engine assets and renderers: Sprite, AudioClip (blank), AudioSource (plays nothing),
// SpriteRenderer and Camera (keep their values).
namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite()
        {
        }
    }

    public class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip clipValue;
        [SerializeField] private float volumeValue = 1f;

        public AudioClip clip { get { return clipValue; } set { clipValue = value; } }
        public float volume { get { return volumeValue; } set { volumeValue = System.Math.Clamp(value, 0f, 1f); } }

        // No sound is played.
        public void Play()
        {
        }
    }

    public class SpriteRenderer : Component
    {
        [SerializeField] private Sprite spriteValue;

        public Sprite sprite { get { return spriteValue; } set { spriteValue = value; } }
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float orthographicSizeValue = 5f;

        public float orthographicSize { get { return orthographicSizeValue; } set { orthographicSizeValue = value; } }
    }
}
