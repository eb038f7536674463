/*
 * Builds and drives a grid map of fog, event cells and walls under an NGUI panel. SetContent
 * returns every map object under the panel to a pool, then Display lays out one empty tile and one
 * fog tile per square, places the player and event cells, hides cells and walls, and uncovers the
 * player's square and its four neighbours. Clicks set a target and ask BossTowerMapFindPath for a
 * queue of steps; DoMove and DoWait then alternate through tween callbacks, moving one square at a
 * time and reporting each arrival, and finally any interaction, to the action handler. Explored
 * squares go into a record that can be saved to and restored from PlayerPrefs under keys built
 * from the player's uid and worldId, and can be exported as a bit field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BossTowerMap : MonoBehaviour
{
    /// <summary>
    /// Seconds the tween takes to carry the player one square.
    /// </summary>
    public const float moveTime = 0.3f;
    /// <summary>
    /// Pause between steps, played as a tween from the player's current position to the same
    /// position.
    /// </summary>
    public const float waitTime = 0.2f;

    /// <summary>
    /// Action name sent by Interact; BTM_MOVE is sent by DoWait after every finished step.
    /// </summary>
    public const string BTM_INTERACT = "btm_interact";
    public const string BTM_MOVE = "btm_move";
    /// <summary>
    /// Optional; when null, moves and interactions are not reported anywhere.
    /// </summary>
    public PrivetorLab.Core.IActionHandler actionHandler;

    /// <summary>
    /// Square indices are linear, x + y * column: with 8 columns, (3,2) is 19. target is set only
    /// for interactions.
    /// </summary>
    public class InteractInfo
    {
        public int to;
        public int target;
    }

    /// <summary>
    /// Grid coordinates: x is the column, y the row, and rows are drawn downward at negative local
    /// y.
    /// </summary>
    public class Position
    {
        public int x;
        public int y;
    }

    public class FogInfo
    {
        public Position pos = new Position();
        public GameObject fog;
    }

    public class CellInfo
    {
        public Position pos = new Position();
        public GameObject cell;
        public BossTowerMapVO.CellType cellType;
    }

    /// <summary>
    /// FindBarrier matches the two squares in either order.
    /// </summary>
    public class BarrierInfo
    {
        public Position cell1 = new Position();
        public Position cell2 = new Position();
        public GameObject barrier;
    }

    private BossTowerMapVO mapVO;

    /// <summary>
    /// Reset to true by SetContent and cleared by UpdateState when the boss square is reported as
    /// interacted; DoExplore uses it to show or hide the boss texture.
    /// </summary>
    public bool hasBoss = true;

    /// <summary>
    /// Changes only when a step tween finishes (in DoWait), so during a tween it still holds the
    /// square being left.
    /// </summary>
    private Position playerPos = new Position();
    /// <summary>
    /// Square of the last click; DoMove and DoWait compare queued steps against it.
    /// </summary>
    private Position targetPos = new Position();
    private UIPanel panel;
    private List<FogInfo> fogInfos = new List<FogInfo>();
    private List<CellInfo> cellInfos = new List<CellInfo>();
    private List<BarrierInfo> barrierInfos = new List<BarrierInfo>();
    private GameObject player;
    private TweenPosition playerMove;
    /// <summary>
    /// Square the running step tween is heading to; DoWait copies it into playerPos and sets it
    /// back to null.
    /// </summary>
    private Position nextPosition;
    /// <summary>
    /// Queue returned by the path finder; null until the first Move and after a path search that
    /// fails.
    /// </summary>
    private Queue<Position> steps;
    /// <summary>
    /// True only while a step tween runs, so clicks during a step are deferred instead of starting
    /// a second path.
    /// </summary>
    private bool isMoving = false;
    /// <summary>
    /// Set by a click during a step; DoWait then plans again from the square just reached.
    /// </summary>
    private bool needMove = false;
    /// <summary>
    /// When set, each revealed square also shows the walls between it and neighbours whose fog is
    /// already gone.
    /// </summary>
    private bool autoExpand = false;
    /// <summary>
    /// Set by OnClickCell and cleared by OnClickEmpty and Interact; makes the walk stop next to the
    /// target and interact with it.
    /// </summary>
    private bool interactWhenCompleted = false;
    /// <summary>
    /// Checked before each step; returning false ends the walk. DecreaseEndurance is called after
    /// each finished step. Both are optional.
    /// </summary>
    public System.Func<bool> TryDecreaseEndurance;
    public System.Action DecreaseEndurance;

    // object pool
    private Dictionary<string, List<GameObject>> objectPool = new Dictionary<string, List<GameObject>>();

    // record
    private BossTowerMapRecordVO playerRecord;

    // callback
    public System.Action SetBossStarCallback;

    /// <summary>
    /// Display, RecycleAll and the tweens all work under this panel.
    /// </summary>
    private void Awake()
    {
        panel = GetComponent<UIPanel>();
    }

    /// <summary>
    /// Stops any running step so it does not carry on while the component is disabled.
    /// </summary>
    void OnDisable()
    {
        Stop();
    }

    /// <summary>
    /// Recycling has to come before Display, so that Display's Spawn calls reuse the objects of the
    /// previous map. A null or empty soundName leaves the background music as it is.
    /// </summary>
    public void SetContent(BossTowerMapVO vo, BossTowerMapEnterVO enter, string soundName)
    {
        if (!string.IsNullOrEmpty(soundName))
        {
            SoundHelper.PlayBG(soundName);
        }
        mapVO = vo;
        // The boss is shown until UpdateState reports its square as interacted.
        hasBoss = true;
        RecycleAll();
        Display(mapVO, enter.indexState, enter.playerIndex);
    }
    /// <summary>
    /// Works in two passes. The first turns interacted non-boss squares into Empty in mapVO, so
    /// that path finding treats them as open; indices outside the map are skipped. The second hides
    /// the cells of those squares, while the boss cell keeps its object but gets endurance 0, loses
    /// its texture and fires SetBossStarCallback.
    /// </summary>
    public void UpdateState(BossTowerMapIndexState[] indexState)
    {
        for (var i = 0; i < indexState.Length; i++) {
            var index = indexState[i].index;
            if (index < 0 || index > mapVO.map.Length - 1) {
                continue;
            }
            if (indexState[i].state == BossTowerMapConfig.INTERACTED_STATE && mapVO.map[index].type != BossTowerMapVO.CellType.Boss) {
                mapVO.map[index].type = BossTowerMapVO.CellType.Empty;
            }
        }
        for (var i = 0; i < cellInfos.Count; i++) {
            // Same linear index as the map array: (3,2) with 8 columns is 19.
            var index = cellInfos[i].pos.x + cellInfos[i].pos.y * mapVO.column;
            for (var j = 0; j < indexState.Length; j++) {
                if (indexState[j].index == index && indexState[j].state == BossTowerMapConfig.INTERACTED_STATE) {
                    if (cellInfos[i].cellType != BossTowerMapVO.CellType.Boss && cellInfos[i].cell != null) {
                        cellInfos[i].cell.SetActive(false);
                        // Clearing the reference makes FindCell return null, so DoExplore cannot
                        // show this cell again.
                        cellInfos[i].cell = null;
                    }
                    if (cellInfos[i].cellType == BossTowerMapVO.CellType.Boss && cellInfos[i].cell != null) {
                        cellInfos[i].cell.GetComponent<BossTowerMapObject>().SetEndurance(0);
                        cellInfos[i].cell.GetComponent<BossTowerMapObject>().SetTextureActive(false);
                        hasBoss = false;
                        if (SetBossStarCallback != null) {
                            SetBossStarCallback();
                        }
                    }
                    // Only the first interacted entry for a square is acted on.
                    break;
                }
            }
        }
    }
    /// <summary>
    /// The pool is emptied first, then every BossTowerMapObject under the panel, inactive ones
    /// included, is deactivated and pooled by its type string. Objects made by CreateCell and the
    /// fog tiles all carry this component.
    /// </summary>
    private void RecycleAll()
    {
        objectPool.Clear();
        var objects = panel.GetComponentsInChildren<BossTowerMapObject>(true);
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].Clear();
            Recyle(objects[i].type, objects[i].gameObject);
        }
    }
    /// <summary>
    /// The grid size comes from mapVO, which SetContent sets to the same object as vo.
    /// </summary>
    private void Display(BossTowerMapVO vo, BossTowerMapIndexState[] indexState, int playerIndex)
    {
        // Empty tiles and fog go under this background root, which is reused if it exists; cells,
        // the player and walls go directly under the panel.
        Transform currentMapBackgroundRoot = panel.transform.Find(BossTowerMapConfig.backgroundName);
        if (currentMapBackgroundRoot == null)
        {
            GameObject rootObj = new GameObject(BossTowerMapConfig.backgroundName);
            currentMapBackgroundRoot = rootObj.transform;
            currentMapBackgroundRoot.parent = panel.transform;
            currentMapBackgroundRoot.localPosition = Vector3.zero;
            currentMapBackgroundRoot.localRotation = Quaternion.identity;
            currentMapBackgroundRoot.localScale = Vector3.one;
        }

        fogInfos.Clear();
        for (int i = 0; i < mapVO.row; i++)
        {
            for (int j = 0; j < mapVO.column; j++)
            {
                GameObject emptyObj = CreateCell(BossTowerMapVO.CellType.Empty, currentMapBackgroundRoot);
                // Centre of square (j,i): with width and height 100, (3,2) lands at (350, -250),
                // then mapStartPos is added.
                Vector3 pos = new Vector3(j * BossTowerMapConfig.width + BossTowerMapConfig.width / 2, -i * BossTowerMapConfig.height - BossTowerMapConfig.height / 2, 0);
                emptyObj.transform.localPosition = pos + BossTowerMapConfig.mapStartPos;
                // Names look like "3_2"; the same text is shown on the tile's label.
                emptyObj.name = j.ToString("D") + "_" + i.ToString("D");
                BindEvent(emptyObj, j, i, BossTowerMapVO.CellType.Empty, 0, OnClickEmpty);
                emptyObj.transform.Find("Label").GetComponent<UILabel>().text = emptyObj.name;

                // Fog does not go through CreateCell; a new fog is added under the background with
                // NGUITools.AddChild and tagged so RecycleAll can pool it.
                GameObject fog = Spawn(BossTowerMapVO.CellType.Fog.ToString());
                if (fog == null) {
                    fog = NGUITools.AddChild(currentMapBackgroundRoot.gameObject, Resources.Load("BossTower/Cell/Fog") as GameObject);
                    BossTowerMapObject obj = fog.AddComponent<BossTowerMapObject>();
                    obj.type = BossTowerMapVO.CellType.Fog.ToString();
                }
                fog.transform.localPosition = emptyObj.transform.localPosition;
                fog.name = emptyObj.name + "_Fog";

                Position fogPos = new Position();
                fogPos.x = j;
                fogPos.y = i;

                FogInfo fogInfo = new FogInfo();
                fogInfo.pos = fogPos;
                fogInfo.fog = fog;
                fogInfos.Add(fogInfo);
            }
        }

        cellInfos.Clear();
        // Map entries are row-major. The player index always gets a Player object whatever its
        // type; elsewhere, Empty and Player entries get no object.
        for (int i = 0; i < vo.map.Length; i++)
        {
            GameObject cell = null;
            if (i == playerIndex)
            {
                cell = CreateCell(BossTowerMapVO.CellType.Player, panel.transform);
            }
            else
            {
                if (vo.map[i].type == BossTowerMapVO.CellType.Empty || vo.map[i].type == BossTowerMapVO.CellType.Player)
                {
                    continue;
                }
                cell = CreateCell(vo.map[i].type, panel.transform);
            }

            // For example, index 19 with 8 columns gives x 3, y 2.
            int x = i % vo.column;
            int y = i / vo.column;

            Vector3 pos = new Vector3(x * BossTowerMapConfig.width + BossTowerMapConfig.width / 2, -y * BossTowerMapConfig.height - BossTowerMapConfig.height / 2, 0);
            cell.transform.localPosition = pos + BossTowerMapConfig.mapStartPos;
            cell.name = x + "_" + y + "_" + vo.map[i].type.ToString();

            // The player is kept out of cellInfos, so the fog logic never hides it.
            if (i == playerIndex)
            {
                player = cell;
                player.name = "Player";
                playerPos.x = x;
                playerPos.y = y;
                player.GetComponent<BossTowerMapObject>().SetPlayerIcon();
            }
            else
            {
                // Stove cells get no click handler.
                if (vo.map[i].type != BossTowerMapVO.CellType.Stove)
                {
                    BindEvent(cell, x, y, vo.map[i].type, vo.map[i].eventID, OnClickCell);
                }

                Position dstPos = new Position();
                dstPos.x = x;
                dstPos.y = y;

                CellInfo cellInfo = new CellInfo();
                cellInfo.pos = dstPos;
                cellInfo.cell = cell;
                // Cells start hidden; DoExplore shows them when their square is uncovered.
                cellInfo.cell.SetActive(false);
                cellInfo.cellType = vo.map[i].type;
                cellInfos.Add(cellInfo);

                // When there is no event, imageId is empty, TryParse fails and no card is set;
                // endurance is also left unset.
                GDS_TowerEvent gdsEvent = GDSProxy.Instance.GetBossTowerMapEvent(vo.map[i].eventID);
                string imageId = gdsEvent != null ? gdsEvent.imageId : string.Empty;
                int cardId = 0;
                if (vo.map[i].type == BossTowerMapVO.CellType.Monster && int.TryParse(imageId, out cardId))
                {
                    cell.GetComponent<BossTowerMapObject>().SetCardId(cardId);
                }
                else if (vo.map[i].type == BossTowerMapVO.CellType.Boss && int.TryParse(imageId, out cardId))
                {
                    if (hasBoss)
                    {
                        cell.GetComponent<BossTowerMapObject>().SetCardId(cardId);
                    }
                    else
                    {
                        cell.GetComponent<BossTowerMapObject>().SetTextureActive(false);
                    }
                }
                else if (vo.map[i].type == BossTowerMapVO.CellType.Treasure)
                {
                    cell.GetComponent<BossTowerMapObject>().SetMiscRes(imageId);
                }
                if (gdsEvent != null)
                {
                    cell.GetComponent<BossTowerMapObject>().SetEndurance(gdsEvent.cost);
                }
            }
        }

        Vector3 cellSize = BossTowerMapConfig.cellSize;
        barrierInfos.Clear();
        // Each wall joins two squares given as linear indices. Squares in the same column get a
        // horizontal wall, squares in the same row a vertical one.
        for (int i = 0; i < vo.barriers.Length; i++)
        {
            int x1 = vo.barriers[i].cell1 % vo.column;
            int y1 = vo.barriers[i].cell1 / vo.column;
            int x2 = vo.barriers[i].cell2 % vo.column;
            int y2 = vo.barriers[i].cell2 / vo.column;
            GameObject barrier = null;
            if (x1 == x2)
            {
                barrier = CreateCell(BossTowerMapVO.CellType.WallHorizontal, panel.transform);
                // For example, (3,1) to (3,2) with 100-pixel cells gives (350, -100).
                Vector3 pos = new Vector3(x1 * cellSize.x + cellSize.x / 2, -y1 * cellSize.y, 0);
                barrier.transform.localPosition = pos;
                // Walls lower on the map get a higher sprite depth.
                barrier.transform.Find("Sprite").GetComponent<UISprite>().depth = 2 + y1 + y2;
            }
            else if (y1 == y2)
            {
                barrier = CreateCell(BossTowerMapVO.CellType.WallVertical, panel.transform);
                // For example, (2,1) to (3,1) gives (300, -150), the left edge of the second
                // square.
                Vector3 pos = new Vector3(x2 * cellSize.x, -y1 * cellSize.y - cellSize.y / 2, 0);
                barrier.transform.localPosition = pos;
                barrier.transform.Find("Sprite").GetComponent<UISprite>().depth = 2 + y1 + y2;
            }
            else
            {
                // A pair that shares neither row nor column is logged and gets no wall.
                Debug.LogError("BossTowerMap: barrier error, pos: " + vo.barriers[i].cell1 + " : " + vo.barriers[i].cell2);
            }

            if (barrier != null)
            {
                barrier.name = x1 + "_" + y1 + ":" + x2 + "_" + y2;
                Position src = new Position();
                src.x = x1;
                src.y = y1;
                Position dst = new Position();
                dst.x = x2;
                dst.y = y2;
                BarrierInfo barrierInfo = new BarrierInfo();
                barrierInfo.cell1 = src;
                barrierInfo.cell2 = dst;
                barrierInfo.barrier = barrier;
                // Walls start hidden; DoExplore shows one when exploring across it.
                barrierInfo.barrier.SetActive(false);
                barrierInfos.Add(barrierInfo);
            }
        }

        // Uncovers the starting square and its neighbours; Record does nothing if no record has
        // been set yet.
        Explore(playerPos, true);
    }

    /// <summary>
    /// Takes a pooled object of the type first. Otherwise it instantiates the prefab at
    /// "BossTower/Cell/" + type and tags it with a BossTowerMapObject so RecycleAll can pool it
    /// later. The result is reparented with an identity local transform and the root's layer.
    /// </summary>
    private GameObject CreateCell(BossTowerMapVO.CellType cellType, Transform root)
    {
        GameObject go = null;
        go = Spawn(cellType.ToString());
        if (go == null) {
            string path = "BossTower/Cell/" + cellType.ToString();
            go = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
            BossTowerMapObject obj = go.AddComponent<BossTowerMapObject>();
            obj.type = cellType.ToString();
        }
        if (go == null)
        {
            Debug.LogError("BossTower: haven't implement this type: " + cellType);
        }
        if (go != null)
        {
            go.transform.parent = root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = root.gameObject.layer;
        }
        return go;
    }

    /// <summary>
    /// Pooled objects keep their BossTowerMapCell, so the existing one is reused and all its fields
    /// are overwritten for the new square and handler.
    /// </summary>
    private void BindEvent(GameObject go, int x, int y, BossTowerMapVO.CellType type, int eventID, BossTowerMapCell.Callback callback)
    {
        BossTowerMapCell cell = go.GetComponent<BossTowerMapCell>();
        if (cell == null)
        {
            cell = go.AddComponent<BossTowerMapCell>();
        }
        cell.eventID = eventID;
        cell.cellType = type;
        cell.x = x;
        cell.y = y;
        cell.callback = callback;
    }

    /// <summary>
    /// When a step is running, only the target and needMove are set; DoWait plans the new path once
    /// the step ends. Clearing interactWhenCompleted means reaching this square triggers no
    /// interaction.
    /// </summary>
    private void OnClickEmpty(int x, int y, BossTowerMapVO.CellType type, int eventID)
    {
        SoundHelper.PlaySFX("UI/Button/Tap");
        interactWhenCompleted = false;
        targetPos.x = x;
        targetPos.y = y;
        if (isMoving)
        {
            needMove = true;
        }
        else
        {
            Move(x, y);
        }
    }

    /// <summary>
    /// Arms interactWhenCompleted, so the walk ends next to the target with an Interact call. A
    /// click made during a step is planned again by DoWait without ignoreDestination.
    /// </summary>
    private void OnClickCell(int x, int y, BossTowerMapVO.CellType type, int eventID)
    {
        SoundHelper.PlaySFX("UI/Button/Tap");
        interactWhenCompleted = true;
        targetPos.x = x;
        targetPos.y = y;
        if (isMoving)
        {
            needMove = true;
        }
        else
        {
            Move(x, y, true);
        }
    }

    /// <summary>
    /// The new path replaces any queued steps; a null path is logged and the player stays where it
    /// is.
    /// </summary>
    private void Move(int dstx, int dsty, bool ignoreDestination = false)
    {
        steps = BossTowerMapFindPath.FindPath(mapVO, playerPos.x, playerPos.y, dstx, dsty, ignoreDestination);
        if (steps != null)
        {
            DoMove();
        }
        else
        {
            Debug.LogWarning("Couldn't reach the point: " + dstx + " : " + dsty);
        }
    }

    /// <summary>
    /// Called directly by Move and as the onFinished callback of the wait tween. Each call either
    /// interacts, stops, or starts a single step tween whose end calls DoWait.
    /// </summary>
    private void DoMove(UITweener tweener = null)
    {
        playerMove = null;
        if (steps == null || steps.Count == 0) {
            return;
        }

        // For example, a click on an adjacent monster yields a one-step queue holding that square,
        // so the player interacts without moving.
        if (interactWhenCompleted && steps.Count == 1 && steps.Peek().x == targetPos.x && steps.Peek().y == targetPos.y)
        {
            Interact(targetPos);
            return;
        }

        // When endurance runs out, the walk stops with isMoving false and the rest of the queue
        // unused until the next click replaces it.
        if (TryDecreaseEndurance != null && !TryDecreaseEndurance())
        {
            return;
        }

        isMoving = true;
        nextPosition = steps.Dequeue();

        Vector3 dst = new Vector3(nextPosition.x * BossTowerMapConfig.width + BossTowerMapConfig.width / 2, -nextPosition.y * BossTowerMapConfig.height - BossTowerMapConfig.height / 2, 0);
        // Uses the same square-centre formula as Display.
        playerMove = TweenPosition.Begin(player, moveTime, dst + BossTowerMapConfig.mapStartPos);
        playerMove.onFinished = DoWait;

        SoundHelper.PlaySFX("SFX/BossTower/Move");
    }

    /// <summary>
    /// Runs when a step tween ends. It commits the step, charges endurance, reports BTM_MOVE with
    /// the new index and uncovers the surroundings. Then it plans again if a click came during the
    /// step, interacts if only the target is left, or starts the wait tween that leads to DoMove.
    /// </summary>
    private void DoWait(UITweener tweener = null)
    {
        playerMove = null;
        if (nextPosition != null)
        {
            playerPos.x = nextPosition.x;
            playerPos.y = nextPosition.y;
            nextPosition = null;
        }
        if (DecreaseEndurance != null)
        {
            DecreaseEndurance();
        }

        if (actionHandler != null)
        {
            InteractInfo info = new InteractInfo();
            info.to = playerPos.x + playerPos.y * mapVO.column;
            actionHandler.handleAction(BTM_MOVE, info, this);
        }

        isMoving = false;
        Explore(playerPos);
        if (needMove)
        {
            needMove = false;
            Move(targetPos.x, targetPos.y);
        }
        else if (interactWhenCompleted && steps.Count == 1 && steps.Peek().x == targetPos.x && steps.Peek().y == targetPos.y)
        {
            // For example, from (2,2) toward a monster at (4,2), after the step to (3,2) the queue
            // holds only (4,2), so the interaction happens from (3,2).
            Interact(targetPos);
        }
        else if (steps.Count > 0)
        {
            // delay next move
            playerMove = TweenPosition.Begin(player, waitTime, player.transform.localPosition);
            // DoMove then takes the next queued step after the pause.
            playerMove.onFinished = DoMove;
        }
    }

    /// <summary>
    /// Acts only while a move or wait tween exists. playerPos still holds the square the step
    /// started from, because only DoWait updates it.
    /// </summary>
    public void Stop()
    {
        if (playerMove != null)
        {
            playerMove.ResetToBegin();
            isMoving = false;
        }
    }

    /// <summary>
    /// Records the square, then uncovers it and its four orthogonal neighbours; diagonal squares
    /// stay fogged. At (0,0), the left and upper neighbours fall outside the grid and are skipped.
    /// </summary>
    private void Explore(Position pos, bool needRecord = true)
    {
        // center cell
        Record(pos, needRecord);
        // This local shadows the targetPos field. One object is reused for each neighbour, which
        // works because the helpers only compare its coordinates.
        Position targetPos = new Position();
        targetPos.x = pos.x;
        targetPos.y = pos.y;
        DoExplore(pos, targetPos);

        // four sides
        targetPos.x = pos.x - 1;
        targetPos.y = pos.y;
        DoExplore(pos, targetPos);
        targetPos.x = pos.x + 1;
        targetPos.y = pos.y;
        DoExplore(pos, targetPos);
        targetPos.x = pos.x;
        targetPos.y = pos.y - 1;
        DoExplore(pos, targetPos);
        targetPos.x = pos.x;
        targetPos.y = pos.y + 1;
        DoExplore(pos, targetPos);
    }

    /// <summary>
    /// A wall between source and target blocks sight: the wall is shown and the target keeps its
    /// fog. Otherwise the fog is hidden, the cell shown, and a boss texture follows hasBoss.
    /// </summary>
    private void DoExplore(Position source, Position target)
    {
        if (target.x < 0 || target.x >= mapVO.column || target.y < 0 || target.y >= mapVO.row)
        {
            return;
        }
        GameObject barrier = FindBarrier(source, target);
        if (barrier != null)
        {
            barrier.SetActive(true);
        }
        else
        {
            GameObject fog = FindFog(target);
            if (fog != null)
            {
                fog.SetActive(false);
            }
            GameObject cell = FindCell(target);
            if (cell != null)
            {
                cell.SetActive(true);
            }
            GameObject boss = FindBoss(target);
            if (boss != null)
            {
                boss.GetComponent<BossTowerMapObject>().SetTextureActive(hasBoss);
            }
            if (autoExpand)
            {
                ExploreExtend(target);
            }
        }
    }

    /// <summary>
    /// Checks the four neighbours of a square that has just been uncovered.
    /// </summary>
    private void ExploreExtend(Position pos)
    {
        // four sides
        Position targetPos = new Position();
        targetPos.x = pos.x - 1;
        targetPos.y = pos.y;
        DoExploreExtend(pos, targetPos);
        targetPos.x = pos.x + 1;
        targetPos.y = pos.y;
        DoExploreExtend(pos, targetPos);
        targetPos.x = pos.x;
        targetPos.y = pos.y - 1;
        DoExploreExtend(pos, targetPos);
        targetPos.x = pos.x;
        targetPos.y = pos.y + 1;
        DoExploreExtend(pos, targetPos);
    }

    /// <summary>
    /// Only shows walls toward neighbours whose fog is no longer active in the hierarchy; it never
    /// removes fog.
    /// </summary>
    private void DoExploreExtend(Position source, Position target)
    {
        if (target.x < 0 || target.x >= mapVO.column || target.y < 0 || target.y >= mapVO.row)
        {
            return;
        }

        GameObject fog = FindFog(target);
        if (fog != null)
        {
            if (!fog.activeInHierarchy)
            {
                GameObject barrier = FindBarrier(source, target);
                if (barrier != null)
                {
                    barrier.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Linear scan of cellInfos; null when the square holds no boss.
    /// </summary>
    private GameObject FindBoss(Position target)
    {
        for (int i = 0; i < cellInfos.Count; i++)
        {
            if (cellInfos[i].pos.x == target.x && cellInfos[i].pos.y == target.y && cellInfos[i].cellType == BossTowerMapVO.CellType.Boss)
            {
                return cellInfos[i].cell;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first cell at the square, which is null after UpdateState has cleared it. The
    /// player is not found here.
    /// </summary>
    private GameObject FindCell(Position target)
    {
        for (int i = 0; i < cellInfos.Count; i++)
        {
            if (cellInfos[i].pos.x == target.x && cellInfos[i].pos.y == target.y)
            {
                return cellInfos[i].cell;
            }
        }
        return null;
    }

    /// <summary>
    /// Linear scan of the row * column fog entries.
    /// </summary>
    private GameObject FindFog(Position target)
    {
        for (int i = 0; i < fogInfos.Count; i++)
        {
            if (fogInfos[i].pos.x == target.x && fogInfos[i].pos.y == target.y)
            {
                return fogInfos[i].fog;
            }
        }
        return null;
    }

    /// <summary>
    /// Checks both orders, so the wall is found whichever side the player approaches from.
    /// </summary>
    private GameObject FindBarrier(Position source, Position target)
    {
        for (int i = 0; i < barrierInfos.Count; i++)
        {
            BarrierInfo barrier = barrierInfos[i];
            if (barrier.cell1.x == source.x && barrier.cell1.y == source.y && barrier.cell2.x == target.x && barrier.cell2.y == target.y)
            {
                return barrier.barrier;
            }
            if (barrier.cell1.x == target.x && barrier.cell1.y == target.y && barrier.cell2.x == source.x && barrier.cell2.y == source.y)
            {
                return barrier.barrier;
            }
        }
        return null;
    }

    /// <summary>
    /// Clearing the queue stops DoMove and DoWait from taking further steps. For example, with the
    /// player at (3,2), the target at (4,2) and 8 columns, the report carries to 19 and target 20.
    /// </summary>
    private void Interact(Position target)
    {
        interactWhenCompleted = false;
        Debug.LogWarning("Interact with " + target.x + " : " + target.y);
        steps.Clear();

        if (actionHandler != null)
        {
            InteractInfo info = new InteractInfo();
            info.to = playerPos.x + playerPos.y * mapVO.column;
            info.target = target.x + target.y * mapVO.column;
            actionHandler.handleAction(BTM_INTERACT, info, this);
        }
    }

    /// <summary>
    /// Returns and activates the first pooled object of the type, or null when there is none. A
    /// type's list is removed once empty, so ContainsKey always means at least one object is
    /// waiting.
    /// </summary>
    private GameObject Spawn(string type)
    {
        if (objectPool.ContainsKey(type))
        {
            GameObject go = objectPool[type][0];
            bool success = objectPool[type].Remove(go);
            if (!success)
            {
                Debug.LogError("BossTowerMap Spawn: " + go.name + " " + go.GetInstanceID() + " didn't exist in pool!");
            }
            if (objectPool[type].Count == 0)
            {
                objectPool.Remove(type);
            }
            go.SetActive(true);
            return go;
        }
        return null;
    }

    /// <summary>
    /// Pooled objects are deactivated but keep their parent and position.
    /// </summary>
    private void Recyle(string type, GameObject go)
    {
        if (!objectPool.ContainsKey(type))
        {
            List<GameObject> list = new List<GameObject>();
            objectPool.Add(type, list);
        }
        go.SetActive(false);
        objectPool[type].Add(go);
    }

    /// <summary>
    /// Drops the in-memory record and both saved keys for the current player and world.
    /// </summary>
    public void ClearExplored()
    {
        playerRecord = null;
        PlayerPrefs.DeleteKey(GetLevelKey());
        PlayerPrefs.DeleteKey(GetRecordKey());
    }

    /// <summary>
    /// Does nothing when needRecord is false or no record exists, and skips squares already stored.
    /// A copy is stored because callers pass playerPos, which changes as the player moves.
    /// </summary>
    private void Record(Position pos, bool needRecord)
    {
        if (!needRecord || playerRecord == null)
        {
            return;
        }
        for (int i = 0; i < playerRecord.exploredPositions.Count; i++)
        {
            if (pos.x == playerRecord.exploredPositions[i].x && pos.y == playerRecord.exploredPositions[i].y)
            {
                return;
            }
        }
        Position recordPos = new Position();
        recordPos.x = pos.x;
        recordPos.y = pos.y;
        playerRecord.exploredPositions.Add(recordPos);
    }

    /// <summary>
    /// Call after SetContent: Explore reads mapVO and the fog, cell and wall lists it builds. A
    /// saved record is replayed without being recorded again only if it matches this tower and
    /// floor and inProgress is set; in every other case a new record is started with the current
    /// square.
    /// </summary>
    public void RestoreExplored(int towerId, int floorId, bool inProgress)
    {
        playerRecord = Read(towerId, floorId);
        if (inProgress && playerRecord != null)
        {
            for (int i = 0; i < playerRecord.exploredPositions.Count; i++)
            {
                Explore(playerRecord.exploredPositions[i], false);
            }
        }
        else
        {
            playerRecord = new BossTowerMapRecordVO();
            playerRecord.towerId = towerId;
            playerRecord.floorId = floorId;
            playerRecord.exploredPositions = new List<Position>();
            Record(playerPos, true);
        }
    }

    /// <summary>
    /// Writes nothing when no square has been explored. The level value lets Read reject a record
    /// saved for another tower or floor.
    /// </summary>
    public void SaveExplored()
    {
        if (playerRecord == null || playerRecord.exploredPositions == null || playerRecord.exploredPositions.Count == 0)
        {
            return;
        }
        string level = GetLevelValue(playerRecord.towerId, playerRecord.floorId);
        PlayerPrefs.SetString(GetLevelKey(), level);
        string record = JsonFx.Json.JsonWriter.Serialize(playerRecord);
        PlayerPrefs.SetString(GetRecordKey(), record);
    }

    /// <summary>
    /// Packs explored squares into one uint per 32 squares, rounded up: a 5 by 8 map gives 2 words.
    /// For example, (1,4) with 8 columns is offset 33, which sets bit 1 of word 1. An empty list
    /// comes back when there is no record or no map.
    /// </summary>
    public ICollection<uint> GetExplored()
    {
        List<uint> field = new List<uint>();
        if (playerRecord == null || playerRecord.exploredPositions == null || playerRecord.exploredPositions.Count == 0)
        {
            return field;
        }
        if (mapVO == null)
        {
            return field;
        }
        for (int i = 0; i < mapVO.row * mapVO.column; i += 32)
        {
            field.Add(0);
        }
        for (int i = 0; i < playerRecord.exploredPositions.Count; i++)
        {
            int offset = playerRecord.exploredPositions[i].x + playerRecord.exploredPositions[i].y * mapVO.column;
            int index = offset / 32;
            if (index >= 0 && index < field.Count)
            {
                field[index] |= (uint)(1 << (offset % 32 & 0x1f));
            }
        }
        return field;
    }

    /// <summary>
    /// Returns the saved record only when both keys exist and the stored level equals
    /// "tower|floor"; otherwise null.
    /// </summary>
    private BossTowerMapRecordVO Read(int towerId, int floorId)
    {
        string level = GetLevelValue(towerId, floorId);
        if (PlayerPrefs.HasKey(GetLevelKey()) && PlayerPrefs.HasKey(GetRecordKey()) && PlayerPrefs.GetString(GetLevelKey()) == level)
        {
            string record = PlayerPrefs.GetString(GetRecordKey());
            return JsonFx.Json.JsonReader.Deserialize<BossTowerMapRecordVO>(record);
        }
        return null;
    }

    /// <summary>
    /// For example, uid 42 in world 3 gives "BOSSTOWERMAP_LEVEL|42|3". There is one key per player
    /// and world, so saving another floor overwrites it.
    /// </summary>
    private string GetLevelKey()
    {
        PlayerInfo playerInfo = PlayerInfoProxy.Instance().data;
        return BossTowerMapConfig.PLAYERPREFS_LEVEL + BossTowerMapConfig.PLAYERPREFS_SEPARATOR + playerInfo.uid + BossTowerMapConfig.PLAYERPREFS_SEPARATOR + playerInfo.worldId;
    }

    /// <summary>
    /// For example, tower 1, floor 5 gives "1|5".
    /// </summary>
    private string GetLevelValue(int towerId, int floorId)
    {
        return towerId + BossTowerMapConfig.PLAYERPREFS_SEPARATOR + floorId;
    }

    /// <summary>
    /// Built like GetLevelKey with the record prefix, so both keys always refer to the same player
    /// and world.
    /// </summary>
    private string GetRecordKey()
    {
        PlayerInfo playerInfo = PlayerInfoProxy.Instance().data;
        return BossTowerMapConfig.PLAYERPREFS_RECORD + BossTowerMapConfig.PLAYERPREFS_SEPARATOR + playerInfo.uid + BossTowerMapConfig.PLAYERPREFS_SEPARATOR + playerInfo.worldId;
    }
}
