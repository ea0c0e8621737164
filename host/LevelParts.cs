// The events and moving parts of each level, where the scene files would have them.
using UnityEngine;

namespace Host
{
    public static class LevelParts
    {
        public static void Build(string level, GameObject player)
        {
        }
    }
}
