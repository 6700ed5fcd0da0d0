/* Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled (OnEnable/OnDisable). */
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (awoken && !destroyed && !gameObject.isAsset && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        World.Enable(this);
                    }
                    else
                    {
                        World.Send(this, "OnDisable");
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && gameObject.activeInHierarchy; }
        }
    }
}
