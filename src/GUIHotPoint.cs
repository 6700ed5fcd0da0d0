/*
 * Shows one chapter node on an event map: its number, a locked, unlocked or full icon, and up to
 * four win markers. On Start it resets to locked and parses its serialized chapterNumber as a
 * 1-based index into the active event's progression. It then configures itself from that chapter
 * if one exists. setStatus lets the lobby apply a chapter directly. goToPopup moves
 * SagaEventsManager to this chapter, puts the rival player and team on the Blackboard, and opens
 * the chapter popup.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;
using System.Collections.Generic;

public class GUIHotPoint : MonoBehaviour
{
    private const string STATUS_LOCKED = "locked";
    private const string STATUS_UNLOCKED = "locked";
    private const string STATUS_CURRENT = "current";
    private const string STATUS_FULL_PLAYED = "full";
    /// <summary>
    /// Number of win markers; winMatches needs at least this many entries.
    /// </summary>
    private const int MAX_TIMES_WON = 4;

    [SerializeField]
    private Texture lockTexture;

    [SerializeField]
    private      Texture unlockTexture;

    [SerializeField]
    private Texture fullTexture;

    [SerializeField]
    private RawImage hotPointIconImage;

    [SerializeField]
    private Text chapterNumberIndicator;

    /// <summary>
    /// Kept as text: it is shown as the label until a chapter replaces it, and it is parsed with
    /// int.Parse, which throws on non-numeric text.
    /// </summary>
    [SerializeField]
    private string chapterNumber;

    [SerializeField]
    private List<Image> winMatches;

    private ChapterProgression chapter;

    void Start()
    {
        chapterNumberIndicator.text = chapterNumber;
        hotPointIconImage.texture = lockTexture;

        // All markers start hidden, and configureHotPoint turns on one per win.
        for (int i = 0; i < MAX_TIMES_WON; i++)
        {
            winMatches[i].gameObject.SetActive(false);
        }

        int sizeChapterList = Singleton<SagaEventsManager>.Instance.ActiveEventProgression.Progression.Count;
        // chapterNumber is 1-based: "3" reads progression entry 2. An index outside the list
        // leaves the node locked.
        int index = int.Parse(chapterNumber);
        index--;
        List<ChapterProgression> chapterList = Singleton<SagaEventsManager>.Instance.ActiveEventProgression.Progression;
        if (index >= 0 && index < chapterList.Count)
        {
            configureHotPoint(chapterList[index]);
        }
    }

    public void setStatus(ChapterProgression chapterValue)
    {
        chapter = chapterValue;

        if (chapter != null)
        {
            configureHotPoint(chapter);
        }
    }

    public void goToPopup()
    {
        Debug.Log("goTopPopup " + chapterNumber);
        // The chapter is passed 1-based, as stored. The rival is read from CurrentChapter after
        // GoToChapter, so these calls must stay in this order.
        Singleton<SagaEventsManager>.Instance.GoToChapter(int.Parse(chapterNumber));
        Singleton<Blackboard>.Instance.OpponentPlayer = Singleton<SagaEventsManager>.Instance.CurrentChapter.RivalModel;
        Singleton<Blackboard>.Instance.OpponentTeam = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(Singleton<Blackboard>.Instance.OpponentPlayer.TeamId);
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.EventChapterPopup, null);
    }

    private void configureHotPoint(ChapterProgression chapterValue)
    {
        chapter = chapterValue;
        if (chapter != null)
        {
            // The label switches from the serialized chapter number to the chapter's Level.
            chapterNumberIndicator.text = chapter.Level.ToString();
            if (chapter.TimesWon > 0)
            {
                for (int i = 0; i < MAX_TIMES_WON; i++)
                {
                    // With TimesWon 2, markers 0 and 1 show and 2 and 3 hide. Any count of four or
                    // more shows all four.
                    winMatches[i].gameObject.SetActive(i < chapter.TimesWon);
                }
                hotPointIconImage.texture = (chapter.TimesWon == MAX_TIMES_WON) ? fullTexture : unlockTexture;
				// Four or more wins show the full icon. Fewer wins keep the unlocked icon set
				// above.
				if (chapter.TimesWon >= MAX_TIMES_WON)
				{
					hotPointIconImage.texture = fullTexture;
				}
            }
			else
			{
				// A chapter with no wins gets the unlocked icon plus the current-node effect.
				hotPointIconImage.texture = unlockTexture;
				this.SetCurrentNodeEffects();
			}
        }
        else
        {
			hotPointIconImage.texture = lockTexture;
        }
    }

	private void SetCurrentNodeEffects()
	{
		// If the prefab, the cloned GameObject or its controller is missing, the method ends
		// without error.
		Object prefab = Resources.Load("CurrentNode");
		if (prefab == null)
		{
			return;
		}
		GameObject currentNodeEffects = Instantiate(prefab) as GameObject;
		if (currentNodeEffects == null)
		{
			return;
		}
		currentNodeEffects.transform.SetParent(this.transform);
		currentNodeEffects.transform.localScale = Vector3.one;
		currentNodeEffects.transform.localPosition = Vector3.zero;
		// A UI child placed first is drawn first, so the effect sits behind the node's other
		// children.
		currentNodeEffects.transform.SetAsFirstSibling();
		CurrentNodeController controller = currentNodeEffects.GetComponent<CurrentNodeController>();
		if (controller == null)
		{
			return;
		}
		controller.Init();
	}
}
