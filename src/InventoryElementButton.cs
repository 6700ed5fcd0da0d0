/*
 * Runs one element of a horizontally scrolling inventory carousel: a preview of the user's player
 * wearing the element's part, plus a tinted action button and remove, zoom, flag and unseen-badge
 * widgets. Init looks up the current player's dynamic parts entry, whether this item is equipped
 * on it, and whether it is owned in the global inventory, then hooks window and selector events
 * and sets the first button state. Setting Initialized fades the element in and turns on the
 * per-frame pipeline, where touch state, world x position and scroll velocity drive scaling,
 * fading and auto-centering. A first Select centers the element through the InventorySelector; a
 * second one buys it, watches a video or equips it. Equipping writes the part to the user player,
 * stores the dynamic parts list in the database and saves through Blackboard.
 */
#region Usings

using DebugTools;
using DG.Tweening;
using ElmeNex.Core.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

#endregion

public class InventoryElementButton : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Owning selector, stored by Init; used for centering, change and unlock notifications, and
    /// badge refresh.
    /// </summary>
    private InventorySelector       inventorySelector;
    private InventoryItem           item;
    public  Button                  RemoveButton;
    public  Button                  Button;
    public  Text                    ButtonLabel;
    /// <summary>
    /// Decides whether ElementScaler shows the zoom button while this element sits in the center
    /// window.
    /// </summary>
    public  bool                    HasZoom;
    public  InventoryElementZoomButton ZoomButton;
    /// <summary>
    /// Falls back to a component on the same GameObject in Init; after equipping it is asked to
    /// check colors against Head and Nose.
    /// </summary>
    public InventoryElementButtonIntegrityChecker ColorIntegrityChecker;

    [SerializeField] private Image        icon;
    [SerializeField] private Image        background;
    /// <summary>
    /// The button and text colors work in pairs through ChangeButtonColor: green for equipped, grey
    /// for owned but unused ("Use"), yellow for Gold or Money purchases, and blue for video
    /// unlocks. The text color goes to the label's Outline effect.
    /// </summary>
    [Header("Button Tint")]
    public  Image ButtonForeground;
    public  Color ButtonGreenColor;
    public  Color ButtonBlueColor;
    public  Color ButtonYellowColor;
    public Color ButtonGreyColor;
    public  Color TextGreenColor;
    public  Color TextBlueColor;
    public  Color TextYellowColor;
    public Color TextGreyColor;
    [Space]
    [SerializeField] private Text         description;
    /// <summary>
    /// Visible only while the user player is a placeholder; RemovePlaceholderElements hides it and
    /// resets the sprite tints.
    /// </summary>
    [SerializeField] private SpriteRenderer lockImage;
    [Space]
    [SerializeField] private Color        selectedBackgroundColor;
    [SerializeField] private Color        unselectedBackgroundColor;
    /// <summary>
    /// Shown for a skill at its maximum level, which also hides the action button for Skill items.
    /// </summary>
    [SerializeField] private Text         maxLabel;

    /// <summary>
    /// Set to alpha 0 in Init and faded to 1 when Initialized is assigned.
    /// </summary>
    [SerializeField] private CanvasGroup canvas;
    /// <summary>
    /// Created from a Resources prefab in InitRendering when nothing is assigned in the inspector.
    /// </summary>
    [SerializeField] private PlayerRenderer playerRendererDrawer;
    [SerializeField] private GameObject playerPrefab;
    /// <summary>
    /// Interactability is toggled by zone, placeholder state, centering and fading; PreInventory
    /// items keep the value set by Center.
    /// </summary>
    [SerializeField] private Button playerPrefabButton;
    [SerializeField] private FlagComponent FlagComponent;
    /// <summary>
    /// Its Canvas moves between sorting layers together with the player sprites when popups open
    /// and close.
    /// </summary>
    [SerializeField] private GameObject ZoomComponent;

    [Header("Asset Data")]
    public AssetData assetData;

    /// <summary>
    /// Found two parents above the selector's element content; Update reads its velocity every
    /// frame once Initialized is true.
    /// </summary>
    private ScrollRectEx  scrollRect;
    /// <summary>
    /// Filled from playerPrefab in InitRendering. Until then it is empty, so Disable, Enable and
    /// the fade loops change nothing.
    /// </summary>
    private List<SpriteRenderer> sprites = new List<SpriteRenderer>();

    /// <summary>
    /// Set by the CenterOnItem completion callbacks. It is cleared on mouse release and whenever
    /// ElementScaler runs outside the center window.
    /// </summary>
    [SerializeField] private bool centered;
    /// <summary>
    /// True from mouse-button press to release; while set, scaling and auto-centering are paused.
    /// </summary>
    private bool elementInMovement;
    /// <summary>
    /// Entry in the slot's dynamic parts list whose ID matches the user player; when null, Select
    /// buys directly and no equip bookkeeping happens.
    /// </summary>
    private PlayerModelDynamicParts _currentPlayer;
    /// <summary>
    /// Global inventory entry with the same administrationId; non-null means the item is owned.
    /// </summary>
    private InventoryItem _availableItem;
    /// <summary>
    /// Entry in the current player's InventoryItems with this item's inventory ID; non-null means
    /// it is equipped.
    /// </summary>
    private InventoryItemDynamic _alreadyEquippedItem;
    private bool _initialized;
    [Space]
    [SerializeField] private ParticleSystem buttonParticleBounce;
    [SerializeField] private ParticleSystem buttonParticleStars;

    [SerializeField] private BadgeManager unseenBadge;
    /// <summary>
    /// Makes the popup handlers run once per popup stack: layers move on the first popup shown and
    /// come back only when the stack is empty.
    /// </summary>
    private bool playersInBackground = false;
    /// <summary>
    /// Set by the ShowElement tween callbacks; ElementFader forces the sprites to opaque white only
    /// after that.
    /// </summary>
    private bool canFadeIn = false;
    /// <summary>
    /// Scroll speed above which the zoom button is forced to zoom out, checked every frame even
    /// while dragging.
    /// </summary>
    public float AutoZoomOutVelocity = 100f;

    #endregion

    #region Properties

    public InventoryItem Item
    {
        get { return item; }
    }

    public PlayerRenderer playerRenderer
    {
        get { return playerRendererDrawer; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Player and ownership lookups run first because SetElementInitialState, reached at the end,
    /// branches on _currentPlayer, _alreadyEquippedItem and _availableItem.
    /// </summary>
    public void Init(InventorySelector inventorySelector, InventoryItem item, AssetData assetData = null)
    {
        _currentPlayer = Singleton<Blackboard>.Instance.slot.PlayerModelDynamicPartsList.FirstOrDefault(p => p.ID == Singleton<Blackboard>.Instance.UserPlayer.ID);
        if (_currentPlayer != null)
        {
            // Matches by inventory ID, so a null means this item is not equipped on the current
            // player.
            _alreadyEquippedItem = _currentPlayer.InventoryItems.FirstOrDefault(it => it.GetInventoryItemID() == item.InventoryItemId);
        }
        var globalInventory = Singleton<Blackboard>.Instance.slot.GlobalInventory.Items();
        // Ownership is matched by administrationId rather than by inventory ID.
        _availableItem = globalInventory.FirstOrDefault(i => item.administrationId == i.administrationId);

        if (ColorIntegrityChecker == null)
        {
            ColorIntegrityChecker = GetComponent<InventoryElementButtonIntegrityChecker>();
        }

        // These handlers move the preview between the Players and Foreground sorting layers;
        // OnDisable removes them.
        Singleton<WindowManager>.Instance.OnWindowPreShow += InstanceOnOnWindowPreShow;
        Singleton<WindowManager>.Instance.OnWindowHidden += InstanceOnOnWindowHidden;

        // Detaches from a previous selector when this element is reused for a different one.
        if (this.inventorySelector != null)
        {
            this.inventorySelector.ElementsLoadedHandler -= InventorySelectorOnElementsLoadedHandler;
        }
        // Removing before adding keeps a single subscription when the same selector is passed
        // again.
        inventorySelector.ElementsLoadedHandler -= InventorySelectorOnElementsLoadedHandler;
        inventorySelector.ElementsLoadedHandler += InventorySelectorOnElementsLoadedHandler;

        // Assumes the element content sits two levels below the ScrollRectEx in the hierarchy.
        scrollRect = inventorySelector.elementContent.transform.parent.parent.GetComponent<ScrollRectEx>();

        // Hidden until the Initialized setter fades it back in.
        canvas.alpha = 0;
        
        // Fields are set before SetElementInitialState because RefreshActionButton and its callees
        // read the item field rather than the parameter.
        this.inventorySelector = inventorySelector;
        this.item              = item;
        this.assetData         = assetData;
        SetElementInitialState(item);

        // Zoom starts hidden and reset; ElementScaler shows it again once the element is centered
        // and HasZoom is set.
        if (ZoomButton == null) {
            return;
        }
        
        ZoomButton.gameObject.SetActive(false);
        ZoomButton.ResetZoom();
    }

    /// <summary>
    /// Gates Update. Any assignment, true or false, starts the 0.3 s canvas fade and the
    /// ShowElement coroutine.
    /// </summary>
    public bool Initialized
    {
        get { return _initialized; }
        set
        {
            _initialized = value;
            canvas.DOFade(1, 0.3f);
            StartCoroutine(ShowElement());
        }
    }

    /// <summary>
    /// Builds or reuses the preview renderer, renders the user's parts with this asset swapped in,
    /// and collects the sprites that the fade and layer code work on.
    /// </summary>
    public void InitRendering(AssetData assetData)
    {
        if (playerRendererDrawer == null)
        {
            // xapuza para ajustar posición
            playerRendererDrawer = Instantiate(Resources.Load<GameObject>(@"HeadSoccer Prefabs/PlayerStandar"))
                .GetComponentInChildren<PlayerRenderer>();
            // The instantiated renderer is parented to this element at its origin and scaled by
            // 180.
            playerRendererDrawer.transform.parent        = transform;
            playerRendererDrawer.transform.localPosition = Vector3.zero;
            playerRendererDrawer.transform.localScale    = Vector3.one * 180f;
        }

        // A random normalized start time makes each element's idle animation begin at a different
        // phase.
        playerRendererDrawer.GetComponent<Animator>().Play("Playerstandar_Idle", 0, UnityEngine.Random.Range(0f, 1f));
        var renders = GetPlayerPartsToRender(assetData);
        playerRendererDrawer.Render(renders);

        if (Singleton<Blackboard>.Instance.UserPlayer.IsPlaceholder)
        {
            lockImage.gameObject.SetActive(true);
        }
        else
        {
            lockImage.gameObject.SetActive(false);
        }

        // Sprites are taken from playerPrefab, including inactive children, and not from the
        // renderer instantiated above.
        sprites = playerPrefab.GetComponentsInChildren<SpriteRenderer>(true).ToList();

        if (ZoomButton == null) {
            return;
        }

        ZoomButton.gameObject.SetActive(false);
        // The zoom button is bound to this element but stays hidden until centered.
        ZoomButton.Init(this, true);
    }

    private IEnumerator ModifyColor()
    {
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Keeps each sprite's RGB tint and sets only alpha, so the placeholder grey tint survives
    /// Disable and Enable.
    /// </summary>
    public void Disable()
    {
        foreach (SpriteRenderer sprite in sprites)
        {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);
        }
    }

    public void Enable()
    {
        foreach (SpriteRenderer sprite in sprites)
        {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1f);
        }
    }

    private void InventorySelectorOnElementsLoadedHandler()
    {
    }


    /// <summary>
    /// Waiting for end of frame lets the rendering set up in the same frame finish before the
    /// tweens start.
    /// </summary>
    private IEnumerator ShowElement()
    {
        yield return new WaitForEndOfFrame();

        // Placeholder users see the parts tinted grey (144, 144, 144) after 0.25 s, over 0.1 s;
        // the sprite named "Lock" keeps its color.
        if (Singleton<Blackboard>.Instance.UserPlayer.IsPlaceholder)
        {
            foreach (SpriteRenderer sprite in sprites)
            {
        
                {
                    if(sprite.name != "Lock")
                        sprite.DOColor(new Color32(144, 144, 144, 255), 0.1f).SetDelay(0.25f)
                            .OnComplete(() => { canFadeIn = true; });
                }
              
            }

           
        }
        else
        {
            // Each sprite is made transparent and then tweened back to full alpha over 0.25 s
            // after a 0.25 s delay; every tween sets canFadeIn when it completes.
            foreach (SpriteRenderer sprite in sprites)
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);

                sprite.DOColor(new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1f), 0.25f).SetDelay(0.25f)
                    .OnComplete(() => { canFadeIn = true; });
            }

            // The remove button is shown only if the current player already has this item
            // equipped.
            if (_currentPlayer != null && item != null)
            {
                ShowRemoveButton(_currentPlayer.InventoryItems
                                     .FirstOrDefault(it => it.GetInventoryItemID() == item.InventoryItemId) != null);
            }
        }
    }

    /// <summary>
    /// Runs when any window hides; only a hidden popup that leaves the popup stack empty restores
    /// the layers, and only if the pre-show handler had moved them.
    /// </summary>
    void InstanceOnOnWindowHidden(Window window) {
        if (window is PopupWindow) {
            if (Singleton<WindowManager>.Instance.PopupStack.Count == 0 && playersInBackground) {
            playersInBackground = false;
                foreach (SpriteRenderer sprite in sprites) {
                    if (sprite != null) {
                        // Anything on the Background layer is left alone; every other layer comes
                        // back as Foreground, whatever layer it had before.
                        if (!sprite.sortingLayerName.Equals("Background")) {
                            sprite.sortingLayerName = "Foreground";
                        }
                    }
                }
                if (FlagComponent != null) {
                    Canvas canvas = FlagComponent.GetComponent<Canvas>();
                    if (canvas != null) {
                        if (!canvas.sortingLayerName.Equals("Background")) {
                            canvas.sortingLayerName = "Foreground";
                        }
                    }
                }
                if (ZoomComponent != null) {
                    Canvas canvas = ZoomComponent.GetComponent<Canvas>();
                    if (canvas != null) {
                        if (!canvas.sortingLayerName.Equals("Background")) {
                            canvas.sortingLayerName = "Foreground";
                        }
                    }
                }
                if (RemoveButton != null) {
                    Canvas canvas = RemoveButton.GetComponentInChildren<Canvas>();
                    if (canvas != null) {
                        if (!canvas.sortingLayerName.Equals("Background")) {
                            canvas.sortingLayerName = "Foreground";
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first popup shown moves the preview sprites and its flag, zoom and remove canvases to
    /// the Players layer; stacked popups after it are skipped by playersInBackground.
    /// </summary>
    void InstanceOnOnWindowPreShow(Window window, bool forward) {
        if (window is PopupWindow) {
        if (!playersInBackground) {
                playersInBackground = true;
                foreach (SpriteRenderer sprite in sprites) {
                    if (sprite != null) {
                        if (!sprite.sortingLayerName.Equals("Background")) {
                            sprite.sortingLayerName = "Players";
                        }
                    }
                }
                if (FlagComponent != null) {
                    Canvas canvas = FlagComponent.GetComponent<Canvas>();
                    if (canvas != null) {
                        if (!canvas.sortingLayerName.Equals("Background")) {
                            canvas.sortingLayerName = "Players";
                        }
                    }
                }
                if (ZoomComponent != null) {
                    Canvas canvas = ZoomComponent.GetComponent<Canvas>();
                    if (canvas != null) {
                        if (!canvas.sortingLayerName.Equals("Background")) {
                            canvas.sortingLayerName = "Players";
                        }
                    }
                }
                if (RemoveButton != null) {
                    Canvas canvas = RemoveButton.GetComponentInChildren<Canvas>();
                    if (canvas != null) {
                        if (!canvas.sortingLayerName.Equals("Background")) {
                            canvas.sortingLayerName = "Players";
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts from the user player's current parts with their kit and swaps in the previewed asset.
    /// A null asset returns the current parts, with only the foot filtering applied.
    /// </summary>
    private List<AssetData> GetPlayerPartsToRender(AssetData assetData)
    {
        var pm              = Singleton<Blackboard>.Instance.UserPlayer;
        var renders         = pm.GetPartsToRender(Singleton<Blackboard>.Instance.UserKit, Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase);

        // When more than one foot is listed and one of them has a Kit variation, that kit foot is
        // dropped. For example, feet [plain, kit] become [plain], while a single kit foot is kept.
        var feets = renders.Where(part => part != null && part.assetID.Category == "Foot").ToList();
        var unlockedfoot = feets.FirstOrDefault(f => f.assetID.Category == "Foot" && f.assetID.Variations.Contains("Kit"));
        if (feets.Count > 1 && unlockedfoot != null) {
            renders.Remove(unlockedfoot);
        }


        // Eyes are replaced as a set: every current eye part is removed and all compatible assets
        // for the element are added, queried with only the last variation. For Variations [v0,
        // v1], only [v1] is passed.
        if (assetData != null && assetData.AssetId.Category == "Eye")
        {
            // ojos
            var eyes = renders.Where(part => part.assetID.Category == "Eye").ToList();
            foreach (var eye in eyes)
            {
                renders.Remove(eye);
            }
            var eyeList = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCompatibleAssets(new AssetID(assetData.AssetId.Type, assetData.AssetId.Category, assetData.AssetId.Element, new List<string>{assetData.assetID.Variations[assetData.assetID.Variations.Count-1]}));

            renders.AddRange(eyeList);

        } else if (assetData != null && assetData.AssetId.Category == "Mouth")
        {
            // Bocas
            var mouths = renders.Where(part => part.assetID.Category == "Mouth").ToList();
            foreach (var mouth in mouths)
            {
                renders.Remove(mouth);
            }
            // Mouths are also replaced as a set, but the query carries no variations, so every
            // compatible mouth asset for the element is added.
            var mouthList = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCompatibleAssets(new AssetID(assetData.AssetId.Type, assetData.AssetId.Category, assetData.AssetId.Element, new List<string>{}));
            renders.AddRange(mouthList);
        } else if (assetData != null)
        {
            // las otras partes del cuerpo(mangas, peto, ect.)
            var lastPart = renders.FirstOrDefault(part => part.assetID.Category.Equals(assetData.assetID.Category));
            if (lastPart != null)
            {
                renders.Remove(lastPart);
            }

            renders.Add(assetData);
        }
        return renders;
    }

    /// <summary>
    /// Unlike GetPlayerPartsToRender, this does no set expansion for eyes or mouths and no foot
    /// filtering. A null asset means unequipping: the part whose category equals this item's
    /// Subcategory tag is removed.
    /// </summary>
    private List<AssetData> AddTheNewSelectedPartAndRemoveTheOldOne(AssetData assetData)
    {
        var pm = Singleton<Blackboard>.Instance.UserPlayer;
        var renders = pm.GetPartsToRender(Singleton<Blackboard>.Instance.UserKit, Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase);
        if (assetData != null)
        { // estamos equipando

            var lastPart = renders.FirstOrDefault(part => part.assetID.Category.Equals(assetData.assetID.Category));
            if (lastPart != null)
            {
                renders.Remove(lastPart);
            }

            renders.Add(assetData);
        }
        else
        { // estamos desequipando
            var lastPart = renders.FirstOrDefault(part => part.assetID.Category.Equals(item.InventoryItemId.GetTagValue("Subcategory")));
            if (lastPart != null)
            {
                renders.Remove(lastPart);
            }
        }
        return renders;
    }

    /// <summary>
    /// Equipped state is looked up again for the new item before rendering. The remove button is
    /// set last because SetElementInitialState hides it.
    /// </summary>
    public void Refresh(AssetData assetData, InventoryItem item)
    {
        this.item = item;

        if(_currentPlayer == null)
        {
            // Retried here in case the player entry did not exist when Init ran.
            _currentPlayer = Singleton<Blackboard>.Instance.slot.PlayerModelDynamicPartsList.FirstOrDefault(p => p.ID == Singleton<Blackboard>.Instance.UserPlayer.ID);
        }
        if (_currentPlayer != null)
        {
            _alreadyEquippedItem = _currentPlayer.InventoryItems.FirstOrDefault(it => it.GetInventoryItemID() == item.InventoryItemId);
        }

        Refresh(AddTheNewSelectedPartAndRemoveTheOldOne(assetData), item);

        SetElementInitialState(item);

        ShowRemoveButton(_alreadyEquippedItem != null);
    }

    /// <summary>
    /// Renders an already composed part list and resets the button state for the item; it does not
    /// update _alreadyEquippedItem.
    /// </summary>
    public void Refresh(List<AssetData> assetData, InventoryItem item)
    {
        this.item = item;

        SetElementInitialState(item);

        playerRendererDrawer.Render(
                assetData, 
                true, 
                false
            );
    }

    /// <summary>
    /// Builds a face-only list in a fixed order: head, optional hair, normal eye, nose, normal
    /// mouth, optional beard. First throws InvalidOperationException when a required part is
    /// missing.
    /// </summary>
    private List<AssetData> FacePartsFilter(List<AssetData> rawParts) {
        var facePartsFiltered = new List<AssetData>();

        //aqui si o si
        facePartsFiltered.Add(rawParts.First(data => data.assetID.Category == "Head"));

        //puede estar o no, a veces no hay pelo
        var hair = rawParts.FirstOrDefault(data => data.assetID.Category == "Hair");
        if (hair != null) {
            facePartsFiltered.Add(hair);
        }

        //aqui si o si
        facePartsFiltered.Add(rawParts.First(data => data.assetID.Category == "Eye" && data.assetID.Variations[0] == "Normal"));
        facePartsFiltered.Add(rawParts.First(data => data.assetID.Category == "Nose"));
        facePartsFiltered.Add(rawParts.First(data => data.assetID.Category == "Mouth" && data.assetID.Variations[0] == "Normal"));

        //puede estar o no
        var beard = rawParts.FirstOrDefault(data => data.assetID.Category == "Beard");
        if (beard != null) {
            facePartsFiltered.Add(beard);
        }

        return facePartsFiltered;
    }

    /// <summary>
    /// The max label is driven by matching the item name against five skills; any other name leaves
    /// the label as it was.
    /// </summary>
    private void CheckForSkillsMaxState(InventoryItem item)
    {
        switch (item.name)
        {
            case "Speed":
                maxLabel.gameObject.SetActive(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Speed.CurrentLevel ==
                                              Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Speed.MaxValue);
                break;

            case "Jump":
                maxLabel.gameObject.SetActive(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Jump.CurrentLevel ==
                                              Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Jump.MaxValue);
                break;

            case "Kick":
                maxLabel.gameObject.SetActive(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.CurrentLevel ==
                                              Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.MaxValue);
                break;

            case "Dash":
                maxLabel.gameObject.SetActive(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Dash.CurrentLevel ==
                                              Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Dash.MaxValue);
                break;

            case "Power Up":
                maxLabel.gameObject.SetActive(
                    Singleton<Blackboard>.Instance.UserPlayer.UserSkills.PowerUp.CurrentLevel ==
                    Singleton<Blackboard>.Instance.UserPlayer.UserSkills.PowerUp.MaxValue);
                break;
        }

        // For Skill items the action button is hidden at max level, and it is clickable exactly
        // when it is visible.
        if (item.InventoryItemId.GetTagValue("Category") == "Skill")
        {
            Button.gameObject.SetActive(!maxLabel.gameObject.activeSelf);
            Button.interactable = Button.gameObject.activeSelf;
        }
    }

    private void ShowCurrencyIcon(InventoryItem item)
    {
        ButtonLabel.text = GetItemPrice();

        // The label is moved to x = -90 to make room for a currency icon; HideCurrencyIcons puts
        // it back at -60.
        ButtonLabel.transform.localPosition = new Vector3(-90f,
            ButtonLabel.transform.localPosition.y, ButtonLabel.transform.localPosition.z);
        maxLabel.gameObject.SetActive(false);
    }

    private void HideCurrencyIcons()
    {
        ButtonLabel.transform.localPosition = new Vector3(-60f,
            ButtonLabel.transform.localPosition.y, ButtonLabel.transform.localPosition.z);
    }

    private void RefreshActionButton()
    {
        // Items matching the Category/Type tag pair get no action button or flag unless the user
        // player is a placeholder.
        if (item.InventoryItemId.Contains("Category", "Type") &&
            !Singleton<Blackboard>.Instance.UserPlayer.IsPlaceholder)
        {
            Button.gameObject.SetActive(false);
            FlagComponent.gameObject.SetActive(false);
        }
        else
        {
            FlagComponent.Init(item);
            InitActionButton(item);
        }
    }

    /// <summary>
    /// Two-step interaction: an uncentered element is only centered. Once centered, the action
    /// depends on ownership, and an owned, equipped item does nothing.
    /// </summary>
    public void Select()
    {
        if (!centered)
        {
            // Seleccionamos el centro
            Center(false);
        } else {
            if (_currentPlayer != null) {
                if (_availableItem == null) {
                    // si no lo teníamos
                    PerformButtonAction();
                } else if (_alreadyEquippedItem == null) {
                    // si lo teníamos pero no lo estamos usando
                    inventorySelector.ChangeElement(item);
                    SetEquippedState();
                }
            } else {
                // para los que no tienen skins
                PerformButtonAction();
            }
        }
    }

    public void Center(bool inmediate)
    {
        // Everything after centering happens in the completion callback, so centered stays false
        // while the scroll animation runs.
        inventorySelector.CenterOnItem(this, inmediate, () =>
        {
            centered = true;

            // PreInventory elements let the player preview be tapped only for placeholder users;
            // other elements allow it unless the name contains "None".
            if (item.InventoryItemId.GetTagValue("Zone") == "PreInventory") {
                playerPrefabButton.interactable = Singleton<Blackboard>.Instance.UserPlayer.IsPlaceholder;
            } else {
                playerPrefabButton.interactable = !item.name.Contains("None");
            }

            RefreshActionButton();
        });
    }

    public void CenterAndSelect(bool inmediate)
    {
        // centered is set before Select so that Select takes its action branch at once instead of
        // centering again.
        inventorySelector.CenterOnItem(this, inmediate, () =>
        {
            centered = true;
            Select();
            RefreshActionButton();
        });
    }

    /// <summary>
    /// Unselect removes the entry from the current player. The selector is notified, the rendered
    /// part is removed by the item's resource path, and the dynamic parts list is stored and saved.
    /// </summary>
    public void RemoveAction()
    {
        Unselect();

        inventorySelector.ElementRemoved(item);
        ShowRemoveButton(false);

        Singleton<Blackboard>.Instance.UserPlayer.RemovePartToRender(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetAssetWithResourcePath(item.resourcePath));
        Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.AddPlayerModelDynamicPartsData(
            Singleton<Blackboard>.Instance.slot.PlayerModelDynamicPartsList);

        Singleton<Blackboard>.Instance.Save();
    }

    /// <summary>
    /// Gold and Money go straight to UnlockElement; Videos first play an ad. Any other currency is
    /// logged and throws.
    /// </summary>
    private void PerformButtonAction()
    {
        switch (item.buyPrice.currency)
        {
            case Currency.Gold:
            case Currency.Money:
                UnlockElement();
                break;

            case Currency.Videos:
                Singleton<SingletonVideoAdsManager>.Instance.ShowVideo(VideoRequestZone.PlayerEditor, VideoWatched, VideoNotWatched);
                break;

            default:
                Debugger.LogWarning($"Unable to perform button action with a currency type {item.buyPrice.currency} for item {item.administrationId}.");
                throw new ArgumentOutOfRangeException();
        }
    }

    private void VideoWatched()
    {
        // Both FlagComponent.Refresh and UnlockElement are passed as callbacks;
        // UnlockItemsWithVideo decides which one runs after a watched video.
        Singleton<Blackboard>.Instance.slot.UnlockItemsWithVideo.WatchedVideo(item, FlagComponent.Refresh, UnlockElement);
    }

    private void VideoNotWatched()
    {
        // Nothing
    }

    /// <summary>
    /// Checks the balance, opens the shop or exchange flow when it is short, and on success spends
    /// the price, equips or unlocks, and saves. For example, with Gold 120 and a price of 100 it
    /// succeeds and 100 is subtracted; with Gold 80 it opens the shop popup and nothing changes.
    /// </summary>
    private void UnlockElement()
    {
        var succed = false;
        switch (item.buyPrice.currency)
        {
            case Currency.Gold:
                succed = Singleton<Blackboard>.Instance.slot.Gold >= item.buyPrice.quantity;
                if (!succed)
                {
                    Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup);
                    Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopAccessInteractionEvent();
                }
                break;

            case Currency.Money:
                succed = Singleton<Blackboard>.Instance.slot.Money >= item.buyPrice.quantity;
                if (!succed)
                {
                    Singleton<Blackboard>.Instance.ShowExchangePopup(item.buyPrice.quantity);
                }
                break;

            case Currency.Videos:
                // No balance check applies; this path is reached only from the video flow.
                succed = true;
                break;

            default:
                Debugger.LogWarning($"Unable to unlock the element {item.administrationId} " +
                                    $"with currency type {item.buyPrice.currency}");
                throw new ArgumentOutOfRangeException();
        }

        if (succed)
        {
            inventorySelector.ChangeElement(item);
            ConsumeCurrency();

            // PreInventory items unlock the player itself, and only for placeholder users; other
            // items are unlocked and equipped on this element.
            if (item.InventoryItemId.GetTagValue("Zone") == "PreInventory") {

                if (Singleton<Blackboard>.Instance.UserPlayer.IsPlaceholder) {
                    inventorySelector.UnlockPlayer();
                }
            } else {
                inventorySelector.UnlockElement(item);

                // Marking the item owned before SetEquippedState makes later Select calls take the
                // equip-only branch.
                _availableItem = item;
                SetEquippedState();
                // - Guardamos el item equipado en el inventario global
                Singleton<InventoryManager>.Instance.AddItem(item);

                // - Disparamos animaciones y demás efectos
                ChangeButtonColor(ButtonForeground, ButtonLabel, ButtonGreenColor, TextGreenColor);
                buttonParticleStars.Play();
            }
            item.Use();
            Singleton<SingletonAnalyticsManager>.Instance.DesignUnlockedItem(item);
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUnlockedItem(item);
            Singleton<Blackboard>.Instance.Save();
        }
    }

    /// <summary>
    /// Unlike the other currency switches, an unknown currency here is only logged and does not
    /// throw.
    /// </summary>
    private void ConsumeCurrency()
    {
        switch (item.buyPrice.currency)
        {
            case Currency.Gold:
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, item.buyPrice.quantity, CurrencyContext.NoIAP);
                break;

            case Currency.Money:
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Money, item.buyPrice.quantity, CurrencyContext.NoIAP);
                break;

            case Currency.Videos:
                // Nothing
                break;

            default:
                Debugger.LogWarning($"Unable to consume currency type {item.buyPrice.currency} for item {item.administrationId}.");
                break;
        }
    }

    private IEnumerator ResetVideoWatchedCounter()
    {
        yield return new WaitForSeconds(1); //show the timmed 3/5 before or after the number update is something to deside, this small delay shows the count has updated
        // For a price quantity of 3 the label reads "0 / 3".
        ButtonLabel.text = $"0 / {item.buyPrice.quantity}";
    }

    /// <summary>
    /// States are checked in priority order: equipped (green, "Equipped", not clickable), owned
    /// (grey, "Use"), then not owned, labelled by currency. Any other currency shows the button and
    /// leaves its label unchanged.
    /// </summary>
    private void InitActionButton(InventoryItem item)
    {
        if (_alreadyEquippedItem != null) //ya lo tengo equipado
        {
            ChangeButtonColor(ButtonForeground, ButtonLabel, ButtonGreenColor, TextGreenColor);
            ButtonLabel.text = Localization.Get("Equipped");
            ButtonLabel.gameObject.SetActive(true);
            Button.gameObject.SetActive(true);
            Button.interactable = false;
        }
        else if (_availableItem != null) // lo tenía en mi inventario pero no quiero usarlo
        {
            Button.gameObject.SetActive(true);
            ChangeButtonColor(ButtonForeground, ButtonLabel, ButtonGreyColor, TextGreyColor);
            ButtonLabel.text = Localization.Get("Use");
            Button.interactable = true;
        }
        else //no lo tengo
        {
            Button.gameObject.SetActive(true);

            switch (item.buyPrice.currency)
            {
                case Currency.Gold:
                case Currency.Money:
                    ChangeButtonColor(ButtonForeground, ButtonLabel, ButtonYellowColor, TextYellowColor);
                    ButtonLabel.text = Localization.Get("Buy");
                    break;

                case Currency.Videos:
                    ChangeButtonColor(ButtonForeground, ButtonLabel, ButtonBlueColor, TextBlueColor);
                    ButtonLabel.text = Localization.Get("Watch");
                    // The AdRequester is added and configured only once; later calls reuse the
                    // existing component.
                    var button = Button.gameObject.GetComponent<AdRequester>();
                    if (button == null)
                    {
                        button = Button.gameObject.AddComponent<AdRequester>();
                        button.ConfigureForVideos();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Does nothing when either target is missing. Without an Outline on the text, only the button
    /// color changes.
    /// </summary>
    protected void ChangeButtonColor(Image button, Text text, Color buttonColor, Color textColor)
    {
        if ((button == null) || (text == null))
            return;

        button.color = buttonColor;
        var outline = text.GetComponent<Outline>();
        if (outline == null)
            return;

        outline.effectColor = textColor;
    }

    private void SetElementInitialState(InventoryItem item)
    {
        // The player preview button is disabled for Category/Type items and for PreInventory items
        // whenever the user player is not a placeholder.
        if ((item.InventoryItemId.Contains("Category", "Type") &&
            !Singleton<Blackboard>.Instance.UserPlayer.IsPlaceholder)
            || (item.InventoryItemId.GetTagValue("Zone") == "PreInventory" && !Singleton<Blackboard>.Instance.UserPlayer.IsPlaceholder))
        {
            playerPrefabButton.interactable = false;
        }

        RefreshActionButton();
        // The remove button is always hidden here, so callers that want it visible must show it
        // afterward, as Refresh does.
        ShowRemoveButton(false);
        ManageUnseenBadge(item);
        CenterIfNecessary();
        if (!Singleton<Blackboard>.Instance.UserPlayer.IsPlaceholder)
            RemovePlaceholderElements();
    }

    /// <summary>
    /// Matches the unseen inventory by administrationId. When no match is found the badge is left
    /// as it was, not cleared.
    /// </summary>
    private void ManageUnseenBadge(InventoryItem item)
    {
        if (unseenBadge == null)
        {
            return;
        }

        var unseenItem = Singleton<Blackboard>.Instance.slot.UnseenInventory.Items().FirstOrDefault(i => i.administrationId == item.administrationId);
        if (unseenItem == null)
        {
            return;
        }

        unseenBadge.Init(unseenItem);
        unseenBadge.Refresh();
    }

    /// <summary>
    /// With no badge assigned the whole step is skipped, including removing the item from
    /// UnseenInventory.
    /// </summary>
    private void MarkAsSeen(InventoryItem item)
    {
        if (unseenBadge == null)
            return;

        Singleton<Blackboard>.Instance.slot.UnseenInventory.RemoveItem(item.InventoryItemId);
        unseenBadge.MarkAsSeen();

        inventorySelector.RefreshBadges();
    }

    /// <summary>
    /// Only elements that are already equipped auto-center, 0.25 s after their state is set up.
    /// </summary>
    private void CenterIfNecessary()
    {
        if (_currentPlayer != null && _alreadyEquippedItem != null)
        {
            StartCoroutine(CenterWithDelay(0.25f));
        }
    }

    private IEnumerator CenterWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        Center(false);
    }

    /// <summary>
    /// Removes from the player every other item with the same Subcategory tag and keeps this one.
    /// For example, equipping Hat B while Hat A is listed removes Hat A.
    /// </summary>
    private void SetAsAvailableTheOtherEquippedItemsOfTheSameSubcategory(PlayerModelDynamicParts improvedPlayer)
    {
        var itemsOwned = improvedPlayer.InventoryItems.Where(itemOwned => itemOwned.GetInventoryItemID().Contains("Subcategory", item.inventoryItemID.GetTagValue("Subcategory"))).ToList();
        foreach (var itemOwned in itemsOwned)
        {
            if (itemOwned.GetInventoryItemID() != item.InventoryItemId)
            {
                improvedPlayer.InventoryItems.Remove(itemOwned);
            }
        }
    }

    public void Unselect()
    {
        SetAvailableState();
    }

    /// <summary>
    /// Maps the item's state to a visual reset: Equipped goes back to "Use", and Selected goes back
    /// to the Buy or Watch label. Unselected and Available change nothing, and any other state
    /// throws.
    /// </summary>
    public void Unlock()
    {
        switch (item.state)
        {
            case InventoryItem.States.Unselected:
            case InventoryItem.States.Available:
                break;

            case InventoryItem.States.Equipped:
                SetAvailableState();
                break;

            case InventoryItem.States.Selected:
                SetUnselectedState();
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// The remove button appears only when asked to, when the item name lacks "None", and when the
    /// Subcategory tag is Mask, Hat, Beard, Glasses, or Hair for a male user; every other case
    /// hides it.
    /// </summary>
    private void ShowRemoveButton(bool show = true)
    {
        if (show && !item.name.Contains("None"))
        {
            var hasEquippable = item.InventoryItemId.GetTagValue("Subcategory");
            var activeByHasRemove = show && (!String.IsNullOrEmpty(hasEquippable) && 
                                    (hasEquippable.Equals("Mask") || 
                                     hasEquippable.Equals("Hat") || 
                                     hasEquippable.Equals("Beard") || 
                                     hasEquippable.Equals("Glasses") || 
                                     hasEquippable.Equals("Beard") || 
                                     (hasEquippable.Equals("Hair") && Singleton<Blackboard>.Instance.UserPlayer.Gender == GenderType.Male)));

                                     
            if (RemoveButton != null)
            {
                RemoveButton.gameObject.SetActive(activeByHasRemove);
            }
        }
        else if (RemoveButton != null)
        {
            RemoveButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only the label changes here; the button color and the player inventory are left untouched.
    /// </summary>
    private void SetUnselectedState()
    {
        switch (item.buyPrice.currency)
        {
            case Currency.Gold:
                ButtonLabel.text = Localization.Get("Buy");
                break;

            case Currency.Money:
                ButtonLabel.text = Localization.Get("Buy");
                break;

            case Currency.Videos:
                ButtonLabel.text = Localization.Get("Watch");
                break;

            default:
                Debugger.LogWarning($"Unable to set unselected state with a currency type {item.buyPrice.currency} " +
                                    $"for item {item.administrationId}.");
                throw new ArgumentOutOfRangeException();
        }

        ShowRemoveButton(false);
    }

    private void SetEquippedState()
    {
        Singleton<SingletonAnalyticsManager>.Instance.DesignEquipItem(item);
        MarkAsSeen(item);
        // Records the current state as the item's initial state before the asset is written.
        item.initialState = item.state;

        ButtonLabel.text = Localization.Get("Equipped");
        ButtonLabel.gameObject.SetActive(true);
        Button.gameObject.SetActive(true);
        Button.interactable = false;
        // The asset ID is built from the item's tags, with Variation and then Color appended when
        // non-empty. For example, only Color=c gives Variations [c], while both give [v, c].
        var assetId = new AssetID(item.inventoryItemID.GetTagValue("Type"), item.inventoryItemID.GetTagValue("Subcategory"), item.inventoryItemID.GetTagValue("Element"), new List<string>());
        var variation = item.inventoryItemID.GetTagValue("Variation");
        var color = item.inventoryItemID.GetTagValue("Color");
        if (!string.IsNullOrEmpty(variation))
        {
            assetId.Variations.Add(variation);
        }
        if (!string.IsNullOrEmpty(color))
        {
            assetId.Variations.Add(color);
        }
        var asset = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetAsset(assetId);
        // When the database has no asset for that ID, a new AssetData built from the ID is added
        // instead.
        Singleton<Blackboard>.Instance.UserPlayer.AddPartToRender(asset != null ? asset : new AssetData(assetId));

        // - Actualizamos y guardamos el jugador con el nuevo item
        if(_currentPlayer != null && _alreadyEquippedItem == null)
        {
            var inventoryItemDynamic = new InventoryItemDynamic(item.InventoryItemId, item.administrationId,
                InventoryItem.States.Equipped, item.buyPrice.quantity);
            _currentPlayer.InventoryItems.Add(inventoryItemDynamic);
            _alreadyEquippedItem = inventoryItemDynamic;
            SetAsAvailableTheOtherEquippedItemsOfTheSameSubcategory(_currentPlayer);
        }

        if (ColorIntegrityChecker != null) {
            ColorIntegrityChecker.CheckInventoryColorIntegrity(item, new List<string>() { "Head", "Nose" });
        }

        // Stores the whole dynamic parts list in the database and saves the Blackboard.
        Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.AddPlayerModelDynamicPartsData(Singleton<Blackboard>.Instance.slot.PlayerModelDynamicPartsList);
        Singleton<Blackboard>.Instance.Save();

        FlagComponent.Init(item);
        // The remove button is shown only while the element is centered.
        ShowRemoveButton(centered);
    }

    /// <summary>
    /// Removes this item from the current player's list and restores the "Use" label. It neither
    /// stores the list nor saves; RemoveAction does both after calling it.
    /// </summary>
    private void SetAvailableState()
    {
        if (_currentPlayer != null)
        {
            var sendingPlayerInventoryItem = _currentPlayer.InventoryItems.FirstOrDefault(it => it.GetInventoryItemID() == item.InventoryItemId);
            if (sendingPlayerInventoryItem != null)
            {
                _currentPlayer.InventoryItems.Remove(sendingPlayerInventoryItem);
                _alreadyEquippedItem = null;
            }
        }

        ButtonLabel.text = Localization.Get("Use");
        Button.interactable = true;
        FlagComponent.Init(item);
        ShowRemoveButton(false);
    }

    private string GetItemPrice()
    {
        return string.Empty;
    }

    /// <summary>
    /// DetectTouches runs first so that the scale, fade and centering steps in the same frame see
    /// the current drag state.
    /// </summary>
    private void Update()
    {
        if (Initialized)
        {
            DetectTouches();
            ElementScaler();
            ElementFader();
            ElementPositionFixer();
        }
    }

    /// <summary>
    /// Works only when no drag is in progress and horizontal scroll speed is under 50. Inside the
    /// world x window (-21.5, -17.5), the element grows by 0.05 per frame until it reaches 1.3, so
    /// from 1.0 it takes about six frames.
    /// </summary>
    private void ElementScaler(bool inmediate = false)
    {        
        if (!elementInMovement)
        {
            if (Mathf.Abs(scrollRect.velocity.x) < 50)
            {

                if (transform.position.x > -21.5f)
                {
                    if (transform.position.x < -17.5f)
                    {

                        if (transform.localScale.x < 1.3f)
                        {
                            if (inmediate)
                                transform.localScale = Vector3.one * 1.3f;
                            else
                                transform.localScale += Vector3.one * 0.05f;
                        }
                        if (ZoomButton != null)
                        {
                        ZoomButton.gameObject.SetActive(HasZoom);
                            ZoomButton.SetInteractable(true);
                        }
                        // Returning here keeps centered and the zoom button as they are; the code
                        // below runs only when the element is outside the window.
                        return;
                    }
                }
                // Shrinks by 0.05 per frame while the scale is above 1, for example from 1.3 back
                // to about 1.0. An immediate call jumps to 0.9.
                if (transform.localScale.x > 1f)
                {
                    if (inmediate)
                        transform.localScale = Vector3.one * 0.9f;
                    else
                        transform.localScale -= Vector3.one * 0.05f;

                    if (!playerPrefabButton.interactable && item.InventoryItemId.GetTagValue("Zone") != "PreInventory") {
                        playerPrefabButton.interactable = true;
                    }
                }
                centered = false;

                if (ZoomButton != null)
                {
                    ZoomButton.gameObject.SetActive(false);
                    ZoomButton.ResetZoom();
                    ZoomButton.SetInteractable(false);
                }
            }
        }
    }

    /// <summary>
    /// Auto-centers once when the element rests in the center window, not dragged and with speed
    /// under 100. Outside the window the action button is hidden.
    /// </summary>
    private void ElementPositionFixer()
    {
        if (!elementInMovement)
        {
            if (transform.position.x > -21.5f && transform.position.x < -17.5f)
            {
                if (!centered)
                {
                    if (Mathf.Abs(scrollRect.velocity.x) < 100)
                    {
                        Center(false);
                    }
                }
            }
            else if (Button.gameObject.activeSelf)
            {
                Button.gameObject.SetActive(false);
            }
        }

        // This check runs even while dragging, so a fast scroll always zooms out.
        if (scrollRect.velocity.magnitude > AutoZoomOutVelocity && ZoomButton != null)
        {
            ZoomButton.ForcedZoomOut();
        }
    }

    /// <summary>
    /// Uses a wider visible band (-26, -14) than the center window. Inside it, the sprites are made
    /// opaque; outside, they are made transparent and the player button is disabled.
    /// </summary>
    private void ElementFader()
    {

            if (transform.position.x > -26f)
            {
                if (transform.position.x < -14f)
                {
                    foreach (SpriteRenderer sprite in sprites)
                    {
                        if (!Singleton<Blackboard>.Instance.UserPlayer.IsPlaceholder)
                        {
                            // This return leaves the whole method at the first fully opaque
                            // sprite, so the button update below runs only while sprites are still
                            // fading in.
                            if (sprite.color.a == 1)
                                return;

                            // Before the ShowElement tweens complete, sprites are left to the
                            // tween; afterward they jump to opaque white.
                            if (canFadeIn)
                                sprite.color = new Color(1, 1, 1, 1f);
                        }
                        else if (sprite.color.a == 0)
                        {
                            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1f);
                        }
                    }

                    if (!centered && !playerPrefabButton.interactable && item.InventoryItemId.GetTagValue("Zone") != "PreInventory")
                    {
                        playerPrefabButton.interactable = true;
                    }

                    return;
                }
            }

            foreach (SpriteRenderer sprite in sprites)
            {
                // The first sprite that is already transparent ends the method, so the zoom button
                // is made non-interactable only while sprites are still visible or when there are
                // none.
                if (sprite.color.a == 0)
                    return;

                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);

                if (playerPrefabButton.interactable && item.InventoryItemId.GetTagValue("Zone") != "PreInventory")
                {
                    playerPrefabButton.interactable = false;
                }
            }


        if (ZoomButton != null)
        {
            ZoomButton.SetInteractable(false);
        }
    }

    /// <summary>
    /// Acts only while the lock is visible; it then hides the lock and resets every sprite to
    /// opaque white, which drops the placeholder grey tint.
    /// </summary>
    public void RemovePlaceholderElements()
    {
        if (lockImage.gameObject.activeSelf)
        {
            lockImage.gameObject.SetActive(false);
            foreach (SpriteRenderer sprite in sprites) {
                sprite.color = new Color(1, 1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Mouse button 0 marks the start and end of a drag. Releasing clears centered so that
    /// ElementPositionFixer centers again once the scroll slows.
    /// </summary>
    private void DetectTouches()
    {
        if (Input.GetMouseButtonDown(0))
        {
            elementInMovement = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            elementInMovement = false;
            centered = false;
        }
    }

    private void OnDisable()
    {
        // The singleton is checked for validity first, so teardown does not touch a WindowManager
        // that is no longer valid.
        if (Singleton<WindowManager>.IsInstanceValid)
        {
            Singleton<WindowManager>.Instance.OnWindowPreShow -= InstanceOnOnWindowPreShow;
            Singleton<WindowManager>.Instance.OnWindowHidden -= InstanceOnOnWindowHidden;
        }
    }

    private void OnDestroy()
    {
        if (inventorySelector != null)
        {
            inventorySelector.ElementsLoadedHandler -= InventorySelectorOnElementsLoadedHandler;
        }
    }

    #endregion
}
