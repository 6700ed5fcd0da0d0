/*
 * Facts about the device the game runs on.
 */
using System.IO;
using UnityEngine;

public static class PlatformUtilsManager
{
    /// <summary>
    /// Free bytes on the drive that holds the persistent data folder.
    /// </summary>
    public static long GetFileSystemFreeSpace()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        return new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace;
    }
}
