using System;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script manage the arrows and the content showed inside the menu. It hides or show two gameObject basing on the elements located before and after and scale the ones inside the central position.
/// </summary>
public class GameModesController : MonoBehaviour
{
    /// <summary>
    /// Game Objects contained inside the scrollView wrapping the content. It's an hardcoded list in order to get ordered elements.
    /// </summary>
    [SerializeField]
    private List<GameObject> _buttons = new List<GameObject>();

    [SerializeField] private BadgeManager editorBadge;

    [SerializeField]
    private int _visibleElements;
    [SerializeField]
    private Button _arrowNextButton;
    [SerializeField]
    private Button _arrowPreviousButton;

    [SerializeField]
    private int _firstElementActive;

    [SerializeField]
    private int _lastElementActive;

    /// <summary>
    /// GameObject containing the middle button
    /// </summary>
    private GameObject _centerButton;
    private int _centerButtonOffset;

    private float _defaultElementWidth;
    private float _defaultElementAspectRatio;
    private const float _centeredElementWith = 425f;
    private const float _centeredElementAspectRatio = 1.47f;

    public void Init()
    {
        if (editorBadge == null)
            return;
        
        editorBadge.Init();
        editorBadge.Refresh(null);
    }
    
    /// <summary>
    /// Add a element to the buttons list. 
    /// </summary>
    /// <param name="button">The new GameObject added</param>
    public void AddButton(GameObject button) {
        _buttons.Insert(1, button);
    }


    /// <summary>
    /// Change all visibility setting to match the same state of the prior one when the Next button is pressed
    /// </summary>
    public void Next() {
        //Enable Back arrow, if some element are visible before the start
        if (_lastElementActive < _buttons.Count) {
            _lastElementActive++;
            _firstElementActive++;
            updateMenu();
            checkArrows();
        }
    }

    /// <summary>
    /// Change all visibility setting to match the same state of the next one when the Previous button is pressed
    /// </summary>
    public void Previous() {
        if (_firstElementActive > 0) {
            _lastElementActive--;
            _firstElementActive--;
            updateMenu();
            checkArrows();
        }
    }

    public void AddInventoryItem()
    {
        InventoryItem item =
            Singleton<InventoryManager>.Instance.Database.GetItem("male-mask-mask_3");
        Singleton<InventoryManager>.Instance.AddItem(item);
        Singleton<Blackboard>.Instance.slot.UnseenInventory.AddItem(item);


        item = Singleton<InventoryManager>.Instance.Database.GetItem("male-hat-hat_3");
        Singleton<InventoryManager>.Instance.AddItem(item);
        Singleton<Blackboard>.Instance.slot.UnseenInventory.AddItem(item);

        item = Singleton<InventoryManager>.Instance.Database.GetItem("male-foot-foot_3");
        Singleton<InventoryManager>.Instance.AddItem(item);
        Singleton<Blackboard>.Instance.slot.UnseenInventory.AddItem(item);

        item = Singleton<InventoryManager>.Instance.Database.GetItem("male-glasses-glasses_3");
        Singleton<InventoryManager>.Instance.AddItem(item);
        Singleton<Blackboard>.Instance.slot.UnseenInventory.AddItem(item);

        Singleton<Blackboard>.Instance.Save(0);
    }
    
    /// <summary>
    /// Based on the values _firstElementActive and _lastElementActive. Hide and shows elements contained in the _buttons list. Then find the center one and active it, meanwhile reset the scale of any other element.
    /// </summary>
    private void updateMenu() {
        //First reassign active settings
        for (int i = 0; i < _buttons.Count; i++) {
            _buttons[i].gameObject.SetActive(i >= _firstElementActive && i < _lastElementActive);
            _buttons[i].gameObject.GetComponent<AspectRatioFitter>().aspectRatio = _defaultElementAspectRatio;
            _buttons[i].gameObject.GetComponent<LayoutElement>().preferredWidth = _defaultElementWidth;
            
        }

        _buttons[_firstElementActive + _centerButtonOffset].gameObject.GetComponent<LayoutElement>().preferredWidth = _centeredElementWith;
        _buttons[_firstElementActive + _centerButtonOffset].gameObject.GetComponent<AspectRatioFitter>().aspectRatio = _centeredElementAspectRatio;
    }

    /// <summary>
    /// Active or deactivate the buttons for scrolling the elements based on the current position.
    /// </summary>
    private void checkArrows() {
        _arrowPreviousButton.interactable = _firstElementActive > 0;
        _arrowNextButton.interactable = _lastElementActive < _buttons.Count;
    }

    private void ManageUnseenBadge() {
        // Get Badges
        GameObject editorButton = _buttons.FirstOrDefault(b => b.gameObject.name.Contains("Editor"));

        if (editorButton == null) {
            return;
        }

        Transform editorBadge = editorButton.transform.Find("Unseen Badge");

        if (editorBadge == null) {
            return;
        }

        // Check if it is necessary to show inventory badge
        bool isUnseenInventory = Singleton<Blackboard>.Instance.slot.UnseenInventory.Items()
            .Any(item => item.InventoryItemId.Tags.Contains(new Tag("Zone", "Inventory")) &&
                         (item.InventoryItemId.Tags.Contains(new Tag("Type", "Male")) ||
                          item.InventoryItemId.Tags.Contains(new Tag("Type", "Female"))));

        editorBadge.gameObject.SetActive(isUnseenInventory);
    }


}
