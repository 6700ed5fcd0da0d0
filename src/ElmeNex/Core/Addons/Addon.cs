/*
 * A pluggable part of the app (a save back end, a login, a social network) living on the GameApp's
 * GameObject or its children. GameApp sets each addon's configuration, then initializes the
 * addons ring by ring (lower rings first, as later rings use them) and deinitializes them on quit.
 */
using System.Collections;
using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Core.App;
using ElmeNex.Core.Config;
using UnityEngine;

namespace ElmeNex.Core.Addons
{
    public abstract class Addon : MonoBehaviour, IAddon
    {
        /// <summary>
        /// Base of the payloads of addon events: names the platform that raised them.
        /// </summary>
        public class OnData
        {
            public OnData(Addon owner)
            {
                PlatformName = owner.AddonName;
            }

            public string PlatformName { get; private set; }
        }

        /// <summary>
        /// When false the GameApp leaves the initialization to the addon itself.
        /// </summary>
        public bool InitializeOnLoad = true;

        public abstract string AddonName { get; }

        public virtual int Ring
        {
            get { return 0; }
        }

        public bool IsInitialized { get; protected set; }

        public AddonConfig AddonConfig { get; protected set; }

        public GameEnvironment GetCurrentEnvironment
        {
            get { return GameApp.IsInstanceValid ? GameApp.Instance.Environment : GameEnvironment.LIVE; }
        }

        protected virtual void Awake()
        {
            AwakeImpl();
        }

        public IEnumerator Initialize()
        {
            yield return StartCoroutine(InitializeImpl());
        }

        public void Deinitialize()
        {
            DeinitializedImpl();
            IsInitialized = false;
        }

        public virtual void SetConfiguration()
        {
        }

        /// <summary>
        /// The backend addon of the same name, e.g. "Facebook" for the Facebook login.
        /// </summary>
        public IBackendAddon GetBackEndAddon()
        {
            return GameApp.Instance.GetAddon<IBackendAddon>(AddonName);
        }

        protected virtual IEnumerator InitializeImpl()
        {
            yield break;
        }

        protected abstract void DeinitializedImpl();

        protected abstract void AwakeImpl();
    }
}
