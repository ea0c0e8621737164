// The enemies of each level, as the scene files would place them, and the enemy prefabs
// (templates copied by Instantiate), with the inspector values the scripts need.
using UnityEngine;
using UnityEngine.Hosting;

namespace Host
{
    public static class Enemies
    {
        /// <summary>The basic enemy, with its health.</summary>
        public static GameObject BasicEnemy()
        {
            GameObject enemy = Engine.NewPrefab("Basic Enemy");
            enemy.tag = "Enemy";
            Collider box = enemy.AddComponent<Collider>();
            box.size = new Vector3(1.5f, 2, 1.5f);
            enemy.AddComponent<Rigidbody>().useGravity = false;
            enemy.AddComponent<Renderer>();
            EnemyHealth health = enemy.AddComponent<EnemyHealth>();
            health.maxHealth = 100;
            health.death = Engine.NewPrefab("Enemy Death");
            return enemy;
        }

        public static void Populate(string level, GameObject player)
        {
            // One basic enemy stands ahead of the player at the start of each level.
            Object.Instantiate(BasicEnemy(), player.transform.position + new Vector3(0, 0, 12), Quaternion.identity).name = "Basic Enemy";
        }
    }
}
