/*
 * Keeps up to three child objects as visual states and, on Awake, scales the start size of child
 * particles to the screen height. SetState shows only the child at the given index, and
 * ActiveParticle turns emission on or off for every child particle system.
 */
using UnityEngine;

public class MiniGameOption : MonoBehaviour
{
    GameObject[] state = new GameObject[3];
    void Awake()
    {
        int count = transform.childCount;
        for (int i = 0; i < count && i < 3; ++i)
        { 
            state[i] = transform.GetChild(i).gameObject;
        }

        const float DESIGN_SCREEN_SIZE = 640;
        // For example, a 1280-high screen gives 0.5 and halves each start size, while a 640-high
        // screen gives 1 and leaves sizes unchanged.
        float multipled = DESIGN_SCREEN_SIZE / UIRoot.screenHeight;
        ParticleSystem[] subEffects = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        if(subEffects != null)
        {
            foreach(var se in subEffects)
            {
                se.startSize *= multipled;
            }
        }
    }

    void SetState(int s)
    {
        for (int i = 0; i < state.Length; ++i)
        {
            state[i].SetActive(i == s);
        }
    }

    /// <summary>開關特效</summary>
    void ActiveParticle(bool bActiveParticle)
    {

        ParticleSystem[] _subEffects = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        if (_subEffects != null)
        {
            foreach (var _se in _subEffects)
            {
                _se.enableEmission = bActiveParticle;
            }
        }
    }
}
