/*
 * Drives a scripted Animator frame by frame to check the state handler's callbacks for entering,
 * leaving, ticking and timed points of states, its speed curves and the root-motion behaviours,
 * then checks the curve helpers for duration, reranging, inversion and solving for times. Each
 * animator test builds states and transitions, steps the engine and calls handler.Update once per
 * frame, so callbacks fire in the order the handler sees state changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRARITEC.Unity.AnimationUtils;
using DRARITEC.Unity.Extensions;
using UnityEngine;
using Xunit;

namespace Game.Tests.Unity
{
    public class AnimationUtilsTests : EngineTest
    {
        [Fact]
        public void HandlerFiresStateEventsAsTheAnimatorMoves()
        {
            var animator = new GameObject("Hero").AddComponent<Animator>();
            animator.AddState("Base Layer.Idle", 1f, true);
            // Run carries the tag "Moving", which the tagged enter handler listens for.
            animator.AddState("Base Layer.Run", 1f, true, "Moving");
            animator.AddTransition("Base Layer.Idle", "Base Layer.Run", "Run", 0.2f);
            var handler = new AnimatorStateHandler(animator);
            var log = new List<string>();
            handler.AddEnterHandler("Base Layer.Idle", () => log.Add("enter idle"));
            handler.AddHandler("Base Layer.Idle", () => log.Add("idle half"), 0.5f);
            handler.AddTaggedEnterHandler("Moving", () => log.Add("moving"));
            handler.AddEnterHandler("Base Layer.Run", () => log.Add("enter run"));
            handler.AddLeaveHandler("Base Layer.Idle", () => log.Add("leave idle"));
            handler.OnTransitionBegin += (a, layer) => log.Add("begin " + layer);

            for (var i = 0; i < 30; i++)
            {
                if (i == 20)
                    handler["Run"] = true;
                EngineDriver.Step();
                handler.Update();
            }

            // Expected order: Idle's enter with a transition begin on layer 0, Idle's half point,
            // then after the switch Run's tagged and plain enters, another begin, and Idle's leave
            // last.
            Assert.Equal(new[] { "enter idle", "begin 0", "idle half", "moving", "enter run", "begin 0", "leave idle" }, log);
            Assert.True(animator.GetBool("Run"));
        }

        [Fact]
        public void ATransitionBackToTheSameStateReentersItAndTicksOncePerFrame()
        {
            var animator = new GameObject("Hero").AddComponent<Animator>();
            animator.AddState("Base Layer.Attack");
            animator.AddTransition("Base Layer.Attack", "Base Layer.Attack", "Again", 0.2f);
            var handler = new AnimatorStateHandler(animator);
            var log = new List<string>();
            var ticks = 0;
            handler.AddEnterHandler("Base Layer.Attack", () => log.Add("enter"));
            handler.AddLeaveHandler("Base Layer.Attack", () => log.Add("leave"));
            // The self transition must show as enter, leave, enter, yet this handler runs exactly
            // once per Update, 30 in all, even while the state blends into itself.
            handler.AddHandlerEveryTick("Base Layer.Attack", () => ticks++);

            for (var i = 0; i < 30; i++)
            {
                if (i == 10)
                    animator.SetTrigger("Again");
                EngineDriver.Step();
                handler.Update();
            }

            Assert.Equal(("enter leave enter", 30), (string.Join(" ", log), ticks));
        }

        [Fact]
        public void AStateWithoutItsOwnSpeedCurveLeavesTheAnimatorAtNormalSpeed()
        {
            var animator = new GameObject("Hero").AddComponent<Animator>();
            animator.AddState("Base Layer.Idle", 1f, true);
            // The only curve belongs to Run, so in Idle the speed must stay 1 rather than take the
            // curve's 2.
            var curves = new List<SpeedCurveParameters> { new SpeedCurveParameters("Base Layer.Run", new AnimationCurve(new Keyframe(0f, 2f))) };
            var handler = new AnimatorStateHandler(animator, curves);

            EngineDriver.Step();
            handler.Update();

            Assert.Equal(1f, animator.speed);
        }

        [Fact]
        public void RootMotionFollowsTheStateBehaviours()
        {
            var animator = new GameObject("Climber").AddComponent<Animator>();
            animator.AddState("Base Layer.Idle");
            animator.AddState("Base Layer.Climb", 1f, false, null, 0,
                ScriptableObject.CreateInstance<RootMotionStateEnterBehaviour>(), ScriptableObject.CreateInstance<RootMotionStateExitBehaviour>());
            animator.AddTransition("Base Layer.Idle", "Base Layer.Climb", "Climb");
            animator.AddTransition("Base Layer.Climb", "Base Layer.Idle", "!Climb");

            animator.SetBool("Climb", true);
            EngineDriver.Step();
            Assert.True(animator.applyRootMotion);
            animator.SetBool("Climb", false);
            EngineDriver.Step();
            Assert.False(animator.applyRootMotion);
        }

        [Fact]
        public void CurveUtilitiesMeasureInvertRerangeAndSolve()
        {
            var line = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(2f, 2f, 1f, 1f));
            // Duration is the last key's time, 2; a null curve gives 0.
            Assert.Equal(2f, line.Duration());
            Assert.Equal(0f, ((AnimationCurve)null).Duration());
            // Rerange maps values from 0..2 onto 10..20, so the value 1 at time 1 becomes 10 + 1/2
            // × 10 = 15.
            Assert.Equal(15f, line.Rerange(0f, 2f, 10f, 20f).Evaluate(1f), 3);
            // The inverse swaps time and value, so value 2 of the 0-to-4 curve maps back to time
            // 0.5.
            Assert.Equal(0.5f, new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 4f)).Inverse().Evaluate(2f), 3);

            var hill = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f), new Keyframe(2f, 0f));
            var times = hill.InverseEvaluate(0.6f).ToList();
            Assert.Equal(2, times.Count);
            Assert.Equal(0.567f, times[0], 2);
            // The hill reaches 0.6 twice, symmetric about its peak at time 1 (0.567 + 1.433 = 2).
            Assert.Equal(1.433f, times[1], 2);

            var step = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f), new Keyframe(1.000001f, 1f), new Keyframe(2f, 1f));
            // The jump between times 1 and 1.000001 is nearly vertical; the solve runs on a task
            // with a 5 s limit, so the test fails instead of hanging if no answer comes.
            var solve = Task.Run(() => step.InverseEvaluate(0.3f).ToList());
            Assert.True(solve.Wait(5000));
            Assert.Equal(1f, solve.Result.Single(), 4);
        }
    }
}
