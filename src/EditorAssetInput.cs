/*
 * Applies one editor asset button's sprite path to the player being edited. Select uses
 * buttonSelected to decide which body part the path belongs to. It stores the path, or for skin
 * the matching colour, in the selected-part fields, fires the asset-selected trigger and asks the
 * selector controller to rebuild. For head and skin it also reads markers in the path to set the
 * controller's head type or skin colour. selectorController and mainSpritePath must be set before
 * Select is called.
 */
using UnityEngine;

public class EditorAssetInput : PlayerEditorFather
{
    [HideInInspector] public BodyPartSelectorController selectorController;

    [HideInInspector] public string mainSpritePath;

    private void Start()
    {
    }

    #region SELECTION

    /// <summary>
    /// The head, hair and skin cases call Contains on mainSpritePath, so a null path throws there.
    /// </summary>
    public void Select()
    {
        switch (buttonSelected)
        {
            case EditorButton.Head:
                // Markers are checked in order and the first match wins. A path with none of them
                // leaves the controller's head type unchanged, but the path is still stored and
                // triggered.
                if (mainSpritePath.Contains("_HeadA"))
                {
                    selectorController.headType = HeadType.Long;
                }
                else if (mainSpritePath.Contains("_HeadM"))
                {
                    selectorController.headType = HeadType.Chin;
                }
                else if (mainSpritePath.Contains("_HeadN"))
                {
                    selectorController.headType = HeadType.Normal;
                }
                else if (mainSpritePath.Contains("_HeadR"))
                {
                    selectorController.headType = HeadType.Round;
                }
                else if (mainSpritePath.Contains("_HeadT"))
                {
                    selectorController.headType = HeadType.Triangular;
                }

                headSelected = mainSpritePath;
                TriggerOnAssetSelected(BodyPart.Head, mainSpritePath);
                break;
            case EditorButton.Hair:
                hairSelected = mainSpritePath;
                // Paths containing "_Rap_" set isSavenHair and any other hair path clears it, so
                // the flag always reflects the latest hair choice.
                if (hairSelected.Contains("_Rap_"))
                {
                    isSavenHair = true;
                }
                else
                {
                    isSavenHair = false;
                }

                TriggerOnAssetSelected(BodyPart.Hair, mainSpritePath);
                break;
            case EditorButton.Eyes:
                eyesSelected = mainSpritePath;
                TriggerOnAssetSelected(BodyPart.Eyes, mainSpritePath);
                break;
            case EditorButton.Nose:
                noseSelected = mainSpritePath;
                TriggerOnAssetSelected(BodyPart.Nose, mainSpritePath);
                break;
            case EditorButton.Mouth:
                mouthSelected = mainSpritePath;
                TriggerOnAssetSelected(BodyPart.Mouth, mainSpritePath);
                break;
            case EditorButton.Beard:
                beardSelected = mainSpritePath;
                TriggerOnAssetSelected(BodyPart.Beard, mainSpritePath);
                break;
            case EditorButton.Skin:
                // The first marker found wins; for example, a path containing "B_Head" gives
                // White. With no marker the controller keeps its previous colour, and that colour
                // is what gets stored below.
                if (mainSpritePath.Contains("B_Head"))
                {
                    selectorController.skinColor = SkinColor.White;
                }
                else if (mainSpritePath.Contains("M_Head"))
                {
                    selectorController.skinColor = SkinColor.Brown;
                }
                else if (mainSpritePath.Contains("N_Head"))
                {
                    selectorController.skinColor = SkinColor.Black;
                }
                else if (mainSpritePath.Contains("R_Head"))
                {
                    selectorController.skinColor = SkinColor.Red;
                }

                // Skin stores the colour enum, not the path.
                skinColorSelected = selectorController.skinColor;
                TriggerOnAssetSelected(BodyPart.Skin, mainSpritePath);
                break;
        }

        // Runs after every button type, including any with no case above.
        selectorController.SelectorInitializer();
    }

    #endregion
}
