/*
 * Base of the legacy (sprite path) player editor. The selection is static: the asset buttons
 * (EditorAssetInput) write it and the selector (BodyPartSelectorController) reads it on another object.
 */
using System;
using UnityEngine;

public class PlayerEditorFather : MonoBehaviour
{
    /// <summary>Keys of the selected paths in slot.BodyParts.</summary>
    public enum pathsKeys
    {
        Head_path,
        Hair_path,
        Eyes_path,
        Nose_path,
        Mouth_path,
        Beard_path,
        Skin_path
    }

    /// <summary>Sprite names of the skin parts.</summary>
    public enum bodyTag
    {
        Leg_Left,
        Leg_Right,
        Arm_Left,
        Arm_Right,
        Hand_Left,
        Hand_Right
    }

    public enum EditorButton
    {
        None,
        Head,
        Hair,
        Eyes,
        Nose,
        Mouth,
        Beard,
        Skin
    }

    public enum BodyPart
    {
        Head,
        Hair,
        Eyes,
        Nose,
        Mouth,
        Beard,
        Skin
    }

    public static event Action<BodyPart, string> OnAssetSelected;

    public static EditorButton buttonSelected;
    public static string headSelected;
    public static string hairSelected;
    public static string eyesSelected;
    public static string noseSelected;
    public static string mouthSelected;
    public static string beardSelected;
    public static SkinColor skinColorSelected;
    public static string leftLegSelected;
    public static string rightLegSelected;
    public static string leftArmSelected;
    public static string rightArmSelected;
    public static string leftHandSelected;
    public static string rightHandSelected;
    public static bool isSavenHair;

    protected void TriggerOnAssetSelected(BodyPart part, string path)
    {
        if (OnAssetSelected != null)
        {
            OnAssetSelected(part, path);
        }
    }
}
