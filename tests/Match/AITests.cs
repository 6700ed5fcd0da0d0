/*
 * The CPU opponent's decisions in a match: it runs to the ball and attacks, kicks a low ball in
 * front of it, jumps for a high one and heads it and defends its goal at the kick-off (its stun,
 * freeze and power-up are in MatchTests). The scene holds only what the CPU
 * looks up: the ball, the goals, a GameManager in play (its own loop off) and the CPU with its animator
 * and feet.
 */
using ElmeNex.Core.Utils;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Match
{
    public class AITests
    {
        private GameManager manager;
        private AI cpu;
        private GameObject ball;
        private Animator animator;
        private FootController head;

        /// <summary>
        /// Builds only what the CPU looks up.
        /// </summary>
        private void BuildScene()
        {
            StartWorld.Begin();
            // The host is reset and Main Scene is loaded first, so the objects made next belong to
            // that scene.
            Host.Reset();
            Host.RegisterScenes("Main Scene");
            Host.LoadFirstScene();

            Singleton<Blackboard>.Instance.gameMode = Blackboard.GameMode.Friendly;

            GameObject managerObject = new GameObject("GameManager");
            manager = managerObject.AddComponent<GameManager>();
            // The manager's own loop is off; its game and match states are set by hand once the
            // scene has run a frame.
            manager.enabled = false;

            ball = new GameObject("Ball") { tag = "Ball" };
            // Kinematic bodies and a disabled BallController keep the ball still; only the test
            // moves it.
            ball.AddComponent<Rigidbody2D>().isKinematic = true;
            ball.AddComponent<BallController>().enabled = false;
            new GameObject("Goal Left") { tag = "Goal Left" }.transform.position = new Vector3(-5f, 0f, 0f);
            new GameObject("Goal Right") { tag = "Goal Right" }.transform.position = new Vector3(5f, 0f, 0f);
            new GameObject("ParticleMassiveThunder").AddComponent<ParticleSystem>();
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

            GameObject user = new GameObject("Player User") { tag = "Player" };
            user.transform.position = new Vector3(-2f, 0f, 0f);
            user.AddComponent<Rigidbody2D>().isKinematic = true;

            GameObject player = new GameObject("Player CPU") { tag = "Enemy", layer = 9 };
            // The CPU object stays inactive while its children and the AI are added. Activating it
            // afterwards lets the AI start with its animator and feet already present.
            player.SetActive(false);
            player.transform.position = new Vector3(2f, 0f, 0f);
            player.AddComponent<Rigidbody2D>().isKinematic = true;
            animator = Child(player, "Body", "Untagged").AddComponent<Animator>();
            Child(player, "Foot", "Foot").AddComponent<FootController>().playerPosition = GameManager.SidePositions.Right;
            head = Child(player, "Head", "Head").AddComponent<FootController>();
            cpu = player.AddComponent<AI>();
            player.SetActive(true);

            manager.leftPlayer = user;
            manager.rightPlayer = player;
            // One frame runs before the states are set and the CPU is reset.
            Host.Frame();
            manager.gameState = GameManager.Game.Running;
            manager.matchState = GameManager.MatchEnum.Playing;
            cpu.ResetPlayer();
        }

        /// <summary>
        /// Each child copies the parent's layer (9 for the CPU) and sits at the parent's origin.
        /// </summary>
        private static GameObject Child(GameObject parent, string name, string tag)
        {
            GameObject child = new GameObject(name) { tag = tag, layer = parent.layer };
            child.transform.SetParent(parent.transform);
            child.transform.localPosition = Vector3.zero;
            return child;
        }

        /// <summary>
        /// In front means toward negative x, because the CPU stands on the right. For example, with
        /// the CPU at x 2, PlaceBall(4, 0) puts the ball at (-2, 0).
        /// </summary>
        private void PlaceBall(float inFrontOfTheCPU, float above)
        {
            ball.transform.position = cpu.transform.position + new Vector3(-inFrontOfTheCPU, above, 0f);
        }

        private bool InState(string state)
        {
            // Compares the full path hash of the current state on layer 0 with the hash of "Base
            // Layer.Playerstandar_" plus the given state.
            return animator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_" + state);
        }

        private float VelocityX
        {
            get { return cpu.GetComponent<Rigidbody2D>().velocity.x; }
        }

        [Fact]
        public void RunsToTheBallThenAttacksAndKicksItWhenItIsLowInFront()
        {
            BuildScene();
            PlaceBall(4f, 0f);
            Host.Run(0.1f);

            // With the ball 4 units in front, the CPU runs left at exactly speedVelocity and has
            // left x 2. ballDistance.x is measured so that this ball counts as positive.
            Assert.Equal(-cpu.speedVelocity, VelocityX, 3);
            Assert.True(cpu.transform.position.x < 2f);
            Assert.True(cpu.ballDistance.x > 3f, "the ball in front of the CPU on the right is at a positive distance");

            // At 2 units the CPU switches to a dash at dashVelocity, and at 0.6 units it starts a
            // foot shot.
            PlaceBall(2f, 0f);
            Host.Run(0.05f);
            Assert.Equal(-cpu.dashVelocity, VelocityX, 3);
            Assert.True(InState("dash"));

            PlaceBall(0.6f, 0f);
            Host.Run(0.05f);
            Assert.True(InState("Foot_Shot"));

            // A ball 2 units behind the CPU, on the positive side, makes it run toward positive x.
            ball.transform.position = cpu.transform.position + new Vector3(2f, 0f, 0f);
            Host.Run(0.05f);
            Assert.True(VelocityX > 0, "with the ball behind it, it runs back towards its own goal");
        }

        [Fact]
        public void DefendsItsGoalAtTheKickOffInsteadOfChasingTheBall()
        {
            BuildScene();
            // The CPU is at 0.5 and the ball at -1.5. While defending the kick-off, it moves right
            // at speedVelocity, away from the ball; once the flag is cleared, it turns back to
            // chase the ball.
            cpu.transform.position = new Vector3(0.5f, 0f, 0f);
            PlaceBall(2f, 0f);
            cpu.WillDefendTheKickOff = true;
            Host.Run(0.1f);
            Assert.Equal(cpu.speedVelocity, VelocityX, 3);

            cpu.WillDefendTheKickOff = false;
            Host.Run(0.1f);
            Assert.True(VelocityX < 0);
        }

        [Fact]
        public void JumpsForAHighBallInReachAndHeadsItInTheAir()
        {
            BuildScene();
            // A ball half a unit below minHeightToJump gives no upward velocity; half a unit above
            // it gives a jump close to jumpVelocity.
            PlaceBall(0.3f, cpu.minHeightToJump - 0.5f);
            Host.Run(0.05f);
            Assert.True(cpu.GetComponent<Rigidbody2D>().velocity.y <= 0f);

            PlaceBall(0.3f, cpu.minHeightToJump + 0.5f);
            Host.Run(0.05f);
            Assert.True(cpu.GetComponent<Rigidbody2D>().velocity.y > cpu.jumpVelocity - 0.5f);

            // The CPU is raised one unit so that it is airborne, with the ball just above it. It
            // must then be Jumping, play the head shot and allow a header.
            cpu.transform.position += Vector3.up;
            PlaceBall(0.3f, 0.5f);
            Host.Frame();
            Assert.Equal(AI.PlayerStates.Jumping, cpu.playerState);
            Assert.True(InState("Head_Shot"));
            Assert.True(head.headshotAllowed);
        }
    }
}
