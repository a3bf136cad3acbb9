/*
 * Exercises the UI against a running game, starting with the HUD ability button, its cooldown
 * slider, pause and reset. It covers the weapon grades popup paying upgrades from the wallet, and
 * the reaction buff asset. It also covers the map's task list leading through the pre-fight screen
 * to a won level, and the map carousel's drag, snap and tap. Each class starts from its own save,
 * passed as JSON to the base class, where null means a new game.
 */
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.UI;
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.EntityController;
using DRARITEC.Zenratia.Quests;
using DRARITEC.Zenratia.ScriptableObjects;
using DRARITEC.Zenratia.UI;
using Game.Tests.Game;
using Sidema.CarouselPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.GameUI
{
    /// <summary>A new game: the tutorial is the current quest, on the Tutorial location.</summary>
    public class GameUiTests : GameTest
    {
        public GameUiTests() : base(null)
        {
        }

        private AbilityButton StartLevelAndFindAbility()
        {
            Game.StartLevel(EntityIDs.Tutorial);
            Run(() => Game.Gameplay != null);
            // The ability button exists only in the HUD of a running level, so the level is
            // started and awaited first.
            return Ui.GetOpenedWindow<GameHudWindow>().GetComponentInChildren<AbilityButton>();
        }

        [Fact]
        public void AbilityButtonCastsOnTheHeroThenCoolsDownWithPauseAndReset()
        {
            var button = StartLevelAndFindAbility();
            var slider = button.transform.Find("Cooldown").GetComponent<Slider>();
            var buffs = 0;
            // Counts buffs added to the hero's model, showing how many casts actually applied.
            Game.Gameplay.Hero.CharacterModel.BuffAdded += b => buffs++;

            Click(button.transform.parent, "Ability");
            // The second click lands inside the cooldown the first one started and must not cast
            // again, so exactly one buff is expected.
            Click(button.transform.parent, "Ability");
            // Thirty-one steps of 0.1 seconds run 3.1 seconds of cooldown, after which the slider
            // reads 0.7 to one decimal place.
            EngineDriver.Run(31, 1f / 10f);
            var afterThreeSeconds = slider.value;
            button.SetPause(true);
            // Two more seconds pass while paused, and the slider must not move.
            EngineDriver.Run(20, 1f / 10f);
            var paused = slider.value;
            button.SetPause(false);
            // Resetting drops the slider to 0 and makes the ability usable again at once.
            button.ResetCooldown();

            Assert.Equal(1, buffs);
            Assert.Same(Game.Gameplay.Hero.CharacterModel, button.Ability.Owner);
            Assert.Same(Game, button.Ability.GameController);
            Assert.Equal(0.7f, afterThreeSeconds, 1);
            Assert.Equal(afterThreeSeconds, paused);
            Assert.Equal(0f, slider.value);
            Assert.True(button.CanApplyAbility);
        }

        [Fact]
        public void WeaponGradesPopupUpgradesFromTheWalletAndAlertsWithoutMoney()
        {
            var grades = Resources.Load<WeaponGradeInfo>("Weapons/ArtemWeaponGrades");
            // BuildUp injects the container's services into the loaded grades asset before the
            // popup uses it.
            Container.BuildUp(grades);
            var weapon = new GameObject("Weapon").AddComponent<Weapon>();
            weapon.WeaponSettings = Resources.Load<WeaponSettings>("Weapons/ArtemWeapon");
            var popup = Ui.OpenWindow<WeaponGradesPopup>(WindowId.WeaponGradesPopup);
            // Init fills the popup from the weapon and its grades. It is called again after money
            // is added, and the clickable button then becomes Upgrade instead of UpgradeInactive.
            popup.Init(weapon, grades, null);
            string Text(string name) => popup.transform.Find(name).GetComponent<Text>().text;

            // Without enough money, clicking the inactive upgrade button opens a MessagePopup
            // instead of upgrading.
            Click(popup.BottomPanelView.transform, "UpgradeInactive");
            var alert = Ui.GetOpenedWindow<MessagePopup>().GetComponentInChildren<Text>().text;
            // Read before any upgrade: current level 1, next 2, maximum 3, and each stat as its
            // current value followed by the next grade's increase in green.
            var first = new[] { Text("CurrentLevel"), Text("NextLevel"), Text("MaxLevel"), Text("Damage"), Text("EffectDamage"), Text("Duration"), Text("Element"), Text("PriceCoins") };
            UserState.Wallet.AddCoins(400);
            UserState.Wallet.AddOre(30);
            popup.Init(weapon, grades, null);
            Click(popup.BottomPanelView.transform, "Upgrade");
            Click(popup.BottomPanelView.transform, "Upgrade");

            Assert.Equal("Not enough money", alert);
            Assert.Equal(new[] { "1", "2", "(3 max)", "<color=#FFFFFFFF>10</color><color=#00FF00FF>+5</color>",
                "<color=#FFFFFFFF>12</color><color=#00FF00FF>+3</color>", "<color=#FFFFFFFF>3</color><color=#00FF00FF>+1</color>", "Fire", "100" }, first);
            Assert.Equal(new[] { 50, 5 }, new[] { UserState.Wallet.Money.Coins, UserState.Wallet.Money.Ore });
            Assert.Equal(2, Container.Resolve<GradeController>().GetGradeLevel(EntityIDs.Artem));
            Assert.Equal(new[] { "22", "20", "5", "3" }, new[] { Text("Damage"), Text("EffectDamage"), Text("Duration"), Text("Full") });
            // From what the wallet held plus 400 coins and 30 ore, two upgrades leave 50 coins and
            // 5 ore. Afterwards the popup shows plain final values and hides its bottom panel, and
            // one statistics line is logged per upgrade.
            Assert.False(popup.BottomPanelView.activeSelf);
            Assert.Equal(new[] { "[Statistics] Upgrade_Artem_1", "[Statistics] Upgrade_Artem_2" },
                EngineDriver.Log.Select(l => l.Value).Where(m => m.StartsWith("[Statistics] Upgrade")));
        }

        [Fact]
        public void ReactionBuffAssetGivesAFreshBuffOnEachRead()
        {
            var grades = Resources.Load<WeaponGradeInfo>("Weapons/ArtemWeaponGrades");
            Container.BuildUp(grades);
            var buff = grades.CurrentGradeTyped.Buff;

            // Each read of Poco must build a new AbilityApplyReactionPOCO carrying duration 3 and
            // an Hp change of -12.7.
            var poco = buff.Poco;

            Assert.IsType<AbilityApplyReactionPOCO>(poco);
            Assert.NotSame(poco, buff.Poco);
            Assert.Equal(new[] { 3f, -12.7f }, new[] { poco.StartDurationValue, poco.BuffedData.Hp });
        }

        [Fact]
        public void OverlappingCooldownsAllEndOnAReset()
        {
            var button = StartLevelAndFindAbility();

            // The 1 second cooldown ends within the 1.5 seconds that follow, while the 3 second
            // one is still running when ResetCooldown is called.
            button.CooldownStart(1f);
            button.CooldownStart(3f);
            EngineDriver.Run(15, 1f / 10f);
            button.ResetCooldown();
            EngineDriver.Run(20, 1f / 10f);

            Assert.True(button.CanApplyAbility);
            Assert.Equal(0f, button.transform.Find("Cooldown").GetComponent<Slider>().value);
        }
    }

    /// <summary>The first fight is the current quest, on the Town, and the saved player quests have it in progress.</summary>
    public class TaskListTests : GameTest
    {
        public TaskListTests() : base("{\"CurrentSceneQuestId\": \"QUEST2\"}")
        {
            // The saved player quests already hold QUEST2 in progress, so starting it from the
            // task list must not add a second entry.
            UserState.PlayerQuests.Add(new QuestData { QuestId = QuestIDs.QUEST2, QuestState = QuestState.InProgress });
        }

        [Fact]
        public void TheMapsTasksButtonListsTheStorylineQuestsWhoseStartLeadsThroughThePreFightScreenToTheWonLevel()
        {
            Click(Ui.GetOpenedWindow<MapWindow>(), "Tasks");
            var tasks = Ui.GetOpenedWindow<TasksWindow>();
            // With the Quest toggle still off, the window lists one task.
            var daily = tasks.GetComponentsInChildren<Task>().Length;
            tasks.transform.Find("Quest").GetComponent<Toggle>().isOn = true;
            // One step lets the window rebuild its list after the toggle changes.
            EngineDriver.Step();
            var listed = tasks.GetComponentsInChildren<Task>();
            // Of the three listed tasks, only one has an interactable Start button.
            var task = listed.Single(t => t.transform.Find("Start").GetComponent<Button>().interactable);
            var shown = new[] { task.transform.Find("Description").GetComponent<Text>().text, task.transform.Find("Reward").GetComponent<Text>().text };

            Click(task, "Start");
            // Recorded right after Start: the PreFightWindow must be the only window open.
            var opened = Ui.OpenedWindows.Select(w => w.WindowId).ToList();
            var preFight = Ui.GetOpenedWindow<PreFightWindow>();
            var header = preFight.GetComponentInChildren<Text>().text;
            Click(preFight, "Fight");
            // The fader is already open right after Fight, before the level has loaded.
            var fader = Ui.GetOpenedWindow(WindowId.Fader);
            Run(() => Game.Gameplay != null);
            var hud = Ui.GetOpenedWindow(WindowId.GameHUD).GetComponentInChildren<Text>().text;
            Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);

            Assert.Equal(1, daily);
            Assert.Equal(3, listed.Length);
            Assert.Equal(new[] { "Fight the first battle in the town", "50" }, shown);
            Assert.Equal(new[] { WindowId.PreFightWindow }, opened);
            Assert.Equal("Town", header);
            Assert.NotNull(fader);
            Assert.Null(Ui.GetOpenedWindow<PreFightWindow>());
            Assert.Equal(new[] { "Town", "Town" }, new[] { hud, Game.Gameplay.LocationId.ToString() });
            Assert.Equal(QuestIDs.QUEST23, UserState.CurrentSceneQuestId);
            // Winning advances the current quest to QUEST23, while the player quest list still
            // holds exactly one QUEST2 entry.
            Assert.Single(UserState.PlayerQuests, q => q.QuestId == QuestIDs.QUEST2);
            Assert.DoesNotContain(EngineDriver.Log, l => l.Key == LogType.Exception);
        }
    }

    /// <summary>The first fight is the current quest, on the Town; the map's carousel turns to its locations.</summary>
    public class MapCarouselTests : GameTest
    {
        public MapCarouselTests() : base("{\"CurrentSceneQuestId\": \"QUEST2\"}")
        {
            // Runs one frame with the map open before each test drags or taps.
            EngineDriver.Step();
        }

        [Fact]
        public void DraggedTheCarouselSnapsToALocationWhoseTapStartsItsLevel()
        {
            var carousel = Area.Carousel;
            var ups = 0;
            Area.EventPointerUp += () => ups++;

            // The drag goes from x 900 to x 340. The carousel reads a rotation of 140 while
            // dragged and 120 once released.
            Area.OnPointerDown(new PointerEventData { position = new Vector2(900, 360) });
            Input.mousePosition = new Vector3(340, 360);
            Area.OnDrag(new PointerEventData { position = Input.mousePosition, dragging = true });
            var dragged = carousel.currentRotation;
            Area.OnPointerUp(new PointerEventData { position = Input.mousePosition, dragging = true });
            Area.OnPointerClick(new PointerEventData { position = Input.mousePosition, dragging = true });
            var snapped = carousel.currentRotation;
            // Tapping the screen centre starts the location there, which after the snap is Town.
            Tap(Screen.width / 2f);
            Run(() => Game.Gameplay != null);

            Assert.Equal(new[] { 140f, 120f }, new[] { dragged, snapped });
            // Both the pointer up and the click after it raise EventPointerUp, so two are counted.
            Assert.Equal(2, ups);
            Assert.Equal(EntityIDs.Town, Game.Gameplay.LocationId);
        }

        [Fact]
        public void ALocationAheadOfTheCurrentQuestOrPastTheFreeGameUnpaidDoesNotStart()
        {
            Area.Carousel.SetSelection(2);
            Tap(Screen.width / 2f);
            // The save is then moved to QUEST62 on Industrial, and the same selection is tapped
            // again.
            UserState.GameProgressState.CurrentSceneQuestId = QuestIDs.QUEST62;
            UserState.GameProgressState.CurrentLocationType = EntityIDs.Industrial;
            Tap(Screen.width / 2f);
            // Thirty frames give any started load time to show, yet neither tap may start a level
            // or open the fader.
            EngineDriver.Run(30);

            Assert.Null(Game.Gameplay);
            Assert.Null(Ui.GetOpenedWindow(WindowId.Fader));
        }
    }
}
