// Stand-in for Unity's Font (UnityEngine): a font asset; nothing is rendered.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { mName = name; }

        public Material material { get; set; }
    }
}
