using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A door, or a gate that a lever opens
public class Door : MonoBehaviour, IStepListener, IPassable
{
  public DoorState state;
  public bool isGate;

  Stack<DoorState> history = new Stack<DoorState>();

  // a gate lets through when open, a door when open or for a key
  public bool IsPassable(ItemType forWhom, Field field, GameCell cell)
  {
    return state.open || !isGate && forWhom == ItemType.Door;
  }

  // a gate opens once a lever's cell is entered
  public void NotifyStepForward(Field field)
  {
    history.Push(state);
    state.open = state.open || isGate && field.cells.Cast<GameCell>().Any(cell => cell != null && cell.Passed && cell.IsContentOf<Lever>());
    gameObject.SetActive(!state.open);
  }

  public void NotifyStepUndone(Field field)
  {
    state = history.Pop();
    gameObject.SetActive(!state.open);
  }
}
