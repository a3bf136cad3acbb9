/*
 * Runs the level lifecycle on top of injected services. On injection it wires the quest-state,
 * entity-state and quest-reward events, loads the save and applies the saved language and audio
 * settings. StartLevel starts the current quest, unless the location is already complete, and
 * loads the level behind a fader. LoadLevel replaces any running Gameplay entity, loads the
 * location's lightmaps scene additively and generates the labyrinth. A completed level pays its
 * reward after the hero's win animation, advances the quest chain, then commits and saves
 * progress, wallet and unlocks; a failed or aborted level reverts them instead.
 */
#region

using System;
using System.Linq;
using DarkTonic.MasterAudio;
using DRARITEC.Zenratia.Biomes;
using DRARITEC.Zenratia.Config;
using DRARITEC.Zenratia.Core.Saves;
using DRARITEC.Zenratia.Purchasing;
using DRARITEC.Zenratia.Quests;
using DRARITEC.Zenratia.ScriptableObjects;
using DRARITEC.Zenratia.Statisctics;
using DRARITEC.Zenratia.UI;
using DRARITEC.Zenratia.Wrappers;
using DRARITEC.CurrencySystem;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.EntitySystem.States;
using DRARITEC.NodeQuestSystem;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.UI;
using UniRx;
using UnityDI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityUi.Localization;

#endregion

namespace DRARITEC.Zenratia
{
  public class GameController : IDependent
  {
    /// <summary>
    /// Shared player state: its Wallet and GameProgressState change during a level and are later
    /// committed on completion or reverted on failure or abort.
    /// </summary>
    [Dependency]
    public UserState UserState { get; set; }

    /// <summary>
    ///   Система квестов.
    /// </summary>
    [Dependency]
    public ZenratiaQuestSystem QuestSystem { get; set; }

    /// <summary>
    ///   Класс дающий доступ к UI.
    /// </summary>
    [Dependency]
    public BaseUIController UiController { get; set; }

    /// <summary>
    ///   Класс управляющий сущностями.
    /// </summary>
    [Dependency]
    public EntitiesController EntitiesController { get; set; }

    /// <summary>
    /// Supplies the quest after the current one, the level index sent to statistics and the check
    /// against the last free quest.
    /// </summary>
    [Dependency]
    public QuestsRunOrderConfig QuestsRunOrderConfig { get; set; }

    /// <summary>
    /// Maps the current quest to a location type in UpdateCurrentLocationType.
    /// </summary>
    [Dependency]
    public LocationsConfig LocationsConfig { get; set; }

    [Dependency]
    public GameSaveController GameSaveController { get; set; }

    [Dependency]
    public IZenratiaDialogWrapper ZenratiaDialogWrapper { get; set; }

    [Dependency]
    public UnlockController UnlockController { get; set; }

    [Dependency]
    public PurchaseManager PurchaseManager { get; set; }

    [Dependency]
    public GradeController GradeController { get; set; }

    [Dependency]
    public RewardController RewardController { get; set; }

    [Dependency]
    public FreeGameConfig FreeGameConfig { get; set; }

    /// <summary>
    /// Entities, coins and ore granted by ReportPurchaseComplete.
    /// </summary>
    [Dependency]
    public PurchaseReward PurchaseReward { get; set; }

    [Dependency]
    public ZenratiaStatisticsController StatisticsController { get; set; }

    /// <summary>
    /// Cleared before each level and on return to the main menu, and generated again for each
    /// spawned level.
    /// </summary>
    [Dependency]
    public DRARITEC.LabyrinthGenerator.LabyrinthGenerator LabyrinthGenerator { get; set; }

    private float DefaultRewardMultiplyer = 1f;
    /// <summary>
    /// Scales coins and ore in GiveReward; the default of 1 leaves the reward unchanged.
    /// </summary>
    public float RewardMultiplyers { get; set; } = 1f;

    /// <summary>
    ///   Ссылка на текущую сцену
    /// </summary>
    public Gameplay Gameplay { get; private set; }

    /// <summary>
    ///   Ссылка на Основную сцену
    /// </summary>
    public Scene MainScene { get; private set; }

    /// <summary>
    /// Passed with the current quest to QuestsRunOrderConfig.IsQuestPassed in
    /// IsNeedPurchaseForPlayingGame.
    /// </summary>
    private QuestIDs _lastFreeQuest =
      QuestIDs.QUEST23;


    /// <summary>
    /// Handlers are subscribed before the save is loaded. ApplySettings runs last, so it reads the
    /// loaded settings rather than the defaults.
    /// </summary>
    public void OnInjected()
    {
      QuestSystem.QuestStateChanged +=
        (quest, state) =>
          {
            // Only the quest of the current scene reaching Finished completes the level; other
            // quests finishing are ignored.
            if (quest.QuestData.QuestId == UserState.CurrentSceneQuestId && state == QuestState.Finished)
              OnLevelComplete();
          };

      EntitiesController.EntityStateChanged +=
        (model, states) =>
          {
            // The state is matched by its enum name, so any state whose name ends in "Unlock"
            // unlocks the entity that enters it.
            if (states.ToString().EndsWith("Unlock"))
              UnlockEntity(model.DataModel.EntityId);

            // Completion path for a location that is already complete, where StartLevel runs no
            // quest: the Gameplay entity reaching Gameplay_Finish ends the level.
            if (model.DataModel.EntityId == EntityIDs.Gameplay && states == EntitiesStates.Gameplay_Finish && Gameplay != null &&
                UserState.IsLocationComplete(Gameplay.LocationId))
              OnLevelComplete();
          };

      // A quest's reward goes to the wallet as a level's does: committed and saved with the level's result.
      RewardAction.RewardCurrency +=
        (currency, value) =>
          {
            if (currency == CurrencyId.Coins) UserState.Wallet.AddCoins(value);
            else UserState.Wallet.AddOre(value);
          };

      // Kept so GoToMainMenu can make this scene active again after the lightmaps scene is
      // unloaded.
      MainScene = SceneManager.GetSceneByName("MainScene");

      GameSaveController.Load();

      // A save with no location type, or a fresh one, gets the type from the current quest before
      // settings are applied; it is committed, so a rollback keeps it.
      if (UserState.GameProgressState.CurrentLocationType == EntityIDs.None)
      {
        UpdateCurrentLocationType();
        UserState.GameProgressState.Commit();
      }

      ApplySettings();
    }

    private void ApplySettings()
    {
      Localization.SetLanguage(UserState.SettingsState.Lang);
      // The settings store "on" flags, so they are inverted into mute flags.
      PersistentAudioSettings.MixerMuted = !UserState.SettingsState.SoundOn;
      PersistentAudioSettings.MusicMuted = !UserState.SettingsState.MusicOn;
    }

    /// <summary>
    /// A completed location is replayed without a quest or an unlock transaction. Otherwise the
    /// level loads only inside the StartQuest callback, after the transaction is opened and the
    /// quest is paused.
    /// </summary>
    public void StartLevel(EntityIDs locationId)
    {
      EntitiesController.ValidateEntitiesOnLocation();
      if (UserState.IsLocationComplete(locationId)) UiController.ShowFader(() => { LoadLevel(locationId); });
      else
        UiController.ShowFader(() =>
        {
          QuestSystem.StartQuest(UserState.CurrentSceneQuestId,
                                 quest =>
                                   {
                                     // This transaction is closed by CommitTransaction in
                                     // OnLevelComplete, or by AbortTransaction in
                                     // ReportLevelFailed or AbortLevel.
                                     UnlockController.StartTransaction();
                                     quest.IsPaused = true;
                                     LoadLevel(locationId);
                                   });
        });
    }

    /// <summary>
    /// Only the win animation starts here; reward, progress and saving wait for the hero's
    /// WinAnimationCompleted event.
    /// </summary>
    private void OnLevelComplete()
    {
      
      Gameplay.Hero.SetAnimationHero("Win", true);

      Gameplay.Hero.WinAnimationCompleted +=
        () =>
          {
            var locationId = Gameplay.LocationId;
            var reward = RewardController.GetRewardForLevel(locationId);
            GiveReward(reward);
            SendEndLevelStatistics();

            // Replaying a completed location records only a free game. A first completion finishes
            // the quest and moves the chain on.
            if (UserState.IsLocationComplete(locationId)) UserState.CompleteFreeGame(locationId);
            else
            {
              UserState.CompleteQuest();

              // The next quest comes from the run-order config, and the location type is
              // recomputed for it.
              var options = QuestsRunOrderConfig.GetNextQuestOptions(UserState.CurrentSceneQuestId);
              UserState.GameProgressState.CurrentSceneQuestId = options.QuestId;

              UpdateCurrentLocationType();
            }

            // Progress, wallet and unlocks are committed before saving, so the save writes the
            // committed state; a failed or aborted level reverts to this point instead.
            UserState.GameProgressState.Commit();
            UserState.Wallet.Commit();
            UnlockController.CommitTransaction();
            SaveAfterSceneComplete();

            // Runs after the save so the result window opens over a validated scene with its
            // lightmaps scene unloaded.
            EntitiesController.ValidateEntitiesOnLocation();
            UnloadLightmapsScene();
            var window = UiController.OpenWindow<ResultWindow>(WindowId.ResultWindow);
            window.LocationId = locationId;
            window.SetVictoryView(reward);
            window.SetNextLevelButtonInteractable();
          };

    }

    /// <summary>
    /// Undoes the level: aborts the unlock transaction, reverts wallet and progress to their last
    /// commit and aborts the quest. Nothing is saved.
    /// </summary>
    public void ReportLevelFailed()
    {
      UnlockController.AbortTransaction();

      UserState.Wallet.Revert();
      UserState.GameProgressState.Revert();
      QuestSystem.AbortCurrentQuest();

      EntitiesController.ValidateEntitiesOnLocation();
      UnloadLightmapsScene();

      var window = UiController.OpenWindow<ResultWindow>(WindowId.ResultWindow);
      // Gameplay is not killed here, so its LocationId is still readable for the result window.
      window.LocationId = Gameplay.LocationId;
      window.SetDefeatView();
      window.SetNextLevelButtonInteractable();
    }

    public void LoadLevel(EntityIDs locationId)
    {
      UiController.GetOpenedWindow<MapWindow>()?.Close();
      // A level reached from another level's result (Next level) still has that level's HUD.
      UiController.GetOpenedWindow<GameHudWindow>(false)?.Close();
      // Clears the old labyrinth so that SpawnGamePlay generates the new one on an empty field.
      LabyrinthGenerator.Clear();
      SendStartLevelStatistics();

      //если на сцене был уже несколько уровней
      if (Gameplay != null)
      {
        Gameplay.Kill();
        Gameplay = null;
        // The previous Gameplay was just killed, so the new one is spawned on the next frame
        // instead of in the same one; the previous level's result unloaded its lightmaps scene, so
        // this level's is loaded again.
        LoadLightmaps(locationId);
        Observable.NextFrame().Subscribe(_=>
        {
          SpawnGamePlay(locationId);
        });
      }
      else
      {
        // Each level loads its lightmaps scene additively; it is unloaded on completion, on
        // defeat or on return to the main menu.
        LoadLightmaps(locationId);
        SpawnGamePlay(locationId);
      }
    }

    /// <summary>
    /// The HUD opens before the entity is spawned, and the fader is hidden only after the labyrinth
    /// is generated.
    /// </summary>
    private void SpawnGamePlay(EntityIDs locationId)
    {
      ShowGameHUD(locationId);

      Gameplay = SpawnGameplayEntity();
      Gameplay.LocationId = locationId;
      LabyrinthGenerator.Generate(locationId);

      UiController.HideFader(null);
    }

    private void UpdateCurrentLocationType()
    {
      // QUEST62 is set to Industrial directly. Every other quest takes the first location whose
      // first scene has a level with that quest id; LINQ First throws InvalidOperationException
      // when none matches.
      if (UserState.CurrentSceneQuestId == QuestIDs.QUEST62)
        UserState.GameProgressState.CurrentLocationType = EntityIDs.Industrial;
      else
      
      UserState.GameProgressState.CurrentLocationType =
        LocationsConfig.LocationsSettings.First(x => x.Scenes[0].Levels.Any(y => y.QuestIDs == UserState.CurrentSceneQuestId)).
                        LocationID;
    }

    private Gameplay SpawnGameplayEntity() =>
      (Gameplay) EntitiesController.SpawnNewEntity(EntityIDs.Gameplay, EntityIDs.None);

    /// <summary>
    /// The scene name is "Lightmaps" plus the enum name, so Town loads "LightmapsTown", and
    /// Tutorial also uses Town's scene. The additive load keeps the main scene loaded.
    /// </summary>
    private void LoadLightmaps(EntityIDs locaionId)
    {
      try
      {
        var param = new LoadSceneParameters(LoadSceneMode.Additive);
        if (locaionId == EntityIDs.Tutorial)  SceneManager.LoadScene($"Lightmaps{EntityIDs.Town}", param);
        
        else SceneManager.LoadScene($"Lightmaps{locaionId}", param);
      }
      catch
      {
        Debug.LogError($"Scene Lightmaps{locaionId} not found");
      }
    }

    private void ShowGameHUD(EntityIDs locationId)
    {
      var window = UiController.OpenWindow<GameHudWindow>(WindowId.GameHUD);
      window.LocationId = locationId;
      window.UpdateHeader();
    }

    private void SaveAfterSceneComplete()
    {
      // Equipment is saved only while PlayerPrefs has no GameProgressState key yet; both branches
      // end with CommitSave.
      if (IsFirstRun())
      {
        GameSaveController.SaveGameProgresState();
        GameSaveController.SaveEquipment();
        GameSaveController.SaveWallet();
        GameSaveController.CommitSave();
      }
      else
      {
        GameSaveController.SaveGameProgresState();
        GameSaveController.SaveWallet();
        GameSaveController.CommitSave();
      }
    }

    private bool IsFirstRun()
    {
      return !PlayerPrefs.HasKey(SaveKey.GameProgressState.ToString());
    }

    private void UnlockEntity(EntityIDs entityId)
    {
      UnlockController.Unlock(entityId);
    }

    /// <summary>
    /// Unloads only the first loaded scene whose name contains "Lightmaps", then stops; the unload
    /// is asynchronous.
    /// </summary>
    private void UnloadLightmapsScene()
    {
      for (var i = 0; i < SceneManager.sceneCount; i++)
      {
        var scene = SceneManager.GetSceneAt(i);
        if (!scene.name.Contains("Lightmaps")) continue;
        SceneManager.UnloadSceneAsync(scene);
        break;
      }
    }

    /// <summary>
    /// Tears down the level, restores MainScene as the active scene and swaps the HUD for the map.
    /// </summary>
    public void GoToMainMenu()
    {
      Gameplay?.Kill();
      Gameplay = null;
      LabyrinthGenerator.Clear();

      UnloadLightmapsScene();
      EntitiesController.ValidateEntitiesOnLocation();
      SceneManager.SetActiveScene(MainScene);
      UiController.CloseWindow(WindowId.GameHUD);
      UiController.OpenWindow<MapWindow>(WindowId.MapWindow);
    }

    /// <summary>
    /// A completed location has no quest or transaction to undo, so it only leaves. Otherwise
    /// dialogs are cleared and the state is rolled back as in ReportLevelFailed, again without
    /// saving.
    /// </summary>
    public void AbortLevel()
    {
      if (!UserState.IsLocationComplete(Gameplay.LocationId))
      {
        ZenratiaDialogWrapper.Clear();
        UnlockController.AbortTransaction();

        UserState.Wallet.Revert();
        UserState.GameProgressState.Revert();
        QuestSystem.AbortCurrentQuest();
      }

      GoToMainMenu();
    }

    public void UpdatePurchaseInformation()
    {
      var isEnabled = PurchaseManager.IsFullVersionPurchased();
      // A null status means the purchase state is unknown, so nothing is changed or saved.
      if (isEnabled == null) return;

      // The purchase reward is given only on the change from not purchased to purchased. Progress
      // is saved whenever the status is known.
      if (!UserState.GameProgressState.IsFullVersionPurchased && isEnabled == true) ReportPurchaseComplete();

      GameSaveController.SaveGameProgresState();
      GameSaveController.CommitSave();
    }

    public bool IsNeedPurchaseForPlayingGame()
    {
      // True only once the last free quest is passed and the full version is not owned.
      return QuestsRunOrderConfig.IsQuestPassed(_lastFreeQuest, UserState.CurrentSceneQuestId) &&
             UserState.GameProgressState.IsFullVersionPurchased == false;
    }

    private void GiveReward(LevelComplitingReward reward)
    {
      // The product is truncated to an int: with 100 coins, 1.5 gives 150 and 0.9 gives 90.
      var coins = (int) (reward.Coins * RewardMultiplyers);
      var ore = (int) (reward.Ore * RewardMultiplyers);
      UserState.Wallet.AddCoins(coins);
      UserState.Wallet.AddOre(ore);

      // None marks a reward without a weapon or a pet.
      if (reward.Weapon != EntityIDs.None) UnlockController.Unlock(reward.Weapon);
      if (reward.Pet != EntityIDs.None) UnlockController.Unlock(reward.Pet);
    }

    /// <summary>
    /// Commits and saves at once, separately from any level transaction.
    /// </summary>
    public void ReportPurchaseComplete()
    {
      foreach (var entityId in PurchaseReward.Entities) UnlockController.Unlock(entityId);

      UserState.Wallet.AddCoins(PurchaseReward.Coins);
      UserState.Wallet.AddOre(PurchaseReward.Ore);
      UserState.GameProgressState.IsFullVersionPurchased = true;
      UserState.GameProgressState.Commit();
      UserState.Wallet.Commit();

      GameSaveController.SaveGameProgresState();
      GameSaveController.SaveWallet();
      GameSaveController.CommitSave();
    }

    /// <summary>
    /// Sends the 1-based position of the current quest in the run order. A quest missing from the
    /// order gives -1 + 1 = 0, which is still sent.
    /// </summary>
    private void SendStartLevelStatistics()
    {
      //Отправляем реальный порядковый номер пройденного уровня
      var levelIndex = QuestsRunOrderConfig.Options.FindIndex(x => x.QuestId == UserState.CurrentSceneQuestId) + 1;
      //Первые квесты не отправляем
      if (levelIndex == 1) return;

      StatisticsController.ReportLevelStart(levelIndex);
    }

    /// <summary>
    /// Runs in OnLevelComplete before the quest advances, so it reports the same index as the start
    /// of the level.
    /// </summary>
    private void SendEndLevelStatistics()
    {
      //Отправляем реальный порядковый номер пройденного уровня
      var levelIndex = QuestsRunOrderConfig.Options.FindIndex(x => x.QuestId == UserState.CurrentSceneQuestId) + 1;
      //Первые квесты не отправляем
      if (levelIndex == 1) return;

      StatisticsController.ReportLevelFinish(levelIndex);
    }
  }
}
