/*
 * Records whether the lever's cell has been passed, once per dwarf step, and pops that record back
 * on undo.
 */
using System.Collections.Generic;
using UnityEngine;

public class Lever : MonoBehaviour, IStepListener
{
  public LeverState state;

  Stack<LeverState> history = new Stack<LeverState>();

  // the dwarf entering its cell pulls it
  public void NotifyStepForward(Field field)
  {
    history.Push(state);
    state.isPulled = transform.parent.GetComponent<GameCell>().Passed;
  }

  public void NotifyStepUndone(Field field)
  {
    state = history.Pop();
  }
}
