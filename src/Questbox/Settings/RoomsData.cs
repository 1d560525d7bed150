/*
 * Editor asset that maps a zero-based room index from RoomController to its room prefab.
 */
using Questbox.Gameplay;
using UnityEngine;

namespace Questbox.Settings
{
    [CreateAssetMenu(fileName = "RoomsData", menuName = "Data/RoomsData")]
    public class RoomsData : ScriptableObject
    {
        [SerializeField] RoomScene[] _levels;

        public RoomScene GetLevel(int index)
        {
            // An index outside the array throws IndexOutOfRangeException.
            return _levels[index];
        }
    }
}
