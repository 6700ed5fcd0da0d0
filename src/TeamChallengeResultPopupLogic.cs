using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TeamChallengeResultPopupLogic : WindowLogic
{
    public void OkPressed()
    {
        Singleton<WindowManager>.Instance.Back(true);
    }

    protected override void WindowHidden(Window window)
    {
        if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
        {
            if (SceneManager.GetActiveScene().name == "Main Scene")
            {
                //Go to next match
                if (Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed < Singleton<Blackboard>.Instance.slot.ChallengeMaxMatchesToWin)
                {
                    Singleton<Blackboard>.Instance.slot.TeamChallengeWon = false;
                    SceneManager.LoadScene("Main Scene");
                }
                //Go to loader scene
                else
                {
                    //Order for unloading resources (picture and transition)
                    Singleton<Blackboard>.Instance.selectedStadiumSprite = null;
                    Resources.UnloadAsset(Singleton<Blackboard>.Instance.selectedStadiumSprite);

                    Singleton<Blackboard>.Instance.slot.TeamChallengeWon = true;
                    SceneManager.LoadScene("Loader Scene");
                }
            }
        }
    }
}
