// The boss arena of "SS Barracks-Boss", as its scene file would hold it.
using UnityEngine;

namespace Host
{
    public static class BossArena
    {
        public static void Build(GameObject player)
        {
        }
    }
}
