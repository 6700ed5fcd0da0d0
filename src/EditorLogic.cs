/*
 * Drives a character editor window. Before the window shows, it lists the male head choices and
 * renders the player being edited, who lives on the Blackboard singleton. Each category change
 * destroys the previous buttons and clones one button per matching asset under the content
 * container. Each button is set up through EditorElementConfigurator in asset, delete or skin
 * mode. The Blackboard is saved whenever the window starts hiding, and the first visit to the
 * editor opens an info popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using ElmeNex.Core.Utils;

public class EditorLogic : WindowLogic
{
	[SerializeField]
	private PlayerRenderer playerEditorRenderer;
	[SerializeField]
	private GameObject editorElement;
	[SerializeField]
	private GameObject content;
	[SerializeField]
	private Sprite NoHair;
	[SerializeField]
	private Sprite NoBeard;

	/// <summary>
	/// Every button made by InstantiateElementButton is tracked here so AssetsCleaner can destroy
	/// it on the next category change.
	/// </summary>
	private List<GameObject> assets = new List<GameObject>();

	protected override void WindowPreShow(Window window, bool forward)
	{
		this.SetEditorCategory("Male", "Head");
		this.RefreshPlayerRenderer();
	}

	public void RefreshPlayerRenderer()
	{
		// Redraws the preview from the parts of the Blackboard's EditorPlayer, resolved against
		// the game database.
		this.playerEditorRenderer.Render(Singleton<Blackboard>.Instance.EditorPlayer.GetPartsToRender(0, Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase), true, true);
	}

	protected override void WindowShown(Window window)
	{
		Singleton<Blackboard>.Instance.userPlayerSelectedID = 100;
		this.CheckFirstTime();
	}

	public void CheckFirstTime()
	{
		if (Singleton<Blackboard>.Instance.slot.FirstTimeEditor)
		{
			this.ShowInfoMessage();
		}
	}

	public void ShowInfoMessage()
	{
		// The popup's list holds the localized editor description followed by the localized OK
		// text.
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(WindowContext.FirstTimeEditor, new List<object>()
		{
			Localization.Get("EDITOR_DESCRIPTION"),
			Localization.Get("OK")
		}));
		// The flag is cleared right after navigating, so later visits to this window skip the
		// popup.
		Singleton<Blackboard>.Instance.slot.FirstTimeEditor = false;
	}

	protected override void WindowPreHide(Window window, bool forward)
	{
		// Runs on every hide, forward or back, so editor changes are saved whichever way the user
		// leaves.
		Singleton<Blackboard>.Instance.Save(-1);
	}

	public void SetEditorCategory(string gender, string category)
	{
		List<AssetData> assetsToInstantiate = new List<AssetData>();
		// The old buttons go first, so the container holds only the buttons of the chosen
		// category.
		this.AssetsCleaner();
		switch (category)
		{
		case "Head":
			assetsToInstantiate = this.FindHeads(gender);
			break;
		case "Hair":
			// Hair and Beard get a delete button, built from an AssetID with an empty element,
			// before the real choices. SetParent appends children, so this button comes first.
			this.SetDeleteButton(new AssetData(new AssetID(gender, "Hair", string.Empty, new List<string>())), this.NoHair);
			assetsToInstantiate = this.FindHairs(gender);
			break;
		case "Eyes":
			assetsToInstantiate = this.FindEyes(gender);
			break;
		case "Nose":
			assetsToInstantiate = this.FindNose(gender);
			break;
		case "Mouth":
			assetsToInstantiate = this.FindMouth(gender);
			break;
		case "Beard":
			this.SetDeleteButton(new AssetData(new AssetID(gender, "Beard", string.Empty, new List<string>())), this.NoBeard);
			assetsToInstantiate = this.FindBeard();
			break;
		case "Skin":
			// Skin fills the container here and leaves assetsToInstantiate empty. An unrecognised
			// category also ends with an empty container.
			this.SetSkinSelector(this.FindSkin(gender));
			break;
		}
		this.AssetsInstantiator(assetsToInstantiate);
	}

	private List<AssetData> FindHeads(string gender)
	{
		// Heads are matched on gender, with the edited player's current skin as the only
		// variation.
		return Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(gender, "Head", string.Empty, new List<string>()
		{
			Singleton<Blackboard>.Instance.EditorPlayer.Skin
		}));
	}

	private List<AssetData> FindHairs(string gender)
	{
		// Keeps hair of the given gender whose variation list has exactly one entry or contains
		// the element of the player's current head part. First throws if the player has no Head
		// part.
		return Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.AssetsData.Where((AssetData a) => a.assetID.Type == gender).Where((AssetData a) => a.assetID.Category == "Hair").Where((AssetData a) => a.assetID.Variations.Count == 1 || a.assetID.Variations.Contains(Singleton<Blackboard>.Instance.EditorPlayer.Parts.First((AssetData p) => p.assetID.Category == "Head").assetID.Element)).ToList();
	}

	private List<AssetData> FindEyes(string gender)
	{
		return Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(gender, "Eye", string.Empty, new List<string>()
		{
			"Normal"
		}));
	}

	private List<AssetData> FindNose(string gender)
	{
		return Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(gender, "Nose", string.Empty, new List<string>()));
	}

	private List<AssetData> FindMouth(string gender)
	{
		return Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(gender, "Mouth", string.Empty, new List<string>()
		{
			"Normal"
		}));
	}

	private List<AssetData> FindBeard()
	{
		// Uses the same filter as FindHairs, but the type is fixed to Male whatever gender
		// SetEditorCategory received.
		return Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.AssetsData.Where((AssetData a) => a.assetID.Type == "Male").Where((AssetData a) => a.assetID.Category == "Beard").Where((AssetData a) => a.assetID.Variations.Count == 1 || a.assetID.Variations.Contains(Singleton<Blackboard>.Instance.EditorPlayer.Parts.First((AssetData p) => p.assetID.Category == "Head").assetID.Element)).ToList();
	}

	private List<AssetData> FindSkin(string gender)
	{
		// Unlike FindHeads, this passes the current head part's element and an empty variation
		// list, so the query is tied to the head already chosen.
		return Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(gender, "Head", Singleton<Blackboard>.Instance.EditorPlayer.Parts.First((AssetData p) => p.assetID.Category == "Head").assetID.Element, new List<string>()));
	}

	private void AssetsCleaner()
	{
		foreach (GameObject asset in this.assets)
		{
			// Unity defers Destroy to the end of the frame, so the old buttons still exist until
			// then. The list is cleared at once anyway.
			Object.Destroy(asset);
		}
		this.assets.Clear();
	}

	private void AssetsInstantiator(List<AssetData> assets)
	{
		for (int i = 0; i < assets.Count; i++)
		{
			GameObject elementButton = this.InstantiateElementButton();
			elementButton.GetComponent<EditorElementConfigurator>().SetAsset(assets[i]);
		}
	}

	private void SetDeleteButton(AssetData assetData, Sprite sprite)
	{
		GameObject elementButton = this.InstantiateElementButton();
		elementButton.GetComponent<EditorElementConfigurator>().SetDelete(assetData, sprite);
	}

	private void SetSkinSelector(List<AssetData> assets)
	{
		for (int i = 0; i < assets.Count; i++)
		{
			GameObject elementButton = this.InstantiateElementButton();
			elementButton.GetComponent<EditorElementConfigurator>().SetSkin(assets[i]);
		}
	}

	private GameObject InstantiateElementButton()
	{
		// Clones the prefab and records it for cleanup before parenting.
		GameObject elementButton = Object.Instantiate(this.editorElement);
		this.assets.Add(elementButton);
		elementButton.transform.SetParent(this.content.transform);
		// SetParent keeps world transform by default, which can change local scale, so the scale
		// is reset to one afterwards.
		elementButton.transform.localScale = Vector3.one;
		return elementButton;
	}
}
