// Namespaces that the entity system's files import and that hold no types of their own here.
namespace DRARITEC.EntitySystem.Blueprints.SpawnPointsBlueprint
{
}

namespace DRARITEC.EntitySystem.Managers.Save
{
}

namespace DRARITEC.EntitySystem.ViewController
{
}
