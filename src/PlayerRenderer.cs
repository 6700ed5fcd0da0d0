/*
 * Builds a whole player from its child AssetRenderers. Render first rewrites the part list: a worn
 * mask blanks the face, hair and headwear, and a worn hat blanks the hair. It then sorts the list,
 * drops extra kit feet and sends each part to every child it is compatible with. A pass runs
 * either as a coroutine or in one call. A new Render stops a coroutine still in progress, and
 * OnPlayerRendered fires only when a pass completes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DebugTools;
using UnityEngine;

public class PlayerRenderer : MonoBehaviour
{
    public delegate void PlayerRendererHandler();

	private bool initialized = false;
	/// <summary>
	/// Found once by Init; because Init runs only while uninitialized, children added later are not
	/// picked up.
	/// </summary>
	private AssetRenderer[] AssetRenderer;
	/// <summary>
	/// Kept so that a later Render can stop this pass; a stopped pass never raises
	/// OnPlayerRendered.
	/// </summary>
	private IEnumerator RenderThread;
	private bool isRendering = false;

	public event PlayerRendererHandler OnPlayerRendered;

	public AssetRenderer[] Renderers
	{
		get { return AssetRenderer; }
	}

	private void Init()
	{
        AssetRenderer = GetComponentsInChildren<AssetRenderer>();
		initialized = true;
	}

    /// <summary>
    /// Render the specified player.
    /// </summary>
    /// <param name="partsToRender">Parts to render.</param>
    /// <param name="async">If set to <c>true</c> in another thread.</param>
    /// <param name="clearSprite">If set to <c>true</c> clear sprite.</param>
    public void Render(List<AssetData> partsToRender, bool async = true, bool clearSprite = true)
	{
		if (!initialized)
		{
			Init();
		}

		// isRendering is still true while the previous coroutine is mid-pass. Stopping it keeps
		// two passes from writing to the same children at once.
		if (isRendering)
		{
			StopCoroutine(RenderThread);
			Debugger.LogDebug("New player to render. Stopping old render thread.");
		}

        //fix "head" cuando lleva mascara
        AssetData mask = partsToRender.FirstOrDefault(part => part.assetID.Category.Equals("Mask"));
        if (mask != null && !string.IsNullOrEmpty(mask.ResourcePath))
        {
            partsToRender = partsToRender.Where(part => part.assetID.Category.Equals("Head") == false && 
                                                part.assetID.Category.Equals("Nose") == false && 
                                                part.assetID.Category.Equals("Eye") == false &&
                                                part.assetID.Category.Equals("Beard") == false &&
                                                part.assetID.Category.Equals("Hair") == false &&
                                                part.assetID.Category.Equals("Glasses") == false &&
                                                part.assetID.Category.Equals("Hat") == false
            ).ToList();


            // Placeholders have empty name fields and no variations, so each blanked category
            // still has an entry in place of the worn one.
            partsToRender.AddRange(new AssetData[]{
                new AssetData(new AssetID(string.Empty, "Head", string.Empty, new List<string>())),
                new AssetData(new AssetID(string.Empty, "Nose", string.Empty, new List<string>())),
                new AssetData(new AssetID(string.Empty, "Eye", string.Empty, new List<string>())),
                new AssetData(new AssetID(string.Empty, "Beard", string.Empty, new List<string>())),
                new AssetData(new AssetID(string.Empty, "Hair", string.Empty, new List<string>())),
                new AssetData(new AssetID(string.Empty, "Glasses", string.Empty, new List<string>())),
                new AssetData(new AssetID(string.Empty, "Hat", string.Empty, new List<string>()))
            });

        }else{

            // Reached only without an active mask. A hat with a path swaps every Hair entry for a
            // single Hair placeholder.
            AssetData hat = partsToRender.FirstOrDefault(part => part.assetID.Category.Equals("Hat"));
            if (hat != null && !string.IsNullOrEmpty(hat.ResourcePath))
            {
                partsToRender = partsToRender.Where(part => part.assetID.Category.Equals("Hair") == false).ToList();
                partsToRender.AddRange(new AssetData[]{
                    new AssetData(new AssetID(string.Empty, "Hair", string.Empty, new List<string>()))
                });
            }           
        }
		// false sorts before true, so parts with a ResourcePath come first and null-path parts
		// come last. OrderBy is stable, so order within each group is kept.
		partsToRender = partsToRender.OrderBy(part => part.ResourcePath == null).ToList();

		RemoveFootDuplicates(partsToRender);

		if (async)
		{
			RenderThread = RenderAsync(partsToRender, clearSprite);
			StartCoroutine(RenderThread);
		}
		else
		{
			RenderSync(partsToRender, clearSprite);
		}
	}

	private void RemoveFootDuplicates(List<AssetData> partsToRender)
	{
		var regex = new Regex("Kit*");
		var foots = partsToRender.Where(part => part.assetID.Category == "Foot").ToList();

		// Removal happens only when there are two or more Foot parts, so a lone Foot is always
		// kept. Iterating the separate foots copy lets Remove change partsToRender without
		// breaking the loop.
		if (foots.Count > 1)
		{
			foreach (var foot in foots)
			{
				if (foot.assetID.Variations.Any(variation => regex.IsMatch(variation)))
				{
					partsToRender.Remove(foot);
				}
			}
		}
	}

	private IEnumerator RenderAsync(List<AssetData> partsToRender, bool clearSprite)
	{
		isRendering = true;

		// With clearSprite, children are emptied and hidden while parts load. Without it, they
		// stay visible with their old sprites until each is replaced.
		ManageSpriteRenderers(clearSprite, !clearSprite);

		foreach (AssetData playerPart in partsToRender)
		{
			foreach (AssetRenderer partRenderer in AssetRenderer)
			{
                // The child's Type is overwritten with each part's Type before the check, so after
                // the pass it holds the Type of the last part tried.
                partRenderer.assetData.Type = playerPart.assetID.Type;
				// Children already showing equal data are skipped, so unchanged parts are not
				// reloaded. Each load is awaited in turn, so loads run one after another.
				if (playerPart.AssetId.IsCompatible(partRenderer.assetData) && !playerPart.Equals(partRenderer.currentAssetData))
				{
					yield return partRenderer.RenderAsync(playerPart);
				}
			}
		}

		// Every child is shown once all parts are applied, whatever clearSprite was.
		ManageSpriteRenderers(false, true);

		isRendering = false;

		if (OnPlayerRendered != null)
		{
			OnPlayerRendered();
		}
	}

	private void RenderSync(List<AssetData> partsToRender, bool clearSprite)
	{
		isRendering = true;

		// Children are hidden for the whole synchronous pass and shown at the end. No frame
		// renders in between, so the hidden state is never seen.
		ManageSpriteRenderers(clearSprite, false);

		foreach (AssetData playerPart in partsToRender)
		{
			foreach (AssetRenderer partRenderer in AssetRenderer)
			{
                partRenderer.assetData.Type = playerPart.assetID.Type;
				if (playerPart.AssetId.IsCompatible(partRenderer.assetData) && !playerPart.Equals(partRenderer.currentAssetData))
				{
					partRenderer.Render(playerPart);
				}
			}
		}

		ManageSpriteRenderers(false, true);

		isRendering = false;

		if (OnPlayerRendered != null)
		{
			OnPlayerRendered();
		}
	}

	/// <summary>
	/// Public so callers can clear and hide or show every child without running a render pass.
	/// </summary>
	public void ManageSpriteRenderers(bool clearSprite, bool enabled)
	{
		if (!initialized)
		{
			Init();
		}

		foreach (AssetRenderer partRenderer in AssetRenderer)
		{
			if (clearSprite)
				partRenderer.Clear();

			partRenderer.SetActive(enabled);
		}
	}
}
