/*
 * Tracks the player's progress through time-limited saga events. Init, only when online,
 * XOR-decodes and parses the events JSON named after the event version and locale. It then keeps
 * the events inside their UTC window whose background and button images exist on disk. Both steps
 * must succeed before InitEvent, AddVictory or GoToChapter act. InitEvent selects an event and its
 * stored progression and picks the current chapter, AddVictory records a win and advances, and
 * GoToChapter jumps to a given chapter. Progress lives in ChapterProgression entries on
 * Blackboard's slot and is written through Blackboard.Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElmeNex.Core.Utils;
using UnityEngine;

public class SagaEventsManager : PersistentSingleton<SagaEventsManager> {

    #region -CONST

    public const string _eventsBackgroundBasePath = "events_assets";
    public const string _eventsBackgroundBackgroundPathSuffix = "background.jpg";
    public const string _eventsBackgroundButtonPathSuffix = "image_button.png";

    #endregion

    #region -PROPERTIES

    /// <summary>
    /// Stays null until LoadEventFile parses the file.
    /// </summary>
    private SagaEventWrapper _eventsData;

    /// <summary>
    /// Only grows: repeated Init calls skip keys already listed, and an event that has ended is not
    /// removed.
    /// </summary>
    public List<SagaEventModel> ActiveEventsList;
    public SagaEventModel ActiveEvent;
    public SagaEventProgression ActiveEventProgression;
    /// <summary>
    /// BeginEvent and ContinueEvent store a Copy() of the chapter, while GoToChapter stores the
    /// entry of ActiveEvent.chapters itself.
    /// </summary>
    public ChapterModel CurrentChapter;

    public Texture2D _eventTexture;
    public byte[] _backgroundTextureBytes;

    /// <summary>
    /// Not gated on initialization; it throws when ActiveEventProgression or CurrentChapter is null
    /// and returns null when no entry has the chapter's number.
    /// </summary>
    public ChapterProgression CurrentChapterProgression {
        get {
            return ActiveEventProgression.Progression.FirstOrDefault(p => p.Level == CurrentChapter.number);
        }
    }

    private bool _eventFileLoaded;
    private bool _activeEventsReady;
    public bool AnyActiveEvent => _initialized && ActiveEventsList != null && ActiveEventsList.Count > 0;
    /// <summary>
    /// Both flags are only ever set to true, so once initialized the manager stays so.
    /// </summary>
    private bool _initialized => _eventFileLoaded && _activeEventsReady;

    #endregion

    #region -UNITY

    private void OnEnable() {
        InternetManager.Instance.InternetStatusUpdated += InstanceOnInternetStatusUpdated;
    }

    private void OnDisable() {
        if (InternetManager.IsInstanceValid)
            InternetManager.Instance.InternetStatusUpdated -= InstanceOnInternetStatusUpdated;
    }

    #endregion

    public void Init() {
        DebugTools.Debugger.LogInfo(
            $"Initializing event manager with internet status {InternetManager.Instance.internetStatus} at time {Time.realtimeSinceStartup}");

        // Offline, nothing loads and both flags stay false, so a later Init retries.
        if (InternetManager.Instance.internetStatus != InternetStatus.Online) return;
        LoadEventFile();

        GetActiveEvents();
    }

    private void LoadEventFile() {
        // Version "3" and locale "en" would give the file "3_en.json".
        var file = $"{Blackboard.Instance.EventVersion}_{Blackboard.Instance.Locale}";
        if (!FileUtils.Exists(file, "json")) {
            DebugTools.Debugger.LogError($"Events file {file}.json not found. Won't initialize events.");
            return;
        }

        var fileText = FileUtils.Load(file, "json", true);
        if (fileText == null) {
            DebugTools.Debugger.LogWarning($"Unable to load the events file {file}. Aborting.");
            return;
        }

        try {
            // A decode or parse failure is logged and rethrown, so Init fails and _eventFileLoaded
            // stays false.
            _eventsData = JsonUtility.FromJson<SagaEventWrapper>(SimpleXOREncryption.EncryptorDecryptor.EncryptDecrypt(fileText));
        } catch (Exception) {
            DebugTools.Debugger.LogError($"Unable to decrypt the event {file}. Aborting.");
            throw;
        }
        
        DebugTools.Debugger.LogInfo($"Event file loaded at {Time.realtimeSinceStartup}");
        
        this._eventFileLoaded = true;
    }

    public void InitEvent(string key) {
        // The && binds first: the call is skipped when the same key is already active, so
        // reopening that event keeps its current chapter.
        if (!_initialized || !AnyActiveEvent || ActiveEvent != null && ActiveEvent.key == key) return;

        ActivateEvent(key);
        GetNextChapter();
    }


    public void AddVictory() {
        if (!_initialized || !AnyActiveEvent || ActiveEvent == null) return;

        // Victory's result is stored in the chapter's progression entry before the next chapter is
        // chosen, then everything is saved.
        var timesWon = CurrentChapter.Victory();
        UpdateChapterProgression(timesWon);
        GetNextChapter();

        Save();
    }

    public void GoToChapter(int chapterNumber) {
        if (!_initialized || !AnyActiveEvent || ActiveEvent == null) return;

        // A chapter with no entry starts from 0 wins.
        var progression = ActiveEventProgression.Progression.FirstOrDefault(c => c.Level == chapterNumber);

        CurrentChapter = ActiveEvent.chapters.FirstOrDefault(c => c.number == chapterNumber);

        if (CurrentChapter != null) {
            CurrentChapter.UpdateTimesWon(progression?.TimesWon ?? 0);
            DebugTools.Debugger.LogInfo($"Next chapter will be {CurrentChapter.number}.");
        } else {
            DebugTools.Debugger.LogInfo($"Chapter {chapterNumber} not found.");
        }
    }

    private void GetActiveEvents() {
        if (_eventsData == null) {
            DebugTools.Debugger.LogWarning("Events data is null. Will not fetch the active events.");
            return;
        }

        if (ActiveEventsList == null) ActiveEventsList = new List<SagaEventModel>();
        foreach (var sagaEvent in _eventsData.events) {
            // Events missing an image are re-checked on the next Init.
            if (!AllEventsResourcesAvailable(sagaEvent)) continue;
            var containsEvent = ActiveEventsList.Any(e => e.key == sagaEvent.key);
            if (containsEvent) continue;
            // The window is inclusive at both ends.
            if (DateTime.Now.ToUniversalTime() >= sagaEvent.UtcInitDateTime) {
                if (DateTime.Now.ToUniversalTime() <= sagaEvent.UtcEndDateTime) ActiveEventsList.Add(sagaEvent);
            }
        }
        
        DebugTools.Debugger.LogInfo($"Event file loaded at {Time.realtimeSinceStartup}");
        
        this._activeEventsReady = true;
    }

    private bool AllEventsResourcesAvailable(SagaEventModel sagaEvent) {
        var localBackgroundPath = $"{Application.persistentDataPath}/{_eventsBackgroundBasePath}/event_{sagaEvent.key}/{sagaEvent.key}_{_eventsBackgroundBackgroundPathSuffix}";

        var localImageButtonPath = $"{Application.persistentDataPath}/{_eventsBackgroundBasePath}/event_{sagaEvent.key}/{sagaEvent.key}_{_eventsBackgroundButtonPathSuffix}";

        return File.Exists(localBackgroundPath) && File.Exists(localImageButtonPath);
    }

    private void ActivateEvent(string key) {
        if (string.IsNullOrEmpty(key)) return;

        // Only events already in ActiveEventsList can be activated; an unknown key leaves
        // ActiveEvent and CurrentChapter null.
        ActiveEvent = ActiveEventsList.FirstOrDefault(e => e.key == key);

        if (ActiveEvent == null) {
            CurrentChapter = null;
            DebugTools.Debugger.LogInfo($"Event {key} not found. Aborting.");
            return;
        }

        // A stored progression is reused as the same object held by the slot; a new one is not
        // added to the slot here.
        ActiveEventProgression = Blackboard.Instance.slot.EventsProgression.FirstOrDefault(ep => ep.Key == key);
        if (ActiveEventProgression == null)
            ActiveEventProgression = new SagaEventProgression(ActiveEvent.key, new List<ChapterProgression>());

        DebugTools.Debugger.LogInfo($"Started event {ActiveEvent.key}.");
    }

    private void GetNextChapter() {
        if (!_initialized || !AnyActiveEvent) return;
        if (ActiveEvent == null) return;

        // An empty Key starts the event from its first chapter; otherwise progress is resumed.
        if (string.IsNullOrEmpty(ActiveEventProgression.Key)) BeginEvent();
        else ContinueEvent();

        if (CurrentChapter != null) DebugTools.Debugger.LogInfo($"Next chapter will be {CurrentChapter.number}.");
    }

    private void BeginEvent() {
        if (!_initialized || !AnyActiveEvent) return;

        var firstChapter = ActiveEvent.chapters.FirstOrDefault();
        if (firstChapter != null) {
            CurrentChapter = firstChapter.Copy();

            // BeginEvent records the first chapter's entry, registers the progression on the slot
            // and saves at once.
            ActiveEventProgression.Progression.Add(CurrentChapter.ToStoreProgression());

            Blackboard.Instance.slot.EventsProgression.Add(ActiveEventProgression);

            Save();
        } else {
            DebugTools.Debugger.LogError($"Unable to fetch a chapter. Something bad might happen.");
        }
    }

    private void ContinueEvent() {
        if (!_initialized || !AnyActiveEvent) return;

        // The first entry with zero wins is an unfinished chapter and becomes current. If its
        // chapter is no longer listed, CurrentChapter is left unchanged.
        var chapterProgression = ActiveEventProgression.Progression.FirstOrDefault(p => p.TimesWon == 0);
        if (chapterProgression != null) {
            var chapter = ActiveEvent.chapters.FirstOrDefault(c => c.number == chapterProgression.Level);
            if (chapter != null) CurrentChapter = chapter.Copy();
        } else {
            chapterProgression = ActiveEventProgression.Progression.LastOrDefault();
            if (chapterProgression != null) {
                var currentChapter =
                    ActiveEvent.chapters.FirstOrDefault(c => c.number == chapterProgression.Level);
                // With every entry won, the last entry decides. If it is the final chapter, that
                // chapter is replayed with its win count. Otherwise the next chapter in list order
                // is chosen and given a new entry. For chapters 1, 2, 3 and entries {1: 2 wins, 2:
                // 1 win}, chapter 3 is chosen.
                if (currentChapter == ActiveEvent.chapters.Last()) {
                    currentChapter?.UpdateTimesWon(chapterProgression.TimesWon);
                    CurrentChapter = currentChapter.Copy();
                } else {
                    // A level missing from the chapter list gives IndexOf -1, so the index becomes
                    // 0 and the first chapter is chosen.
                    var currentChapterIndex = ActiveEvent.chapters.IndexOf(currentChapter) + 1;

                    if (currentChapterIndex <= ActiveEvent.chapters.Count - 1) {
                        CurrentChapter = ActiveEvent.chapters[currentChapterIndex].Copy();

                        // Entries added in ContinueEvent are not saved here; they are written at
                        // the next Save.
                        ActiveEventProgression.Progression.Add(new ChapterProgression(CurrentChapter.number));
                    } else {
                        DebugTools.Debugger.LogError($"Unable to fetch a chapter. Something bad might happen.");
                    }
                }
            } else {
                var firstChapter = ActiveEvent.chapters.FirstOrDefault();
                if (firstChapter != null) {
                    CurrentChapter = firstChapter.Copy();
                    ActiveEventProgression.Progression.Add(new ChapterProgression(CurrentChapter.number));
                } else {
                    DebugTools.Debugger.LogError($"Unable to fetch a chapter. Something bad might happen.");
                }
            }
        }
    }

    private void UpdateChapterProgression(int timesWon) {
        // Only the entry matching the current chapter's number changes; with none, nothing is
        // stored.
        var chapterProgression = ActiveEventProgression.Progression.FirstOrDefault(c => CurrentChapter.number == c.Level);
        if (chapterProgression != null) chapterProgression.TimesWon = timesWon;
    }

    private void Save() {
        if (!_initialized || !AnyActiveEvent || ActiveEvent == null) return;

        var storageProgression = Blackboard.Instance.slot.EventsProgression.FirstOrDefault(e => e.Key == ActiveEventProgression.Key);
        if (storageProgression != null) storageProgression = ActiveEventProgression;
        else Blackboard.Instance.slot.EventsProgression.Add(ActiveEventProgression);

        Blackboard.Instance.Save();
    }
    
    /// <summary>
    /// Only logs the new status; nothing reloads when the connection returns.
    /// </summary>
    private void InstanceOnInternetStatusUpdated(InternetStatus status) {
        DebugTools.Debugger.LogInfo($"Internet status updated: {InternetManager.Instance.internetStatus}");
    }
}
