/*
 * Answer-choice button type that DialogView lists; it adds nothing to AnimatedButton.
 */
namespace DRARITEC.Zenratia.UI.Dialog
{
    public class AnswerButton : AnimatedButton
    {
    }
}
