/*
 * Shows one daily reward card. Init writes the day label, the icon and a "+quantity" text. When
 * doublePrize is set, it doubles the quantity and also shows the tick with the reward icon.
 * SetState only shows or hides the tick.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AssemblyCSharp
{
	public class GUIDailyRewardRussia : MonoBehaviour
	{
		#region UnityEditorVars
		[SerializeField] protected Text       dayLabel;

		[SerializeField]protected Text       rewardQuantity;
		[SerializeField] protected Image      bigImage;
		[SerializeField] private Image      tick;

		#endregion

		#region Public
		public void Init(int day, int quantity, Sprite big, bool doublePrize = false)
		{
			if(this.dayLabel != null) 
			{
				this.dayLabel.text = Localization.Get ("DAY") + " " + day;
			}
			this.bigImage.sprite = big;
			// For example, a quantity of 25 with doublePrize shows "+50".
			quantity = doublePrize?quantity*2:quantity;
			if(this.rewardQuantity != null) 
			{
				this.rewardQuantity.text = "+" + quantity;
			}
			if (doublePrize) 
			{
				if(this.tick != null)
				{
					this.tick.gameObject.SetActive (true);
					this.tick.sprite = big;
				}
			}
		}

		public void SetState(bool winned)
		{
			// Unlike Init, this does not check tick for null, so any card that is given a state
			// needs tick assigned.
			tick.gameObject.SetActive (winned);
		}
		#endregion
	}
}
