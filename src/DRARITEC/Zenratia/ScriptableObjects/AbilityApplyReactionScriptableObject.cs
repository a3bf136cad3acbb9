/*
 * Defines an asset-menu entry for a BuffSupplier whose Poco property returns a fresh
 * AbilityApplyReactionPOCO filled in by PopulatePOCO.
 */
using UnityEngine;


namespace DRARITEC.Zenratia.ScriptableObjects
{
    [CreateAssetMenu(fileName = "AbilityApplyReaction", menuName = "Abilities/New Player Ability Apply Reaction Buff")]
    public class AbilityApplyReactionScriptableObject : BuffSupplier
    {
        public override ExpirablePOCO Poco => PopulatePOCO(new AbilityApplyReactionPOCO());
    }
}
