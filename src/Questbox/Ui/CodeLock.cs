/*
 * Keypad view for the code lock. Digit buttons report their array index as a string, reset and
 * back report their own actions, and the screen label shows whatever string the controller passes
 * in. CodelockBase below is the abstract contract, so the Windows set can hold any keypad variant
 * as its CodelockView.
 */
using System;
using Questbox.Ui.Codelock;
using Acme.Utils;
using UnityEngine;

namespace Questbox.Ui
{
    public class CodeLock : CodelockBase
    {
        [SerializeField] GameObject _back;
        [SerializeField] GameObject _reset;
        [SerializeField] GameObject[] _nums;
        [SerializeField] UILabel _screen;

        [Header("Sounds")]
        [SerializeField] private QuestSound _click;
        [SerializeField] private QuestSound _error;
        [SerializeField] private QuestSound _ok;

        public override void Listen(Action<string> onNum, Action onReset, Action onBack)
        {
            _reset.ListenClick(onReset);
            _back.ListenClick(onBack);

            for (int i = 0; i < _nums.Length; i++)
            {
                // The digit sent is the button's array position, so the button at index 3 sends
                // "3".
                _nums[i].ListenClick(onNum, i.ToString());
            }
        }

        public override void SetQueue(string password)
        {
            _screen.text = password;
        }

        public override void Reset()
        {
            _screen.text = String.Empty;
        }

        public override void Unlisten()
        {
            _reset.UnlistenClick();
            _back.UnlistenClick();

            foreach (var item in _nums)
            {
                item.UnlistenClick();
            }
        }

        /// <summary>
        /// 0 plays the click, 1 the error and 2 the success sound; any other number plays nothing.
        /// </summary>
        public override void PlaySound(int number)
        {
            switch (number)
            {
                case 0:
                    _click.PlaySound();
                    break;
                case 1:
                    _error.PlaySound();
                    break;
                case 2:
                    _ok.PlaySound();
                    break;
            }
        }
    }
}
namespace Questbox.Ui.Codelock
{
    /// <summary>
    /// Lets controllers drive any keypad view through Listen, SetQueue, Reset and PlaySound without
    /// knowing the concrete prefab.
    /// </summary>
    public abstract class CodelockBase : Acme.Gui.Prefab
    {
        public abstract void Listen(System.Action<string> onNum, System.Action onReset, System.Action onBack);
        public abstract void Reset();
        public abstract void SetQueue(string password);
        public abstract void PlaySound(int number);
    }
}
