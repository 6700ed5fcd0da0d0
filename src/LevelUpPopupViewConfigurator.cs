/*
 * Fills the level-up popup from its parameters, with old level, new level and reward text at
 * indices 0 to 2. It picks a localized rank title and a cup sprite from the new level. It can also
 * hide the Facebook button and spawn gold particles between two anchor transforms.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPopupViewConfigurator : WindowViewConfigurator
{
	public LevelUpPopupViewConfigurator()
	{
	}

	protected override void DynamicConfigure(WindowViewConfiguration configuration)
	{
		this.oldLevel.text = (configuration.parameters[0] as string);
		this.newLevel.text = (configuration.parameters[1] as string);
		this.reward.text = (configuration.parameters[2] as string);
		// The new level text must be a whole number or int.Parse throws; levels 1 to 9 map to rank
		// keys, and any other number falls back to "Newbie".
		switch (int.Parse(this.newLevel.text))
		{
		case 1:
			this.textLevel.text = Localization.Get("Newbie");
			break;
		case 2:
			this.textLevel.text = Localization.Get("Amateur");
			break;
		case 3:
			this.textLevel.text = Localization.Get("Rookie");
			break;
		case 4:
			this.textLevel.text = Localization.Get("Professional");
			break;
		case 5:
			this.textLevel.text = Localization.Get("Master");
			break;
		case 6:
			this.textLevel.text = Localization.Get("Champion");
			break;
		case 7:
			this.textLevel.text = Localization.Get("All-Star");
			break;
		case 8:
			this.textLevel.text = Localization.Get("Legend");
			break;
		case 9:
			this.textLevel.text = Localization.Get("World");
			break;
		default:
			this.textLevel.text = Localization.Get("Newbie");
			break;
		}
		// New level 4 loads the sprite at Cups/Copa_4 from Resources; if none is found the emblem
		// gets a null sprite.
		string emblemPath = "Cups/Copa_" + int.Parse(this.newLevel.text);
		this.emblem.sprite = (Sprite)Resources.Load(emblemPath, typeof(Sprite));
	}

	public void DisableFacebookButton()
	{
		this.facebookButton.SetActive(false);
	}

	public void ShowParticles()
	{
		// Uses the gold directional particle from the asset database and sends it from goldOrigin
		// to goldEnd.
		Singleton<ParticleManager>.Instance.SpawnParticle(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetGoldDirectionalParticle(), this.goldOrigin, this.goldEnd, -1f, -1f, false);
	}

	public Text newLevel;

	public Text oldLevel;

	public Text textLevel;

	public Image emblem;

	public Text reward;

	public GameObject facebookButton;

	public RectTransform goldOrigin;

	public RectTransform goldEnd;
}
