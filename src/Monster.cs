/*
 * A monster that acts after each dwarf step and keeps one state per step on a stack for undo. If
 * the dwarf stands on its cell it dies and is hidden. Otherwise it walks its guide one cell, but
 * it hurts the dwarf instead when he stands in that cell. It stays put when the target is missing,
 * taken in layer 1, or not passable.
 */
using System.Collections.Generic;
using UnityEngine;

public class Monster : MonoBehaviour, IStepListener, IPassable
{
  public MonsterState state;
  public MonsterGuideStep[] guide = new MonsterGuideStep[0];

  Stack<MonsterState> history = new Stack<MonsterState>();

  void Start()
  {
    state.x = (int)transform.position.x;
    state.y = (int)transform.position.y;
  }

  // the dwarf with a sword gets through a living monster, anybody through a dead one
  public bool IsPassable(ItemType forWhom, Field field, GameCell cell)
  {
    return state.isDead || forWhom == ItemType.Monster;
  }

  public void NotifyStepForward(Field field)
  {
    history.Push(state);
    Player player = GameManager.Instance.player;
    if (player.X == state.x && player.Y == state.y)
    {
      state.isDead = true;
      gameObject.SetActive(false);
    }
    // A monster with an empty guide never moves.
    if (state.isDead || guide.Length == 0) { return; }

    MonsterGuideStep step = guide[state.currentDirection];
    int x = state.x + step.x;
    int y = state.y + step.y;
    // The dwarf in the target cell takes one point of damage; the monster does not move and its
    // guide does not advance.
    if (player.X == x && player.Y == y)
    {
      player.AddHealth(-1);
      return;
    }
    // Passability is judged for the type held in layer 1 of the monster's own cell, which is the
    // monster itself.
    if (!field.CellExists(x, y) || field.GetCell(x, y).Content[1] != null || !field.IsCellPassable(field.GetCell(state.x, state.y).Type[1], x, y)) { return; }

    field.MoveContentTracked(1, state.x, state.y, x, y);
    state.x = x;
    state.y = y;
    transform.position = new Vector3(x, y);
    // A direction is held for repeat moves. With repeat 2 the monster goes down, down, up, up, and
    // so on.
    if (++state.repeatsDone >= step.repeat)
    {
      state.repeatsDone = 0;
      state.currentDirection = (state.currentDirection + 1) % guide.Length;
    }
  }

  public void NotifyStepUndone(Field field)
  {
    state = history.Pop();
    transform.position = new Vector3(state.x, state.y);
    gameObject.SetActive(!state.isDead);
  }
}
