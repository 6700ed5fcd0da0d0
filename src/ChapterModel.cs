using System;
using DebugTools;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  @description Information about the chapters with data from AdminPanel
/// </summary>

[Serializable]
public class ChapterProgression
{
    /// <summary>
    /// The rival level.
    /// </summary>
    public int Level;

    /// <summary>
    /// The number of times this chapter has been won.
    /// </summary>
    public int TimesWon;

    /// <summary>
    /// Default constructor required for JSON Serialization.
    /// </summary>
    public ChapterProgression()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ChapterProgression"/> class.
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="timesWon">Times won.</param>
    public ChapterProgression(int level, int timesWon = 0)
    {
        this.Level = level;
        this.TimesWon = timesWon;
    }
}


[Serializable]
public class ChapterModel
{
    public int number;
    public bool unlocked;
    public RivalModel rival;
    public RivalEditorModel rival_editor;
    public List<RewardEditorModel> rewards;
    private int _timesWon;

    /// <summary>
    /// Default constructor required for JSON Serialization.
    /// </summary>
    public ChapterModel()
    {
    }

    public ChapterModel(int number, bool unlocked, RivalModel rival, RivalEditorModel rivalEditor, List<RewardEditorModel> rewards)
    {
        this.number = number;
        this.unlocked = unlocked;
        this.rival = rival;
        this.rival_editor = rivalEditor;
        this.rewards = rewards;
    }

    public PlayerModel RivalModel
    {
        get
        {
            if (!string.IsNullOrEmpty(rival.player))
            {
                return rival.PlayerModel;
            }
            else if (!string.IsNullOrEmpty(rival_editor.playerEditor))
            {

                return rival_editor.PlayerModel;
            }
            else 
            {
                Debugger.LogWarning(string.Format("There is no rival in the chapter {0}. Something bad might happen.", number));
                return null;
            }
        }
    }

	public int Victory()
    {
        _timesWon++;

        Debugger.LogInfo(string.Format("Chapter {0} won {1} times.", number, _timesWon));

        foreach (RewardEditorModel reward in rewards)
        {
            if (_timesWon == reward.level)
            {
                Debugger.LogInfo(reward.ToString());
            }
        }

        return _timesWon;
    }

    public void UpdateTimesWon(int timesWon)
    {
        this._timesWon = timesWon;
    }

    public ChapterProgression ToStoreProgression()
    {
        return new ChapterProgression(number, _timesWon);
    }

    public ChapterModel Copy()
    {
        return new ChapterModel(number, unlocked, rival, rival_editor, rewards);
    }
}
