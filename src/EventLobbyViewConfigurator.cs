/*
 * Builds the event lobby from SagaEventsManager's active event. setView sets the title, loads the
 * background image from disk, activates the map path matching the event's map key, and writes
 * chapter progression into that path's hot points. LoadEventProgression then hides every path and
 * remembers the visible one in _activePath. EnablePath shows that path again once the window is
 * shown. The texture and its bytes are stored on SagaEventsManager, so one texture object is
 * reused across visits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ElmeNex.Core.Utils;

public class EventLobbyViewConfigurator : WindowViewConfigurator
{
    public const string RIVER = "map_river";
    public const string BEACH = "map_beach";
    public const string CITY = "map_city";

    public RawImage BackGround;

    [SerializeField]
    private Text _eventTitle;

    [SerializeField]
    private EventProgressionPath CityProgressionPath;

    [SerializeField]
    private EventProgressionPath RiverProgressionPath;

    [SerializeField]
    private EventProgressionPath BeachProgressionPath;

    private EventProgressionPath _activePath;

    private List<GameObject> mapsPath;

    private SagaEventModel sagaEvent;

    public void setView()
    {
        Canvas canvas = Singleton<WindowManager>.Instance.gameObject.transform.GetComponentInChildren<Canvas>();
        // On screens wider than 16:9, such as a camera aspect of about 2.17 for 2340x1080, the
        // background fitter is set to 1.7 (17:10).
        if (canvas != null && (canvas.worldCamera.aspect > 16f / 9f))
        {
            AspectRatioFitter aspectRatioFitter = BackGround.gameObject.GetComponent<AspectRatioFitter>();
            if (aspectRatioFitter != null)
            {
                aspectRatioFitter.aspectRatio = 17f / 10f;
            }
        }
        _eventTitle.text = Singleton<SagaEventsManager>.Instance.ActiveEvent.name;

        // A coroutine runs synchronously up to its first yield, so the file read and texture
        // assignment finish within this call.
        StartCoroutine(LoadEventBackground());
        // The path must be chosen before progression is applied, because progression is written
        // into the returned path's hot points.
        EventProgressionPath progressionPath = LoadEventPath();
        LoadEventProgression(progressionPath);
    }

    public void HidePath()
    {
        // Records the active path, checking river, then beach, then city, before deactivating all
        // three. If none is active, _activePath keeps its previous value.
        if (RiverProgressionPath.gameObject.activeSelf) _activePath = RiverProgressionPath;
        else if (BeachProgressionPath.gameObject.activeSelf) _activePath = BeachProgressionPath;
        else if (CityProgressionPath.gameObject.activeSelf) _activePath = CityProgressionPath;

        RiverProgressionPath.gameObject.SetActive(false);
        BeachProgressionPath.gameObject.SetActive(false);
        CityProgressionPath.gameObject.SetActive(false);
    }

    public void EnablePath()
    {
        if (_activePath != null)
        {
            _activePath.gameObject.SetActive(true);
        }
    }

    private IEnumerator LoadEventBackground()
    {
        // For an event key "abc" this gives
        // persistentDataPath/events_assets/event_abc/abc_background.jpg.
        string backgroundPath =
            Application.persistentDataPath + "/events_assets/event_" +
            Singleton<SagaEventsManager>.Instance.ActiveEvent.key + "/" +
            Singleton<SagaEventsManager>.Instance.ActiveEvent.key + "_" + "background.jpg";

        if (Singleton<SagaEventsManager>.Instance._eventTexture == null)
        {
            // LoadImage resizes the texture to the image's own dimensions, so the initial 16x16
            // size does not limit the result.
            Singleton<SagaEventsManager>.Instance._eventTexture = new Texture2D(16, 16, TextureFormat.ETC2_RGB, false);
        }
        // File.ReadAllBytes throws if the file is absent, which ends the coroutine before the
        // background is set.
        Singleton<SagaEventsManager>.Instance._backgroundTextureBytes = File.ReadAllBytes(backgroundPath);
        Singleton<SagaEventsManager>.Instance._eventTexture.LoadImage(Singleton<SagaEventsManager>.Instance._backgroundTextureBytes);
        Singleton<SagaEventsManager>.Instance._eventTexture.Apply();
        BackGround.texture = Singleton<SagaEventsManager>.Instance._eventTexture;

        yield return new WaitForEndOfFrame();
    }

    private void LoadEventProgression(EventProgressionPath currentActivePath)
    {
        int size = Singleton<SagaEventsManager>.Instance.ActiveEventProgression.Progression.Count;
        List<ChapterProgression> chapterEventProgressions = Singleton<SagaEventsManager>.Instance.ActiveEventProgression.Progression;
        // Only hot points that have a matching chapter get a status. With 5 hot points and 3
        // chapters, hot points 0-2 get chapters 0-2, and 3-4 keep what their own Start set.
        for (int i = 0; i < currentActivePath.pathHotpoints.Count; i++)
        {
            if (i < size)
            {
                ChapterProgression chapterProgression = chapterEventProgressions[i];
                currentActivePath.pathHotpoints[i].setStatus(chapterProgression);
            }
        }
        // This hides the path just filled, but HidePath first stores it in _activePath so
        // EnablePath can show it after the window appears.
        HidePath();
    }

    private EventProgressionPath LoadEventPath()
    {
        // All paths are hidden first, so at most the one chosen below is active.
        HidePath();
        EventProgressionPath currentActivePath = new EventProgressionPath();
        sagaEvent = Singleton<SagaEventsManager>.Instance.ActiveEvent;
        if (sagaEvent != null)
        {
            // A map key matching none of the three constants activates no path.
            switch (Singleton<SagaEventsManager>.Instance.ActiveEvent.map)
            {
                case RIVER:
                    RiverProgressionPath.gameObject.SetActive(true);
                    currentActivePath = RiverProgressionPath;
                    break;
                case BEACH:
                    BeachProgressionPath.gameObject.SetActive(true);
                    currentActivePath = BeachProgressionPath;
                    break;
                case CITY:
                    CityProgressionPath.gameObject.SetActive(true);
                    currentActivePath = CityProgressionPath;
                    break;
            }
        }
        else
        {
            // With no active event, the city path is used.
            CityProgressionPath.gameObject.SetActive(true);
            currentActivePath = CityProgressionPath;
        }
        return currentActivePath;
    }
}
