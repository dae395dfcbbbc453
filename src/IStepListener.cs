/// <summary>
/// Implementers must handle both calls so undo restores what a step changed.
/// </summary>
public interface IStepListener
{
  // time has passed, steps should be listen to wandering monsters
  void NotifyStepForward(Field field);

  // the step which was taken should be undone
  void NotifyStepUndone(Field field);
}
