using System;
using DRARITEC.EntitySystem.Controllers;
using UniRx;

namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// A buff made from its asset by a BuffSupplier. Once started it lasts StartDurationValue seconds of
    /// game time, then raises Expired. The services are handed in by ExpirablesFactory.
    /// </summary>
    public class ExpirablePOCO
    {
        public float StartDurationValue { get; set; }

        /// <summary>
        /// What the buff does to the character's data: a negative Hp is damage.
        /// </summary>
        public CharacterData BuffedData { get; set; } = new CharacterData();

        public EntitiesController EntitiesController { get; set; }
        public GameController GameController { get; set; }
        public GradeController GradeController { get; set; }
        public UserState UserState { get; set; }

        public event Action<ExpirablePOCO> Expired;

        public void Start()
        {
            Observable.Timer(TimeSpan.FromSeconds(StartDurationValue)).Subscribe(_ => Expired?.Invoke(this));
        }
    }
}
