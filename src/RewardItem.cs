/*
 * Fills one reward row from a RewardEditorModel. setView shows the tick and checked frame only for
 * a win, writes the localized level label and the "+amount" text, then puts the reward sprite's
 * texture in either the inventory slot or the plain icon, depending on the reward's type string.
 */
using UnityEngine;
using UnityEngine.UI;


public class RewardItem : MonoBehaviour {
	[SerializeField] private RawImage _rewardIcon;
	[SerializeField] private RawImage _inventoryImage;
	[SerializeField] private Text _amountText;
	[SerializeField] private Text _numWins;
	[SerializeField] private Image _tickIcon;
	[SerializeField] private Image _checkedFrame;
	[SerializeField] private GameObject _inventoryReward;

	private const float aspectRatio = 1.16f;

	private void Start()
	{
	}

	public void setView ( RewardEditorModel reward, bool win ) {
		_tickIcon.gameObject.SetActive ( win );
		
		_checkedFrame.gameObject.SetActive ( win );
		
		_numWins.text = string.Format( Localization.Get("EVENTVICTORY" ), reward.level.ToString() );

		_amountText.text = "+" + reward.amount.ToString ();
        
		// Coin rewards get the fixed 1.16 ratio on the icon's AspectRatioFitter. Other rewards
		// keep whatever ratio the fitter already had, because nothing here sets it back.
		if ( reward.coin != null ) {
			var format = _rewardIcon.GetComponentInChildren<AspectRatioFitter>();

			format.aspectRatio = aspectRatio;
		}

		Sprite rewardImage = reward.getImage ();
        if ( rewardImage != null ) {
            // Whichever branch runs, exactly one of the two image holders is left active.
            if ( reward.getType () == "elementEditor" ) {
                _inventoryImage.texture = rewardImage.texture;
                _rewardIcon.gameObject.SetActive ( false );
				_inventoryReward.SetActive(true);
            } else {
                _rewardIcon.texture = rewardImage.texture;
				_rewardIcon.gameObject.SetActive ( true );
                _inventoryReward.SetActive (false);
            }
        } else {
            DebugTools.Debugger.LogError ( "Reward image es null " + reward.level );
        }
    }
}
