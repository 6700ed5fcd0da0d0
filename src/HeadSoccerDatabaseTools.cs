using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Object = UnityEngine.Object;
using DebugTools;

/// <summary>
/// Tools class (static methods only) ..
/// </summary>
/// <description>
/// This class contains all tools required to work with the database classes
/// </description>

public static class HeadSoccerDatabaseTools
{
    /// <summary>
	/// Transforms an asset (Unity Project) to a real file path ..
	/// </summary>
	/// <param name="path">Original path' asset ..</param>
	/// <returns>A string with the new path ..</returns>
	public static string AssetPathToSystemPath(string path)
    {
        string dataPath = UnityEngine.Application.dataPath;
        return Path.Combine(dataPath.Substring(0, dataPath.Length - "Assets".Length), path);
    }

    public static string RemoveParametersFromString(string input)
    {
        string pattern = "(\\[.*?\\])|(\".*?\")|('.*?')|(\\(.*?\\))";
        return Regex.Replace(input, pattern, string.Empty);
    }

    public static List<string> GetAllFileNamesResourcesInPath(string path, bool recursive)
    {
        List<string> result = new List<string>();
        var filesInPath = Directory.GetFiles(HeadSoccerDatabaseTools.AssetPathToSystemPath(path));


        foreach (var f in Directory.GetFiles(HeadSoccerDatabaseTools.AssetPathToSystemPath(path)))
        {
            if (Path.GetExtension(f) != ".meta")                // Ignore .meta files ..
            {
                string filename = Path.GetFileNameWithoutExtension(f);
                Debugger.LogVerbose("Asset find: "+filename);
                result.Add(filename);
            }
        }

        if (recursive)
        {
            string[] subdirectories = Directory.GetDirectories(path);
            foreach (var sd in subdirectories)
            {
                result.AddRange(HeadSoccerDatabaseTools.GetAllFileNamesResourcesInPath(sd, true));
            }
        }
        return result;
    }

    public static string AssetPathToResourcesPath(string assetpath)
    {
        if (string.IsNullOrEmpty(assetpath))
        {
            return null;
        }

        var pathParts = assetpath.Split(new string[] { "Resources/" }, System.StringSplitOptions.RemoveEmptyEntries);
        var path = pathParts[pathParts.Length - 1].Substring(0, (pathParts[pathParts.Length - 1].LastIndexOf('.')));
        return path;
    }


    /// <summary>
    /// Gets the index reached when moving from the current index through the list, wrapping around at its ends ..
    /// </summary>
    /// <param name="enumerable">The list of elements we want to extract one</param>
    /// <param name="currentIndex">The current index we are in the movement</param>
    /// <param name="increment">1 for next, -1 for previous, whatever for current</param>
    /// <returns>The chosen index</returns>

    public static int GetRepeatedIndex<T>(IEnumerable<T> enumerable, int currentIndex, int increment)
    {
        int lastItemNumber = enumerable.Count() - 1;
        int myIndex;

        if (enumerable.Count() == 2)
        {
            if (increment == 0)
            {
                myIndex = currentIndex;
            }
            else if (currentIndex == 1)
            {
                myIndex = 0;
            }
            else
            {
                myIndex = 1;
            }
        }
        else
        {
            increment = ((lastItemNumber > 0) ? (increment % lastItemNumber) : 0);
            myIndex = currentIndex + increment;
            if (myIndex > lastItemNumber)
            {
                myIndex = currentIndex % lastItemNumber;
            }
            else
            {
                if (myIndex < 0)
                {
                    myIndex = lastItemNumber + 1 + increment;
                }
            }
        }


        return myIndex;
    }
}
