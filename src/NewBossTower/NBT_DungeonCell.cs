/*
 * Dungeon grid parts: a clickable cell component that raises an event carrying itself and keeps a
 * row/column node plus an index label, string constants for cell types, and a mutable coordinate
 * node that implements IPathNode.
 */
using UnityEngine;

namespace NewBossTower
{
	public class NBT_DungeonCell : BossTowerMapObject
	{

        public event System.Action<NBT_DungeonCell> OnClickEvent;
	

        public NBT_DungeonCell()
        {
        }

        /// <summary>
        /// X holds the row and Y the column, as NBT_DungeonView sets them.
        /// </summary>
        public DungeonNode Node { get; set; }

        /// <summary>
        /// Reuses the existing node instead of allocating a new one. The label is created lazily on
        /// the first call and shows x * 8 + y, e.g. (2, 3) gives "19".
        /// </summary>
        public void SetNode(int x, int y)
        {
            if (Node == null) {
                Node = new DungeonNode(x, y);

            }
            else {
                Node.SetNode(x, y);
            }

			if (lab_index == null) {
				lab_index = NGUITools.AddChild(gameObject).AddComponent<UILabel>();
				lab_index.font = Resources.Load<UIFont>("Font/DynamicFont");
				lab_index.transform.localScale = new Vector3(24,24,1f);
				lab_index.transform.localPosition = new Vector3(0,0,-10);

			}
			lab_index.text = x * 8 + y + "";
        }
		private UILabel lab_index;

        /// <summary>
        /// Subscribers receive this cell itself, so one handler can serve every cell.
        /// </summary>
        private void OnClick()
        {
            if (OnClickEvent != null) {
                OnClickEvent(this);
            }
        }
	
	}

    /// <summary>
    /// These strings are compared with the map's cell type strings and are also used as prefab
    /// names under BossTower/Cell.
    /// </summary>
    public class CellTypeName
    {
		public const string EMPTY = "Empty";
        public const string BATTLE = "Battle";
        public const string TREASURE = "Treasure";
        public const string MONSTER = "Monster";
        public const string BOSS = "Boss";
        public const string PLAYER = "Player";
        public const string STOVE = "Stove";
        public const string WALLHORIZONTAL = "WallHorizontal";
        public const string WALLVERTICAL = "WallVertical";
        public const string FOG = "Fog";
    }

    public class DungeonNode : IPathNode
    {
        public DungeonNode() : this(0, 0)
        {
        }

        public DungeonNode(int x, int y)
        {
            SetNode(x, y);
        }

        public DungeonNode(IPathNode node)
            : this(node.X, node.Y)
        {
        }

        public int X { get; set; }

        public int Y { get; set; }

        /// <summary>
        /// Returns this, so a caller can update and use the node in one expression.
        /// </summary>
        public DungeonNode SetNode(int x, int y)
        {
            X = x;
            Y = y;

            return this;
        }
    }
	
}
