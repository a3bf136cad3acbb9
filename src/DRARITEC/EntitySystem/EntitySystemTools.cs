/*
 * Loads and caches per-type `EntitiesModelKeeper` assets from Resources and answers lookups over
 * them. `GetResource` is the cached entry point, and the id, data-model and state queries all go
 * through it. Entity states are matched to the `EntitiesStates` enum by name, using the pattern
 * "<EntityId>_<State>", and back again by cutting off that prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRARITEC.EntitySystem.States;
using UnityEngine;

namespace DRARITEC.EntitySystem
{
    public static class EntitySystemTools
    {
        #region CacheScope

        /// <summary>
        /// Holds one keeper per entity type, and can hold null for a type whose asset did not load,
        /// so a missing asset is not retried until the cache is forced or cleared.
        /// </summary>
        private static readonly Dictionary<EntityType, EntitiesModelKeeper> Cache =
            new Dictionary<EntityType, EntitiesModelKeeper>();

        #endregion

        #region Paths

        /// <summary>
        /// An absolute filesystem path under the project's data folder, while `ResourcesFolderPath`
        /// is a project-relative asset path.
        /// </summary>
        public static string EnumsFolderPath => Application.dataPath + "/Scripts/EntitySystem";

        public static string ResourcesFolderPath => "Assets/Resources/EntitySystem";

        public static string EntityIDsPath => EnumsFolderPath + "/EntityIDs.cs";

        public static string ResourcesPostfix => "Model";

        #endregion

        public static EntitiesModelKeeper GetResource(EntityType type, bool forceUpdateCache = false,
            bool inTest = false)
        {
            if (forceUpdateCache || !Cache.ContainsKey(type))
            {
                // For a type T this loads "EntitySystem/" + T + "Model", the same file that
                // `GetResourcePath` gives as "Assets/Resources/EntitySystem/TModel.asset".
                EntitiesModelKeeper keeper =
                    Resources.Load<EntitiesModelKeeper>("EntitySystem/" + type + ResourcesPostfix);
                // On a forced refresh the old entry is dropped first, because `Dictionary.Add`
                // throws on an existing key.
                if (Cache.ContainsKey(type))
                {
                    Cache.Remove(type);
                }

                Cache.Add(type, keeper);

                return keeper;
            }

            return Cache[type];
        }

        public static void RemoveCache(EntityType key)
        {
            if (Cache.ContainsKey(key))
            {
                Cache.Remove(key);
            }
        }

        #region Entitity Info Funcs

        public static List<EntityIDs> GetEntitiesIDsByType(EntityType type)
        {
            EntitiesModelKeeper keeper = GetResource(type);
            List<EntityIDs> ids = new List<EntityIDs>();
            if (keeper == null)
            {
                return ids;
            }

            // Entries whose id is `None` are left out, so the list only holds assigned ids.
            foreach (EntityDataModel dataModel in keeper.EntitiesModels.Where(x => x.EntityId != EntityIDs.None))
            {
                ids.Add(dataModel.EntityId);
            }

            return ids;
        }

        public static List<EntityIDs> GetEntitiesIDsByTypes(IList<EntityType> types)
        {
            // Results are concatenated in the order of `types`, and duplicate types give duplicate
            // ids.
            return types.SelectMany(GetEntitiesIDsByType).ToList();
        }

        #endregion

        public static void UpdateCache()
        {
            // Copies the keys first, because `ForceCache` clears the dictionary it would otherwise
            // be enumerating; this reloads every type that is currently cached.
            ForceCache(Cache.Keys.ToList());
        }

        public static void ForceCache(IEnumerable<EntityType> entityTypes)
        {
            // Any type not listed is dropped. A type listed twice makes the second `Add` throw.
            Cache.Clear();

            foreach (EntityType entityType in entityTypes)
            {
                EntitiesModelKeeper keeper =
                    Resources.Load<EntitiesModelKeeper>("EntitySystem/" + entityType + ResourcesPostfix);
                Cache.Add(entityType, keeper);
            }
        }

        public static string GetResourcePath(EntityType entityType)
        {
            return $"{ResourcesFolderPath}/{entityType}{ResourcesPostfix}.asset";
        }

        public static string GetResourcePath(string entityType)
        {
            return ResourcesFolderPath + "/" + entityType + ResourcesPostfix + ".asset";
        }

        public static EntityDataModel GetDataModelById(EntityIDs entityId)
        {
            // The public static fields of an enum are its members, so this visits every
            // `EntityType` in declaration order. For static fields the object passed to `GetValue`
            // is ignored.
            IEnumerable<EntityType> allTypes = typeof(EntityType).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => (EntityType) f.GetValue(f));
            foreach (EntityType allType in allTypes)
            {
                if (allType == EntityType.None)
                {
                    continue;
                }

                // Loads each type's resource on demand, so a single lookup can fill the cache for
                // many types. The first type whose keeper has a matching id wins.
                EntityDataModel model = GetResource(allType)?.EntitiesModels
                    .FirstOrDefault(x => x.EntityId == entityId);

                if (model != null)
                {
                    return model;
                }
            }

            return null;
        }
        
        public static List<EntitiesStates> GetEntityStates(EntityIDs entityId)
        {
            List<EntitiesStates> states = new List<EntitiesStates>();
            EntityDataModel dataModel = EntitySystemTools.GetDataModelById(entityId);
            if (dataModel == null)
            {
                return states;
            }
            if (dataModel.States.Count == 0)
            {
                return states;
            }

            foreach (EntityStatePair pair in dataModel.States)
            {
                try
                {
                    // With id X and state "Open", this parses "X_Open". Names that do not exist
                    // are logged and skipped, not fatal.
                    EntitiesStates state =
                        (EntitiesStates) Enum.Parse(typeof(EntitiesStates), $"{dataModel.EntityId}_{pair.State}");
                    states.Add(state);
                }
                catch (ArgumentException)
                {
                    Debug.LogError($"Can't find enum value for {dataModel.EntityId}_{pair.State}");
                }
            }

            return states;
        }

        public static EntitiesStates GetEntityState(EntityIDs entityId, EntityStatePair statePair)
        {
            try
            {
                return (EntitiesStates) Enum.Parse(typeof(EntitiesStates), $"{entityId}_{statePair.State}");
            }
            catch (ArgumentException)
            {
                Debug.LogError($"Can't find enum value for {entityId}_{statePair.State}");
                // Unlike `GetEntityStates`, a missing enum name here is rethrown to the caller
                // after logging.
                throw;
            }
        }
 
        public static Type GetStateComponentType(EntityIDs entityId, EntitiesStates entitiesState)
        {
            // Rejects values cast to the enum that have no named member, before any string work.
            if (!Enum.IsDefined(typeof(EntitiesStates), entitiesState))
            {
                Debug.LogWarning("Попытка получить состояние, которого нет в EntitiesStates!");
                return null;
            }

            EntityDataModel dataModel =GetDataModelById(entityId);
            if (dataModel == null)
            {
                return null;
            }

            // Entity name required
            string state = entitiesState.ToString()
                .Remove(0, entityId.ToString().Length + 1);
                
            // Cutting "<entityId>_" off the enum name recovers the stored state: for id "A",
            // "A_Open" loses 2 characters and gives "Open", which must equal `pair.State` exactly.
            EntityStatePair pair = dataModel.States.FirstOrDefault(x => x.State == state);

            if (pair == null)
            {
                Debug.LogError("Can't find pair for " + entitiesState);
                return null;
            }
            
            // Resolves the stored type name at runtime, and gives null if it cannot be resolved.
            return Type.GetType(pair.ScriptTypeStr);
        }
        
    }
}
