/*
 * Builds the board as a nine-character string that maps each cell index to a tile digit, with '8'
 * for the gap. It then finds the shortest list of moves to "012345678" and clicks the tile in each
 * listed cell. Tile positions are read again from Host.Show before every click, because each move
 * changes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

// Solves the 3x3 shift puzzle by clicking, one tile beside the gap at a time (breadth-first search), reading the
// tiles' places from the host's show as a player would.
public static class Puzzle
{
    public static void Solve()
    {
        // Any cell that no tile reports stays '8', the gap.
        char[] cells = Enumerable.Repeat('8', 9).ToArray();
        foreach (var tile in Tiles()) cells[tile.Key] = tile.Value;
        foreach (int cell in Moves(new string(cells))) Host.Click("Tile " + Tiles()[cell]);
    }

    static Dictionary<int, char> Tiles()
    {
        // Maps a position to a cell, with x and y in steps of 1.5 and row 0 at y=1.5. For example,
        // (-1.5, 1.5) gives (1-1)*3 + (-1)+1 = 0, and (1.5, -1.5) gives (1+1)*3 + 1+1 = 8.
        return Regex.Matches(Host.Show(), @"Tile (\d) at \(([-\d.]+), ([-\d.]+)\)").ToDictionary(
            m => (1 - (int)Math.Round(float.Parse(m.Groups[3].Value) / 1.5f)) * 3 + (int)Math.Round(float.Parse(m.Groups[2].Value) / 1.5f) + 1,
            m => m.Groups[1].Value[0]);
    }

    static List<int> Moves(string start)
    {
        var from = new Dictionary<string, (string state, int cell)> { [start] = (null, -1) };
        var queue = new Queue<string>(new[] { start });
        // The search is breadth first, so the first path found to the goal is a shortest one. An
        // unsolvable start empties the queue, and Dequeue then throws.
        while (!from.ContainsKey("012345678"))
        {
            string state = queue.Dequeue();
            int gap = state.IndexOf('8');
            // The gap's neighbours: the cells above and below are ±3, and left and right count
            // only when the gap is not at a row edge; -1 marks a side that is skipped.
            foreach (int cell in new[] { gap - 3, gap + 3, gap % 3 > 0 ? gap - 1 : -1, gap % 3 < 2 ? gap + 1 : -1 })
            {
                if (cell < 0 || cell > 8) continue;
                char[] next = state.ToCharArray();
                (next[gap], next[cell]) = (next[cell], next[gap]);
                string key = new string(next);
                if (from.ContainsKey(key)) continue;
                from[key] = (state, cell);
                queue.Enqueue(key);
            }
        }
        var moves = new List<int>();
        // Walks the parent links back from the goal; each stored cell is the one whose tile slid
        // into the gap.
        for (string s = "012345678"; from[s].state != null; s = from[s].state) moves.Insert(0, from[s].cell);
        return moves;
    }
}
