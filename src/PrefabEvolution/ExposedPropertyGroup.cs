/*
 * Keeps each inspector group's expanded state in a static dictionary keyed by Id and shared by all
 * groups, so the state outlives any one group object. Each instance reads its entry once, lazily,
 * and writes every change back.
 */
namespace PrefabEvolution
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Used for placing setters into a custom inspector group. 
    /// </summary>
    [System.Serializable]
    public class ExposedPropertyGroup : BaseExposedData
    {
        private bool expandedLoaded = false;
        private bool expanded = true;
        
        public static Dictionary<int, bool> expandedDict = new Dictionary<int, bool>();
        
        public bool Expanded
        {
            get
            {
                if (!expandedLoaded)
                {
                    // An Id with no entry keeps the true default, so an unseen group reads as expanded.
                    bool stored;
                    if (expandedDict.TryGetValue(Id, out stored))
                        expanded = stored;
                    expandedLoaded = true;
                }
                return expanded;
            }
            set
            {
                if (value == expanded)
                    return;

                if (!expandedDict.ContainsKey(Id))
                    expandedDict.Add(Id, true);

                expandedDict[Id] = value;
                expanded = value;
            }
        }

    }
}
