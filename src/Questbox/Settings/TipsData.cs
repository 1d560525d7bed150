/*
 * Editor asset holding the tip strings; QuestboxSettings binds it into the container.
 */
using UnityEngine;

namespace Questbox.Settings
{
    [CreateAssetMenu(menuName = "Data/TipsData", fileName = "TipsData")]
    public class TipsData : ScriptableObject
    {
        [SerializeField] private string[] _tips;

        public string[] Tips => _tips;
    }
}
