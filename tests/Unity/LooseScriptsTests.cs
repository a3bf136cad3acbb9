/*
 * Tests standalone scripts, each against the fake engine: Android alerts, a wheel spun by arrow
 * keys, click-to-move for a NavMeshAgent, localized video names and an animator state event. Input
 * and engine state are set directly, and the effects are read back after stepping frames.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityUi.Localization;
using Xunit;

namespace Game.Tests.Unity
{
    public class LooseScriptsTests : EngineTest
    {
        [Fact]
        public void AndroidAlertsReachJavaAndRepliesRaiseEvents()
        {
            var activity = new AndroidJavaObject("android.app.Activity");
            // The handler returns the fake activity for UnityPlayer.currentActivity, so the alert
            // calls can pass it on to Java.
            AndroidJavaObject.Handlers["com.unity3d.player.UnityPlayer"] = (field, args) => field == "currentActivity" ? activity : null;
            try
            {
                var alert = AndroidAlertMain.Instance;
                var pressed = new List<string>();
                alert.OkButtonPressed += () => pressed.Add("ok");
                alert.CancelButtonPressed += () => pressed.Add("cancel");
                alert.NeutralButtonPressed += () => pressed.Add("neutral");

                alert.ShowAlertOk("Rate us", "Do you like the game?", "Yes");
                alert.ShowAlertOkCancel("Rate us", "Do you like the game?", "Yes", "No");
                alert.ShowAlertOkCancelNeutral("Rate us", "Do you like the game?", "Yes", "No", "Later");
                // SendMessage to the AndroidAlert object stands in for the replies Java would
                // send, and each one should raise the matching C# event.
                foreach (var reply in new[] { "OnOkButtonPressed", "OnCancelButtonPressed", "OnNeutralButtonPressed" })
                    GameObject.Find("AndroidAlert").SendMessage(reply);

                var shown = AndroidJavaObject.Calls.Where(c => c.ClassName == "com.imult.AlertManager").ToList();
                Assert.Equal(new[] { "ShowAlertOk", "ShowAlertOkCancel", "ShowAlertOkCancelNeutral" }, shown.Select(c => c.Method));
                // Title, message and button text are passed in order, followed by the current
                // activity as the last argument.
                Assert.Equal(new object[] { "Rate us", "Do you like the game?", "Yes", activity }, shown[0].Args);
                Assert.Equal(new[] { "ok", "cancel", "neutral" }, pressed);
                // Instance stays the same object after it has been used, so the events subscribed
                // above belong to the alert that received the replies.
                Assert.Same(alert, AndroidAlertMain.Instance);
            }
            finally
            {
                // Removed in finally so that the handler does not outlive this test, even if an
                // assertion fails.
                AndroidJavaObject.Handlers.Remove("com.unity3d.player.UnityPlayer");
            }
        }

        [Fact]
        public void WheelSpinsWithTheArrowKeysAndReportsClampedMotion()
        {
            var wheel = new GameObject("Wheel");
            // Kept inactive while components and fields are set, so the controller wakes with
            // acceleration and renderer already assigned.
            wheel.SetActive(false);
            var body = wheel.AddComponent<Rigidbody>();
            var controller = wheel.AddComponent<ExampleWheelController>();
            controller.acceleration = 30f;
            controller.motionVectorRenderer = new GameObject("Blur").AddComponent<Renderer>();
            controller.motionVectorRenderer.material = new Material(Shader.Find("MotionVectors"));
            wheel.SetActive(true);
            var motion = Shader.PropertyToID("_MotionAmount");

            Input.SetKey(KeyCode.UpArrow, true);
            EngineDriver.Run(10);
            // After 10 frames of holding Up, the body spins at -10 about x.
            Assert.Equal(-10f, body.angularVelocity.x, 3);
            Assert.Equal(0.09f, controller.motionVectorRenderer.material.GetFloat(motion), 3);
            EngineDriver.Run(40);
            // After 40 more frames the motion amount has reached its clamp of 0.25 instead of
            // growing with the spin.
            Assert.Equal(0.25f, controller.motionVectorRenderer.material.GetFloat(motion));
        }

        [Fact]
        public void ClickOnAColliderSetsTheAgentsDestination()
        {
            var camera = new GameObject("Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0f, 0f, -10f);
            // The camera sits at z -10 and looks along z. The crate is a unit box at z 5, so a ray
            // through the screen centre hits its front face at z 4.5.
            new GameObject("Crate").AddComponent<BoxCollider>().transform.position = new Vector3(0f, 0f, 5f);
            var far = new GameObject("FarCrate").AddComponent<SphereCollider>();
            far.transform.position = new Vector3(0f, 0f, 200f);
            // This sphere's front surface is at z 150, 160 units from the camera.
            far.radius = 50f;
            var agent = new GameObject("Agent").AddComponent<NavMeshAgent>();
            agent.gameObject.AddComponent<MoveToClickPoint>();

            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            Input.SetKey(KeyCode.Mouse0, true);
            EngineDriver.Step();
            Assert.Equal(new Vector3(0f, 0f, 4.5f), agent.destination);

            Object.DestroyImmediate(GameObject.Find("Crate"));
            Input.SetKey(KeyCode.Mouse0, false);
            // Releasing and pressing again makes a fresh click on the next step.
            Input.SetKey(KeyCode.Mouse0, true);
            EngineDriver.Step();
            // With the crate gone the only target is the far sphere, and the destination stays at
            // 4.5, so a hit that far away does not move the agent.
            Assert.Equal(new Vector3(0f, 0f, 4.5f), agent.destination);
        }

        [Fact]
        public void VideoPlayerGetsTheLocalizedFileName()
        {
            var intro = new GameObject("Intro");
            intro.SetActive(false);
            var player = intro.AddComponent<MediaPlayerCtrl>();
            var video = intro.AddComponent<VideoLocalization>();
            // The private key is set by reflection before activation, so the component has it when
            // it wakes.
            typeof(VideoLocalization).GetField("_localizedKey", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(video, "INTRO_VIDEO");
            intro.SetActive(true);
            Localization.SetLanguage("Russian");

            EngineDriver.Step();

            // With the language set to Russian, the key INTRO_VIDEO gives the file name
            // Intro_ru.mp4 after one step.
            Assert.Equal("Intro_ru.mp4", player.m_strFileName);
        }

        [Fact]
        public void WinStateExitRaisesItsEvent()
        {
            var win = ScriptableObject.CreateInstance<WinAnimationBehaviour>();
            var exits = 0;
            win.WinStateExited += () => exits++;
            var animator = new GameObject("Hero").AddComponent<Animator>();
            animator.AddState("Base Layer.Win", 0.5f, false, null, 0, win);
            animator.AddState("Base Layer.Idle", 1f, true);
            // Win lasts 0.5 and does not loop, and it leaves for Idle at exit time 1, so the exit
            // event must not fire in the first 10 frames and fires once within 20.
            animator.AddTransition("Base Layer.Win", "Base Layer.Idle", exitTime: 1f);

            EngineDriver.Run(10);
            Assert.Equal(0, exits);
            EngineDriver.Run(10);
            Assert.Equal(1, exits);
        }
    }
}
