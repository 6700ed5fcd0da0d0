/*
 * Detects goals and goal-area occupancy for one goal trigger, told apart by the GameObject name
 * "Goal Left" or "Goal Right". Start works out which tagged object plays on each side. The 2D
 * trigger callbacks then write the occupancy flags on the GameManager singleton. For a real ball
 * of accepted scale, they also start ResetGame, which calls ScoreGoal. ScoreGoal checks match and
 * game state, picks the scoring player from goalSide and the players' layers, and may clear the
 * GameManager's onlyGoalsByKicking flag through CheckNearGoalChallenge.
 */
using System.Collections;
using Core.Manager;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

public class GoalController : MonoBehaviour
{
    public enum GoalSides
    {
        Left,
        Right,
        None
    }

    public GameObject leftPlayer;
    public GameObject rightPlayer;
    public GameObject ball;

    private BallController ballController;

    public bool
        rightPlayerInsideTheLeftGoal;

    public bool
        leftPlayerInsideTheRightGoal;

    /// <summary>
    /// Set per goal object; ScoreGoal reads only this field to decide who is credited, while the
    /// trigger callbacks and the power-up check go by the object name.
    /// </summary>
    public GoalSides goalSide = GoalSides.None; //The side to assign a goal 

    /// <summary>
    /// Reads the side from the object tagged Player and gives the Enemy-tagged object the other
    /// side; any Player side other than Left is treated as Right. The ball has to be assigned
    /// beforehand, since only its BallController is looked up here and CheckNearGoalChallenge reads
    /// it later.
    /// </summary>
    private void Start()
    {
        var playerController = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
        if (playerController.playerPosition == GameManager.SidePositions.Left) {
            leftPlayer = GameObject.FindGameObjectWithTag ("Player");
            rightPlayer = GameObject.FindGameObjectWithTag ("Enemy");
        } else {
            leftPlayer = GameObject.FindGameObjectWithTag ("Enemy");
            rightPlayer = GameObject.FindGameObjectWithTag ("Player");
        }

        if (ball != null) {
            ballController = ball.GetComponent<BallController>();
        } else {
            Debugger.LogError ("I'm the GoalController. I'm in the goals and I need a ball.");
        }
    }

    /// <summary>
    /// Occupancy is flagged only for the opposing player: the left goal tracks the right player,
    /// the right goal the left player.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (name == "Goal Left" && collision.gameObject == rightPlayer)
            Singleton<GameManager>.Instance.rightPlayerInsideTheLeftGoal = true;

        if (name == "Goal Right" && collision.gameObject == leftPlayer)
            Singleton<GameManager>.Instance.leftPlayerInsideTheRightGoal = true;

        // A goal needs every check to pass: tagged Ball, not fake, local x scale in [0.75, 1.75),
        // and the player owning this goal not starting a power-up. For example a scale of 1.0
        // scores, while 0.5 or 1.75 is ignored.
        if (collision.tag == "Ball")
            if (!collision.gameObject.GetComponent<BallController>().theBallIsFake)
                if (collision.gameObject.transform.localScale.x >= 0.75f)
                    if (collision.gameObject.transform.localScale.x < 1.75f)
                        if (!TheReceiverOfTheGoalIsStartingItsPowerUp())
                            StartCoroutine(ResetGame(collision));
    }

    /// <summary>
    /// Clears the same GameManager flags set on entry, under the same name and player pairing.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (name == "Goal Left" && collider.gameObject == rightPlayer)
            Singleton<GameManager>.Instance.rightPlayerInsideTheLeftGoal = false;

        if (name == "Goal Right" && collider.gameObject == leftPlayer)
            Singleton<GameManager>.Instance.leftPlayerInsideTheRightGoal = false;
    }

    /// <summary>
    /// Looks at the side owning this goal (left for "Goal Left") and returns true when that side's
    /// player, user or CPU, has its power-up state at Starting. The CPU is checked only when the
    /// user is not on that side; any other goal name returns false.
    /// </summary>
    private bool TheReceiverOfTheGoalIsStartingItsPowerUp()
    {
        var value = false;
        if (name == "Goal Left") {
            if (Singleton<GameManager>.Instance.playerUserController.playerPosition == GameManager.SidePositions.Left) {
                if (Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Starting) {
                    value = true;
                }
            } else if (Singleton<GameManager>.Instance.cpuPlayerAI.playerPosition == GameManager.SidePositions.Left) {
                if (Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Starting) {
                    value = true;
                }
            }
        } else if (name == "Goal Right") {
            if (Singleton<GameManager>.Instance.playerUserController.playerPosition == GameManager.SidePositions.Right) {
                if (Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Starting) {
                    value = true;
                }
            } else if (Singleton<GameManager>.Instance.cpuPlayerAI.playerPosition == GameManager.SidePositions.Right) {
                if (Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Starting) {
                    value = true;
                }
            }
        }

        return value;
    }

    /// <summary>
    /// Does nothing before sudden death has started, during the injury video popup, or once the
    /// game is over.
    /// </summary>
    private void ScoreGoal()
    {
        if (Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.SuddenDeath &&
            !Singleton<GameManager>.Instance.suddenDeathStarted)
            return;

        if (Singleton<GameManager>.Instance.gameState == GameManager.Game.InjuryVideoPopup)
            return;

        if (Singleton<GameManager>.Instance.gameState == GameManager.Game.Over) return;

        // On each side the first matching branch wins. In Tutorial mode the first branch always
        // matches, so the left goal credits the CPU and the right goal the user. Otherwise the
        // layer pair 10/9 or 9/10 on the left/right players picks the scorer. Nobody scores if the
        // layers fit neither pair or the scorer's power-up is Starting.
        if (goalSide == GoalSides.Left) {
            if (Singleton<Blackboard> .Instance.gameMode == Blackboard.GameMode.Tutorial ||
                (rightPlayer != null && leftPlayer != null && leftPlayer.layer == 10 &&
                 rightPlayer.layer == 9 &&
                 Singleton<GameManager>.Instance.cpuPowerUpState != GameManager.PowerUpStates.Starting)) {
                Singleton<GameManager>.Instance.ScoreGoal(GameManager.Players.CPU);
            } else if (Singleton<Blackboard> .Instance.gameMode == Blackboard.GameMode.Tutorial || (leftPlayer != null &&
                              rightPlayer != null &&
                              leftPlayer.layer == 9 &&
                              rightPlayer.layer == 10 &&
                              Singleton<GameManager>.Instance.userPowerUpState !=
                              GameManager.PowerUpStates.Starting)) {
                Singleton<GameManager>.Instance.ScoreGoal(GameManager.Players.User);
                // Only goals credited to the user run the challenge check.
                CheckNearGoalChallenge();
            }
        } else if (goalSide == GoalSides.Right) {
            if (Singleton<Blackboard> .Instance.gameMode == Blackboard.GameMode.Tutorial ||
                (rightPlayer != null && leftPlayer != null && leftPlayer.layer == 10 &&
                 rightPlayer.layer == 9 &&
                 Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Starting)) {
                Singleton<GameManager>.Instance.ScoreGoal(GameManager.Players.User);
                CheckNearGoalChallenge();
            } else if (Singleton<Blackboard> .Instance.gameMode == Blackboard.GameMode.Tutorial || (rightPlayer != null &&
                              leftPlayer != null &&
                              leftPlayer.layer == 9 &&
                              rightPlayer.layer == 10 &&
                              Singleton<GameManager>.Instance.cpuPowerUpState !=
                              GameManager.PowerUpStates.Starting)) {
                Singleton<GameManager>.Instance.ScoreGoal(GameManager.Players.CPU);
            }
        }

        // Once sudden death is running, any call that gets this far ends the match, whether or not
        // a branch above credited a goal.
        if (Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.SuddenDeath &&
            Singleton<GameManager>.Instance.suddenDeathStarted) {
            Singleton<GameManager>.Instance.matchState = GameManager.MatchEnum.Ended;
            Singleton<GameManager>.Instance.gameState = GameManager.Game.Over;
        }
    }

    /// <summary>
    /// Acts only when OnlyGoalsInRivalFieldInMatch is false. If the player opposite this goal is on
    /// layer 10 and the ball's last kick was not recorded as the user's, onlyGoalsByKicking is
    /// cleared; nothing here sets it back to true.
    /// </summary>
    private void CheckNearGoalChallenge()
    {
        if (!Singleton<GameManager>.Instance.OnlyGoalsInRivalFieldInMatch) {
            if (goalSide == GoalSides.Left) {
                if (rightPlayer.layer == 10) {
                    if (!ballController.theBallWasKickedByTheUser) {
                        Singleton<GameManager> .Instance.onlyGoalsByKicking = false;
                    }
                }
            } else if (goalSide == GoalSides.Right) {
                if (leftPlayer.layer == 10) {
                    if (!ballController.theBallWasKickedByTheUser) {
                        Singleton<GameManager> .Instance.onlyGoalsByKicking = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scores at most once per call and only while matchState is neither Goal nor Foul; after
    /// scoring the coroutine waits half a second and ends.
    /// </summary>
    private IEnumerator ResetGame(Collider2D collision)
    {
        if (Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Goal &&
            Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Foul) {
            ScoreGoal();
            yield return new WaitForSeconds(0.5f);
        }
    }
}
