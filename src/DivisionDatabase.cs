/*
 * Asset that holds a serialized list of DivisionModel entries, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class DivisionDatabase : ScriptableObject
{
    public List<DivisionModel> DivisionsData = new List<DivisionModel>();


}
