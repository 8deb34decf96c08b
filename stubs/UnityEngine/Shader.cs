// Stand-in for Unity's Shader (UnityEngine): only a name; Shader.Find gives one for any name.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        Shader() { }

        public static Shader Find(string name) { return new Shader { mName = name }; }
    }
}
