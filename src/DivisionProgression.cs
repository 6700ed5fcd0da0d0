/*
 * Builds a vertical division track from marker prefabs, places a current-position marker on it,
 * and can tween that marker between positions. SetViewCorutine clears and rebuilds the children,
 * waits a frame for layout, then records their positions bottom-up. SetViewAndAnimateCorutine runs
 * that setup, tweens the marker with AnimatePosition, and raises the static OnAnimationCompleted
 * when the tween ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ElmeNex.Core.Utils;

public class DivisionProgression : MonoBehaviour
{
    /// <summary>
    /// Static, so listeners hear the completion of any instance.
    /// </summary>
    public static System.Action OnAnimationCompleted;

    [SerializeField]
    private RectTransform rectTransform;

    [SerializeField]
    private UnityEngine.UI.VerticalLayoutGroup verticalLayoutGroup;

    [SerializeField]
    private GameObject promotionPrefab;

    [SerializeField]
    private GameObject pointPrefab;

    [SerializeField]
    private GameObject demotionPrefab;

    [SerializeField]
    private GameObject currentPositionPrefab;

    [SerializeField]
    private int numberOfMatches;

    public float correction;

    private List<Vector3> _pointsPositions;

    private GameObject _currentPositionGameObject;

    [SerializeField]
    private AudioClip upAudio;

    [SerializeField]
    private AudioClip downAudio;

    public float childSize = 30f;
    public float easeTime = 2f;
    public Ease easeType = Ease.InOutQuad;

    public void SetView(int matches, int position, bool canDescend)
    {
        StartCoroutine(SetViewCorutine(matches, position, canDescend));
    }

    public void SetViewAndAnimate(int matches, int initialPosition, int nextPosition, bool canDescend)
    {
        StartCoroutine(SetViewAndAnimateCorutine(matches, initialPosition, nextPosition, canDescend));
    }


    public IEnumerator SetViewCorutine(int matches, int position, bool canDescend)
    {
        // Positions run from 0 to matches-1, with 0 at the bottom. Example: matches 7 gives 5
        // middle points plus the promotion marker and an end marker, 7 children in all, one per
        // position.
        position = Mathf.Clamp(position, 0, matches - 1);
        matches = matches -2;
        numberOfMatches = matches;

        for (int i = rectTransform.transform.childCount - 1; i >= 0; i--)
        {
            // Destroy takes effect at the end of the frame, so old children linger until the frame
            // wait below.
            Destroy(rectTransform.transform.GetChild(i).gameObject);
        }
        
        float paddings = verticalLayoutGroup.padding.top + verticalLayoutGroup.padding.bottom;
        
        // The height left for markers is the rect height minus top and bottom padding and twice
        // the rect width. Example: height 500, paddings 20 and width 40 give 400. With 5 points,
        // childSize 30 and correction 0, spaceToShare is 250 and the spacing is 250/6 ≈ 41.7.
        float totalHeight = rectTransform.rect.size.y - paddings - (2 * rectTransform.rect.size.x);
        float spaceToShare = totalHeight - (numberOfMatches * childSize) + correction;
        
        verticalLayoutGroup.spacing = spaceToShare / (numberOfMatches + 1);

        // Applied after the spacing is computed; it keeps between 1 and 100 middle points.
        numberOfMatches = Mathf.Clamp(numberOfMatches, 1, 100);

        InstantiatePoint(promotionPrefab);


        for (int i = 0; i < numberOfMatches; i++)
        {
            InstantiatePoint(pointPrefab);
        }

        // The bottom end is a demotion marker only when the player can go down; otherwise it is a
        // plain point.
        if (canDescend)
        {
            InstantiatePoint(demotionPrefab);
        }
        else
        {
            InstantiatePoint(pointPrefab);
        }

        // Waiting one frame lets the layout group place the new children before their local
        // positions are read.
        yield return 0;

        _pointsPositions = new List<Vector3>();


        foreach (Transform data in rectTransform.transform)
        {
            _pointsPositions.Add(data.gameObject.GetComponent<RectTransform>().localPosition);
        }
        
        // Children come top-down in hierarchy order, so reversing makes index 0 the bottom and the
        // last index the promotion marker.
        _pointsPositions.Reverse();

        _currentPositionGameObject = Instantiate(currentPositionPrefab);
        _currentPositionGameObject.transform.SetParent(verticalLayoutGroup.transform);
        // SetParent keeps the world transform by default, which can change the local scale, so the
        // scale is reset to one.
        _currentPositionGameObject.GetComponent<RectTransform>().localScale = Vector3.one;
        _currentPositionGameObject.GetComponent<RectTransform>().localPosition = _pointsPositions[position];
    }

    public IEnumerator SetViewAndAnimateCorutine(int matches, int initialPosition, int nextPosition, bool canDescend)
    {

        // Unity runs the nested enumerator to completion first, so the positions list and marker
        // exist before the tween starts.
        yield return SetViewCorutine(matches, initialPosition, canDescend);

        var tweener = AnimatePosition(initialPosition, nextPosition, matches);

        yield return tweener.WaitForCompletion();

        if(OnAnimationCompleted != null)
        {
            OnAnimationCompleted();
        }
    }

    public Tweener AnimatePosition(int lastPosition, int currentPosition, int matches)
    {
        // Example: matches 7 with a target of 9 clamps to 6, the promotion marker at the top.
        currentPosition = Mathf.Clamp(currentPosition, 0, matches -1);

        _currentPositionGameObject.GetComponent<RectTransform>().localPosition = _pointsPositions[lastPosition];

        Tweener tween = _currentPositionGameObject.transform.DOLocalMove(_pointsPositions[currentPosition], easeTime, false).SetEase<Tweener>(easeType);

        // A higher index means moving up the track and plays the up clip; a lower index plays the
        // down clip; an equal index plays neither.
        if (currentPosition > lastPosition && upAudio != null)
        {
            Singleton<SoundManager>.Instance.playSfx(upAudio, 1f, false);
        }
        if (currentPosition < lastPosition && downAudio != null)
        {
            Singleton<SoundManager>.Instance.playSfx(downAudio, 1f, false);
        }

        return tween;
    }

    private void InstantiatePoint(GameObject prefab)
    {
        GameObject instance = Instantiate(prefab);
        instance.transform.SetParent(verticalLayoutGroup.gameObject.transform);
        instance.GetComponent<RectTransform>().localScale = Vector3.one;
    }
}
