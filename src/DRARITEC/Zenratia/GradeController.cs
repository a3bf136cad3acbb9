namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The grades of the player's weapons and characters.
    /// </summary>
    public class GradeController
    {
    }
}
