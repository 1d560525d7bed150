/*
 * Backpack slot view that polls its assigned Backpack.Cell every frame. An empty cell hides the
 * button, icon and mark. A filled cell shows the item's sprite fitted into a 120-unit box and
 * turns the mark on or off to match the cell's selection. Clicks report the slot index given to
 * Set.
 */
using System;
using Backpack;
using UnityEngine;
using Widgets;

namespace Questbox.Ui
{
    public class Cell : MonoBehaviour
    {
        [SerializeField] private UISprite _mark;
        [SerializeField] private UISprite _icon;
        [SerializeField] private PushButton _button;

        private Backpack.Cell _cell;
        [SerializeField] private Action<int> _onClick;
        private int _id;

        /// <summary>
        /// Clicks report _id, which stays 0 until Set is called.
        /// </summary>
        public void Listen(Action<int> onClick)
        {    
            _onClick = onClick;
            _button.Listen(Click);
        }

        private void Click()
        {
            _onClick.Invoke(_id);
        }

        public void Unlisten()
        {
            _button.Unlisten();
        }

        public void Set(int index, Backpack.Cell cell)
        {
            _id = index;
            _cell = cell;
        }

        public void SetComponentsActive(bool state)
        {
            _button.gameObject.SetActive(state);
            _icon.gameObject.SetActive(state);
            _mark.gameObject.SetActive(state);
        }

        /// <summary>
        /// Caps the pixel-perfect icon at 120 while keeping its aspect ratio, testing height first.
        /// A 240 by 120 sprite (aspect 2) passes the height test and becomes 120 by 60. Each branch
        /// recentres the rect on the pivot.
        /// </summary>
        private void ResizeIcon()
        {
            float aspect = _icon.aspectRatio;
            if (_icon.height > 120)
            {
                _icon.width = (int)(120 * aspect);
                _icon.height = 120;
                _icon.SetRect(-_icon.width / 2, -_icon.height / 2, _icon.width, _icon.height);
            }
            else if (_icon.width > 120)
            {
                _icon.width = 120;
                _icon.height = (int)(120 / aspect);
                _icon.SetRect(-_icon.width / 2, -_icon.height / 2, _icon.width, _icon.height);
            }
            else
            {
                _icon.SetRect(-_icon.width / 2, -_icon.height / 2, _icon.width, _icon.height);
            }
        }
        
        private void Update()
        {
            // Nothing is shown or hidden until Set supplies a backpack cell.
            if (_cell != null)
            {
                if (_cell.IsEmpty())
                {
                    SetComponentsActive(false);
                }
                else
                {
                    SetComponentsActive(true);

                    _icon.spriteName = _cell.Thing.Icon;
                    _icon.color = Color.white;

                    // Resets the icon to the sprite's native pixel size each frame before
                    // ResizeIcon caps it.
                    _icon.MakePixelPerfect();
                    ResizeIcon();

                    // The mark is switched only when its active state differs from the cell's
                    // selection.
                    if (_cell.Selected && !_mark.gameObject.activeInHierarchy)
                    {
                        _mark.gameObject.SetActive(true);
                    }
                    else if (!_cell.Selected && _mark.gameObject.activeInHierarchy)
                    {
                        _mark.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
