/*
 * Checks that animation events on a controller survive a round trip through XML. Three kinds of
 * event, each holding references into the hero's hierarchy, are saved to a file and restored onto
 * an instantiated copy whose list was cleared. The restored references must point into the copy's
 * own hierarchy, found by the same relative paths. Two smaller tests cover conversion between
 * frames and normalized time, and a null result for a backup that doesn't exist.
 */
using System.IO;
using System.Linq;
using DRARITEC.Animation;
using DRARITEC.Audio;
using Game.Tests.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests.Effects
{
    public class AnimationEventsTests : EngineTest
    {
        [Fact]
        public void BacksUpEventsToXmlAndRestoresThemOntoACopy()
        {
            var hero = new GameObject("Hero");
            var hand = new GameObject("Hand").transform;
            hand.SetParent(hero.transform);
            // The Tip child sits two levels down, so restoring must resolve a path such as
            // Hand/Tip, not only a direct child.
            new GameObject("Tip").transform.SetParent(hand);
            var controller = hero.AddComponent<BaseAnimationController>();
            controller.AnimationEvents.Add(new SoundAnimationEvent { StateName = "Attack", NormalizedTime = 0.5f, Sound = Sound.Swipe, Source = hand });
            // The mount points include the root object itself as well as a descendant, so both
            // kinds of reference are restored.
            controller.AnimationEvents.Add(new CompositeFXEvent { StateName = "Cast", FXName = "Beam", MountPoints = { hero, hand.Find("Tip").gameObject } });
            controller.AnimationEvents.Add(new ProjectileLaunchEvent { StateName = "Shoot", LaunchPoint = hand.Find("Tip") });

            using (var resources = new TempResources())
            {
                AnimationXMLSerializer.SaveFile(Resources.RootPath + "/SavedSettings/CharControllers", "Hero",
                    new CharacterAnimationControllerXmlProxy("Hero", controller));
                var copy = Object.Instantiate(controller);
                // Clearing the copy's list makes every event asserted below come from the XML
                // file, not from what Instantiate duplicated.
                copy.AnimationEvents.Clear();
                AnimationXMLSerializer.RestoreSettings(copy);

                var events = copy.AnimationEvents;
                var sound = (SoundAnimationEvent)events[0];
                Assert.Equal(("Attack", 0.5f, Sound.Swipe), (sound.StateName, sound.NormalizedTime, sound.Sound));
                // Assert.Same against the copy's Hand shows the reference was rebound to the copy,
                // not left on the original hand.
                Assert.Same(copy.transform.Find("Hand"), sound.Source);
                Assert.Equal(new[] { copy.gameObject, copy.transform.Find("Hand/Tip").gameObject }, ((CompositeFXEvent)events[1]).MountPoints);
                Assert.Same(copy.transform.Find("Hand/Tip"), ((ProjectileLaunchEvent)events[2]).LaunchPoint);
            }
        }

        [Fact]
        public void ConvertsFramesAndNormalizedTime()
        {
            var state = new AnimationStateInfo { Name = "Run", FrameCount = 10 };
            // 0.31 of 10 frames is 3.1, and the expected 4 shows the result is neither truncated
            // nor rounded to the nearest frame.
            Assert.Equal(4, state.NTimeToFrame(0.31f));
            Assert.Equal(0.5f, state.FrameToNTime(5));
        }

        [Fact]
        public void LoadsNullForAMissingBackup()
        {
            Assert.Null(AnimationXMLSerializer.LoadFile<CharacterAnimationControllerXmlProxy>(Path.GetTempPath(), "NoSuchBackup"));
            // Both the file path and the Resources path are expected to give null for a missing
            // name.
            Assert.Null(AnimationXMLSerializer.LoadFromResources<CharacterAnimationControllerXmlProxy>("/Resources/SavedSettings", "NoSuchBackup"));
        }
    }
}
