/*
 * Moves the player on the grid, keeps an undo history of its states, and shows health and the held
 * item. Before each move the field sets the next right-hand item with FutureRightHand or
 * FutureUseItem, then calls CommitStepTo. That call pushes the current state, builds a new one
 * with that item, adds a trail step to PlayerPath and animates the move. UndoStep pops the history
 * and rolls back the trail, hand icon and death visuals together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PlayerPath))]
public class Player : MonoBehaviour
{
	public PlayerState state;
	public PlayerState firstState;

  // The seconds to move a block a step
  private float stepSpeed;
  private float undoSpeed;
  private float resetSpeed;
  public AudioClip breakingClip;
  private AudioSource soundSource;

	/// <summary>
	/// The right-hand item for the next committed step; it is set before CommitStepTo runs.
	/// </summary>
	private Item? newRightHand;

	private Stack<PlayerState> stateHistory;
	private PlayerPath playerPath;
	private GameObject screenRightHand;
  private GameObject playerBody;
  private GameObject playerDead;
  private Animator animator;

	void Awake()
	{
		// The grid position is taken from the scene position, cut down to whole numbers.
		state.x = (int)transform.position.x;
		state.y = (int)transform.position.y;

    IsDead = false;

		stateHistory = new Stack<PlayerState>();
		playerPath = GetComponent<PlayerPath>();
		screenRightHand = transform.Find("RightHand").gameObject;
    playerBody = transform.Find("PlayerBody").gameObject;
    playerDead = transform.Find("PlayerDead").gameObject;

    // Health starts from firstState; the position comes from the transform instead.
    state.maxHealth = firstState.maxHealth;
    state.currentHealth = firstState.currentHealth;

    soundSource = this.gameObject.AddComponent<AudioSource>();
    soundSource.clip = breakingClip;

    animator = GetComponent<Animator>();
	}

  void Start()
  {
    // Speeds are in units per second, so a one-unit step takes delayKeyPress seconds; for example
    // 0.2 gives 5 units/s. A reset moves at twice that speed.
    stepSpeed = 1f / GameManager.delayKeyPress;
    undoSpeed = 1f / GameManager.delayKeyPress;
    resetSpeed = 2f / GameManager.delayKeyPress;
  }

	public int X
	{
		get { return state.x; }
	}

	public int Y
	{
		get { return state.y; }
	}

	public Item? LeftHand
	{
		get { return state.leftHand; }
	}
	public Item? RightHand
	{
		get { return state.rightHand; }
	}


  public int CurrentHealth
  {
    get { return state.currentHealth; }
  }
  public bool IsDead
  {
    get; private set;
  }

  public int StepsCount
  {
    // Each committed step pushes one history entry, so this equals the number of steps that can be
    // undone.
    get { return stateHistory.Count; }
  }

  /// <summary>
  /// Commits the step. 
  /// 
  /// Do not call it directly. Use Field.MovePlayerTo
  /// </summary>
  /// <param name="newX">New.X.</param>
  /// <param name="newY">New.Y.</param>
	public void CommitStepTo(int newX, int newY)
	{      
		// The trail is recorded from the old position, which state still holds here.
		playerPath.AddStep(X, Y, newX, newY);

    PlayerState oldState = state;

    // PlayerState is a class, so the pushed object must not be changed later; a new instance is
    // built below for this reason.
    stateHistory.Push(state);

    // by some odd reason, players coordinates could end in 2.999999, and it just accumulates 

    EnsurePosition();
    
		state = new PlayerState {x = newX, y = newY,
			leftHand = oldState.leftHand,
			rightHand = oldState.rightHand,
      currentHealth = oldState.currentHealth,
      maxHealth = oldState.maxHealth
		};
		// The right hand comes from the pending item and not from the old state, so a used-up tool
		// is dropped with the step.
		state.rightHand = newRightHand;

		ShowItem();

		PrintHand();
		Move(stepSpeed);
	}

  private void EnsurePosition()
  {
    StopAllCoroutines();
    transform.position = new Vector3(state.x, state.y);
  }


  private void Move(float speed)
	{
		StartCoroutine(AnimateMove(new Vector3(state.x, state.y), speed));
	}

  /// <summary>
  /// Each frame this moves at most speed times the frame time toward the target. It stops within
  /// 0.01 units and then snaps exactly.
  /// </summary>
  private IEnumerator AnimateMove(Vector3 to, float speed)
  {
    while (Vector3.Distance(transform.position, to) > 0.01f)
    {
      transform.position = Vector3.MoveTowards(transform.position, to, Time.deltaTime * speed);
      yield return null;
    }

    // exact position in coordinates
    transform.position = to;
  }

	public bool CanHandle(ItemType type)
	{
		// True only when the right hand holds an item whose target type matches, such as a tool
		// aimed at this obstacle.
		return RightHand != null && RightHand.Value.targetType == type;
	}

	public void FutureRightHand(Item? item)
	{
		newRightHand = item;
	}

	private Item? GetUsedItem()
  {
    // Item is a struct, so this lowers a copy; the stored hand stays the same until the result is
    // assigned. The right hand must hold an item here.
    var rHand = RightHand.Value;
    rHand.usesLeft--;    

    if (rHand.usesLeft == 0 && rHand.type == ItemType.Shovel)
    {      
      soundSource.pitch = 1;
      soundSource.time = 0;
      soundSource.PlayDelayed(0.05f);
    }

    // A spent item becomes null, which empties the hand; for example, with one use left it becomes
    // null.
    return rHand.usesLeft == 0 ? (Item?)null : rHand;
  }

	public void FutureUseItem()
	{   
		FutureRightHand(GetUsedItem());
	}

	public void JustUseItem()
	{
		// This applies the use at once without moving. It also syncs the pending item, so a later
		// CommitStepTo keeps the same hand.
		state.rightHand = newRightHand = GetUsedItem();
		ShowItem();
		PrintHand();
	}

  public void CheckHealth()
  {
    // Visuals change only when the dead state flips, so repeated calls do nothing.
    if(state.currentHealth <= 0 && !IsDead)
    {
      IsDead = true;
      playerBody.SetActive(false);
      playerDead.SetActive(true);
    }
    else if(IsDead && state.currentHealth > 0)
    {
      IsDead = false;
      playerBody.SetActive(true);
      playerDead.SetActive(false);      
    }
  }

  public void AddHealth(int delta)
  {
    // Health is capped at the maximum but has no lower limit, so large damage gives negative
    // values, which still count as dead.
    state.currentHealth = Mathf.Min(state.currentHealth + delta, state.maxHealth);
    CheckHealth();
  }

  public void BoostHealth(int amount)
  {
    state.maxHealth += amount;
    // This heals fully: with max 3 raised to 4 and health 1, 1 + 4 = 5 is capped to 4.
    AddHealth(state.maxHealth);
  }

	/// <summary>
	/// Moves state to a step back. No matter if it was walk or use item.
	/// </summary>
  public void UndoStep(bool isReset)
	{
    // by some odd reason, players coordinates could end in 2.999999, and it just accumulates 
    EnsurePosition();  

    // The hand before undo, kept to see if a shovel comes back.
    var oldRightHandItem = state.rightHand;

    // The history must not be empty here; callers check CanUndo first.
    state = stateHistory.Pop();        

    Move(isReset ? resetSpeed : undoSpeed);
		// The pending item is reset to the restored hand, so the next step does not carry an item
		// from the undone step.
		newRightHand = state.rightHand;

    // Play only if the shovel comes back into the empty hand by this undo
    if (!oldRightHandItem.HasValue && newRightHand.HasValue)
    {
      if (newRightHand.Value.type == ItemType.Shovel)
      {        
        GameManager.PlayClipBackwards(soundSource, breakingClip, 1f);        
      }
    }

		// The trail removes its last step to match the popped state.
		playerPath.Undo();
		ShowItem();
		PrintHand();

    // Restored health may bring the player back to life, so the visuals are switched here.
    CheckHealth();
	}

	private void PrintHand()
	{		
	}


	private void ShowItem()
  {
		string itemGameObjectName;

		var rHand = state.rightHand;
    if(rHand == null || rHand.Value.type == ItemType.None)
    {
			itemGameObjectName = "IconNone";
    }
    else
    {
			// The resource name is built from the enum name; for example, Pickaxe gives
			// "IconPickaxe".
			itemGameObjectName = "Icon" + rHand.Value.type;      
    }

    // The HUD is updated on every call, even when the in-world icon stays the same.
    GameManager.Instance.UpdateHandIcons(rHand);

    // Do not clutter hand with same sprite for no reason
    if (screenRightHand != null && screenRightHand.name == itemGameObjectName) return;

		var prefab = Resources.Load<GameObject>(itemGameObjectName);
    var obj = Instantiate(prefab, screenRightHand.transform.position, Quaternion.identity) as GameObject;
    
    if (obj != null)
    {
      obj.name = itemGameObjectName;
      // The new icon is parented to the player so it moves with it; the old one is destroyed.
      obj.transform.parent = transform;
      DestroyObject(screenRightHand);
		  screenRightHand = obj;
    }
  }

  public bool CanUndo()
  {
    return stateHistory.Count > 0;
  }

  public bool PreviousStepMatches(int newX, int newY)
  {
    if(CanUndo() == false) { return false; }
    PlayerState prevState = stateHistory.Peek();
    // This is true when the target cell is the one left on the last step, that is, when the player
    // steps back.
    return prevState.x == newX && prevState.y == newY;
  }

  public void ExitLevel()
  {
    animator.SetBool("Exiting", true);
  }
}
