/*
 * Tests the character-side components by building them in code or instantiating them from
 * Resources, advancing game time with EngineDriver, and asserting on what they show or record
 * afterwards. NewCharacter and Ability supply the shared inputs: a character that starts at full
 * health, and the ability settings read from the Artem asset, which the property loads again on
 * every read.
 */
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.EntityController;
using DRARITEC.Zenratia.ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Characters
{
    public class CharactersTests : EngineTest
    {
        private static Character NewCharacter(EntityIDs id, float hp)
        {
            var character = new GameObject(id.ToString()).AddComponent<Character>();
            character.Init(new EntityDataModel { EntityId = id }, false);
            // The chained assignment gives MaxHp and Hp the same value, so every character starts
            // at full health.
            character.CharacterModel.CharacterData.Hp = character.CharacterModel.CharacterData.MaxHp = hp;
            return character;
        }

        private static AbilityPOCO Ability => Resources.Load<CharacterSettings>("Characters/Artem").CharacterAbility.Poco;

        [Fact]
        public void BossBarShowsHpFloatingDamageAndTheAbilityIconWhileItLasts()
        {
            var boss = NewCharacter(EntityIDs.Viktor, 100);
            var ui = Object.Instantiate(Resources.Load<BossUI>("UI/BossUI"));
            ui.Init(boss);
            EngineDriver.Step();
            // The name is passed as a key; the first assertion expects it to appear as "Stone
            // Golem".
            ui.InitBossName("BOSS_GOLEM");
            Text Child(string name) => ui.transform.Find(name).GetComponent<Text>();

            // A loss of 12.7 from 100 leaves 87.3: the assertions expect a slider value of 0.873,
            // "88/100" as the text and "-12" as the floating damage.
            boss.CharacterModel.ChangeHp(-12.7f);
            // The colour is read straight after the hit and before any step, so it is the damage
            // text's first colour, before it fades to clear.
            var damageColor = Child("Damage1").color;
            EngineDriver.Step();
            boss.CharacterModel.AddBuff(Ability);
            EngineDriver.Step();
            // The panel's icons are counted one step after the buff is added. The assertion
            // expects one icon now and none after the run.
            var icons = ui.transform.Find("Panel").childCount;
            // 150 steps of 1/30 s make 5 s of game time, long enough for the damage text to fade
            // and the icon to go.
            EngineDriver.Run(150, 1f / 30f);

            Assert.Equal("Stone Golem", Child("Name").text);
            Assert.False(ui.transform.Find("Message").gameObject.activeSelf);
            Assert.Equal(0.873f, ui.transform.Find("Health").GetComponent<Slider>().value, 3);
            Assert.Equal("88/100", Child("HpText").text);
            Assert.Equal("-12", Child("Damage1").text);
            Assert.Equal(new Color(1, 0.5f, 0), damageColor);
            Assert.Equal(Color.clear, Child("Damage1").color);
            Assert.Equal(new[] { 1, 0 }, new[] { icons, ui.transform.Find("Panel").childCount });
        }

        [Fact]
        public void AbilityFxStandsAtItsTargetUntilTheAbilityExpires()
        {
            var fx = new GameObject("Fx").AddComponent<AbilityFx>();
            var target = NewCharacter(EntityIDs.Kira, 50);
            target.transform.position = new Vector3(1, 0, 2);
            EngineDriver.Step();
            var ability = Ability;

            fx.Init(ability, target.CharacterModel);
            target.CharacterModel.AddBuff(ability);
            // The position is read straight after Init, before any step, so it tests where Init
            // places the effect.
            var at = fx.transform.position;
            // The loop stops once fx compares equal to null, and gives up after 400 steps of 0.1
            // s.
            EngineDriver.RunUntil(() => fx == null, 400, 0.1f);

            Assert.Equal(new Vector3(1, 0, 2), at);
            // Time.time counts every step of this test. The range expects the effect to end about
            // 5 s in, with room for the 0.1 s step size.
            Assert.InRange(Time.time, 5f, 5.3f);
        }

        [Fact]
        public void BuffEffectPlaysItsOwnCopyOfTheEffect()
        {
            var container = Object.Instantiate(Resources.Load<BuffEffectContainer>("Effects/Buff"));
            var effect = container.GetComponentInChildren<ParticleSystem>();

            container.Play();

            Assert.Equal(ExpirableEffectTypes.Fire, container.EffectType);
            // The particle system must be a child of the instantiated copy, not of the loaded
            // asset.
            Assert.Same(container.transform, effect.transform.parent);
            Assert.True(effect.isPlaying);
        }

        [Fact]
        public void WeaponViewKeepsTheEffectOfItsShot()
        {
            var view = new GameObject("Weapon").AddComponent<BaseWeaponView>();

            view.Shoot(new CharacterModel(), ExpirableEffectTypes.Fire);

            Assert.Equal(ExpirableEffectTypes.Fire, view.WeaponEffectType);
        }

        [Fact]
        public void RelaysACharacterReachingItsTarget()
        {
            var events = new CharacterEventController();
            var artem = NewCharacter(EntityIDs.Artem, 10);
            var kira = NewCharacter(EntityIDs.Kira, 10);
            Entity reached = null;
            // The handler stores the target only when Artem is the reporter. A wrong reporter
            // leaves null, and the assertion fails.
            events.CharacterReachTarget += (reporter, target) => reached = reporter == artem ? target : null;

            events.ReportCharacterReachTarget(artem, kira);

            Assert.Same(kira, reached);
        }

        [Fact]
        public void PreviewFlipsTheAnimationOfEveryCharacter()
        {
            // Each character gets its Animator on a child named "Model".
            var animators = new[] { NewCharacter(EntityIDs.Artem, 10), NewCharacter(EntityIDs.Kira, 10) }.Select(c =>
            {
                var model = new GameObject("Model");
                model.transform.SetParent(c.transform);
                return model.AddComponent<Animator>();
            }).ToList();
            var preview = new GameObject("Preview").AddComponent<CharactersPreview>();

            // Run is toggled once and Stun twice, so every animator should end with Run true and
            // Stun false.
            preview.RunToggled();
            preview.StunToggled();
            preview.StunToggled();

            Assert.All(animators, a => Assert.Equal(new[] { true, false }, new[] { a.GetBool("Run"), a.GetBool("Stun") }));
        }
    }
}
