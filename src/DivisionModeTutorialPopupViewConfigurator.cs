/*
 * Pages through a tutorial in which images and texts are parallel lists indexed by page. Each call
 * hides the previous image, shows the page's image and localized text, and sets the buttons so the
 * first page has no Previous and the last has no Next but shows Exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class DivisionModeTutorialPopupViewConfigurator : WindowViewConfigurator {

    [SerializeField] private GameObject imageWigdet;
    [SerializeField] private Text text;
    [SerializeField] private Button previousButton;
    [SerializeField] private Button nextButton;
    [SerializeField] private Button exitButton;

    [SerializeField] private List<GameObject> images;
    [SerializeField] private List<string> texts;

    private GameObject currentImage;

	public void SetViewPage(int page)
	{
		previousButton.interactable = (page == 0 ? false : true);
		nextButton.interactable = (page == images.Count - 1 ? false : true);
		exitButton.gameObject.SetActive(page == images.Count - 1);

		if (currentImage != null)
		{
			currentImage.SetActive(false);
		}

        // page must index both lists, so texts needs at least as many entries as images.
        currentImage = images[page];

        currentImage.SetActive(true);

        text.text = Localization.Get(texts[page]);
	}

}
