/*
 * Builds and drives the new boss tower dungeon grid. SetContent stores the map and enter state and
 * starts a coroutine. Across many frames it clears the map root, lays an empty cell in every slot,
 * adds event cells except at indices in landState, places the player and draws barriers. Clicking
 * a cell finds a path past the stove cells and walks the player along it; after an event cell, the
 * proxy is asked to interact. Replies come through EventReceiver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NewBossTower
{
	public class NBT_DungeonView : MonoBehaviour,IEventReceiver {

        [SerializeField]
        private GameObject go_mapRoot;

        [SerializeField]
        private UIAtlas viewMainAtlas;

        [SerializeField]
        private NBT_QuestionView questionPrefab;

        [SerializeField]
        private NBT_RewardsPreview rewardsPrefab;

        /// <summary>
        /// Keyed by the flat index row * column + col; HideEventCells uses it to hide cells after
        /// an interaction.
        /// </summary>
        private Dictionary<int, NBT_DungeonCell> eventCells = new Dictionary<int, NBT_DungeonCell>();
        /// <summary>
        /// Holds only stove positions, and is passed to the path search as blocked nodes.
        /// </summary>
        private HashSet<IPathNode> barriers = new HashSet<IPathNode>();
        /// <summary>
        /// One empty cell per slot in index order, so allCells[i] is row i / column, col i %
        /// column.
        /// </summary>
        private List<NBT_DungeonCell> allCells;

        private IPathSearch pathSearch = new NBT_PathSearch();
        private Vector2 itemSize = new Vector2(100, 100);
        private NBT_QuestionView questionView;
        private NBT_RewardsPreview rewardPreview;
        /// <summary>
        /// True while MoveFromQueue is walking; click handlers return early while it is set.
        /// </summary>
        private bool inMove;

        private NewBossTowerGDS.NewbosstowerMapVO dungeonVO;
        private NewBossTowerData.EnterTowerVO enterTowerVO;

        private NBT_DungeonCell playerCell;
        private NBT_DungeonCell eventCell;

        /// <summary>
        /// Texture load here and revert in OnDisable are paired with each enable cycle.
        /// </summary>
        void OnEnable()
        {
            viewMainAtlas.SetOTATexture("OTABossTower_1", "4", AssetPoolId.DEFAULT, null);
            MainContainer.SetDefaultBackGround();
        }

        void OnDisable()
        {
            viewMainAtlas.RevertOTATexture();
        }


        public void SetContent(NewBossTowerGDS.NewbosstowerMapVO dungeonVO,NewBossTowerData.EnterTowerVO enterTowerVO)
        {
            this.dungeonVO = dungeonVO;
            this.enterTowerVO = enterTowerVO;
            StartCoroutine(IE_CreateAllGrids(dungeonVO));
        }

        #region interact logic

        private void Interact(NewBossTowerData.InteractVO interactVO)
        {
            // A boss interaction sends the player's cell index as both arguments and skips the
            // question, reward and hide handling.
            if (interactVO.type == "boss") {//interact with boss
                int cellIndex = GetCellIndex(playerCell.Node);
				Proxy.GetVsInfo(cellIndex, cellIndex);
                return;
            }

            // A question takes precedence; rewards are shown only when there is no question.
            if (interactVO.question != null) {
                ShowQuestion(interactVO.question);
            }
            else {
                ShowRewards(interactVO.rewards);
            }

            if (interactVO.indexState != null) {
                HideEventCells(interactVO.indexState.landState);
            }
        }

        /// <summary>
        /// 宝箱战斗结束，显示获得的奖励
        /// </summary>
        /// <param name="rewardsVO"></param>
        private void ShowRewardsPreview(NewBossTowerData.RewardsVO rewardsVO)
        {
            // The preview is created once, placed at z -400, and its exit button gives up the
            // dungeon.
            if (rewardPreview == null) {
                rewardPreview = NGUITools.AddChild(gameObject, rewardsPrefab.gameObject).GetComponent<NBT_RewardsPreview>();
                rewardPreview.transform.localPosition = new Vector3(0, 0, -400);
                rewardPreview.OnExitClickEvent += GiveupDungeon;
            }

            rewardPreview.SetContent(rewardsVO.rewards);
        }

        /// <summary>
        /// 与怪物/事件交互后，获得聚灵石的状态之后，隐藏该点位
        /// </summary>
        /// <param name="triggedEvent"></param>
        private void HideEventCells(int[] triggedEvent)
        {
            // Null or empty input does nothing; indices that have no event cell (empty, stove or
            // skipped) are ignored below.
            if (triggedEvent == null || triggedEvent.Length <= 0) {
                return;
            }

            foreach (var item in triggedEvent) {
                if (eventCells.ContainsKey(item)) {
                    eventCells[item].gameObject.SetActive(false);
                }
            }
        }

        private void ShowQuestion(NewBossTowerData.QuestionVO questionVO)
        {
            if (questionView == null) {
                questionView = NGUITools.AddChild(gameObject, questionPrefab.gameObject).GetComponent<NBT_QuestionView>();
                // Offsets z by -400 from the prefab's own position, whereas the rewards preview
                // sets an absolute position.
                questionView.transform.localPosition += new Vector3(0, 0, -400);
            }
            questionView.SetContent(questionVO);
        }

        private void ShowRewards(QuestRewardNewVO[] rewards)  
        {
            // Null rewards show nothing; otherwise each reward's extra item is copied into the
            // gift for the notification.
            if (rewards != null) {
				var vo = new GiftVO();
				vo.ConfrimString = null;
				vo.reward = new RewardVO ();
                vo.reward.extra = System.Array.ConvertAll<QuestRewardNewVO, RewardItemVO>(rewards, (lhs) => lhs.extra);
		ApplicationFacade.Instance.SendNotification("show_anniversary_gift_view", vo);
            }
        }

        #endregion

        #region grid

        private IEnumerator IE_CreateAllGrids(NewBossTowerGDS.NewbosstowerMapVO dungeonVO)
        {
            if (dungeonVO == null) {
                yield break;
            }

            var trans = go_mapRoot.transform;
            // Removes one child per frame until the root is empty, before rebuilding.
            while (trans.childCount > 0) {
                DestroyImmediate(trans.GetChild(0).gameObject);
                yield return null;
            }

            DrawAllEmptyCell(dungeonVO.row, dungeonVO.column);
            yield return null;

            int curIndex = 0;
            int curRow = 0;
            int curCol = 0;
            var mapVO = dungeonVO.map;
            int columns = dungeonVO.column;
            NewBossTowerGDS.NBT_MapCellVO curCellVO = null;
            NBT_DungeonCell cellTemp = null;

            eventCells.Clear();
            barriers.Clear();

            // One map entry is handled per frame. Row and column come from the flat index, e.g.
            // with 8 columns index 19 gives row 2, col 3.
            while (curIndex < mapVO.Length) {
				// 跳过已交互过的事件点位,三种类型的 态势、镜头、聚灵石
				if(enterTowerVO.landState == null || !enterTowerVO.landState.Contains(curIndex))
				{
	                curRow = curIndex / columns;
	                curCol = curIndex % columns;
	                curCellVO = mapVO[curIndex];
	
	                // Empty and Player entries get no event cell; the player icon is drawn
	                // separately from playerIndex.
	                if (curCellVO.type != CellTypeName.EMPTY && curCellVO.type != CellTypeName.PLAYER) {
	                    cellTemp = CreateEventGrid(curRow, curCol, curCellVO);
	                    cellTemp.SetNode(curRow, curCol);
	
	                    // Stoves block paths and are not clickable; every other event type
	                    // triggers TriggerCellEvent and is recorded by index.
	                    if (curCellVO.type == CellTypeName.STOVE) {
	                        barriers.Add(new DungeonNode(curRow, curCol));
	                    }
	                    else {
	                        cellTemp.OnClickEvent += TriggerCellEvent;
	                        eventCells.Add(curIndex, cellTemp);
	                    }
	                }
				}

                curIndex++;
                yield return null;
            }

            // The player's start node comes from the empty cell at playerIndex, so
            // DrawAllEmptyCell must have run first.
            var playerNode = allCells[enterTowerVO.playerIndex].Node;

            DrawPlayerIcon(playerNode);
            yield return null;

            var barriersVO = dungeonVO.barriers;
            // Barriers sit under their own child at z -1, apart from the cells.
            var barriersRoot = NGUITools.AddChild(go_mapRoot);
            barriersRoot.name = "Barriers";
            barriersRoot.transform.localPosition += new Vector3(0, 0, -1);
            for (int i = 0; i < barriersVO.Length; i++) {
                CreateBarrier(barriersRoot, barriersVO[i]);
            }
        }

        private void DrawAllEmptyCell(int rows, int columns)
        {
            // rows * columns slots, e.g. 6 x 8 gives 48 cells.
            var length = rows * columns;
            var prefab = Resources.Load("BossTower/Cell/Empty") as GameObject;
            NBT_DungeonCell cell = null;
            if (allCells == null) {
                allCells = new List<NBT_DungeonCell>();
            }
            else {
                allCells.Clear();
            }
            for (int i = 0; i < length; i++) {
                cell = DrawEmptyCell(i / columns, i % columns, prefab);
                allCells.Add(cell);
            }
        }

        NBT_DungeonCell DrawEmptyCell(int row, int column,GameObject prefab)
        {
            var cellPerfab = prefab;
            var cellObj = NGUITools.AddChild(go_mapRoot, cellPerfab);
            cellObj.name = row.ToString() + "_" + column.ToString();
            var eventCell = cellObj.AddComponent<NBT_DungeonCell>();
            eventCell.type = CellTypeName.EMPTY;
            eventCell.SetNode(row, column);
            // Empty cells route clicks straight to movement, with no interaction afterwards.
            eventCell.OnClickEvent += CellClickHandler;
            SetCellPosition(row, column, cellObj.transform);
            return eventCell;
        }

        NBT_DungeonCell CreateEventGrid(int row, int column, NewBossTowerGDS.NBT_MapCellVO cellVO)
        {
            // The prefab is chosen by type name, e.g. "BossTower/Cell/Treasure".
            var cellPerfab = Resources.Load("BossTower/Cell/" + cellVO.type) as GameObject;
            var cellObj = NGUITools.AddChild(go_mapRoot, cellPerfab);
            cellObj.name = row.ToString() + "_" + column.ToString() + "_" + cellVO.type;
            var eventCell = cellObj.AddComponent<NBT_DungeonCell>();
            eventCell.type = cellVO.type;
            SetCellTexture(eventCell, cellVO);
            SetCellPosition(row, column, cellObj.transform);
            return eventCell;
        }

        private void SetCellPosition(int row, int column, Transform trans)
        {
            // Columns run along +x and rows down -y, 100 units apart; e.g. row 2, col 3 goes to
            // (300, -200).
            trans.localPosition = new Vector3(column * itemSize.x, -row * itemSize.y);
        }

        private BossTowerMapObject CreateBarrier(GameObject root, NewBossTowerGDS.NBT_BarriersCellVO barrierVO)
        {
            var cell1 = allCells[barrierVO.cell1];
            var cell2 = allCells[barrierVO.cell2];
            // The sum of the two cell positions; halved below, it gives the midpoint between them,
            // e.g. (0,0) and (100,0) give (50,0).
            var diffrenceVector = (Vector2)cell2.transform.localPosition + (Vector2)cell1.transform.localPosition;

            GameObject cellPrefab;
            // Type 2 is a one-way door. Indices that differ by 1 are side by side in a row and get
            // a vertical wall; others get a horizontal one. With 8 columns, cells 10 and 11 get a
            // vertical wall and 10 and 18 a horizontal one.
            if (barrierVO.type == 2) {
                cellPrefab = Resources.Load("BossTower/Cell/One-Way Door") as GameObject;
            }
            else if (barrierVO.cell2 - barrierVO.cell1 == 1) {
                cellPrefab = Resources.Load("BossTower/Cell/WallVertical") as GameObject;
            }
            else {
                cellPrefab = Resources.Load("BossTower/Cell/WallHorizontal") as GameObject;
            }

            var go = NGUITools.AddChild(root, cellPrefab);
            go.name = barrierVO.cell1.ToString() + "_" + barrierVO.cell2.ToString();

            var barrier = go.AddComponent<BossTowerMapObject>();
            barrier.transform.localPosition = (Vector2)diffrenceVector * 0.5f;

            if (barrierVO.type == 2) {//single direction door
                // Rotates the door to point from cell1 to cell2: +x keeps 0, up gives -90, down
                // (next row) gives 90, and -x gives 180.
                var normalize = ((Vector2)cell2.transform.localPosition - (Vector2)cell1.transform.localPosition).normalized;
                var euler = Vector3.zero;
                if (Mathf.Abs(normalize.y - 1) < float.Epsilon) {
                    euler.z = -90;
                }
                else if (Mathf.Abs(normalize.y + 1) < float.Epsilon) {
                    euler.z = 90;
                }
                else if (Mathf.Abs(normalize.x + 1) < float.Epsilon) {
                    euler.z = 180;
                }

                barrier.transform.localRotation = Quaternion.Euler(euler);
            }
            return barrier;
        }

        private void DrawPlayerIcon(IPathNode node)
        {
            // The player icon is created once; later calls only move it and update its node.
            if (playerCell == null) {
                var cellPerfab = Resources.Load("BossTower/Cell/Player") as GameObject;
                var cellObj = NGUITools.AddChild(go_mapRoot, cellPerfab);
                var eventCell = cellObj.AddComponent<NBT_DungeonCell>();
                eventCell.type = CellTypeName.PLAYER;
                eventCell.SetPlayerIcon();
                playerCell = eventCell;
            }
            playerCell.SetNode(node.X, node.Y);
            SetCellPosition(node.X, node.Y, playerCell.transform);

            UpdateFog(node);
        }

        private void UpdateFog(IPathNode node, int disableSize = 1)
        {
        }

        private void SetCellTexture(BossTowerMapObject dungeonCell,NewBossTowerGDS.NBT_MapCellVO cellVO)
        {
            // Monster and boss cells parse the event's imageId as a card id; treasure cells use it
            // as a resource name. A missing event leaves monster and boss cells without a card id.
            var eventVO = GDSProxy.Instance.GetBossTowerMapEvent(cellVO.eventID);
            string arg = eventVO != null ? eventVO.imageId : string.Empty;
			int intArg = 0;
            if (cellVO.type == BossTowerMapVO.CellType.Monster.ToString() && int.TryParse(arg, out intArg)) {
                dungeonCell.SetCardId(intArg);
               
            }
            else if (cellVO.type == BossTowerMapVO.CellType.Boss.ToString() && int.TryParse(arg, out intArg)) {
                dungeonCell.SetCardId(intArg);
             
            }
            else if (cellVO.type == BossTowerMapVO.CellType.Treasure.ToString()) {
                dungeonCell.SetMiscRes(arg);
               
            }
        }

        #endregion

        #region path line

        private void CellClickHandler(NBT_DungeonCell clickCell)
        {
            if (inMove) return;

            // The path runs from the player's node to the clicked node, with the stove set as
            // blocked nodes.
            var movePath = pathSearch.GetPath(playerCell.Node, clickCell.Node, barriers);
            StartCoroutine(MoveFromQueue(movePath));
        }

        private IEnumerator MoveFromQueue(Queue<IPathNode> movePath)
        {
            // Each dequeued node redraws the player, then waits 0.2 s; e.g. a 5-step path takes
            // about 1 s.
            inMove = true;

            IPathNode curNode = null;
            WaitForSeconds waitSeconds = new WaitForSeconds(0.2f);
            while (movePath.Count > 0) {
                curNode = movePath.Dequeue();
                DrawPlayerIcon(curNode);
                yield return waitSeconds;
            }
            inMove = false;

            // Runs after arrival, so any pending interaction uses the player's final cell.
            CellEventHandler();
        }

        private void TriggerCellEvent(NBT_DungeonCell clickCell)
        {
            if (clickCell.type == CellTypeName.STOVE || inMove) {
                return;
            }

            // Stored before moving, so CellEventHandler can interact with this cell once the walk
            // ends.
            eventCell = clickCell;
            CellClickHandler(clickCell);
        }

        private void CellEventHandler()
        {
            if (eventCell != null) {
                // Sends the player's and the target's flat indices, then clears eventCell so later
                // plain moves trigger nothing.
                Proxy.Interact(GetCellIndex(playerCell.Node), GetCellIndex(eventCell.Node));
            }

            eventCell = null;
        }

        #endregion

        private int GetCellIndex(DungeonNode node)
        {
            // Flat index from the row (X) and column (Y); e.g. 8 columns and node (2, 3) give 19.
            return dungeonVO.column * node.X + node.Y;
        }

        public void EventReceiver(string type, object message)
        {
            switch (type) {
                case "nbt_show_rewards":
                    ShowRewardsPreview(message as NewBossTowerData.RewardsVO);
                    break;

                case " newbosstower_dungeon_interact":
                    Interact(message as NewBossTowerData.InteractVO);
                    break;

                case "newbosstower_back_button":
                    if (enterTowerVO != null) {
                        // Leaving sends the player's index with -1 as the target, then drops the
                        // stored map and enter data; the cells stay in place.
                        Proxy.Interact(GetCellIndex(playerCell.Node),-1);
                        Release();
                    }
                    break;
            }
        }

        void Release()
        {
            dungeonVO = null;
            enterTowerVO = null;
        }

        void GiveupDungeon()
        {
            Proxy.Giveup();
        }

        public NewBossTowerProxy Proxy
        {
            get
            {
                // Looks up the proxy by name on every access.
                return ApplicationFacade.Instance.RetrieveProxy("newbosstowermediator") as NewBossTowerProxy;
            }
        }


	}
}
