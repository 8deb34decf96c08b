// Stand-in for Unity's Collider and BoxCollider (UnityEngine): no physics, only the state scripts set
// (NGUI buttons take touches only while their collider is enabled).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }
}
