/*
 * Abstract BaseEffect subtype that adds only a private GameObject field.
 */
using UnityEngine;

namespace SnowballFight
{
    public abstract class DeadMonsterAttackEffect : BaseEffect
    {
        private GameObject _effect;   
    }
}
