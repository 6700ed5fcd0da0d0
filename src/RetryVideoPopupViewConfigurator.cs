/*
 * Fills the reward popup from the same parameter list that RetryVideoPopup reads: 0 is the
 * quantity text, 1 chooses Gold or coins, and 2 says whether more videos are available. Only the
 * matching reward panel is shown. The reward type is cached so that ShowParticles can later fly
 * gold or coin particles from the origin transform to the end transform.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class RetryVideoPopupViewConfigurator : WindowViewConfigurator
{
	public Text title;
	public Text subTitle;
	public Text question;
	public GameObject coinsReward;
	public Text coinsQuantity;
	public GameObject goldReward;
	public Text goldQuantity;
	public Text redButton;
	public Text greenButton;

    public RectTransform coinsOrigin;
    public RectTransform coinsEnd;
    public RectTransform goldOrigin;
    public RectTransform goldEnd;

    /// <summary>
    /// Set in DynamicConfigure and read by ShowParticles, so configuration must run before the
    /// particles are shown.
    /// </summary>
    private bool isGoldReward = false;

	protected override void DynamicConfigure (WindowViewConfiguration configuration)
	{
		title.text = Localization.Get("REWARD!");
		subTitle.text = Localization.Get("HEREISYOURCOINS");
		question.text = Localization.Get("DOYOUWANTTO");

		isGoldReward = (bool)configuration.parameters[1];

		coinsReward.SetActive((!(bool)configuration.parameters[1]));
		goldReward.SetActive(((bool)configuration.parameters[1]));

		if ((bool)configuration.parameters[1])
			goldQuantity.text = configuration.parameters[0] as string;
		else
			coinsQuantity.text = configuration.parameters[0] as string;

		// When no more videos are available, the red button's parent is hidden and the question
		// changes to the no-more-videos text.
		if (!(bool)configuration.parameters[2])
		{
			redButton.transform.parent.gameObject.SetActive(false);
			question.text = Localization.Get("NOMOREVIDEOS");
		}

		redButton.text = Localization.Get("NOTHANKS");
		greenButton.text = Localization.Get("YESSURE");
	}

    public void ShowParticles()
    {
        if (this.isGoldReward)
        {
            Singleton<ParticleManager>.Instance.SpawnParticle(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetGoldDirectionalParticle(), this.goldOrigin, this.goldEnd);
        }
        else
        {
            Singleton<ParticleManager>.Instance.SpawnParticle(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCoinDirectionalParticle(), this.coinsOrigin, this.coinsEnd);
        }
    }
}
