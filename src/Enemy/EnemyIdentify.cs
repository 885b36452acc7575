using UnityEngine;

namespace Enemy
{
    /// <summary>
    /// Id that EnemyPackageManager gives each enemy it spawns, the one OnEnemyDead marks.
    /// </summary>
    public class EnemyIdentify : MonoBehaviour
    {
        public string id;
    }
}
