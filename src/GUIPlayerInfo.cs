/*
 * Displays the player's level number, level title and experience progress toward the next level.
 * Awake subscribes a refresh to Blackboard.OnUpdateLevel and draws once without animation, unless
 * the active scene is named Main Scene, in which case nothing is set up. OnDestroy removes the
 * subscription. Progress is measured against the LevelXP threshold table from the server config,
 * and refreshes after a level update animate the bar and the counter.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;
using ElmeNex.Serializers.Data.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GUIPlayerInfo : MonoBehaviour
{
	[SerializeField]
	private Text numericLevelLabel;
	[SerializeField]
	private Image progressBarImage;
	[SerializeField]
	private Text percentageLabel;
	[SerializeField]
	private Text stringLevelLabel;
	/// <summary>
	/// Kept so OnDestroy removes the same delegate instance. It stays null when Awake returns
	/// early, and OnDestroy checks for that.
	/// </summary>
	private Blackboard.UpdateLevel onUpdateLevel;
	private void Awake()
	{
		if (SceneManager.GetActiveScene().name == "Main Scene")
			return;
		this.onUpdateLevel = delegate ()
		{
			this.RefreshInformation(true);
		};
		Singleton<Blackboard>.Instance.OnUpdateLevel += this.onUpdateLevel;
		this.RefreshInformation(false);
	}
	private void OnDestroy()
	{
		// The singleton's validity is checked first, so teardown does not touch a Blackboard that
		// is no longer valid.
		if (Singleton<Blackboard>.IsInstanceValid && this.onUpdateLevel != null)
			Singleton<Blackboard>.Instance.OnUpdateLevel -= this.onUpdateLevel;
	}
	/// <summary>
	/// Maps the user's language setting to a culture name, falling back to en-US for any other
	/// value.
	/// </summary>
	private string SpecificCulture()
	{
		if (Singleton<Blackboard>.Instance.user.Language.Equals("ENGLISH"))
		{
			return "en-US";
		}
		if (Singleton<Blackboard>.Instance.user.Language.Equals("FRENCH"))
		{
			return "fr-FR";
		}
		if (Singleton<Blackboard>.Instance.user.Language.Equals("ITALIAN"))
		{
			return "it-IT";
		}
		if (Singleton<Blackboard>.Instance.user.Language.Equals("GERMAN"))
		{
			return "de-DE";
		}
		if (Singleton<Blackboard>.Instance.user.Language.Equals("SPANISH"))
		{
			return "es-ES";
		}
		return "en-US";
	}
	public void RefreshInformation(bool animate = false)
	{
		// The whole refresh is skipped when numericLevelLabel is unassigned.
		if (this.numericLevelLabel != null)
		{
			IntegerList levelXP = Singleton<Blackboard>.Instance.config.serverDataSave.LevelXP;
			// With LevelXP [0,100,250,450], UserLevel 2 and Experience 180: previous is 100, next
			// is 250 and current is 80. The progress is 80/150, about 0.53, and the label reads
			// "80/150". The clamps keep both indexes inside the table.
			int previousExperience = levelXP[Mathf.Clamp(Singleton<Blackboard>.Instance.slot.UserLevel - 1, 0, levelXP.Count - 1)];
			int nextExperience = levelXP[Mathf.Clamp(Singleton<Blackboard>.Instance.slot.UserLevel, 0, levelXP.Count - 1)];
			int currentExperience = Singleton<Blackboard>.Instance.slot.Experience - previousExperience;
			int cachedExperience;
			// The number before '/' in the current label is the starting value of the count-up. If
			// the label holds MAX or other non-numeric text, TryParse leaves it at 0.
			int.TryParse(this.percentageLabel.text.Split('/')[0], out cachedExperience);
			float progress = 0f;
			// Once UserLevel reaches the table's Count, for example level 4 with 4 entries, the
			// bar is full and the label reads MAX.
			if (Singleton<Blackboard>.Instance.slot.UserLevel < levelXP.Count)
			{
				progress = (float)currentExperience / (float)(nextExperience - previousExperience);
			}
			else
			{
				progress = 1f;
				this.percentageLabel.text = "MAX";
			}
			if (Singleton<Blackboard>.Instance.slot.UserLevel >= levelXP.Count)
			{
				this.progressBarImage.fillAmount = progress;
			}
			else if (animate)
			{
				// The bar and the label tween together over 0.5 s, with the label counting from
				// the cached number up to the new in-level experience.
				this.progressBarImage.DOFillAmount(progress, 0.5f);
				DOTween.To(() => cachedExperience, delegate (int incrementedCachedExperience)
				{
					cachedExperience = incrementedCachedExperience;
					this.percentageLabel.text = cachedExperience.ToString() + "/" + (nextExperience - previousExperience).ToString();
				}, currentExperience, 0.5f);
			}
			else
			{
				this.progressBarImage.fillAmount = progress;
				this.percentageLabel.text = (currentExperience).ToString() + "/" + (nextExperience - previousExperience).ToString();
			}
			this.numericLevelLabel.text = Singleton<Blackboard>.Instance.slot.UserLevel.ToString();
			this.stringLevelLabel.text = Localization.Get(this.UserLevelName);
		}
	}
	/// <summary>
	/// Localization key for the level title: levels 1 to 9 have their own key, and any other level
	/// uses Head Soccer.
	/// </summary>
	private string UserLevelName
	{
		get
		{
			switch (Singleton<Blackboard>.Instance.slot.UserLevel)
			{
			case 1:
				return "Newbie";
			case 2:
				return "Amateur";
			case 3:
				return "Rookie";
			case 4:
				return "Pro";
			case 5:
				return "Master";
			case 6:
				return "Champion";
			case 7:
				return "All-Star";
			case 8:
				return "Legend";
			case 9:
				return "World";
			default:
				return "Head Soccer";
			}
		}
	}
}
