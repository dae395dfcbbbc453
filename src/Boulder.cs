using System.Collections.Generic;
using UnityEngine;

public class Boulder : MonoBehaviour, IStepListener, IPassable
{
  public BoulderState state;

  Stack<BoulderState> history = new Stack<BoulderState>();

  void Start()
  {
    state.x = (int)transform.position.x;
    state.y = (int)transform.position.y;
  }

  // nobody gets through: the dwarf pushes it on first (Field.MovePlayerTo)
  public bool IsPassable(ItemType forWhom, Field field, GameCell cell)
  {
    return false;
  }

  // it stays in the cell that holds it
  public void NotifyStepForward(Field field)
  {
    history.Push(state);
    state.x = (int)transform.parent.position.x;
    state.y = (int)transform.parent.position.y;
    transform.position = transform.parent.position;
  }

  public void NotifyStepUndone(Field field)
  {
    state = history.Pop();
    transform.parent = field.GetCell(state.x, state.y).transform;
    transform.position = transform.parent.position;
  }
}
