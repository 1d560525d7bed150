/*
 * A single shared instance holding a list of action strings and a level number.
 */
using System.Collections.Generic;

namespace Questbox.Helpers
{
    public class ActionList
    {
        public static readonly ActionList Instance = new ActionList();

        public List<string> TrueActions = new List<string>();
        public string LevelNumber;
    }
}
