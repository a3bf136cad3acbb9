/*
 * Passes a shared set of injected controllers and user state on to ExpirablePOCO objects. The DI
 * container fills the four [Dependency] properties on this factory, and InjectDependencies copies
 * those same references onto a given POCO; if it runs before injection, null references are passed
 * on.
 */
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.ScriptableObjects;
using DRARITEC.EntitySystem.Controllers;
using UnityDI;

namespace Assets.Scripts.ScriptableObjects
{
    public class ExpirablesFactory : IDependent
    {
        #region Dependency injection implementation

        [Dependency]
        public GradeController GradeController { get; set; }

        [Dependency]
        public EntitiesController Controller { get; set; }

        [Dependency]
        public GameController GameController { get; set; }

        [Dependency]
        public UserState UserState { get; set; }

        public void OnInjected()
        {

        }

        #endregion
        /// <summary>
        /// Modifies and returns the same instance, so the call can be used inline in an expression.
        /// </summary>
        public ExpirablePOCO InjectDependencies(ExpirablePOCO poco) {
            poco.EntitiesController = Controller;
            poco.GameController = GameController;
            poco.GradeController = GradeController;
            poco.UserState = UserState;
            return poco;
        }
    }
}
