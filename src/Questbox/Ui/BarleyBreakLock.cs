/*
 * View for a cell puzzle. Each cell reports a click by its array index, which the caller turns
 * back into the cell's number, and a background click acts as back. It also places cells from a
 * layout array and plays paper and win sounds on request.
 */
using System;
using Acme.Gui;
using Acme.Utils;
using UnityEngine;
using Widgets;
using Widgets.Buttons;

namespace Questbox.Ui
{
    public class BarleyBreakLock : Prefab
    {
        [SerializeField] private GameObject _background;
        [SerializeField] private ButtonBarleyBreak[] _cells;

        [Header("Sounds")]
        [SerializeField] private QuestSound _paper;
        [SerializeField] private QuestSound _win;

        /// <summary>
        /// locations[i] names the cell placed at position i: with {2, 0, 1}, cell 2 goes to
        /// position 0 and cell 0 to position 1. The array needs at least as many entries as there
        /// are cells, each one a valid cell index.
        /// </summary>
        public void SetPositionCells(int[] locations)
        {
            for (int i = 0; i < _cells.Length; i++)
            {
                _cells[locations[i]].SetPosition(i);
            }
        }

        /// <summary>
        /// Each cell reports its own array index to onCells, and GetNumberFromCell turns that index
        /// into the cell's number.
        /// </summary>
        public void Listen(Action<int> onCells, Action onBack)
        {
            for (int i = 0; i < _cells.Length; i++)
            {
                _cells[i].Listen(onCells, i);
            }
            _background.ListenClick(onBack);
        }

        public int GetNumberFromCell(int clickCell)
        {
            return _cells[clickCell].GetNumber();
        }

        public override void Unlisten()
        {
            _background.UnlistenClick();
            foreach (var cell in _cells)
            {
                cell.Unlisten();
            }
        }

        public void PlayWinSound()
        {
            _win.PlaySound();
        }

        public void PlayPaperSound()
        {
            _paper.PlaySound();
        }
    }
}
