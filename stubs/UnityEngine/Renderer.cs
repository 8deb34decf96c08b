// Stand-in for Unity's Renderer and MeshRenderer (UnityEngine): nothing is drawn; keeps the material and the enabled flag.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public class MeshRenderer : Renderer { }
}
