/*
 * On Reset, calls Reset on every listed enemy and skips a null array; Start registers this object
 * with GameMaster.
 */
using UnityEngine;

public class ResetEnemies : Enemy {

    public Enemy[] enemies;

    public override void Start()
    {

        GameMaster.gMaster.SetEnemyList(this);
    }

    public override void Reset()
    {

        if (enemies != null)
        {

            foreach (Enemy e in enemies)
            {

                e.Reset();
            }
        }
    }
}
