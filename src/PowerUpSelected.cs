using UnityEngine;

using ElmeNex.Core.Utils;
using UnityEngine.UI;

public class PowerUpSelected : MonoBehaviour {

    public bool IsOpponent = false;

    void OnEnable()
    {
        TheUserDidSelectANewPowerUp ();
    }
		
	public void TheUserDidSelectANewPowerUp()
	{
        if (!IsOpponent && Blackboard.Instance.userPowerUpEntry != null)
        {
            string imageName = "PowerUps_Menu/" + Blackboard.Instance.userPowerUpEntry["privateName"] + "_Stroked";
            GetComponent<Image>().sprite = Resources.Load<Sprite>(imageName);
        }		
	}


}
