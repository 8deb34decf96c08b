// Stand-in for Unity's Material (UnityEngine): a shader with its textures and colour, kept as data.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();

        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Unlike Unity, this copy leaves mainTextureOffset and mainTextureScale at their defaults.
        /// </summary>
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mName = source.mName;
            foreach (var t in source.mTextures) mTextures[t.Key] = t.Value;
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; } = Vector2.zero;
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string propertyName, Texture texture) { mTextures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return mTextures.TryGetValue(propertyName, out Texture t) ? t : null; }
    }
}
