/*
 * Runs a character editor screen. It keeps fixed lists of texture paths for heads, hairs, eyes,
 * noses, mouths and beards. When a part button is pressed, it destroys the previous picker tiles,
 * clones editorElement under content once per path, and marks the tile whose texture name matches
 * the current selection. Awake must load every list before it reads the saved slot from
 * Blackboard, because each missing saved value falls back to entry 0 of its list. The saved head
 * then sets skinColor and headType, which decide which heads, hairs, beards and eyes each menu
 * offers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using System.IO;

/// <summary>
/// Derives from PlayerEditorFather and uses members this class does not declare, so they must be
/// inherited: headSelected, hairSelected, the other part selections, the six limb paths,
/// skinColorSelected, buttonSelected and isSavenHair. It reads and writes all of them directly. The
/// spawned tiles also receive a reference back to this controller.
/// </summary>
public class BodyPartSelectorController : PlayerEditorFather
{
    /// <summary>
    /// Prefab cloned once per path by AssetsInstantiator. Each clone needs an EditorAssetInput
    /// component, which is configured at spawn, and an EditorElementConfigurator, which
    /// SelectorInitializer calls. If either is missing, GetComponent returns null and the next
    /// member access throws.
    /// </summary>
    public GameObject editorElement;

    /// <summary>
    /// The six part buttons are used only through their Button component. ButtonsInitializer
    /// gathers them into buttons, and ButtonsAreEnabledExcept locks one of them at a time.
    /// </summary>
    [Space(10)]
    public GameObject HairButton;
    public GameObject HeadButton;
    public GameObject EyesButton;
    public GameObject NoseButton;
    public GameObject MouthButton;
    public GameObject BeardButton;

    /// <summary>
    /// Parent for every spawned tile. AssetsInstantiator reparents each clone under this object's
    /// transform, so all picker tiles end up as its children.
    /// </summary>
    [Space(10)]
    public GameObject content;

    /// <summary>
    /// Kept in the same order as the paths given to AssetsInstantiator. SelectorInitializer relies
    /// on index 0 being the first path when it sizes the first hair or beard tile. AssetsCleaner
    /// empties the list before each new menu.
    /// </summary>
    List<GameObject> assets; //editorElements in content.

    /// <summary>
    /// Filled in the fixed order Hair, Head, Eyes, Nose, Mouth, Beard. There is no Skin entry, so
    /// the skin menu never takes part in the lock and unlock pass.
    /// </summary>
    List<Button> buttons;

    /// <summary>
    /// Full head catalogue. Each name carries a skin prefix (B_, M_, N_, R_), a shape letter after
    /// "_Head", and "_B"/"_R" digit segments that the head filters test. Order matters:
    /// HeadPathByRequest returns the first match, and BodyPartsPathsLoader falls back to entry 0.
    /// </summary>
    List<string> allHeadsPaths;
    /// <summary>
    /// Ordinary hairs, with "No_Hair" first. That entry is the fallback for a missing saved hair
    /// and the tile SelectorInitializer shrinks to 128x128.
    /// </summary>
    List<string> hairsPaths;
    /// <summary>
    /// Hairs whose names contain "_Rap_". Each ends in a head-shape tag (_HA, _HM, _HN, _HR, _HT),
    /// and SavenHairForHeadType offers only those tagged for the current headType.
    /// </summary>
    List<string> savenHairPaths;
    /// <summary>
    /// Two parallel eye lists ending in _B and _N. EyesButtonPressed picks one by skinColor, while
    /// the saved-eyes fallback always comes from whiteEyesPaths.
    /// </summary>
    List<string> whiteEyesPaths;
    List<string> blackEyesPaths;
    /// <summary>
    /// Noses and mouths are offered unfiltered, and entry 0 of each is the fallback for a missing
    /// saved value.
    /// </summary>
    List<string> nosesPaths;
    List<string> mouthsPaths;
    /// <summary>
    /// Starts with "No_Beard"; every other entry carries a head-shape tag. BeardButtonPressed shows
    /// entry 0 plus the entries tagged for the current headType.
    /// </summary>
    List<string> beardsPaths;

    /// <summary>
    /// Working skin colour, read by GetSkinPath, both head filters, EyesButtonPressed and the skin
    /// branch of SelectorInitializer. BodyPartsPathsLoader first sets it from the saved Skin entry;
    /// Awake then replaces it with the colour implied by the head name.
    /// </summary>
    [HideInInspector]
    public SkinColor skinColor;

    /// <summary>
    /// Head shape taken from the selected head name by HeadTypeLoader. It decides which "_Rap_"
    /// hairs, which beards and which shape of skin-picker heads are shown.
    /// </summary>
    [HideInInspector]
    public HeadType headType;

    /// <summary>
    /// True until the first HeadButtonPressed, which Start triggers. That first call only clears
    /// the flag, so opening the screen plays no click sound.
    /// </summary>
    bool isFirstTime;


    /// <summary>
    /// Gate tested first by each of the seven *ButtonPressed handlers; while it is false, presses
    /// are ignored. AllowTouchesAgain sets it back to true.
    /// </summary>
    bool allowTouches = true;

    /// <summary>
    /// Sets up state in an order that matters: containers and buttons first, then every path list,
    /// then the saved selections that index those lists, and last the values derived from the saved
    /// head.
    /// </summary>
    void Awake()
    {
        // Created before any menu opens, so AssetsCleaner and AssetsInstantiator always have a
        // list to work on.
        assets = new List<GameObject>();

        ButtonsInitializer();

        // Must come before BodyPartsPathsLoader, whose fallbacks index entry 0 of the hair, eye,
        // nose, mouth and beard lists. Those lists have no lazy loading, so running later would
        // hit null lists.
        PathsLoader();

        // Copies the saved slot into the selection fields. For a fresh slot every part falls back
        // to its first entry; for example, the head becomes "Tex/BodyParts/Heads/B_HeadA_B0_R0"
        // and the hair "Tex/BodyParts/Hairs/No_Hair".
        BodyPartsPathsLoader();

        // Lets the first HeadButtonPressed, run from Start, skip its click sound.
        isFirstTime = true;

        // None matches no button, so the repeat-press guard in HeadButtonPressed lets the Start
        // call through.
        buttonSelected = EditorButton.None;

        // Replaces the colour BodyPartsPathsLoader read from the saved Skin entry with the one
        // encoded in headSelected. For example, a saved head ending "M_HeadN_B0_R0" gives Brown.
        // The limb paths built inside BodyPartsPathsLoader are not rebuilt here.
        skinColor = SkinColorLoader();

        // Uses the same head path for the shape: "M_HeadN_B0_R0" contains "_HeadN", which gives
        // Normal.
        headType = HeadTypeLoader();

        // Marks whether the saved hair is one of the "_Rap_" variants. A slot with no saved hair
        // falls back to No_Hair and gives false, while a saved "Hair_Rap_C_HN" gives true.
        if (Blackboard.Instance.slot.BodyParts.GetValueOrDefault(pathsKeys.Hair_path.ToString(), hairsPaths[0]).Contains("_Rap_"))
            isSavenHair = true;
        else isSavenHair = false;
    }

    private void Start()
    {
        // Start runs after Awake, so the lists and selections already exist. Opening on the head
        // menu spawns the heads for skinColor and marks the saved head.
        HeadButtonPressed();
    }

    /// <summary>
    /// Reloads the saved selections when the menu named "Editor Menu" becomes active; any other
    /// name is ignored. It only refreshes the fields and does not respawn or remark the picker
    /// tiles.
    /// </summary>
    void HandleOnMenuChanged(string menuName)
    {
        if (menuName == "Editor Menu")
        {
            BodyPartsPathsLoader();
        }
    }

    /// <summary>
    /// Collects the Button component of each part button. A button object without one adds null,
    /// and ButtonsAreEnabledExcept would then throw when it sets interactable.
    /// </summary>
    void ButtonsInitializer()
    {
        buttons = new List<Button>();
        buttons.Add(HairButton.GetComponent<Button>());
        buttons.Add(HeadButton.GetComponent<Button>());
        buttons.Add(EyesButton.GetComponent<Button>());
        buttons.Add(NoseButton.GetComponent<Button>());
        buttons.Add(MouthButton.GetComponent<Button>());
        buttons.Add(BeardButton.GetComponent<Button>());
    }

    /// <summary>
    /// Rebuilds every path list. Each loader assigns a new list, so calling this again discards the
    /// previous contents rather than appending to them.
    /// </summary>
    void PathsLoader()
    {
        // The head loader is also called lazily by BodyPartsPathsLoader and both head filters
        // whenever allHeadsPaths is still null.
        AllHeadsPathsLoader();
        HairsPathsLoader();
        SavenHairsPathsLoader();
        WhiteEyesPathsLoader();
        BlackEyesPathsLoader();
        NosesPathsLoader();
        MouthsPathsLoader();
        BeardsPathsLoader();
    }

    /// <summary>
    /// Clears the input gate so the *ButtonPressed handlers respond to presses again.
    /// </summary>
    void AllowTouchesAgain()
    {
        allowTouches = true;
    }

    /// <summary>
    /// Reads the slot's saved part paths into the selection fields, using entry 0 of each list when
    /// a key is absent. It then turns the saved Skin name into skinColor and builds the six limb
    /// texture paths from that colour's folder.
    /// </summary>
    void BodyPartsPathsLoader()
    {
        // Only the head list is loaded on demand here. The other fallbacks index lists that must
        // already have been filled by PathsLoader.
        if (allHeadsPaths == null)
        {
            AllHeadsPathsLoader();
        }

        // BodyParts is keyed by pathsKeys member names such as "Head_path". When a key is absent,
        // GetValueOrDefault returns the supplied fallback, here allHeadsPaths[0].
        headSelected = Blackboard.Instance.slot.BodyParts.GetValueOrDefault(pathsKeys.Head_path.ToString(), allHeadsPaths[0]);

        // Hair falls back to No_Hair and, further down, the beard to No_Beard; nose and mouth fall
        // back to their first entries.
        hairSelected = Blackboard.Instance.slot.BodyParts.GetValueOrDefault(pathsKeys.Hair_path.ToString(), hairsPaths[0]);

        // Eyes fall back to the _B list whatever the skin colour, because skinColor has not been
        // read yet at this point.
        eyesSelected = Blackboard.Instance.slot.BodyParts.GetValueOrDefault(pathsKeys.Eyes_path.ToString(), whiteEyesPaths[0]);

        noseSelected = Blackboard.Instance.slot.BodyParts.GetValueOrDefault(pathsKeys.Nose_path.ToString(), nosesPaths[0]);

        mouthSelected = Blackboard.Instance.slot.BodyParts.GetValueOrDefault(pathsKeys.Mouth_path.ToString(), mouthsPaths[0]);

        beardSelected = Blackboard.Instance.slot.BodyParts.GetValueOrDefault(pathsKeys.Beard_path.ToString(), beardsPaths[0]);

        // The Skin entry is stored as a SkinColor member name. A missing entry defaults to
        // "White", and an unknown name is logged by SkinColorStringToEnum and also becomes White.
        skinColorSelected = SkinColorStringToEnum(Blackboard.Instance.slot.BodyParts.GetValueOrDefault(pathsKeys.Skin_path.ToString(), "White"));
        // Assigned before GetSkinPath, because that method switches on skinColor rather than on
        // skinColorSelected.
        skinColor = skinColorSelected;

        // For example, Red gives "Tex/BodyParts/Skins/R/" and BlackEbony gives
        // "Tex/BodyParts/Skins/NE/".
        string skinPath = GetSkinPath();

        // Each limb path is the skin folder plus the bodyTag member name, for example
        // "Tex/BodyParts/Skins/R/Leg_Left". These paths follow the saved Skin entry, not the head
        // prefix.
        leftLegSelected = skinPath + bodyTag.Leg_Left.ToString();
        rightLegSelected = skinPath + bodyTag.Leg_Right.ToString();
        leftArmSelected = skinPath + bodyTag.Arm_Left.ToString();
        rightArmSelected = skinPath + bodyTag.Arm_Right.ToString();
        leftHandSelected = skinPath + bodyTag.Hand_Left.ToString();
        rightHandSelected = skinPath + bodyTag.Hand_Right.ToString();

        skinColor = skinColorSelected;
    }

    /// <summary>
    /// Maps the skin prefix inside headSelected to a colour by substring tests in the order shown;
    /// a path with none of the four prefixes gives White. Only these four head prefixes exist, so
    /// BlackEbony and BrownMedium never come out of this method.
    /// </summary>
    SkinColor SkinColorLoader()
    {
        if (headSelected.Contains("B_Head"))
            return SkinColor.White;
        if (headSelected.Contains("M_Head"))
            return SkinColor.Brown;
        if (headSelected.Contains("N_Head"))
            return SkinColor.Black;
        if (headSelected.Contains("R_Head"))
            return SkinColor.Red;
        return SkinColor.White;
    }

    /// <summary>
    /// Reads the shape letter after "_Head" in headSelected. For example, "R_HeadT_B0_R0" contains
    /// "_HeadT" and gives Triangular. When none of the five tags is present, the result is Long,
    /// the same as for "_HeadA".
    /// </summary>
    HeadType HeadTypeLoader()
    {
        if (headSelected.Contains("_HeadA"))
            return HeadType.Long;
        if (headSelected.Contains("_HeadM"))
            return HeadType.Chin;
        if (headSelected.Contains("_HeadN"))
            return HeadType.Normal;
        if (headSelected.Contains("_HeadR"))
            return HeadType.Round;
        if (headSelected.Contains("_HeadT"))
            return HeadType.Triangular;
        return HeadType.Long;
    }

    /// <summary>
    /// Marks the current picker tiles to match the saved selection. Every tile is first marked
    /// unselected, then each tile whose texture name matches the relevant selection field is marked
    /// selected; some menus also set each tile's image offset and size. It must run after
    /// AssetsInstantiator, since it only touches tiles already in assets.
    /// </summary>
    public void SelectorInitializer()
    {
        // buttonSelected was set by the handler just before this call. EditorButton.None, or any
        // value without a case, leaves the tiles untouched.
        switch (buttonSelected)
        { 
            case EditorButton.Head:
                // Head tiles keep the prefab's image layout; only the selection mark changes.
                foreach (GameObject a in assets)
                {
                    EditorElementConfigurator selected = a.GetComponent<EditorElementConfigurator>();
                    // Each tile is cleared before the test, so after the loop only tiles matching
                    // the current selection carry a mark.
                    selected.MarkAsNoSelected();
                    // Path.GetFileNameWithoutExtension drops the folder part:
                    // "Tex/BodyParts/Heads/B_HeadA_B0_R0" becomes "B_HeadA_B0_R0", which is
                    // compared with the name the tile reports.
                    if (Path.GetFileNameWithoutExtension(headSelected) == selected.GetPartTextureName())
                    {
                        selected.MarkAsSelected();
                    }
                }
                break;
            case EditorButton.Hair:
                // An index loop rather than foreach, because the first tile gets a different image
                // layout.
                for (int i = 0; i < assets.Count; i++)
                {
                    GameObject a = assets[i];
                    EditorElementConfigurator selected = a.GetComponent<EditorElementConfigurator>();
                    selected.MarkAsNoSelected();

                    // Index 0 is No_Hair, because HairButtonPressed adds hairsPaths first. That
                    // tile gets a 128x128 image at (-5, -15), while every other hair tile gets
                    // 230x230 at (0, -15).
                    if (i == 0)
                    {
                        selected.SetImagePosition(new Vector2(-5, -15), new Vector2(128, 128));
                    }
                    else
                    {
                        selected.SetImagePosition(new Vector2(0, -15), new Vector2(230, 230));
                    }

                    // Ordinary and "_Rap_" hairs are matched the same way, by the file name of
                    // hairSelected.
                    if (Path.GetFileNameWithoutExtension(hairSelected) == selected.GetPartTextureName())
                    {
                        selected.MarkAsSelected();
                    }
                }
                break;
            case EditorButton.Eyes:
                foreach (GameObject a in assets)
                {
                    EditorElementConfigurator selected = a.GetComponent<EditorElementConfigurator>();
                    selected.MarkAsNoSelected();

                    // Every eye tile gets the same 230x150 image at (-10, -30). The numbers are
                    // fixed for this menu and do not depend on the eye shape.
                    selected.SetImagePosition(new Vector2(-10, -30), new Vector2(230, 150));

                    // If eyesSelected comes from the other eye list than the one shown, no tile
                    // name matches and no tile is marked.
                    if (Path.GetFileNameWithoutExtension(eyesSelected) == selected.GetPartTextureName())
                    {
                        selected.MarkAsSelected();
                    }
                }
                break;
            case EditorButton.Nose:
                foreach (GameObject a in assets)
                {
                    EditorElementConfigurator selected = a.GetComponent<EditorElementConfigurator>();
                    selected.MarkAsNoSelected();

                    // Nose tiles all use a 150x230 image at (-15, -5).
                    selected.SetImagePosition(new Vector2(-15, -5), new Vector2(150, 230));

                    if (Path.GetFileNameWithoutExtension(noseSelected) == selected.GetPartTextureName())
                    {
                        selected.MarkAsSelected();
                    }
                }
                break;
            case EditorButton.Mouth:
                foreach (GameObject a in assets)
                {
                    EditorElementConfigurator selected = a.GetComponent<EditorElementConfigurator>();
                    selected.MarkAsNoSelected();

                    // Mouth tiles all use a 200x230 image at (-25, 50), which places the image
                    // above the tile centre.
                    selected.SetImagePosition(new Vector2(-25f, 50), new Vector2(200, 230));

                    if (Path.GetFileNameWithoutExtension(mouthSelected) == selected.GetPartTextureName())
                    {
                        selected.MarkAsSelected();
                    }
                }
                break;
            case EditorButton.Beard:
                for (int i = 0; i < assets.Count; i++)
                {
                    GameObject a = assets[i];
                    EditorElementConfigurator selected = a.GetComponent<EditorElementConfigurator>();
                    selected.MarkAsNoSelected();

                    // Only the first beard tile, the No_Beard entry placed first by
                    // BeardButtonPressed, gets a 128x128 image at (-5, 20). The other beard tiles
                    // keep the image layout of the freshly cloned prefab.
                    if (i == 0)
                    {
                        selected.SetImagePosition(new Vector2(-5f, 20), new Vector2(128, 128));
                    }

                    if (Path.GetFileNameWithoutExtension(beardSelected) == selected.GetPartTextureName())
                    {
                        selected.MarkAsSelected();
                    }
                }
                break;
            // The skin picker shows one head per colour, so tiles are matched by skin prefix
            // rather than by full file name. This branch does not position the images.
            case EditorButton.Skin:
                foreach (GameObject a in assets)
                {
                    EditorElementConfigurator selected = a.GetComponent<EditorElementConfigurator>();
                    selected.MarkAsNoSelected();

                    // Uses the working skinColor, so the mark follows the colour derived from the
                    // head in Awake, or from the saved entry if BodyPartsPathsLoader ran later.
                    switch (skinColor)
                    {
                        case SkinColor.White:
                            // Tested with Contains, so any tile whose name holds "B_Head" is
                            // marked; the skin picker holds only one such tile.
                            if (selected.GetPartTextureName().Contains("B_Head"))
                                selected.MarkAsSelected();
                            break;
                        case SkinColor.Brown:
                            if (selected.GetPartTextureName().Contains("M_Head"))
                                selected.MarkAsSelected();
                            break;
                        case SkinColor.Black:
                            if (selected.GetPartTextureName().Contains("N_Head"))
                                selected.MarkAsSelected();
                            break;
                        // BlackEbony shares the "N_Head" prefix with Black, and BrownMedium below
                        // shares "M_Head" with Brown, so both mark the Black or Brown tile.
                        case SkinColor.BlackEbony:
                            if (selected.GetPartTextureName().Contains("N_Head"))
                                selected.MarkAsSelected();
                            break;
                        case SkinColor.BrownMedium:
                            if (selected.GetPartTextureName().Contains("M_Head"))
                                selected.MarkAsSelected();
                            break;
                        case SkinColor.Red:
                            if (selected.GetPartTextureName().Contains("R_Head"))
                                selected.MarkAsSelected();
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Returns every head path for one skin whose beard and hair segments fit the two flags, in
    /// catalogue order. A flag set to true requires "_B0" or "_R0" to be absent; false requires it
    /// to be present. For example, (White, false, false) yields the five B_Head*_B0_R0 paths shown
    /// by HeadButtonPressed.
    /// </summary>
    List<string> HeadPathsByRequest(SkinColor skin, bool hasBeard, bool hasHair)
    {
        List<string> requestedPaths = new List<string>();
        string skinString = string.Empty;
        // Both markers use the digit zero, so name tails such as "_RO" or "_RC" never satisfy the
        // hair test by accident.
        string beardSubstring = "_B0";
        string hairSubstring = "_R0";

        // BlackEbony and BrownMedium reuse the Black and Brown head textures; any other value
        // falls back to White's prefix.
        switch (skin)
        {
            case SkinColor.White:
                skinString = "B_Head";
                break;
            case SkinColor.Brown:
                skinString = "M_Head";
                break;
            case SkinColor.Black:
                skinString = "N_Head";
                break;
            case SkinColor.BlackEbony:
                skinString = "N_Head";
                break;
            case SkinColor.BrownMedium:
                skinString = "M_Head";
                break;
            case SkinColor.Red:
                skinString = "R_Head";
                break;
            default:
                skinString = "B_Head";
                break;
        }

        // Loads the catalogue on demand, so this method also works before PathsLoader has run.
        if (allHeadsPaths == null)
        {
            AllHeadsPathsLoader();
        }

        // The four branches cover every combination of the two flags. Each branch is the same scan
        // with a different pair of substring tests.
        if (hasBeard && hasHair)
        {
            // Beard and hair: keeps heads with neither "_B0" nor "_R0", for example
            // "B_HeadA_B1_R1_C" through "B_HeadA_B3_R1_RO" for the long white head.
            foreach (string s in allHeadsPaths)
            {
                if (s.Contains(skinString) && !s.Contains(beardSubstring) && !s.Contains(hairSubstring))
                {
                    requestedPaths.Add(s);
                }
            }
        }
        else if (hasBeard && !hasHair)
        {
            // Beard without hair: requires "_R0" but not "_B0", for example "B_HeadA_B1_R0" and
            // "B_HeadA_B2_R0_C".
            foreach (string s in allHeadsPaths)
            {
                if (s.Contains(skinString) && !s.Contains(beardSubstring) && s.Contains(hairSubstring))
                {
                    requestedPaths.Add(s);
                }
            }
        }
        else if (!hasBeard && !hasHair)
        {
            // Neither beard nor hair: requires both markers, which only the "_B0_R0" heads have,
            // one per shape, so five per skin.
            foreach (string s in allHeadsPaths)
            {
                if (s.Contains(skinString) && s.Contains(beardSubstring) && s.Contains(hairSubstring))
                {
                    requestedPaths.Add(s);
                }
            }
        }
        else if (!hasBeard && hasHair)
        {
            // Hair without beard: requires "_B0" but not "_R0", for example "B_HeadA_B0_R1_C"
            // through "B_HeadA_B0_R1_RO".
            foreach (string s in allHeadsPaths)
            {
                if (s.Contains(skinString) && s.Contains(beardSubstring) && !s.Contains(hairSubstring))
                {
                    requestedPaths.Add(s);
                }
            }
        }
        // An empty list when nothing matches; the caller then spawns no tiles.
        return requestedPaths;
    }

    /// <summary>
    /// Applies the same filters as HeadPathsByRequest plus a head-shape tag, and returns the first
    /// match in catalogue order rather than a list. For example, (White, true, true, Round) skips
    /// the "B_HeadR_B0" entries and "B_HeadR_B1_R0", then returns
    /// "Tex/BodyParts/Heads/B_HeadR_B1_R1_C".
    /// </summary>
    public string HeadPathByRequest(SkinColor skin, bool hasBeard, bool hasHair, HeadType head)
    {
        string skinString = string.Empty;
        string beardSubstring = "_B0";
        string hairSubstring = "_R0";
        string headSubstring = string.Empty;

        // Same colour-to-prefix table as HeadPathsByRequest; BlackEbony and BrownMedium resolve to
        // the Black and Brown prefixes.
        switch (skin)
        {
            case SkinColor.White:
                skinString = "B_Head";
                break;
            case SkinColor.Brown:
                skinString = "M_Head";
                break;
            case SkinColor.Black:
                skinString = "N_Head";
                break;
            case SkinColor.BlackEbony:
                skinString = "N_Head";
                break;
            case SkinColor.BrownMedium:
                skinString = "M_Head";
                break;
            case SkinColor.Red:
                skinString = "R_Head";
                break;
            default:
                skinString = "B_Head";
                break;
        }

        // These shape tags are the ones HeadTypeLoader reads back, so a path picked with a given
        // HeadType gives that HeadType again. Any value without a case uses "_HeadA".
        switch (head)
        {
            case HeadType.Long:
                headSubstring = "_HeadA";
                break;
            case HeadType.Chin:
                headSubstring = "_HeadM";
                break;
            case HeadType.Normal:
                headSubstring = "_HeadN";
                break;
            case HeadType.Round:
                headSubstring = "_HeadR";
                break;
            case HeadType.Triangular:
                headSubstring = "_HeadT";
                break;
            default:
                headSubstring = "_HeadA";
                break;
        }

        // Loads the catalogue on demand, as in HeadPathsByRequest.
        if (allHeadsPaths == null)
        {
            AllHeadsPathsLoader();
        }

        // With shape Long and colour White, the four branches return "B_HeadA_B1_R1_C",
        // "B_HeadA_B1_R0", "B_HeadA_B0_R0" and "B_HeadA_B0_R1_C" in turn.
        if (hasBeard && hasHair)
        {
            foreach (string s in allHeadsPaths)
            {
                if (s.Contains(skinString) && !s.Contains(beardSubstring) && !s.Contains(hairSubstring) && s.Contains(headSubstring))
                {
                    // Returning inside the loop means catalogue order decides which of several
                    // tails wins; for the R_ group the first match can have a different tail than
                    // for the other colours.
                    return s;
                }
            }
        }
        else if (hasBeard && !hasHair)
        {
            foreach (string s in allHeadsPaths)
            {
                // Beard without hair: the first R1-less, beard-bearing head of the shape, for
                // example "B_HeadA_B1_R0".
                if (s.Contains(skinString) && !s.Contains(beardSubstring) && s.Contains(hairSubstring) && s.Contains(headSubstring))
                {
                    return s;
                }
            }
        }
        else if (!hasBeard && !hasHair)
        {
            foreach (string s in allHeadsPaths)
            {
                // Neither beard nor hair: the single "_B0_R0" head for this colour and shape;
                // AllSkinTypeHeadsPaths relies on this branch.
                if (s.Contains(skinString) && s.Contains(beardSubstring) && s.Contains(hairSubstring) && s.Contains(headSubstring))
                {
                    return s;
                }
            }
        }
        else if (!hasBeard && hasHair)
        {
            foreach (string s in allHeadsPaths)
            {
                // Hair without beard: the first "_B0" head with hair, for example
                // "B_HeadA_B0_R1_C".
                if (s.Contains(skinString) && s.Contains(beardSubstring) && !s.Contains(hairSubstring) && s.Contains(headSubstring))
                {
                    return s;
                }
            }
        }
        else
        {
            Debugger.LogError("Failed to select a Head, returning a default one");
            return "B_HeadA_B0_R0";
        }
        // Reached when the chosen branch finds no entry with all four properties; callers then
        // receive null.
        return null;
    }

    /// <summary>
    /// Filters savenHairPaths by the head tag at the end of each name: the five shapes map to _HA,
    /// _HM, _HN, _HR and _HT, and any other value falls back to _HN. Each tag occurs in six
    /// entries, so HairButtonPressed appends six "_Rap_" tiles. savenHairPaths has no lazy loading,
    /// so PathsLoader must have run first.
    /// </summary>
    List<string> SavenHairForHeadType(HeadType head)
    {
        List<string> hairRequested = new List<string>();
        switch (head)
        {
            case HeadType.Long:
                foreach (string s in savenHairPaths)
                {
                    if (s.Contains("_HA"))
                    {
                        hairRequested.Add(s);
                    }
                }
                break;
            case HeadType.Chin:
                foreach (string s in savenHairPaths)
                {
                    if (s.Contains("_HM"))
                    {
                        hairRequested.Add(s);
                    }
                }
                break;
            case HeadType.Normal:
                foreach (string s in savenHairPaths)
                {
                    if (s.Contains("_HN"))
                    {
                        hairRequested.Add(s);
                    }
                }
                break;
            case HeadType.Round:
                foreach (string s in savenHairPaths)
                {
                    if (s.Contains("_HR"))
                    {
                        hairRequested.Add(s);
                    }
                }
                break;
            case HeadType.Triangular:
                foreach (string s in savenHairPaths)
                {
                    if (s.Contains("_HT"))
                    {
                        hairRequested.Add(s);
                    }
                }
                break;
            default:
                foreach (string s in savenHairPaths)
                {
                    if (s.Contains("_HN"))
                    {
                        hairRequested.Add(s);
                    }
                }
                break;
        }
        return hairRequested;
    }

    /// <summary>
    /// Based on skinColor, return the selected skin folder path
    /// </summary>
    public string GetSkinPath()
    {
        // Each skin colour has its own folder, including NE/ and MM/ for BlackEbony and
        // BrownMedium, even though those share head textures with Black and Brown. The returned
        // path always ends in "/", so a part name can be appended directly.
        string skinFolder = "Tex/BodyParts/Skins/";

        switch (skinColor)
        {
            case SkinColor.White:
                return skinFolder + "B/";
            case SkinColor.Brown:
                return skinFolder + "M/";
            case SkinColor.Black:
                return skinFolder + "N/";
            case SkinColor.BlackEbony:
                return skinFolder + "NE/";
            case SkinColor.BrownMedium:
                return skinFolder + "MM/";
            case SkinColor.Red:
                return skinFolder + "R/";
            default:
                return skinFolder + "B/"; ;
        }
    }

    /// <summary>
    /// Returns label to be able to instantiate all paths from the actual HeadType/HeadMesh
    /// </summary>
    List<string> AllSkinTypeHeadsPaths()
    {
        // One bald, beardless head per colour in the current shape, in the order White, Red,
        // Brown, Black. For Long this gives "B_HeadA_B0_R0", "R_HeadA_B0_R0", "M_HeadA_B0_R0" and
        // "N_HeadA_B0_R0". BlackEbony and BrownMedium get no tile, and an entry is null if no head
        // matches.
        List<string> allSkinTypeHeadsPaths = new List<string>()
        {
            HeadPathByRequest(SkinColor.White, false, false, headType),
            HeadPathByRequest(SkinColor.Red, false, false, headType),
            HeadPathByRequest(SkinColor.Brown, false, false, headType),
            HeadPathByRequest(SkinColor.Black, false, false, headType)
        };
        return allSkinTypeHeadsPaths;
    }

    /// <summary>
    /// Based on HeadType, returns a list of only the beards corresponding to the actual HeadType
    /// Ex: if HeadType is Round returns HeadRoundBeards
    /// Ex: if HeadType is Chin returns HeadChinBeards
    /// </summary>
    List<string> BeardsDependingOnHeadTypePaths()
    {
        // Each tagged beard names one head shape. For Chin, the twelve "_HM" entries from
        // "Beard_Goatee_1_HM" to "Beard_Normal_R_HM" are kept. "No_Beard" has no tag and never
        // passes, so BeardButtonPressed adds it separately. A headType with no case yields an
        // empty list.
        List<string> beardsPathsFiltered = new List<string>();
        foreach (string s in beardsPaths)
        {
            // headType does not change during the loop, so the switch only chooses which tag each
            // entry is tested against.
            switch (headType)
            {
                case HeadType.Long:
                    if (s.Contains("_HA"))
                    {
                        beardsPathsFiltered.Add(s);
                    }
                    break;
                case HeadType.Chin:
                    if (s.Contains("_HM"))
                    {
                        beardsPathsFiltered.Add(s);
                    }
                    break;
                case HeadType.Normal:
                    if (s.Contains("_HN"))
                    {
                        beardsPathsFiltered.Add(s);
                    }
                    break;
                case HeadType.Round:
                    if (s.Contains("_HR"))
                    {
                        beardsPathsFiltered.Add(s);
                    }
                    break;
                case HeadType.Triangular:
                    if (s.Contains("_HT"))
                    {
                        beardsPathsFiltered.Add(s);
                    }
                    break;
            }
        }
        return beardsPathsFiltered;
    }

#region PATHS LOADER
    /// <summary>
    /// Rebuilds the head catalogue from scratch. An existing list is emptied before the field gets
    /// a new one, so any other holder of the old list sees it empty.
    /// </summary>
    void AllHeadsPathsLoader()
    {
        if (allHeadsPaths != null)
        {
            allHeadsPaths.Clear();
        }
        allHeadsPaths = new List<string>();
        // Entry 0 is the default head in BodyPartsPathsLoader. Entries are grouped by skin prefix
        // (B, M, N, R), then by shape (A, M, N, R, T), then by beard digit and hair digit; the
        // first-match rule in HeadPathByRequest depends on this order.
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadA_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadM_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadN_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadR_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/B_HeadT_B3_R1_RO");
        // The M_ group, matched by "M_Head" for Brown and BrownMedium. Besides the tails of the B_
        // group it adds "_MM" entries, which the filters accept like any other tail.
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadA_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadM_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadN_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadR_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/M_HeadT_B3_R1_RO");
        // The N_ group, matched by "N_Head" for Black and BlackEbony.
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadA_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadM_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadN_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadR_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B0_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B0_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B1_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B1_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R0_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R1_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R1_R");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/N_HeadT_B3_R1_RO");
        // The R_ group for Red has fewer tails per combination. For example, beard and hair with
        // shape Long return "R_HeadA_B1_R1_CC" for Red but "B_HeadA_B1_R1_C" for White.
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B2_R0_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadA_B3_RN_C");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B1_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B2_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B2_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B3_R0_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B3_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadM_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B0_R1_M");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadN_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadR_B3_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadTB1_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B0_R0");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B0_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B0_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B0_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B0_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B0_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B1_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B1_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B1_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B1_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B1_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B2_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B2_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B2_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B2_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B2_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B2_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B2_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B2_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B2_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B2_R1_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B3_R0_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B3_R0_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B3_R0_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B3_R0_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B3_R0_RO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B3_R1_CC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B3_R1_CO");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B3_R1_MM");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B3_R1_RC");
        allHeadsPaths.Add("Tex/BodyParts/Heads/R_HeadT_B3_R1_RO");
    }
    /// <summary>
    /// 51 entries: No_Hair, then ten styles with five tails each (_C, _CO, _M, _R, _RO).
    /// HairButtonPressed shows all of them before the six "_Rap_" entries for the current shape.
    /// </summary>
    void HairsPathsLoader()
    {
        hairsPaths = new List<string>();
        // Must stay at index 0. It is the saved-hair fallback, and SelectorInitializer draws the
        // first hair tile at 128x128.
        hairsPaths.Add("Tex/BodyParts/Hairs/No_Hair");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Bang_C");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Bang_CO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Bang_M");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Bang_R");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Bang_RO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Crest_C");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Crest_CO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Crest_M");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Crest_R");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Crest_RO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_CurlyLow_C");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_CurlyLow_CO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_CurlyLow_M");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_CurlyLow_R");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_CurlyLow_RO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Curly_C");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Curly_CO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Curly_M");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Curly_R");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Curly_RO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Long_C");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Long_CO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Long_M");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Long_R");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Long_RO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Low_C");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Low_CO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Low_M");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Low_R");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Low_RO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Pijo_C");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Pijo_CO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Pijo_M");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Pijo_R");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Pijo_RO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Rasta_C");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Rasta_CO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Rasta_M");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Rasta_R");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Rasta_RO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Slicked_C");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Slicked_CO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Slicked_M");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Slicked_R");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Slicked_RO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Tip_C");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Tip_CO");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Tip_M");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Tip_R");
        hairsPaths.Add("Tex/BodyParts/Hairs/Hair_Tip_RO");
    }
    /// <summary>
    /// 30 entries: six tails (1, CO, C, M, RO, R) times five head tags. Awake treats any saved hair
    /// containing "_Rap_" as one of these.
    /// </summary>
    void SavenHairsPathsLoader()
    {
        savenHairPaths = new List<string>();
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_1_HA");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_1_HM");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_1_HN");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_1_HR");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_1_HT");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_CO_HA");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_CO_HM");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_CO_HN");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_CO_HR");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_CO_HT");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_C_HA");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_C_HM");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_C_HN");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_C_HR");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_C_HT");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_M_HA");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_M_HM");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_M_HN");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_M_HR");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_M_HT");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_RO_HA");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_RO_HM");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_RO_HN");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_RO_HR");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_RO_HT");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_R_HA");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_R_HM");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_R_HN");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_R_HR");
        savenHairPaths.Add("Tex/BodyParts/Hairs/Hair_Rap_R_HT");
    }
    /// <summary>
    /// Six eye shapes ending in _B. Index 0 is the default when no eyes are saved.
    /// </summary>
    void WhiteEyesPathsLoader()
    {
        whiteEyesPaths = new List<string>();
        whiteEyesPaths.Add("Tex/BodyParts/Eyes/Eye_C_Normal_B");
        whiteEyesPaths.Add("Tex/BodyParts/Eyes/Eye_G_Normal_B");
        whiteEyesPaths.Add("Tex/BodyParts/Eyes/Eye_N_Normal_B");
        whiteEyesPaths.Add("Tex/BodyParts/Eyes/Eye_P_Normal_B");
        whiteEyesPaths.Add("Tex/BodyParts/Eyes/Eye_A_Normal_B");
        whiteEyesPaths.Add("Tex/BodyParts/Eyes/Eye_O_Normal_B");
    }
    /// <summary>
    /// The same six shapes ending in _N, shown for Brown, Black, BlackEbony and BrownMedium skins.
    /// </summary>
    void BlackEyesPathsLoader()
    {
        blackEyesPaths = new List<string>();
        blackEyesPaths.Add("Tex/BodyParts/Eyes/Eye_C_Normal_N");
        blackEyesPaths.Add("Tex/BodyParts/Eyes/Eye_G_Normal_N");
        blackEyesPaths.Add("Tex/BodyParts/Eyes/Eye_N_Normal_N");
        blackEyesPaths.Add("Tex/BodyParts/Eyes/Eye_P_Normal_N");
        blackEyesPaths.Add("Tex/BodyParts/Eyes/Eye_A_Normal_N");
        blackEyesPaths.Add("Tex/BodyParts/Eyes/Eye_O_Normal_N");
    }
    /// <summary>
    /// Six noses; index 0, Nose_A, is the default.
    /// </summary>
    void NosesPathsLoader()
    {
        nosesPaths = new List<string>();
        nosesPaths.Add("Tex/BodyParts/Noses/Nose_A");
        nosesPaths.Add("Tex/BodyParts/Noses/Nose_M");
        nosesPaths.Add("Tex/BodyParts/Noses/Nose_N");
        nosesPaths.Add("Tex/BodyParts/Noses/Nose_P");
        nosesPaths.Add("Tex/BodyParts/Noses/Nose_R");
        nosesPaths.Add("Tex/BodyParts/Noses/Nose_C");
    }
    /// <summary>
    /// Six mouths; index 0, Mouth_F_Normal, is the default.
    /// </summary>
    void MouthsPathsLoader()
    {
        mouthsPaths = new List<string>();
        mouthsPaths.Add("Tex/BodyParts/Mouths/Mouth_F_Normal");
        mouthsPaths.Add("Tex/BodyParts/Mouths/Mouth_G_Normal");
        mouthsPaths.Add("Tex/BodyParts/Mouths/Mouth_H_Normal");
        mouthsPaths.Add("Tex/BodyParts/Mouths/Mouth_N_Normal");
        mouthsPaths.Add("Tex/BodyParts/Mouths/Mouth_D_Normal");
        mouthsPaths.Add("Tex/BodyParts/Mouths/Mouth_P_Normal");
    }
    /// <summary>
    /// 61 entries: No_Beard, then two styles times six tails times five head tags, so each head tag
    /// occurs twelve times.
    /// </summary>
    void BeardsPathsLoader()
    {
        beardsPaths = new List<string>();
        // Must stay at index 0: BeardButtonPressed shows beardsPaths[0] as the no-beard tile, and
        // BodyPartsPathsLoader uses it as the fallback.
        beardsPaths.Add("Tex/BodyParts/Beards/No_Beard");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_1_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_1_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_1_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_1_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_1_HT");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_CO_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_CO_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_CO_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_CO_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_CO_HT");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_C_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_C_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_C_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_C_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_C_HT");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_M_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_M_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_M_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_M_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_M_HT");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_RO_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_RO_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_RO_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_RO_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_RO_HT");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_R_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_R_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_R_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_R_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Goatee_R_HT");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_1_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_1_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_1_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_1_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_1_HT");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_CO_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_CO_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_CO_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_CO_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_CO_HT");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_C_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_C_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_C_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_C_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_C_HT");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_M_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_M_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_M_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_M_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_M_HT");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_RO_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_RO_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_RO_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_RO_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_RO_HT");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_R_HA");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_R_HM");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_R_HN");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_R_HR");
        beardsPaths.Add("Tex/BodyParts/Beards/Beard_Normal_R_HT");
    }
    #endregion

    #region EDITOR BUTTONS

    /// <summary>
    /// Opens the head picker with the bald, beardless heads of the current skinColor, five for each
    /// colour. Start calls it once, and later presses from another menu repeat the same steps with
    /// a click sound.
    /// </summary>
    public void HeadButtonPressed()
    {
        // The input gate and the repeat-press guard come before any state change, so an ignored
        // press leaves the current menu and its tiles intact.
        if (!allowTouches)
            return;
        if (buttonSelected == EditorButton.Head)
            return;
        buttonSelected = EditorButton.Head;

        // The first call, from Start, only clears the flag, so the screen opens without a sound.
        if (isFirstTime == false)
        {
            SoundManager.Instance.playSfx("FX_Menu_Button");
        }
        else
        {
            isFirstTime = false;
        }

        ButtonsAreEnabledExcept(HeadButton); // TURN OFF THE BUTTON PRESSED
        AssetsCleaner(); // REMOVE THE ASSETS INSTANTIATED FROM THE LAST BUTTON PRESSED
        AssetsInstantiator(HeadPathsByRequest(skinColor, false, false)); // INSTANTIATE ALL REQUIRED ASSETS FROM ACTUAL BUTTON 
        SelectorInitializer(); // SET THE SELECTION MARKERS
    }

    /// <summary>
    /// Shows every ordinary hair followed by the "_Rap_" hairs for the current headType, 51 + 6 =
    /// 57 tiles in total.
    /// </summary>
    public void HairButtonPressed()
    {
        if (!allowTouches)
            return;
        if (buttonSelected == EditorButton.Hair)
            return;

        buttonSelected = EditorButton.Hair;

        SoundManager.Instance.playSfx("FX_Menu_Button");

        ButtonsAreEnabledExcept(HairButton);
        AssetsCleaner();
        // Building a new list leaves hairsPaths unchanged. Appending to hairsPaths itself would
        // add six more entries on every press.
        List<string> allPaths = new List<string>(); ;
        // Ordinary hairs go first, so No_Hair stays at index 0 for the special sizing in
        // SelectorInitializer.
        allPaths.AddRange(hairsPaths);
        // headType, set in Awake from the saved head, limits the "_Rap_" hairs to those tagged for
        // that shape.
        allPaths.AddRange(SavenHairForHeadType(headType));
        AssetsInstantiator(allPaths);
        SelectorInitializer();
    }
    
    /// <summary>
    /// The eye list shown depends on skinColor, but eyesSelected is not changed here. A saved eye
    /// path from the other list therefore leaves every tile unmarked.
    /// </summary>
    public void EyesButtonPressed()
    {
        if (!allowTouches)
            return;
        if (buttonSelected == EditorButton.Eyes)
            return;
        buttonSelected = EditorButton.Eyes;

        SoundManager.Instance.playSfx("FX_Menu_Button");

        ButtonsAreEnabledExcept(EyesButton);
        AssetsCleaner();
        // White, Red and any other value get the _B eyes; Brown, Black, BlackEbony and BrownMedium
        // get the _N eyes.
        switch (skinColor)
        {
            case SkinColor.White:
                AssetsInstantiator(whiteEyesPaths);
                break;
            case SkinColor.Brown:
                AssetsInstantiator(blackEyesPaths);
                break;
            case SkinColor.Black:
                AssetsInstantiator(blackEyesPaths);
                break;
            case SkinColor.BlackEbony:
                AssetsInstantiator(blackEyesPaths);
                break;
            case SkinColor.BrownMedium:
                AssetsInstantiator(blackEyesPaths);
                break;
            case SkinColor.Red:
                AssetsInstantiator(whiteEyesPaths);
                break;
            default:
                AssetsInstantiator(whiteEyesPaths);
                break;
        }
        SelectorInitializer();
    }

    /// <summary>
    /// Noses do not depend on skin or head type, so all six are always shown.
    /// </summary>
    public void NoseButtonPressed()
    {
        if (!allowTouches)
            return;
        if (buttonSelected == EditorButton.Nose)
            return;
        buttonSelected = EditorButton.Nose;

        SoundManager.Instance.playSfx("FX_Menu_Button");

        ButtonsAreEnabledExcept(NoseButton);
        AssetsCleaner();
        AssetsInstantiator(nosesPaths);
        SelectorInitializer();
    }

    /// <summary>
    /// Mouths, like noses, are shown unfiltered: six tiles each time.
    /// </summary>
    public void MouthButtonPressed()
    {
        if (!allowTouches)
            return;
        if (buttonSelected == EditorButton.Mouth)
            return;
        buttonSelected = EditorButton.Mouth;

        SoundManager.Instance.playSfx("FX_Menu_Button");

        ButtonsAreEnabledExcept(MouthButton);
        AssetsCleaner();
        AssetsInstantiator(mouthsPaths);
        SelectorInitializer();
    }

    /// <summary>
    /// Shows No_Beard plus the twelve beards tagged for headType, 13 tiles in total.
    /// </summary>
    public void BeardButtonPressed()
    {
        if (!allowTouches)
            return;
        if (buttonSelected == EditorButton.Beard)
            return;
        buttonSelected = EditorButton.Beard;
        SoundManager.Instance.playSfx("FX_Menu_Button");

        ButtonsAreEnabledExcept(BeardButton);
        AssetsCleaner();
        // A new list leaves beardsPaths unchanged and puts No_Beard at index 0, which
        // SelectorInitializer relies on when sizing the first beard tile.
        List<string> allBeards = new List<string>();
        allBeards.Add(beardsPaths[0]); //Adding the no beard path;
        allBeards.AddRange(BeardsDependingOnHeadTypePaths());
        AssetsInstantiator(allBeards);
        SelectorInitializer();
    }

    /// <summary>
    /// Shows one bald, beardless head per colour in the current shape and plays the extra
    /// "FX_Menu_Tween" sound. It does not call ButtonsAreEnabledExcept, so the button locked by the
    /// previous menu stays locked.
    /// </summary>
    public void SkinButtonPressed()
    {
        if (!allowTouches)
            return;
        if (buttonSelected == EditorButton.Skin)
            return;
        buttonSelected = EditorButton.Skin;

        SoundManager.Instance.playSfx("FX_Menu_Button");
        SoundManager.Instance.playSfx("FX_Menu_Tween");

        // Skin tiles are marked by skin prefix in SelectorInitializer and get no image-position
        // override.
        AssetsCleaner();
        // AllSkinTypeHeadsPaths reads headType, so the four tiles show the current head shape in
        // each colour.
        AssetsInstantiator(AllSkinTypeHeadsPaths());
        SelectorInitializer();
    }

    public void ShowEditorInformationMessage()
    {
        // Opens the SkillsInfoPopup window through WindowManager with a null argument; the picker
        // and selections are not touched.
        WindowManager.Instance.NavigateTo(WindowId.SkillsInfoPopup, null);
    }
    #endregion
    #region ASSETS
    /// <summary>
    /// From a list of paths instantiate the corresponding sprites
    /// </summary>
    void AssetsInstantiator(List<string> paths)
    {
        // Spawns one clone per path, in path order. An empty list spawns nothing.
        for (int i = 0; i < paths.Count; i++)
        {
            GameObject instantiableElement = Instantiate(editorElement);
            // The clone is tracked before it is configured, so AssetsCleaner still finds it if a
            // later step throws.
            assets.Add(instantiableElement);

            EditorAssetInput script = instantiableElement.GetComponent<EditorAssetInput>();
            // Gives the tile a reference to this controller and its texture path; what the tile
            // does with them is decided in EditorAssetInput.
            script.selectorController = this;
            script.mainSpritePath = paths[i];
            // SetParent keeps the world transform by default, which alters local scale under a
            // scaled parent. The next line resets it to one so each tile takes its parent's scale.
            instantiableElement.transform.SetParent(content.transform);
            instantiableElement.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so the old tiles still exist briefly
    /// while the new ones are added. Clearing the list right away keeps them out of
    /// SelectorInitializer's pass.
    /// </summary>
    void AssetsCleaner()
    {
        foreach (GameObject g in assets)
        {
            Destroy(g);
        }
        assets.Clear();
    }
    #endregion

    #region HELPERS
    /// <summary>
    /// Lock the actual button selected interaction and unlock the rest
    /// </summary>
    void ButtonsAreEnabledExcept(GameObject button)
    {
        // Every button in buttons is made interactable first, then only the passed one is locked,
        // so afterwards exactly one listed part button is disabled. A button object outside the
        // list would be locked while all listed ones are enabled.
        Button buttonToLock = button.GetComponent<Button>();

        foreach (Button b in buttons)
        {
            b.interactable = true;
        }
        buttonToLock.interactable = false;
    }
    #endregion

    /// <summary>
    /// Compares against the enum member names with exact, case-sensitive equality: "BlackEbony"
    /// maps to BlackEbony, but "blackebony" does not. Unmatched input, including null, which
    /// compares false without throwing, is logged through Debugger and becomes White.
    /// </summary>
    SkinColor SkinColorStringToEnum(string color)
    {
        if (color == SkinColor.White.ToString())
        {
            return SkinColor.White;
        }
        if (color == SkinColor.Red.ToString())
        {
            return SkinColor.Red;
        }
        if (color == SkinColor.Brown.ToString())
        {
            return SkinColor.Brown;
        }
        if (color == SkinColor.Black.ToString())
        {
            return SkinColor.Black;
        }
        if (color == SkinColor.BlackEbony.ToString())
        {
            return SkinColor.BlackEbony;
        }
        if (color == SkinColor.BrownMedium.ToString())
        {
            return SkinColor.BrownMedium;
        }

        Debugger.LogError("Failed use of SkinColorStringToEnum, color has to match SkinColor.Any.ToString()");
        return SkinColor.White;
    }
}
