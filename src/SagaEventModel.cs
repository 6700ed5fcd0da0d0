/*
 * Serializable description of one saga event as read from the events file, with its dates kept as
 * strings and parsed on demand. GetRivals builds a new list on each access, taking each chapter's
 * rival, otherwise its rival_editor. Chapters with neither are skipped with a warning, so the list
 * can be shorter than the chapter count.
 */
using System;
using System.Collections.Generic;
using DebugTools;

[System.Serializable]
public class SagaEventModel {

    public string key;
    public string name;
    public string initDate_timezone;
    public string initDate;
    public string endDate_timezone;
    public string endDate;
    public string map;
    public string assets_version;
    public List<ChapterModel> chapters;

    public List<PlayerModel> GetRivals {
        get {
            var rivals = new List<PlayerModel>();
            foreach (var chapter in this.chapters) {
                if (chapter.rival != null) {
                    rivals.Add(chapter.rival.PlayerModel);
                }else if (chapter.rival_editor != null) {
                    rivals.Add(chapter.rival_editor.PlayerModel);
                }else {
                    Debugger.LogWarning($"There is no rival in the chapter {chapter.number}. Somethign bad might happen.");
                }
            }
            return rivals;
        }
    }

    public DateTime UtcInitDateTime {
        get {
            // The *_timezone fields take no part here; the string is parsed with the current
            // culture, and a date without an offset is taken as local time by ToUniversalTime.
            return System.Convert.ToDateTime(initDate).ToUniversalTime();
        }
    }
    
    public DateTime LocalInitDateTime {
        get { 
            return System.Convert.ToDateTime(initDate).ToLocalTime();
        }
    }

    public DateTime UtcEndDateTime {
        get {
            return System.Convert.ToDateTime(endDate).ToUniversalTime();
        }   
    }
    
    public DateTime LocalEndDateTime {
        get {
            return System.Convert.ToDateTime(endDate).ToLocalTime();;
        }   
    }
}
