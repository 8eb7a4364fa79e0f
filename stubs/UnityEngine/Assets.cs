// Stand-in for the Unity engine: art, sound and UI placeholders. Nothing is drawn or heard; a
// playing sound only counts its length.
namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { }
    public class RenderTexture : Texture { }
    public class Material : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class SpriteRenderer : Behaviour
    {
        public bool flipX;
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool playOnAwake = true, loop;
        float end;

        public bool isPlaying => Time.unscaledTime < end;
        public void Play() => end = Time.unscaledTime + (clip ? clip.length : 0);
    }

    public class RectTransform
    {
        public Vector3 anchoredPosition3D, localScale = Vector3.one;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        RectTransform rect;
        /// <summary>
        /// Unity returns the object's own transform here; this stub makes a separate RectTransform
        /// that is tied to no Transform.
        /// </summary>
        public RectTransform rectTransform => rect ??= new RectTransform();
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }
}
