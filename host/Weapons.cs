// The player's weapons and abilities, with their inspector values and prefabs (templates copied
// by Instantiate).
using UnityEngine;

namespace Host
{
    public static class Weapons
    {
        public static void Equip(GameObject player, GameObject camera)
        {
        }
    }
}
