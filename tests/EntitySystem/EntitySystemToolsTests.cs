/*
 * Checks the EntitySystemTools lookups: entity ids by type, data models by id, state lists and
 * state component types. It also checks that a model can still be found when only one type's model
 * asset exists.
 */
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.States;
using Game.Tests.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests.EntitySystem
{
    public class EntitySystemToolsTests : EngineTest
    {
        [Fact]
        public void LooksUpModelsStatesAndStateScripts()
        {
            Assert.Equal(new[] { EntityIDs.Artem, EntityIDs.Kira, EntityIDs.Viktor, EntityIDs.Philipp },
                EntitySystemTools.GetEntitiesIDsByType(EntityType.Character));
            Assert.Empty(EntitySystemTools.GetEntitiesIDsByType(EntityType.Trigger));
            // The resource for a type is cached, so two calls return the same object.
            Assert.Same(EntitySystemTools.GetResource(EntityType.Gameplay), EntitySystemTools.GetResource(EntityType.Gameplay));

            Assert.Equal("Character", EntitySystemTools.GetDataModelById(EntityIDs.Kira).Prefab.name);
            // EntityIDs.None has no data model, and it has no state component type either.
            Assert.Null(EntitySystemTools.GetDataModelById(EntityIDs.None));
            Assert.Equal(new[] { EntitiesStates.Gameplay_Finish }, EntitySystemTools.GetEntityStates(EntityIDs.Gameplay));
            Assert.Equal(typeof(EntityState), EntitySystemTools.GetStateComponentType(EntityIDs.Gameplay, EntitiesStates.Gameplay_Finish));
            Assert.Null(EntitySystemTools.GetStateComponentType(EntityIDs.None, EntitiesStates.Gameplay_Finish));
        }

        [Fact]
        public void ATypeWithoutItsModelAssetIsPassedOverInTheLookup()
        {
            // The same ForceCache call brackets the temporary resources, including in finally, so
            // the cache built from them does not outlive this test.
            EntitySystemTools.ForceCache(new EntityType[0]);
            try
            {
                using (new TempResources(("EntitySystem/GameplayModel.json", "{\"EntitiesModels\": [{\"EntityId\": \"Gameplay\"}]}")))
                {
                    Assert.Equal(EntityIDs.Gameplay, EntitySystemTools.GetDataModelById(EntityIDs.Gameplay).EntityId);
                }
            }
            finally
            {
                EntitySystemTools.ForceCache(new EntityType[0]);
            }
        }
    }
}
