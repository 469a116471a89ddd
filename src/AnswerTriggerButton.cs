/// <summary>
/// Trigger button that passes each press on to its linked Answer.
/// </summary>
public class AnswerTriggerButton : TriggerButton
{
    public Answer Answer;
    public override void DoPressedAction()
    {
        Answer.ButtonPressed();
    }

}
