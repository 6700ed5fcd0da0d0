/*
 * Shows one cosmetic part on the SpriteRenderer and/or UI Image on the same GameObject, loading
 * its sprite from Resources by the current AssetData's ResourcePath. Callers first set the data,
 * then call Render to load at once or RenderAsync to load over frames. Both paths end in
 * SetRender, which writes the same sprite to whichever renderer kinds exist. Component references
 * are fetched lazily by Init, so every method works even when it runs before Awake. Two
 * serializable player records and a list wrapper for them sit above the component.
 */
using DebugTools;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PlayerModelAdministration
{
    public string Id;
    public string Nombre;
    public string Equipo;
}

/// <summary>
/// Holds many PlayerModelAdministration records in one object under the players field.
/// </summary>
[Serializable]
public class PlayerModelParser
{
    public List<PlayerModelAdministration> players;
}

public class AssetRenderer : MonoBehaviour
{
	public AssetID assetData;

	[HideInInspector]
	private SpriteRenderer spriteRenderer;
	[HideInInspector]
	private Image imageRenderer;
	public AssetData currentAssetData
	{
		get { return _currentAssetData; }
	}
	private AssetData _currentAssetData;
	private bool init = false;

	public bool Visible
	{
		get
		{
			// True when at least one of the renderers that exist is enabled, and false when
			// neither component is present.
			return (spriteRenderer != null && spriteRenderer.enabled) || (imageRenderer != null && imageRenderer.enabled);
		}
		set
		{
			if (spriteRenderer != null)
				spriteRenderer.enabled = value;

			if (imageRenderer != null)
				imageRenderer.enabled = value;
		}
	}

	private void Awake()
	{
		Init();
	}

	private void Init()
	{
		// The guard makes the GetComponent lookups run only once. SetRender, Clear and SetActive
		// also call Init, because Unity runs Awake only when the object first becomes active.
		if (!init)
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
			imageRenderer = GetComponent<Image>();
			init = true;
		}
	}

	public void SetCurrentAssetData(AssetID assetID)
	{
		// Writes assetID into the existing data object, creating one when none is set. If that object came from the AssetData
		// overload, the caller's instance changes too, since both hold the same reference.
		if (this._currentAssetData == null)
			this._currentAssetData = new AssetData();
		this._currentAssetData.assetID = assetID;
		_currentAssetData.CheckResourcePath();
	}

	public void SetCurrentAssetData(AssetData assetData)
	{
		this._currentAssetData = assetData;
		_currentAssetData.CheckResourcePath();
	}

	/// <summary>
	/// Render a single asset without threading.
	/// </summary>
	public void Render()
	{
		// A null or empty path loads nothing and sets a null sprite, which blanks whatever was
		// shown.
		SetRender(string.IsNullOrEmpty(currentAssetData.ResourcePath) ? null : Resources.Load<Sprite>(currentAssetData.ResourcePath));
	}

	public void Render(AssetID assetID)
	{
		SetCurrentAssetData(assetID);
		Render();
	}

	public void Render(AssetData assetData)
	{
		SetCurrentAssetData(assetData);
		Render();
	}

	/// <summary>
	/// Render a single asset utilizing threading.
	/// </summary>
	/// <returns></returns>
	public IEnumerator RenderAsync()
	{
		if (string.IsNullOrEmpty(currentAssetData.ResourcePath))
		{
			SetRender(null);
		}
		else
		{
			ResourceRequest request = Resources.LoadAsync<Sprite>(currentAssetData.ResourcePath);
			// Waits until the load finishes. A missing sprite is logged as a warning and is still
			// applied as null.
			yield return request;

			if (request.asset == null)
			{
				Debugger.LogWarning("Resource not found in: " + currentAssetData.ResourcePath);
			}

			SetRender((Sprite)request.asset);
		}
	}

	public IEnumerator RenderAsync(AssetID assetID)
	{
		SetCurrentAssetData(assetID);
		yield return RenderAsync();
	}

	public IEnumerator RenderAsync(AssetData assetData)
	{
		SetCurrentAssetData(assetData);
		yield return RenderAsync();
	}

	private void SetRender(Sprite sprite)
	{
		Init();

		if (spriteRenderer != null)
		{
			spriteRenderer.sprite = sprite;
		}

		if (imageRenderer != null)
		{
			imageRenderer.sprite = sprite;
		}
	}


	public void Clear()
	{
		Init();

		if (spriteRenderer != null)
		{
			spriteRenderer.sprite = null;
		}

		if (imageRenderer != null)
		{
			imageRenderer.sprite = null;
		}

		_currentAssetData = null;
	}

	public void SetActive(bool active)
	{
		Init();

		if (spriteRenderer != null)
		{
			spriteRenderer.enabled = active;
		}

		if (imageRenderer != null)
		{
			imageRenderer.enabled = active;
		}
	}
}
