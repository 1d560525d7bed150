/*
 * Inventory of five cells, each holding at most one Thing. Add fills the first empty cell, Select
 * leaves exactly one cell selected, and RemoveAll clears every thing and selection.
 */
using System;
using System.Linq;

namespace Backpack
{
    [Serializable]
    public class Thing
    {
        public string Icon;
    }

    public class Cell
    {
        public Thing Thing;
        public bool Selected;

        public bool IsEmpty() => Thing == null;
    }

    public class StackContainer
    {
        public Cell[] Cells { get; } = Enumerable.Range(0, 5).Select(i => new Cell()).ToArray();

        /// <summary>
        /// First throws InvalidOperationException when all five cells are full.
        /// </summary>
        public void Add(Thing thing) => Cells.First(cell => cell.IsEmpty()).Thing = thing;

        public void Select(int index)
        {
            foreach (var cell in Cells) cell.Selected = false;
            Cells[index].Selected = true;
        }

        public void RemoveAll()
        {
            foreach (var cell in Cells)
            {
                cell.Thing = null;
                cell.Selected = false;
            }
        }
    }
}
