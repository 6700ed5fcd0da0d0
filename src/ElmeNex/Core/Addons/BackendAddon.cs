/*
 * Base for backend addons: it fixes the ring at 0, takes the addon name from the class name, and
 * on configuration makes sure an AddonConfig exists. If one is missing, it creates it through the
 * subclass factory and registers it in the app-wide config.
 */
using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Core.Debug;

namespace ElmeNex.Core.Addons
{
	public abstract class BackendAddon : Addon, IBackendAddon
	{
		protected BackendAddon()
			: base()
		{ }

		#region Properties
		public override int Ring
		{
			get
			{
				return 0;
			}
		}
		public override string AddonName
		{
			get
			{
				// Every occurrence of the suffix is removed, so SaveBackendAddon gives Save.
				return GetType().Name.Replace("BackendAddon", string.Empty);
			}
		}
		#endregion

		#region Configuration
		protected abstract AddonConfig CreateAddonConfig();
		public override void SetConfiguration()
		{
			base.SetConfiguration();

			// A config already set by the base step is kept. Without a valid GameApp or AppConfig,
			// the config stays null and an error is logged.
			if (AddonConfig == null)
			{
				if (App.GameApp.IsInstanceValid)
				{
					if (App.GameApp.Instance.AppConfig != null)
					{
						Logger.LogInfo(LogLevel.INFO, "<color=green>[BackendAddon] - SetConfiguration</color>: Creating Config for addon <color=green>{0}</color>", AddonName);
						AddonConfig = CreateAddonConfig();
						App.GameApp.Instance.AppConfig.AddAddonConfig(AddonName, AddonConfig);
					}
					else
					{
						Logger.LogError("<color=red>[BackendAddon] - SetConfiguration</color>: The AppConfig is not valid");
					}
				}
				else
				{
					Logger.LogError("<color=red>[BackendAddon] - SetConfiguration</color>: The GameApp instance is not valid");
				}
			}
			else
			{
				Logger.LogInfo(LogLevel.INFO, "<color=green>[BackendAddon] - SetConfiguration</color>: Found previous Config for addon <color=green>{0}</color>", AddonName);
			}
		}
		#endregion
	}
}
