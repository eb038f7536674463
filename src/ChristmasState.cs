/*
 * Scales every particle system under this object by one factor, multiplying each system's recorded
 * start size, speed and rotation. Init records the original values once, and Scale runs it lazily
 * on first use, so repeated scaling never compounds. Bounce raises the current factor by 0.1 and
 * then blocks further Scale calls for about one second, which Update counts down.
 */
using UnityEngine;

public class ChristmasState : MonoBehaviour
{
    public ParticleSystem mainParticle;
    public float minEffectScale;
    public float maxEffectScale;
    private ParticleSystem[] mParticles;
    private float mBounce;
    private bool mLock;
    private bool mInit;
    public class ParticleState
    {
        public float startSize;
        public float startSpeed;
        public float startRotation;
    }
    public float curScale
    {
        get
        {
            return mScale;
        }
    }
    /// <summary>
    /// Keyed by index into mParticles. Both are filled in the same Init loop, so the indices line
    /// up.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, ParticleState> mOrigin = new System.Collections.Generic.Dictionary<int, ParticleState>();
    /// <summary>
    /// -1 marks that no scale has been applied yet, so the first call is never skipped as a repeat.
    /// </summary>
    private float mScale = -1f;

    private void OnEnable()
    {
        mBounce = 0f;
        mLock = false;
        Sample();
    }

    private void Update()
    {
        if (mLock)
        {
            mBounce += Time.deltaTime;
            // The lock lifts once accumulated frame time passes one second.
            if (mBounce > 1f)
            {
                mBounce = 0f;
                mLock = false;
            }
        }
    }

    public void Init()
    {
        mParticles = GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < mParticles.Length; i++)
        {
            ParticleState temp = new ParticleState();
            temp.startSize = mParticles[i].startSize;
            temp.startSpeed = mParticles[i].startSpeed;
            temp.startRotation = mParticles[i].startRotation;
            mOrigin[i] = temp;
        }

        mInit = true;
    }


    public void Scale(float scale, bool lerp = true)
    {
        if (mLock)
        {
            return;
        }

        if (!mInit)
        {
            Init();
        }

        if (lerp)
        {
            // With lerp, scale is a 0..1 fraction between the bounds; for example, min 0.5, max
            // 1.5 and scale 0.5 give 1.0. Mathf.Lerp clamps the fraction to [0,1].
            scale = Mathf.Lerp(minEffectScale, maxEffectScale, scale);
        }
        if (mScale == scale)
        {
            return;
        }
        mScale = scale;

        for (int i = 0; i < mParticles.Length; i++)
        {
            mParticles[i].startSize = mOrigin[i].startSize * mScale;
            mParticles[i].startSpeed = mOrigin[i].startSpeed * mScale;
            mParticles[i].startRotation = mOrigin[i].startRotation * mScale;
        }
    }

    public void Sample()
    {
        // Simulate(2f) advances the main system two seconds so it looks already running when
        // enabled.
        mainParticle.Simulate(2f);
        mainParticle.Play();
    }

    public void Bounce()
    {
        // Scale runs before the lock is set so the bump itself applies, and lerp is off so 0.1 is
        // added to the real factor. During an existing lock Scale returns unchanged, but the timer
        // still restarts.
        Scale(mScale + 0.1f, false);
        mBounce = 0f;
        mLock = true;
    }
}
