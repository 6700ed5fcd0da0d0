/*
 * Shows one tutorial page at a time: only the image at the page index is active, its text is the
 * localized entry at the same index in texts, and the buttons reflect the position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerEditorTutorialPopupViewConfigurator : WindowViewConfigurator
{
	public PlayerEditorTutorialPopupViewConfigurator()
	{
	}

	public void SetViewPage(int page)
	{
		// With 3 images, page 0 disables Previous, page 2 disables Next and shows Exit; page must
		// index both images and texts.
		this.previousButton.interactable = (page != 0);
		this.nextButton.interactable = (page != this.images.Count - 1);
		this.exitButton.gameObject.SetActive(page == this.images.Count - 1);
		if (this.currentImage != null)
		{
			this.currentImage.SetActive(false);
		}
		this.currentImage = this.images[page];
		this.currentImage.SetActive(true);
		this.text.text = Localization.Get(this.texts[page]);
	}

	[SerializeField]
	private GameObject imageWigdet;

	[SerializeField]
	private Text text;

	[SerializeField]
	private Button previousButton;

	[SerializeField]
	private Button nextButton;

	[SerializeField]
	private Button exitButton;

	[SerializeField]
	private List<GameObject> images;

	[SerializeField]
	private List<string> texts;

	/// <summary>
	/// The image now showing, hidden before the next page's image is turned on.
	/// </summary>
	private GameObject currentImage;
}
