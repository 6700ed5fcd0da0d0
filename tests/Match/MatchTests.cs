/*
 * The match's jobs from the pre-match screen on: kick-off, controls, goals, the clock and sudden death,
 * fouls, stuns and power-ups, the CPU, pause and retry, and the end of the match with what it records.
 */
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Match
{
    public class MatchTests
    {
        [Fact]
        public void TheCameraTweenStartsTheMatchWithTheWhistleAndTheClock()
        {
            // With toPlaying false, the match stays before kick-off until the camera tween has
            // run.
            MatchWorld.Begin(toPlaying: false);
            GameManager manager = MatchWorld.Manager;
            Assert.Equal(GameManager.Game.WaitingToStart, manager.gameState);

            // After one second the match is still waiting; it must reach Starting within the next
            // 1.5 seconds, and the start whistle is heard one frame later.
            Host.Run(1f);
            Assert.Equal(GameManager.MatchEnum.WaitingToStart, manager.matchState);
            Assert.True(Host.RunUntil(() => manager.matchState == GameManager.MatchEnum.Starting, 1.5f));
            Host.Frame();
            Assert.True(MatchWorld.Playing("FX_Whisle_Start"));

            Assert.True(Host.RunUntil(() => manager.matchState == GameManager.MatchEnum.Playing, 1));
            Assert.Equal(GameManager.Game.Running, manager.gameState);
            // When play begins, the ball's body stops being kinematic.
            Assert.False(MatchWorld.Ball.GetComponent<Rigidbody2D>().isKinematic);
            // 1.1 seconds of play take the clock down by one, to 59; both the field and the time
            // label show it.
            Host.Run(1.1f);
            Assert.Equal(59, manager.timeLeft);
            Assert.Equal("59", MatchWorld.Label("time"));
        }

        [Fact]
        public void KeysAndScreenButtonsMoveJumpAndKickTheUsersPlayer()
        {
            MatchWorld.Begin();
            PlayerController user = MatchWorld.User;
            Rigidbody2D body = user.GetComponent<Rigidbody2D>();

            // While the key is held, the user's player moves left at exactly speedVelocity from
            // its start at x -2. After release, 0.3 seconds bring it to a stop.
            Host.SetKey("LeftArrow", true);
            Host.Run(0.1f);
            Assert.Equal(-user.speedVelocity, body.velocity.x, 3);
            Assert.True(user.transform.position.x < -2f);
            Host.SetKey("LeftArrow", false);
            Host.Run(0.3f);
            Assert.Equal(0f, body.velocity.x);

            // The on-screen Right button, pressed with no event data, moves the player like the
            // arrow key.
            GameObject.Find("Controls/Right").GetComponent<GameInputGUI>().OnPointerDown(null);
            Host.Frame();
            Assert.Equal(user.speedVelocity, body.velocity.x, 3);

            // The player is still in the air 0.1 seconds after the jump and must land within two
            // seconds.
            StartWorld.Press("Space");
            Host.Run(0.1f);
            Assert.Equal(PlayerController.PlayerStates.Jumping, user.playerState);
            Assert.True(user.transform.position.y > 0.45f);
            Assert.True(Host.RunUntil(() => user.playerState == PlayerController.PlayerStates.OnGround, 2));

            // The ball is placed half a unit in front of the user before LeftAlt starts the foot
            // shot. The animation event and the foot's collision are then sent by hand.
            MatchWorld.Ball.transform.position = user.transform.position + new Vector3(0.5f, 0f, 0f);
            StartWorld.Press("LeftAlt");
            Animator animator = user.GetComponentInChildren<Animator>();
            Assert.Equal(Animator.StringToHash("Base Layer.Playerstandar_Foot_Shot"), animator.GetCurrentAnimatorStateInfo(0).fullPathHash);
            animator.SendMessage("EnableKick");
            user.FootControllerInTheFoot.SendMessage("OnCollisionEnter2D", new Collision2D(MatchWorld.Ball.GetComponent<Collider2D>()));
            // The kick gives the ball at least half of kickForce.x and records the foot as the
            // kicker.
            Assert.True(MatchWorld.Ball.GetComponent<Rigidbody2D>().velocity.x >= user.FootControllerInTheFoot.kickForce.x / 2);
            Assert.Equal(BallController.BallKickedBy.Foot, MatchWorld.Ball.GetComponent<BallController>().BallKicked);

            // One second later the animator is back in Idle.
            Host.Run(1f);
            Assert.Equal(Animator.StringToHash("Base Layer.Playerstandar_Idle"), animator.GetCurrentAnimatorStateInfo(0).fullPathHash);
        }

        [Fact]
        public void ABallInAGoalScoresForTheOtherSideAndTheBannersEndKicksOff()
        {
            MatchWorld.Begin();
            GameManager manager = MatchWorld.Manager;
            // The user is moved to x 1 so that the kick-off afterwards can be seen putting it back
            // at -2.
            MatchWorld.User.transform.position = new Vector3(1f, 0f, 0f);

            // A ball in the right goal scores for the user on the left. A second goal while the
            // Goal banner shows is not counted.
            MatchWorld.BallIntoGoal("Goal Right");
            Assert.Equal(1u, manager.userScore);
            Assert.Equal("1", MatchWorld.Label("leftScore"));
            Assert.Equal(GameManager.MatchEnum.Goal, manager.matchState);
            Assert.True(MatchWorld.Banner("Goal").gameObject.activeSelf);
            MatchWorld.BallIntoGoal("Goal Right");
            Assert.Equal(1u, manager.userScore);

            // When the banner ends, play resumes and the players go back to their places. The ball
            // is served at +2 toward the CPU's half after the user scores, and at -2 after the CPU
            // scores.
            MatchWorld.BannerEnds("Goal");
            Assert.Equal(GameManager.MatchEnum.Playing, manager.matchState);
            Assert.False(MatchWorld.Banner("Goal").gameObject.activeSelf);
            Assert.Equal(-2f, MatchWorld.User.transform.position.x, 3);
            Assert.Equal(2f, MatchWorld.Ball.GetComponent<Rigidbody2D>().velocity.x, 3);

            MatchWorld.BallIntoGoal("Goal Left");
            Assert.Equal(1u, manager.cpuScore);
            Assert.Equal("1", MatchWorld.Label("rightScore"));
            MatchWorld.BannerEnds("Goal");
            Assert.Equal(-2f, MatchWorld.Ball.GetComponent<Rigidbody2D>().velocity.x, 3);
        }

        [Fact]
        public void TimeRunningOutEndsTheMatchAndADrawThatNeedsAWinnerGoesToSuddenDeath()
        {
            MatchWorld.Begin();
            // With two seconds left, the label reaches 0 but the game runs a moment longer. It
            // ends within the next second, with the end whistle.
            MatchWorld.LastSeconds(2);
            Host.Run(2.5f);
            Assert.Equal("0", MatchWorld.Label("time"));
            Assert.Equal(GameManager.Game.Running, MatchWorld.Manager.gameState);
            Host.Run(1f);
            Assert.Equal(GameManager.Game.Over, MatchWorld.Manager.gameState);
            Assert.True(MatchWorld.Playing("FX_Whisle_End"));

            // A 0-0 draw in survival mode needs a winner, so it goes to SuddenDeath and the game
            // keeps running. A goal during that banner is not counted.
            MatchWorld.Begin(MatchWorld.ToSurvival);
            GameManager manager = MatchWorld.Manager;
            MatchWorld.LastSeconds(1);
            Host.Run(2.5f);
            Assert.Equal(GameManager.MatchEnum.SuddenDeath, manager.matchState);
            Assert.Equal(GameManager.Game.Running, manager.gameState);
            Assert.True(MatchWorld.Banner("SuddenDeath").gameObject.activeSelf);
            MatchWorld.BallIntoGoal("Goal Right");
            Assert.Equal(0u, manager.userScore);

            // After the banner, the first goal both scores and ends the game at once.
            MatchWorld.BannerEnds("SuddenDeath");
            Host.Run(1f);
            Assert.Equal(GameManager.Game.Running, manager.gameState);
            MatchWorld.BallIntoGoal("Goal Right");
            Assert.Equal(1u, manager.userScore);
            Assert.Equal(GameManager.Game.Over, manager.gameState);
        }

        [Fact]
        public void FoulsStunsAndPowerUpsActOnTheOtherPlayer()
        {
            MatchWorld.Begin();
            GameManager manager = MatchWorld.Manager;
            PlayerController user = MatchWorld.User;
            AI cpu = MatchWorld.Cpu;

            // Both players are put back every frame, 0.3 units apart, until a foul is called; this
            // must happen within six seconds. After the Foul banner the user stands at -2 again.
            Assert.True(Host.RunUntil(() =>
            {
                user.transform.position = new Vector3(0.4f, 0f, 0f);
                cpu.transform.position = new Vector3(0.1f, 0f, 0f);
                return manager.matchState == GameManager.MatchEnum.Foul;
            }, 6));
            Assert.True(MatchWorld.Banner("Foul").gameObject.activeSelf);
            MatchWorld.BannerEnds("Foul");
            Assert.Equal(GameManager.MatchEnum.Playing, manager.matchState);
            Assert.Equal(-2f, user.transform.position.x, 3);

            // The loop kicks kicksToStunTheCPU + 1 times, 0.15 seconds apart, with the CPU on the
            // ground before each kick. Only after the last kick is it stunned.
            Collision2D cpuBody = new Collision2D(cpu.GetComponent<Collider2D>());
            for (int kick = 0; kick <= cpu.kicksToStunTheCPU; kick++)
            {
                Assert.Equal(AI.PlayerStates.OnGround, cpu.playerState);
                user.FootControllerInTheFoot.SendMessage("OnCollisionEnter2D", cpuBody);
                Host.Run(0.15f);
            }
            Assert.Equal(AI.PlayerStates.Stunned, cpu.playerState);
            // The stun wears off within maxTimeStunned. Calling CPUStunned(true) right after that
            // leaves the CPU on the ground.
            Assert.True(Host.RunUntil(() => cpu.playerState == AI.PlayerStates.OnGround, cpu.maxTimeStunned + 0.5f));
            cpu.CPUStunned(true);
            Assert.Equal(AI.PlayerStates.OnGround, cpu.playerState);

            // After timeToPowerUp the bar is full and LeftControl makes the power-up Ready. The
            // ball then touching the user's trigger starts it and marks it as used in the match.
            Assert.True(user.havePowerup);
            Host.Run(user.timeToPowerUp);
            Assert.True(MatchWorld.Fill("leftPowerupBar") >= 1f);
            StartWorld.Press("LeftControl");
            Assert.Equal(GameManager.PowerUpStates.Ready, manager.userPowerUpState);
            MatchWorld.Ball.transform.position = user.transform.position + new Vector3(0.3f, 0f, 0f);
            Host.Frame();
            user.SendMessage("OnTriggerEnter2D", MatchWorld.Ball.GetComponent<Collider2D>());
            Assert.Equal(GameManager.PowerUpStates.Starting, manager.userPowerUpState);
            Assert.Equal(GameManager.MatchEnum.PowerUp, manager.matchState);
            Assert.True(manager.PowerUpUsedInMatch);

            // The power-up's trigger touching the CPU freezes it. The ball must then pass 15 in x
            // velocity, the power-up must end, play must resume and the CPU must thaw within
            // maxTimeFrozen.
            PowerUpTypeD powerUp = user.GetComponentInChildren<PowerUpTypeD>();
            Host.Run(1.5f);
            powerUp.SendMessage("OnTriggerEnter2D", cpu.GetComponent<Collider2D>());
            Assert.Equal(AI.PlayerStates.Frozen, cpu.playerState);
            Assert.True(Host.RunUntil(() => MatchWorld.Ball.GetComponent<Rigidbody2D>().velocity.x > 15f, 3));
            Assert.True(Host.RunUntil(() => manager.userPowerUpState == GameManager.PowerUpStates.Ended, 2));
            Assert.True(Host.RunUntil(() => manager.matchState == GameManager.MatchEnum.Playing, 1));
            Assert.True(Host.RunUntil(() => cpu.playerState == AI.PlayerStates.OnGround, cpu.maxTimeFrozen));
        }

        [Fact]
        public void TheCpuLaunchesItsPowerUp()
        {
            MatchWorld.Begin();
            GameManager manager = MatchWorld.Manager;
            AI cpu = MatchWorld.Cpu;

            // The CPU starts its own power-up within timeToPowerUp plus three seconds. Its name is
            // the entry of EmblemFather.teamPowerups at the index of the opponent team in the
            // database.
            Assert.True(Host.RunUntil(() => manager.cpuPowerUpState == GameManager.PowerUpStates.Starting, cpu.timeToPowerUp + 3));
            Assert.Equal(GameManager.MatchEnum.PowerUp, manager.matchState);
            int team = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams.IndexOf(Blackboard.Instance.OpponentTeam);
            Assert.Equal(EmblemFather.teamPowerups[team], Blackboard.Instance.cpuPowerUpPrivateName);
            Rigidbody2D ball = MatchWorld.Ball.GetComponent<Rigidbody2D>();
            Assert.NotNull(cpu.GetComponentInChildren<PowerUpFX>());
            // The CPU's shot sends the ball toward the user's half, past -5 in x velocity, before
            // the power-up ends.
            Assert.True(Host.RunUntil(() => ball.velocity.x < -5f, 4));
            Assert.True(Host.RunUntil(() => manager.cpuPowerUpState == GameManager.PowerUpStates.Ended, 2));
        }

        [Fact]
        public void PauseResumesAndQuitsAsAForfeitAndALosingUserIsOfferedARetry()
        {
            MatchWorld.Begin(MatchWorld.ToSurvival);
            GameManager manager = MatchWorld.Manager;

            // Pausing sets timeScale to 0, so two seconds of host time leave the clock unchanged.
            // Continue sets the scale back to 1.
            StartWorld.Tap<MatchGUI>("Pause");
            Assert.Equal(WindowId.PausePopup, StartWorld.Popup);
            Assert.Equal(0f, Time.timeScale);
            int left = manager.timeLeft;
            Host.Run(2f);
            Assert.Equal(left, manager.timeLeft);
            StartWorld.Tap<PausePopup>("Continue");
            Assert.Equal(GameManager.Game.Running, manager.gameState);
            Assert.Equal(1f, Time.timeScale);

            // A CPU goal with one second left loses the survival match and offers the retry popup.
            MatchWorld.BallIntoGoal("Goal Left");
            MatchWorld.BannerEnds("Goal");
            MatchWorld.LastSeconds(1);
            Assert.True(Host.RunUntil(() => StartWorld.Popup == WindowId.RetryMatchVideoPopup, 6));
            Assert.Equal(GameManager.Game.InjuryVideoPopup, manager.gameState);
            int gold = Blackboard.Instance.slot.Gold;
            // The retry costs 2 gold and restarts the match at 0 for the CPU, with 60 seconds, in
            // play.
            StartWorld.Tap<RetryMatchVideoPopup>("WasteGemsToRetry");
            Assert.True(Host.RunUntil(() => StartWorld.Popup == WindowId.None, 4));
            StartWorld.Settle();
            Assert.Equal(gold - 2, Blackboard.Instance.slot.Gold);
            Assert.Equal(0u, manager.cpuScore);
            Assert.Equal(60, manager.timeLeft);
            Assert.Equal(GameManager.MatchEnum.Playing, manager.matchState);

            // Leaving through the pause menu marks exitByButton and records the match as 0-10
            // before the loader scene loads.
            StartWorld.Tap<MatchGUI>("Pause");
            StartWorld.Tap<PausePopup>("Exit");
            Assert.True(manager.exitByButton);
            Assert.True(Host.RunUntil(() => StartWorld.Scene == "Loader Scene", 6));
            Assert.Equal(0u, Blackboard.Instance.userScore);
            Assert.Equal(10u, Blackboard.Instance.cpuScore);
        }

        [Fact]
        public void TheEndRecordsTheResultSimulatesTheLeagueRoundAndGoesToTheScoreScreen()
        {
            MatchWorld.Begin(MatchWorld.ToLeague);
            HeadSoccerSlot slot = Blackboard.Instance.slot;
            int stage = slot.CurrentLeague.CurrentStage;
            string cpuTeam = MatchWorld.Cpu.playersTeam;

            // A 1-0 league win is recorded in the blackboard and the league match. It moves the
            // league stage on by one, completes the first challenge against the CPU's team and
            // sets all three first-time achievements.
            MatchWorld.BallIntoGoal("Goal Right");
            MatchWorld.BannerEnds("Goal");
            MatchWorld.LastSeconds(1);
            Assert.True(Host.RunUntil(() => StartWorld.Scene == "Loader Scene", 8));
            Assert.Equal(1u, Blackboard.Instance.userScore);
            Assert.Equal(0u, Blackboard.Instance.cpuScore);
            Assert.True(Blackboard.Instance.matchPlayed);
            Assert.Equal(1, slot.CurrentLeagueMatch.ScoreLocal);
            Assert.Equal(stage + 1, slot.CurrentLeague.CurrentStage);
            Assert.True(slot.Challenges[cpuTeam].ToList[0].Completed);
            Assert.True(slot.AchievementFirstMatchValue && slot.AchievementFirstGoalValue && slot.AchievementFirstLeagueValue);

            // Afterwards the game goes through the loader to the score menu in Menu Scene.
            Assert.True(Host.RunUntil(() => StartWorld.Window == WindowId.ScoreMenu, 8));
            Assert.Equal("Menu Scene", StartWorld.Scene);
        }

        [Fact]
        public void AGrownBallQuickOrCrossedBodyKicksAndInputsDuringAGoalCountForNothing()
        {
            MatchWorld.Begin();
            GameManager manager = MatchWorld.Manager;
            PlayerController user = MatchWorld.User;
            AI cpu = MatchWorld.Cpu;

            // A ball scaled up 2.5 times that enters the goal does not score. The scale is then
            // restored and the ball is reset with no side.
            MatchWorld.Ball.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
            MatchWorld.BallIntoGoal("Goal Right");
            MatchWorld.Ball.transform.localScale = Vector3.one;
            MatchWorld.Ball.GetComponent<BallController>().ResetBall(GoalController.GoalSides.None);
            Assert.Equal(0u, manager.userScore);
            Assert.Equal(GameManager.MatchEnum.Playing, manager.matchState);

            Collision2D cpuBody = new Collision2D(cpu.GetComponent<Collider2D>());
            // Two foot hits in the same frame count as one kick.
            user.FootControllerInTheFoot.SendMessage("OnCollisionEnter2D", cpuBody);
            user.FootControllerInTheFoot.SendMessage("OnCollisionEnter2D", cpuBody);
            Assert.Equal(1, cpu.timesKickedTheCPU);
            // With the user moved to the CPU's right side, crossing its body, a further hit is not
            // counted.
            user.transform.position = cpu.transform.position + Vector3.right;
            Host.Run(0.2f);
            user.FootControllerInTheFoot.SendMessage("OnCollisionEnter2D", cpuBody);
            Assert.Equal(1, cpu.timesKickedTheCPU);

            // During the goal state, holding the arrow key does not move the user.
            MatchWorld.BallIntoGoal("Goal Right");
            Host.SetKey("LeftArrow", true);
            Host.Run(0.2f);
            Assert.Equal(0f, user.GetComponent<Rigidbody2D>().velocity.x);
            Host.SetKey("LeftArrow", false);
        }

        [Fact]
        public void WithoutGoldTheRetrySuggestsGemsAndADeclinedOfferEndsTheMatchLost()
        {
            // With 1 gold, less than the 2 a retry costs, the retry button asks a yes-or-no
            // question instead. Cancelling returns to the retry popup.
            MatchWorld.Begin(MatchWorld.ToSurvival);
            Blackboard.Instance.slot.Gold = 1;
            MatchWorld.BallIntoGoal("Goal Left");
            MatchWorld.BannerEnds("Goal");
            MatchWorld.LastSeconds(1);
            Assert.True(Host.RunUntil(() => StartWorld.Popup == WindowId.RetryMatchVideoPopup, 6));

            StartWorld.Tap<RetryMatchVideoPopup>("WasteGemsToRetry");
            Assert.Equal(WindowId.YesOrNoPopup, StartWorld.Popup);
            StartWorld.Tap<YesOrNoPopupLogic>("CancelQuestion");
            Assert.Equal(WindowId.RetryMatchVideoPopup, StartWorld.Popup);
            // Closing the offer ends the match lost 0-1 and spends no gold.
            StartWorld.Tap<RetryMatchVideoPopup>("CloseButtonAction");
            Assert.True(Host.RunUntil(() => StartWorld.Scene == "Loader Scene", 6));
            Assert.Equal(1, Blackboard.Instance.slot.Gold);
            Assert.Equal(0u, Blackboard.Instance.userScore);
            Assert.Equal(1u, Blackboard.Instance.cpuScore);
        }
    }
}
