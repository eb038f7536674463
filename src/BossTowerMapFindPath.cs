/*
 * Finds a step-minimal route on a rectangular tile grid with an A*-style search that moves only to
 * the four orthogonal neighbours. FindPath keeps an open and a closed list of Node objects. Each
 * round it closes the open node with the lowest f and passes every in-bounds neighbour to
 * TryToAddNext. TryToAddNext scores the neighbour through CreateNode and UpdateGH, and rejects it
 * if the cell is occupied or a barrier separates it from its parent. Cells are addressed as y *
 * column + x both in the cell array and in the barrier pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossTowerMapFindPath
{
    private class Node
    {
        public int x;
        public int y;
        public Node parent;
        public int g;
        public int h;

        public int f {
            get { return g + h; }
        }

        public Node(int x, int y, Node parent)
        {
            this.x = x;
            this.y = y;
            this.parent = parent;
        }
    }

    /// <summary>
    /// Returns the steps from source to destination in walking order, without the source cell, or
    /// null when no route is found. x is bounded by map.column and y by map.row. When
    /// ignoreDestination is true, the destination cell may be entered even if it is neither Empty
    /// nor Player.
    /// </summary>
    public static Queue<BossTowerMap.Position> FindPath(BossTowerMapVO map, int srcx, int srcy, int dstx, int dsty, bool ignoreDestination)
    {
        List<Node> openlist = new List<Node>();
        List<Node> closelist = new List<Node>();
        Node src = CreateNode(srcx, srcy, null, dstx, dsty);
        openlist.Add(src);

        // The search stops as soon as the destination is added to the open list, not when it is
        // closed, or when the open list runs dry.
        while (openlist.Count != 0 && !IsInList(dstx, dsty, openlist))
        {
            Node min = null;
            int tempF = int.MaxValue;

            for (int i = 0; i < openlist.Count; i++)
            {
                // Because the comparison is strict, the earliest-added node wins among nodes with
                // equal f.
                if (tempF > openlist[i].f)
                {
                    tempF = openlist[i].f;
                    min = openlist[i];
                }
            }
            openlist.Remove(min);
            closelist.Add(min);

            if (min.x - 1 >= 0 && !IsInList(min.x - 1, min.y, closelist))
            {
                TryToAddNext(min.x - 1, min.y, min, openlist, map.barriers, dstx, dsty, map.map, ignoreDestination, map.column);
            }
            if (min.x + 1 < map.column && !IsInList(min.x + 1, min.y, closelist))
            {
                TryToAddNext(min.x + 1, min.y, min, openlist, map.barriers, dstx, dsty, map.map, ignoreDestination, map.column);
            }
            if (min.y - 1 >= 0 && !IsInList(min.x, min.y - 1, closelist))
            {
                TryToAddNext(min.x, min.y - 1, min, openlist, map.barriers, dstx, dsty, map.map, ignoreDestination, map.column);
            }
            if (min.y + 1 < map.row && !IsInList(min.x, min.y + 1, closelist))
            {
                TryToAddNext(min.x, min.y + 1, min, openlist, map.barriers, dstx, dsty, map.map, ignoreDestination, map.column);
            }
        }

        Stack<Node> result = new Stack<Node>();
        for (int i = 0; i < openlist.Count; i++)
        {
            if (openlist[i].x == dstx && openlist[i].y == dsty)
            {
                // The walk stops before the source node, whose parent is null. So a source equal
                // to the destination gives an empty stack and the not-found result.
                for (Node node = openlist[i]; node.parent != null; node = node.parent)
                {
                    result.Push(node);
                }
            }
        }
        if (result.Count != 0)
        {
            string str = result.Count.ToString() + " dst: " + dstx + ":" + dsty + "\n";
            Queue<BossTowerMap.Position> ret = new Queue<BossTowerMap.Position>();
            // Enumerating a stack starts from the last node pushed, which is the step next to the
            // source, so the queue is in walking order. For example, source (0,0) to (2,0) on an
            // open row gives (1,0) then (2,0).
            foreach (Node node in result)
            {
                str = str + node.x + ":" + node.y + "\n";
                BossTowerMap.Position pos = new BossTowerMap.Position();
                pos.x = node.x;
                pos.y = node.y;
                ret.Enqueue(pos);
            }
            Debug.Log(str);
            return ret;
        }
        else
        {
            Debug.Log("not found");
            return null;
        }
    }

    private static Node CreateNode(int x, int y, Node parent, int dstx, int dsty)
    {
        Node node = new Node(x, y, parent);
        UpdateGH(node, dstx, dsty);
        return node;
    }

    private static void UpdateGH(Node node, int dstx, int dsty)
    {
        // g counts ancestors, so it equals the number of steps along the current parent chain; h
        // is the Manhattan distance. For example, node (1,0) with the source as parent, heading
        // for (2,0), gets g 1, h 1 and f 2.
        int g = 0;
        for (Node tmp = node.parent; null != tmp; tmp = tmp.parent)
        {
            g++;
        }
        node.g = g;

        int h = Mathf.Abs(dstx - node.x) + Mathf.Abs(dsty - node.y);
        node.h = h;
    }

    private static ICollection<Node> Search(Node node, List<Node> openlist, List<Node> closelist, int dstx, int dsty)
    {
        // Returns the destination's open-list chain as an array that starts at the source, because
        // Stack.ToArray lists the last pushed item first. Returns null if the destination is not
        // open.
        for (int i = 0; i < openlist.Count; i++)
        {
            if (openlist[i].x == dstx && openlist[i].y == dsty)
            {
                Stack<Node> result = new Stack<Node>();
                for (Node tmp = openlist[i]; null != tmp; tmp = tmp.parent)
                {
                    result.Push(tmp);
                }

                return result.ToArray();
            }
        }
        return null;
    }

    private static void TryToAddNext(int x, int y, Node parent, List<Node> openlist, BossTowerMapVO.Barrier[] barriers,
        int dstx, int dsty, BossTowerMapVO.CellInfo[] map, bool ignoreDestination, int column)
    {
        Node node = CreateNode(x, y, parent, dstx, dsty);

        if (!IsEmpty(node, map, column) && (!ignoreDestination || x != dstx || y != dsty))
        {
            return;
        }

        if (!HasNoBarrier(parent, node, barriers, column))
        {
            return;
        }

        // If the cell is already open with a larger g, that entry takes over this shorter chain in
        // place; otherwise the new node is appended.
        Node dstInList = FindInList(node.x, node.y, openlist);
        if (dstInList != null && dstInList.g > node.g)
        {
            dstInList.g = node.g;
            dstInList.h = node.h;
            dstInList.parent = node.parent;
            return;
        }

        openlist.Add(node);
    }

    private static bool IsInList(int x, int y, List<Node> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (x == list[i].x && y == list[i].y)
            {
                return true;
            }
        }
        return false;
    }

    private static Node FindInList(int x, int y, List<Node> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (x == list[i].x && y == list[i].y)
            {
                return list[i];
            }
        }
        return null;
    }

    private static bool HasNoBarrier(Node a, Node b, BossTowerMapVO.Barrier[] barriers, int column)
    {
        int index1 = GetIndex(a.x, a.y, column);
        int index2 = GetIndex(b.x, b.y, column);
        for (int i = 0; i < barriers.Length; i++)
        {
            // A barrier blocks the edge between two cells in either direction, so both index
            // orders are checked.
            if ((barriers[i].cell1 == index1 && barriers[i].cell2 == index2) ||  (barriers[i].cell1 == index2 && barriers[i].cell2 == index1))
            {
                return false;
            }
        }
        return true;
    }

    private static bool IsEmpty(Node target, BossTowerMapVO.CellInfo[] map, int column)
    {
        int index = GetIndex(target.x, target.y, column);
        return map[index].type == BossTowerMapVO.CellType.Empty || map[index].type == BossTowerMapVO.CellType.Player;
    }

    private static int GetIndex(int x, int y, int column)
    {
        // Row-major index: for example, column 5 and cell (2,3) give 3 * 5 + 2 = 17.
        return y * column + x;
    }
}
