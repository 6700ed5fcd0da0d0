/*
 * Declares no members; everything it does is inherited from PlayerEditorFather.
 */
using UnityEngine;
public class EditorPlayerLoader : PlayerEditorFather
{
}
