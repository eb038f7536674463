/*
 * Shows a "-damage" label. SetDamageCount activates the object and plays the scale-in tween. When
 * that tween ends, the alpha tween starts, and when the alpha tween ends, both tweens are reset
 * and the object is hidden.
 */
using UnityEngine;

public class SnowFightHurtEffect : MonoBehaviour 
{
    [SerializeField]
    private UILabel lab_damage;
    [SerializeField]
    private TweenScale tween_showIn;
    [SerializeField]
    private UniformTweenAlpha tween_alpha;

    void Start()
    {
        tween_showIn.onFinished = (tween) =>
        {
            tween_alpha.ResetToBegin();
            tween_alpha.Play(true);
        };

        tween_alpha.onFinished = (tween) =>
        {
            this.tween_alpha.ResetToBegin();
            this.tween_showIn.ResetToBegin();

            this.gameObject.SetActive(false);
        };
    }

    public void SetPosition(Vector2 pos)
    {
        Vector3 tempPos = pos;
        // Only x and y change, and the current z is kept.
        tempPos.z = transform.position.z;
        transform.position = tempPos;
    }

    public void SetDamageCount(int damage)
    {
        this.gameObject.SetActive(true);
        this.lab_damage.text = "-" + damage;
        this.ResetAndPlay();
    }

    private void ResetAndPlay()
    {
        this.tween_showIn.ResetToBegin();
        this.tween_showIn.Play(true);
    }
}
