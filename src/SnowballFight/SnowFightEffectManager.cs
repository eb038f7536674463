/*
 * Plays a death-skill particle effect chosen by index, loading every prefab in the folder on first
 * use. After 1000 ms it hides the effect and invokes the callback.
 */
using UnityEngine;
using System;

namespace SnowballFight
{
    public class SnowFightEffectManager : MonoBehaviour
    {
        public BaseEffect monsterEffect;

        private GameObject[] DeadSkillEffects;

        public void PlayEffect(int effectType, Action callback)
        {
            if (DeadSkillEffects == null)
            {
                DeadSkillEffects = BaseMonoSingleton<WorldParticleManager>.Instance.CreateParticle(Resources.LoadAll<GameObject>("Atlas/SnowFight/FENVERIX_effect"), false);
            }
            // effectType indexes the LoadAll order, and an index outside that range throws.
            GameObject _effect = DeadSkillEffects[effectType];
            // Turning the effect off and then on restarts it even if it is still playing.
            _effect.SetActive(false);
            _effect.SetActive(true);
            FPSDisplay.SetTimeout(1000, () =>
            {
                _effect.SetActive(false);
                callback();
            });
        }
    }
}
