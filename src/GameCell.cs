/*
 * Holds one grid cell's layered state, maxLayers items with their types plus a passed flag, and
 * keeps the content objects in step with it. Set(CellState) replaces the whole state and starts
 * GameManager.AnimateTransparency on each item, with alphaAfterDeath for a passed cell and 1
 * otherwise. The layered Set and EditorSet write the arrays directly. Init must run before any
 * layer is touched, since it allocates the arrays.
 */
using System;
using System.Linq;
using UnityEngine;



public class GameCell : MonoBehaviour
{
    public GameObject[] Content { get { return state.content; } }
    public bool Passed { get { return state.passed; } }
    public ItemType[] Type { get { return state.type; } }

    public CellState state;

    public static int maxLayers = 4;

    Transform sprite;

    public static float alphaAfterDeath = 0.5f;

    void Awake()
    {
        sprite = transform.FindChild("sprite");
    }

    void Start()
    {
        // Integer Random.Range excludes 4, so the sprite turns 0, 90, 180 or 270 degrees.
        sprite.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0,4) * 90));
    }

    public void Init()
    {
        state.content = new GameObject[maxLayers];
        state.type = new ItemType[maxLayers];
    }

    /// <summary>
    /// Loads a prefab from Resources named exactly like the enum value; logs and returns null when
    /// none exists.
    /// </summary>
    public GameObject CreateContentFromItem(ItemType type)
    {
        GameObject obj = Resources.Load<GameObject>(type.ToString());
        if (obj == null)
        {
            Debug.LogError("Cannot load resource " + type);
            return null;
        }
        return Instantiate(obj);
    }

    /// <summary>
    /// Destroys whatever is on the layer first; ItemType.None just clears the layer and returns
    /// null. Otherwise the new object is moved onto the cell, parented, named and tagged.
    /// </summary>
    public GameObject EditorSet(int layer, ItemType type, GameObject newContent)
    {
        if (state.content[layer] != null) { DestroyImmediate(state.content[layer]); }
        if (type == ItemType.None)
        {
            state.content[layer] = null;
            state.type[layer] = type;
            return state.content[layer];
        }
        state.content[layer] = newContent;
        state.content[layer].transform.position = this.transform.position;
        state.content[layer].transform.parent = this.transform;
        state.content[layer].name = type.ToString();
        state.content[layer].tag = "CellContent";
        state.type[layer] = type;
        return state.content[layer];
    }

    public bool IsContentOf<T>() where T : Component
    {
        return Content.Any(x => x != null && x.GetComponent<T>() != null);
    }

    public bool HasContent()
    {
        return Content.Any(x => x != null);
    }

    /// <summary>
    /// Content without an IPassable component never blocks, while a single refusing item blocks the
    /// whole cell.
    /// </summary>
    public bool IsPassable(ItemType forWhom, Field field)
    {
        if (!HasContent()) { return true; }
        for (int i = 0; i < state.content.Length; ++i)
        {
            if (state.content[i] == null) { continue; }
            var pas = (IPassable)state.content[i].GetComponent(typeof(IPassable));
            if (pas != null && !pas.IsPassable(forWhom, field, this))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Writes only the arrays, without the transparency animation that Set(CellState) starts.
    /// </summary>
    public void Set(int layer, GameObject newContent, ItemType newType)
    {
        state.content[layer] = newContent;
        state.type[layer] = newType;
    }

    public void Set(CellState newState)
    {
        state = newState;
        foreach (var it in newState.content)
        {
            if (it != null)
            {
                StartCoroutine(GameManager.AnimateTransparency(it, newState.passed ? alphaAfterDeath : 1, 2f));
            }
        }
    }

    /// <summary>
    /// Goes through Set so the animation runs; unlike SetPassedTracked, it records nothing for
    /// undo.
    /// </summary>
    public void SetPassed(bool wasPassed)
    {
        CellState state = this.state;
        state.passed = wasPassed;
        this.Set(state);
    }
}
