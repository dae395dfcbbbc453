using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PlayerPath : MonoBehaviour
{
	private Stack<int[]> path;
	private Stack<GameObject[]> sprites;
	private GameObject previousEntranceSprite;
	private GameObject container;
	public GameObject[] spritePrefab;



	public void Awake()
	{
		path = new Stack<int[]>();
		sprites = new Stack<GameObject[]>();
		container = new GameObject("DynamicPlayerPath");
		container.transform.position = new Vector3(0, 0, 0);
	}

	/// <summary>
	/// Up wins over right, then down; no movement at all counts as left.
	/// </summary>
	public void AddStep(int x, int y, int newX, int newY)
	{
		int in_, out_;
		if (newY > y)
		{
			// going up
			out_ = 0;
		}
		else if (newX > x)
		{
			// going right
			out_ = 1;
		}
		else if (newY < y)
		{
			// going down
			out_ = 2;
		}
		else
		{
			// going left
			out_ = 3;
		}

		var outObject = Instantiate(
			spritePrefab[out_],
			new Vector3(x, y, 0), 
			Quaternion.identity
		) as GameObject;
		outObject.transform.parent = container.transform;

		// Pairs the previous entrance sprite with this exit sprite so Undo can restore the former;
		// the first entry holds null.
		sprites.Push(new GameObject[] { previousEntranceSprite, outObject });

		// the next prefab going is the back of the current one
		// so 0(^) -> 2(v), 1(>) -> 3(<), 2(v) -> 0(^), 3(<) -> 1(>)
		// we generify this through modulo and addition
		in_ = (out_ + 2) % 4;
		previousEntranceSprite = Instantiate(
			spritePrefab[in_],
			new Vector3(newX, newY, 0), // inverse position, so that it always strictly go behind the player, even for all quad-parts
			Quaternion.identity
		) as GameObject;
		previousEntranceSprite.transform.parent = container.transform;

    // first need to hide it's moving animation
    previousEntranceSprite.SetActive(false);
    StartCoroutine(GameManager.ActivateDelayed(previousEntranceSprite, true, 1f));

		path.Push(new int[] { x, y });
	}

	/// <summary>
	/// Throws when empty; each call must match one AddStep.
	/// </summary>
	public void Undo()
	{
		path.Pop();
    
    DestroyObject(previousEntranceSprite);
		var sprite = sprites.Pop();
    previousEntranceSprite = sprite[0];		
    DestroyObject(sprite[1]);
	}
}
