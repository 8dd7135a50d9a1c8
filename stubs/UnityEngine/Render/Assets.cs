// Stand-in for Unity's asset types UnityEngine.Sprite, AudioClip, TextAsset, Texture, Texture2D, Material and Shader:
// plain objects that carry a name (and the little data the game reads); nothing is drawn or played.
using System.Text;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }

        // Seconds; a placeholder clip lasts one second unless its maker says otherwise.
        public float length { get; set; } = 1f;
    }

    public class TextAsset : Object
    {
        byte[] data = new byte[0];

        public TextAsset() { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        // For the host, which serves binary data (e.g. a bundle's bytes) as a TextAsset.
        public TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }

        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public Texture() { }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
    }

    public class Material : Object
    {
        public Material() { }
    }

    public class Shader : Object
    {
        public Shader() { }
    }
}
