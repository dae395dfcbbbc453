/*
 * Holds a level as a grid of GameCell children and runs player moves with per-step undo. On Awake
 * the grid is rebuilt from child objects named by coordinate. That pass also finds the occupied
 * bounding box, the Sand and Rock cells still to be dug, and every IStepListener on cell content.
 * Border tiles are then placed around the occupied area. MovePlayerTo changes cells only through
 * the tracked setters, which push each cell's prior state onto the open step; CommitStep files
 * that step in history and UndoStep restores it. Resize and InitCell reshape and fill the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Field : MonoBehaviour
{
    public float cellSize = 1;
    public GameObject cellPrefab;

    [HideInInspector]
    public int width;

    [HideInInspector]
    public int height;

    public BorderPrefabs borderPrefabs;


    [HideInInspector]
    public bool editMode;

    [HideInInspector]
    public ItemType editorBrush;
    [HideInInspector]
    public int editorLayer;

    /// <summary>
    /// Bounds start inverted so the first existing cell in PopulateFromChildren sets both ends; if
    /// no cell exists they stay inverted and CreateSurroundTiles loops zero times.
    /// </summary>
    int minX = 1000;
    int minY = 1000;
    int maxX = -1000;
    int maxY = -1000;

    /// <summary>
    /// Item types that belong on layer 1 (see TypeToLayer); every other type sits on layer 0, and
    /// MovePlayerTo pushes boulders on layer 1.
    /// </summary>
    public static List<ItemType> movables = new List<ItemType> { ItemType.Monster, ItemType.MonsterUpDown, ItemType.MonsterUpDownFull, ItemType.Boulder };

    public GameCell[,] cells;
    /// <summary>
    /// Filled only in PopulateFromChildren from the content present at that time, so listeners on
    /// content added later are not notified.
    /// </summary>
    List<IStepListener> changeListeners;
    /// <summary>
    /// Cells whose layer-0 item is Sand or Rock with a Diggable component; DiggablesLeft counts
    /// those not yet passed, and an ExitConditional refuses entry while any remain.
    /// </summary>
    List<GameCell> diggableCells;

    /// <summary>
    /// One inner stack per committed step, each holding cell states as they were before that step
    /// changed them; the newest step is on top.
    /// </summary>
    Stack<Stack<CellVersion>> history;
    Stack<CellVersion> currentStepHistory;

    public bool Initialized { get { return cells != null; } }
    /// <summary>
    /// Recounted by scanning the whole list on every read.
    /// </summary>
    public int DiggablesLeft { get { return diggableCells.Count(cell => !cell.Passed); } }

    void Awake()
    {
        // History must exist before any tracked move, and the grid must be rebuilt before border
        // tiles are made, because they read the bounding box it fills.
        history = new Stack<Stack<CellVersion>>();
        currentStepHistory = new Stack<CellVersion>();
        PopulateFromChildren();
        CreateSurroundTiles();
    }

    /// <summary>
    /// Places obj at world (x, y), parents it to the field and names it so GetChildCell finds it on
    /// the next PopulateFromChildren; Init gives the cell empty layer arrays. cells must already
    /// cover (x, y), e.g. after Resize.
    /// </summary>
    public GameObject InitCell(int x, int y, GameObject obj)
    {
        Vector3 position = new Vector3(x, y);
        obj.transform.position = position;
        obj.transform.parent = transform;
        obj.name = GetCellName(x, y);
        cells[x, y] = obj.GetComponent<GameCell>();
        cells[x, y].Init();
        return cells[x, y].gameObject;
    }

    string GetCellName(int x, int y)
    {
        // Two-digit zero padding, e.g. (3, 12) gives Cell_03_12; InitCell and GetChildCell must
        // agree on this form or saved cells are not found.
        return string.Format("Cell_{0,2:D2}_{1,2:D2}", x, y);
    }

    GameObject GetChildCell(int x, int y)
    {
        Transform child = transform.Find(GetCellName(x, y));
        if (child == null) { return null; }
        return child.gameObject;
    }

    public int TypeToLayer(ItemType type)
    {
        if (movables.Contains(type)) { return 1; }
        return 0;
    }

    /// <summary>
    /// Rebuilds cells from width and height, so those must match the saved children; positions
    /// without a child stay null gaps. The listener and diggable lists are replaced, but minX..maxY
    /// are only widened, never reset.
    /// </summary>
    public void PopulateFromChildren()
    {
        cells = new GameCell[width, height];
        changeListeners = new List<IStepListener>();
        diggableCells = new List<GameCell>();

        for (int x = 0; x < width; ++x)
        {
            for (int y = 0; y < height; ++y)
            {
                GameObject obj = GetChildCell(x, y);
                if (!obj)
                {
                    continue;
                }
                cells[x, y] = obj.GetComponent<GameCell>();

                minX = Mathf.Min(minX, x);
                minY = Mathf.Min(minY, y);
                maxX = Mathf.Max(maxX, x);
                maxY = Mathf.Max(maxY, y);

                if (cells[x, y].IsContentOf<Diggable>())
                {
                    // Only layer-0 Sand or Rock counts toward DiggablesLeft, even when other
                    // Diggable content is present.
                    if (cells[x,y].state.type[0] == ItemType.Sand || cells[x,y].state.type[0] == ItemType.Rock)
                    {
                        diggableCells.Add(cells[x, y]);
                    }
                }

                if (!cells[x, y].HasContent()) { continue; }

                for (int j = 0; j < cells[x, y].state.content.Length; ++j)
                {
                    if (cells[x, y].state.content[j] == null)
                    {
                        continue;
                    }
                    // One content object may contribute several listeners; they are added, and
                    // later notified, in grid order x, then y, then layer.
                    var comps = cells[x, y].state.content[j].GetComponents(typeof(IStepListener));
                    foreach (var comp in comps)
                    {
                        changeListeners.Add((IStepListener)comp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks the occupied bounding box grown by one. At each spot without a cell it sorts existing
    /// neighbours into side codes (0 below, 1 right, 2 above, 3 left) and corner codes (0 lower
    /// right, 1 upper right, 2 upper left, 3 lower left). It then picks a center, side, external or
    /// internal corner border prefab and a rotation in 90-degree steps. Tiles sit half a cell off
    /// the grid point, and a spot with no neighbours gets nothing.
    /// </summary>
    void CreateSurroundTiles()
    {
        for (int x = minX - 1; x <= maxX + 1; ++x)
        {
            for (int y = minY - 1; y <= maxY + 1; ++y)
            {
                // The range test keeps the cells lookup in bounds, since the loop reaches one past
                // the box on every side.
                if (minX <= x && x <= maxX && minY <= y && y <= maxY && cells[x, y] != null)
                {
                    continue;
                }
                int intCorner = -1;
                int intSide = -1;

                int neighbours = 0;
                List<int> xs = new List<int>(8);
                List<int> ys = new List<int>(8);

                List<int> intSides = new List<int>(4);
                List<int> intCorners = new List<int>(4);

                // Neighbour bounds are clamped to the array, so spots at x = -1 or y = -1 only see
                // in-range neighbours.
                for (int i = Mathf.Max(x - 1, 0); i <= Mathf.Min(x + 1, width - 1); ++i)
                {
                    for (int j = Mathf.Max(y - 1, 0); j <= Mathf.Min(y + 1, height - 1); ++j)
                    {
                        if (i == x && j == y) { continue; }
                        if (cells[i, j] != null)
                        {
                            xs.Add(i);
                            ys.Add(j);
                            neighbours++;

                            // Because i and j both rise, the lists fill left column before centre
                            // before right, and lower before upper. Side pairs therefore always
                            // come out as [3,1], [0,2], [0,1], [2,1], [3,2] or [3,0], the orders
                            // tested below.
                            if (i > x && j < y) { intCorner = 0; intCorners.Add(intCorner); }
                            else if (i < x && j < y) { intCorner = 3; intCorners.Add(intCorner); }
                            else if (i < x && j > y) { intCorner = 2; intCorners.Add(intCorner); }
                            else if (i > x && j > y) { intCorner = 1; intCorners.Add(intCorner); }

                            if (i == x && j < y) { intSide = 0; intSides.Add(intSide); }
                            else if (i > x && j == y) { intSide = 1; intSides.Add(intSide); }
                            else if (i == x && j > y) { intSide = 2; intSides.Add(intSide); }
                            else if (i < x && j == y) { intSide = 3; intSides.Add(intSide); }
                        }
                    }
                }

                Vector3 position = new Vector3(x + 0.5f, y + 0.5f);
                // A distinct count of 1 means every neighbour shares one column or one row, which
                // selects a straight side further down.
                int xesCount = xs.Distinct().Count();
                int yesCount = ys.Distinct().Count();


                GameObject newCell = null;

                // Two opposite sides, or two adjacent sides plus the diagonal opposite them (e.g.
                // left and above with lower right), fill the spot with a center tile.
                if (intSides.Count == 2)
                {
                    if (intSides[0] == 3 && intSides[1] == 1
                    || intSides[0] == 0 && intSides[1] == 2)
                    {
                        newCell = (GameObject)Instantiate(borderPrefabs.center, position, Quaternion.Euler(0, 0, 0));
                    }

                    if (intCorners.Contains(0) && intSides.Contains(2) && intSides.Contains(3)
                    || intCorners.Contains(1) && intSides.Contains(0) && intSides.Contains(3)
                    || intCorners.Contains(2) && intSides.Contains(0) && intSides.Contains(1)
                    || intCorners.Contains(3) && intSides.Contains(1) && intSides.Contains(2))
                    {
                        newCell = (GameObject)Instantiate(borderPrefabs.center, position, Quaternion.Euler(0, 0, 0));
                    }
                }

                if (newCell == null)
                {
                    // Four diagonal neighbours, or three or more sides, also give a center tile.
                    if (intCorners.Count == 4 || intSides.Count > 2)
                    {
                        newCell = (GameObject)Instantiate(borderPrefabs.center, position, Quaternion.Euler(0, 0, 0));
                    }
                }

                // Exactly one neighbour, on a diagonal, gives an external corner turned by its
                // code, e.g. an upper-left neighbour (code 2) turns it 180 degrees.
                if (newCell == null && neighbours == 1 && intCorner >= 0)
                {
                    newCell = (GameObject)Instantiate(borderPrefabs.externalCorner, position, Quaternion.Euler(0, 0, intCorner * 90));
                }

                // Neighbours in one column or row give a straight side facing them: 90 for a
                // column to the right, 270 to the left, 180 for a row above, 0 below. A single
                // side neighbour turns it by its side code times 90.
                if (newCell == null && 1 <= neighbours && neighbours <= 3)
                {

                    if (neighbours > 1 && xesCount == 1)
                    {
                        if (xs[0] > x) { newCell = (GameObject)Instantiate(borderPrefabs.side, position, Quaternion.Euler(0, 0, 90)); }
                        else if (xs[0] < x) { newCell = (GameObject)Instantiate(borderPrefabs.side, position, Quaternion.Euler(0, 0, 270)); }
                    }
                    else if (neighbours > 1 && yesCount == 1)
                    {
                        if (ys[0] > y) { newCell = (GameObject)Instantiate(borderPrefabs.side, position, Quaternion.Euler(0, 0, 180)); }
                        else if (ys[0] < y) { newCell = (GameObject)Instantiate(borderPrefabs.side, position, Quaternion.Euler(0, 0, 0)); }
                    }
                    else if (neighbours == 1 && intSide >= 0)
                    {
                        newCell = (GameObject)Instantiate(borderPrefabs.side, position, Quaternion.Euler(0, 0, intSide * 90));
                    }
                }

                // Three diagonal neighbours give an internal corner turned according to which
                // diagonal is missing.
                if (newCell == null && intCorners.Count == 3)
                {
                    if (!intCorners.Contains(0)) { newCell = (GameObject)Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 180)); }
                    else if (!intCorners.Contains(1)) { newCell = (GameObject)Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 270)); }
                    else if (!intCorners.Contains(2)) { newCell = (GameObject)Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 0)); }
                    else if (!intCorners.Contains(3)) { newCell = (GameObject)Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 90)); }
                }

                // newCell is not assigned in this block, so each matching side and corner pair
                // places its own internal corner. A left side with both right diagonals places two
                // at the same spot.
                if (newCell == null && 1 <= intCorners.Count && intCorners.Count <= 2 && intSides.Count == 1)
                {
                    if (intSides[0] == 3 && intCorners.Contains(0)) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 270)); }
                    if (intSides[0] == 3 && intCorners.Contains(1)) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 180)); }

                    if (intSides[0] == 0 && intCorners.Contains(1)) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 0)); }
                    if (intSides[0] == 0 && intCorners.Contains(2)) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 270)); }

                    if (intSides[0] == 1 && intCorners.Contains(2)) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 90)); }
                    if (intSides[0] == 1 && intCorners.Contains(3)) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 0)); }

                    if (intSides[0] == 2 && intCorners.Contains(0)) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 90)); }
                    if (intSides[0] == 2 && intCorners.Contains(3)) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 180)); }
                }

                // Two adjacent sides not already filled as center place one internal corner; the
                // pair orders match the scan order noted above.
                if (newCell == null && 2 <= neighbours && neighbours <= 5 && intSides.Count == 2)
                {
                    if (intSides[0] == 0 && intSides[1] == 1) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 0)); }
                    if (intSides[0] == 2 && intSides[1] == 1) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 90)); }
                    if (intSides[0] == 3 && intSides[1] == 2) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 180)); }
                    if (intSides[0] == 3 && intSides[1] == 0) { Instantiate(borderPrefabs.internalCorner, position, Quaternion.Euler(0, 0, 270)); }
                }
            }
        }
    }


    /// <summary>
    /// Keeps cells in the overlap of old and new size and destroys child cell objects outside it;
    /// new area starts null. E.g. 5x5 to 3x7 keeps x 0..2, y 0..4, destroys columns 3 and 4, and
    /// leaves y 5..6 empty. With no grid yet, only width and height change.
    /// </summary>
    public void Resize(int newWidth, int newHeight)
    {
        GameCell[,] newCells = new GameCell[newWidth, newHeight];

        int sameWidth = Mathf.Min(width, newWidth);
        int sameHeight = Mathf.Min(height, newHeight);

        int maxWidth = Mathf.Max(width, newWidth);
        int maxHeight = Mathf.Max(height, newHeight);

        if (cells != null)
        {
            for (int x = 0; x < sameWidth; ++x)
            {
                for (int y = 0; y < sameHeight; ++y)
                {
                    newCells[x, y] = cells[x, y];
                }
            }
            for (int x = 0; x < maxWidth; ++x)
            {
                for (int y = 0; y < maxHeight; ++y)
                {
                    // An old cell lies outside the new size when it exceeds it in either
                    // direction.
                    if (x < width && y < height && (x >= sameWidth || y >= sameHeight))
                    {
                        GameObject obj = GetChildCell(x, y);
                        DestroyImmediate(obj);
                    }
                }
            }
        }

        width = newWidth;
        height = newHeight;
        cells = newCells;
    }

    /// <summary>
    /// Accepts any coordinates: false before the grid exists, off the grid, or at a gap.
    /// </summary>
    public bool CellExists(int x, int y)
    {
        if (cells == null) { return false; }

        return IsInside(x, y) && cells[x, y] != null;
    }

    public bool IsInside(int x, int y)
    {
        return x >= 0 && y >= 0 && x < width && y < height;
    }

    /// <summary>
    /// GetCell and IsEmpty index directly, so coordinates must be in range, and IsEmpty also needs
    /// a non-null cell.
    /// </summary>
    public GameCell GetCell(int x, int y)
    {
        return cells[x, y];
    }

    public bool HasContent(int x, int y)
    {
        return CellExists(x, y) && cells[x, y].HasContent();
    }

    public bool IsEmpty(int x, int y)
    {
        return !cells[x, y].HasContent();
    }

    /// <summary>
    /// Passed cells block everyone and empty cells admit everyone; otherwise each content's
    /// IPassable decides for forWhom.
    /// </summary>
    public bool IsCellPassable(ItemType forWhom, int x, int y)
    {
        GameCell cell = GetCell(x, y);
        if (cell.Passed) { return false; }
        if (IsEmpty(x, y)) { return true; }
        return cell.IsPassable(forWhom, this);
    }

    /// <summary>
    /// Untracked move that edits both cells' existing arrays in place, so UndoStep cannot revert
    /// it. Returns false when the target is a gap or the source layer is empty, and snaps the moved
    /// object onto the target cell.
    /// </summary>
    public bool MoveContent(int layer, int x1, int y1, int x2, int y2)
    {
        if (cells[x2, y2] == null)
        {
            return false;
        }
        if (cells[x1, y1].state.content[layer] == null)
        {
            return false;
        }

        cells[x1, y1].state.content[layer].transform.parent = cells[x2, y2].transform;
        CellState stateNew = cells[x2, y2].state;
        stateNew.content[layer] = cells[x1, y1].state.content[layer];
        stateNew.type[layer] = cells[x1, y1].state.type[layer];
        cells[x2, y2].Set(stateNew);

        CellState statePrev = cells[x1, y1].state;
        statePrev.content[layer] = null;
        statePrev.type[layer] = ItemType.None;
        cells[x1, y1].Set(statePrev);

        cells[x2, y2].state.content[layer].transform.position = cells[x2, y2].transform.position;

        return true;
    }

    /// <summary>
    /// Tracked move with no checks: both cells and the source layer's content must exist. Both
    /// states get cloned arrays before editing, so the state SetCellTracked records for undo keeps
    /// its old arrays.
    /// </summary>
    public void MoveContentTracked(int layer, int x1, int y1, int x2, int y2)
    {
        cells[x1, y1].state.content[layer].transform.parent = cells[x2, y2].transform;
        CellState stateNew = cells[x2, y2].state;
        stateNew.content = (GameObject[])stateNew.content.Clone();
        stateNew.type = (ItemType[])stateNew.type.Clone();
        stateNew.content[layer] = cells[x1, y1].state.content[layer];
        stateNew.type[layer] = cells[x1, y1].state.type[layer];
        SetCellTracked(x2, y2, stateNew);

        CellState statePrev = cells[x1, y1].state;
        statePrev.content = (GameObject[])statePrev.content.Clone();
        statePrev.type = (ItemType[])statePrev.type.Clone();
        statePrev.content[layer] = null;
        statePrev.type[layer] = ItemType.None;
        SetCellTracked(x1, y1, statePrev);
    }

    /// <summary>
    /// Records the cell's current state in the open step before replacing it; nothing reaches
    /// history until CommitStep.
    /// </summary>
    public void SetCellTracked(int x, int y, CellState newState)
    {
        CellVersion version = new CellVersion { cell = cells[x,y], state = cells[x,y].state };

        currentStepHistory.Push(version);

        cells[x, y].Set(newState);
    }
    public void SetPassedTracked(int x, int y, bool passed)
    {
        CellState state = cells[x, y].state;
        state.passed = passed;
        SetCellTracked(x, y, state);
    }

    /// <summary>
    /// Runs one player step into (x, y) and returns false when it is refused. It rejects gaps and a
    /// conditional exit while diggables remain, pushes a boulder ahead, and checks passability with
    /// the held item. It then marks the cell passed and commits everything tracked as one undoable
    /// step.
    /// </summary>
    public bool MovePlayerTo(Player player, int x, int y)
    {
        if (!CellExists(x, y) || cells[x, y].Type[0] == ItemType.ExitConditional && DiggablesLeft > 0)
        {
            return false;
        }
        // Cell beyond the target in the move direction, e.g. a player at (3,4) stepping to (4,4)
        // pushes to (5,4).
        int pushX = 2 * x - player.X;
        int pushY = 2 * y - player.Y;
        // The push happens before the passability check; if the boulder cannot move, the target's
        // content decides below.
        if (cells[x, y].IsContentOf<Boulder>() && CellExists(pushX, pushY) && IsCellPassable(ItemType.Boulder, pushX, pushY))
        {
            MoveContentTracked(1, x, y, pushX, pushY);
        }
        // Passability is first tested for the held item's target type; if the cell would still
        // block an empty hand, the item is consumed through FutureUseItem.
        ItemType forWhom = player.RightHand.HasValue ? player.RightHand.Value.targetType : ItemType.None;
        if (!IsCellPassable(forWhom, x, y))
        {
            return false;
        }
        if (!IsCellPassable(ItemType.None, x, y))
        {
            player.FutureUseItem();
        }
        // Only layer 0 is checked for a Pickup, whose item becomes the future right-hand item.
        GameObject content = cells[x, y].Content[0];
        if (content != null && content.GetComponent<Pickup>() != null)
        {
            player.FutureRightHand(content.GetComponent<Pickup>().item);
        }

        // Passed state is recorded before listeners run, and the step is committed last, so any
        // tracked changes listeners make join this same step.
        SetPassedTracked(x, y, true);
        player.CommitStepTo(x, y);
        if (cells[x, y].Type[0] == ItemType.Beer)
        {
            player.BoostHealth(1);
        }
        NotifyListenersAboutStep();
        CommitStep();
        return true;
    }

    public void CommitStep()
    {
        history.Push(currentStepHistory);
        currentStepHistory = new Stack<CellVersion>();
    }

    /// <summary>
    /// Restores the newest committed step, popping versions in reverse so a cell changed twice ends
    /// at its earliest state. After a boulder push, (x, y) is first restored without the boulder
    /// and then with it. Stack.Pop throws on empty history. Listeners are not told here;
    /// NotifyListenersAboutUndo is separate.
    /// </summary>
    public void UndoStep()
    {
        Stack<CellVersion> prevStep = history.Pop();

        while(prevStep.Count > 0)
        {
            CellVersion version = prevStep.Pop();
            version.cell.Set(version.state);
        }
    }

    public void NotifyListenersAboutStep()
    {
        foreach (var listener in changeListeners)
        {
            listener.NotifyStepForward(this);
        }
    }

    public void NotifyListenersAboutUndo()
    {
        foreach (var listener in changeListeners)
        {
            listener.NotifyStepUndone(this);
        }
    }

    /// <summary>
    /// Draws width+1 vertical and height+1 horizontal lines cellSize apart from the field origin,
    /// tinted green in edit mode.
    /// </summary>
    void OnDrawGizmos()
    {
        if (editMode)
        {
            Gizmos.color = new Color(0.4f, 0.5f, 0.4f, 0.5f);
        }
        else
        {
            Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.3f);
        }
        Vector3 posStart = transform.position;
        for (int i = 0; i <= width; ++i)
        {
            Gizmos.DrawLine(posStart + new Vector3(i * cellSize, 0), posStart + new Vector3(i * cellSize, height * cellSize));
        }
        for (int j = 0; j <= height; ++j)
        {
            Gizmos.DrawLine(posStart + new Vector3(0, j * cellSize), posStart + new Vector3(width * cellSize, j * cellSize));
        }
    }

    /// <summary>
    /// True when the three cells ahead in direction (dx, dy) and their neighbours on both sides
    /// across it are all gaps. E.g. from (2,5) with dx=1, dy=0 it checks x = 3, 4, 5 at y = 4, 5,
    /// 6.
    /// </summary>
    public bool IsFree(int x, int y, int dx, int dy)
    {
        int gap = 3;
        // Unit offset across the direction of travel: moving along x gives dnx = 0 and dny = 1.
        int dnx = dx == 0 ? 1 : 0;
        int dny = dy == 0 ? 1 : 0;
        while (gap > 0)
        {
            x += dx;
            y += dy;
            if (CellExists(x, y) || CellExists(x - dnx, y - dny) || CellExists(x + dnx, y + dny))
            {
                return false;
            }
            gap--;
        }
        return true;
    }
}
