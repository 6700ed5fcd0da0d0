/*
 * Gives global access to two database assets loaded from Unity Resources through a persistent
 * singleton. Each getter runs Init on first use, which loads both assets together.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using DebugTools;

public class HeadSoccerDatabaseManager : PersistentSingleton<HeadSoccerDatabaseManager>
{
    private HeadSoccerDatabase _headSoccerDatabse;

    private HeadSoccerAssetDatabase _headSoccerAssetDatabase;

    private bool initialized;

    #region Singleton

    /// <summary>
    /// A value set here before the first read is overwritten, because the getter still sees
    /// initialized as false and runs Init.
    /// </summary>
    public HeadSoccerDatabase HeadSoccerDatabase
    {
        get
        {
            if (!initialized)
                Init();

            return _headSoccerDatabse;
        }
        set { _headSoccerDatabse = value; }
    }

    public HeadSoccerAssetDatabase HeadSoccerAssetDatabase
    {
        get
        {
            if (!initialized)
                Init();

            return _headSoccerAssetDatabase;
        }
        set { _headSoccerAssetDatabase = value; }
    }

    public bool Initialized
    {
        get { return initialized; }
        set { initialized = value; }
    }

    #endregion

    #region Init

    public void Init()
    {
        if (initialized)
        {
            Debugger.LogWarning("HeadSoccerDatabaseManager already initialized. Skipping.");
            return;
        }

        // The Resources path is the type's ToString() name; Resources.Load returns null when no
        // asset matches.
        _headSoccerDatabse = Resources.Load(typeof(HeadSoccerDatabase).ToString(), typeof(HeadSoccerDatabase)) as HeadSoccerDatabase;
        if (_headSoccerDatabse == null)
        {

            Debugger.LogError("HeadSoccerDatabase not found please check if it present in Resources or generate a new HeadSoccerDatabase.");
        }

        _headSoccerAssetDatabase = Resources.Load(typeof(HeadSoccerAssetDatabase).ToString(), typeof(HeadSoccerAssetDatabase)) as HeadSoccerAssetDatabase;
        if (_headSoccerAssetDatabase == null)
        {

            Debugger.LogError("HeadSoccerAssetDatabase not found please check if it present in Resources or generate a new HeadSoccerAssetDatabase.");
        }

        // Set even when a load failed, so a missing asset is not retried unless Initialized is
        // reset to false.
        initialized = true;
    }

    #endregion
}
