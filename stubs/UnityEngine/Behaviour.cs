// Stand-in for Unity's Behaviour (UnityEngine): a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour mb) EngineLoop.SyncState(mb);
            }
        }

        public bool isActiveAndEnabled { get { return mEnabled && !mDestroyed && mGameObject.activeInHierarchy; } }
    }
}
