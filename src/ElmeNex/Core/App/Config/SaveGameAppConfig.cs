/*
 * The app's own saved settings, kept on the device apart from the game save: the id of this
 * install, whether a save has been written, and the configs of the addons.
 */
using System.Collections.Generic;
using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Core.App.Config
{
    [DataClass("SGAPPCFG", 0, 0)]
    public class SaveGameAppConfig : DataContainer
    {
        [Data("InstallID")]
        public string InstallID;

        [Data("ShouldHasSave", 0, false)]
        public bool ShouldHasSave;

        [Child("AddonConfigs")]
        protected Dictionary<string, AddonConfig> AddonConfigs;

        public void AddAddonConfig(string addonName, AddonConfig config)
        {
            AddonConfigs[addonName] = config;
        }
    }
}
