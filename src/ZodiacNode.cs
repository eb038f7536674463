/*
 * Draws one seal node of a zodiac graph. It copies its place from a reference transform, labels
 * itself with a Roman numeral, and shows a lit, grey or pulsing state by seal status. Activating
 * it sends a seal request carrying the node id.
 */
using UnityEngine;

public class ZodiacNode : MonoBehaviour
{
    public GameObject objGray;
    public GameObject objLight;
    public Transform transTrigger;
    public UISprite iconTrigger;
    public UILabel labelName;
    public TweenScale tweenScale;

    private ZodiacNodeInfo mData;

    /// <summary>
    /// Covers ids 1 to 9. Other ids get an empty label.
    /// </summary>
    private static string[] romanNumerals = {
		"I", "II","III", "IV", "V", "VI", "VII", "VIII", "IX"
	};

    public void SetContent(Transform reference, ZodiacNodeInfo vo)
    {
        this.mData = vo;

        // Takes over the reference's parent and local transform. The reference must have children
        // named "Trigger" and "Label", whose positions are copied.
        transform.parent = reference.parent;
        transform.localPosition = reference.localPosition;
        transform.localRotation = reference.localRotation;
        transform.localScale = reference.localScale;

        transTrigger.localPosition = reference.Find("Trigger").localPosition;
        labelName.transform.localPosition = reference.Find("Label").localPosition;

        labelName.text = string.Empty;
        if(vo.id > 0 && vo.id <= romanNumerals.Length)
        {
          // For example, id 4 shows "IV".
          labelName.text = romanNumerals[vo.id - 1];
        }

        objGray.SetActive(vo.status != ZodiacSealStatus.Done);
        objLight.SetActive(vo.status == ZodiacSealStatus.Done);
        iconTrigger.spriteName = (vo.status == ZodiacSealStatus.Done) ? "icon_parchment_1" : "icon_parchment_0";
        iconTrigger.MakePixelPerfect();
        if (objLight.activeSelf)
        {
            // The particle effect is simulated 2 seconds ahead before playing, so it starts fully
            // formed.
            var particleSystem = objLight.GetComponent<ParticleSystem>();
            if (particleSystem != null)
            {
                particleSystem.Simulate(2.0f);
                particleSystem.Play();
            }
        }

        // The scale tween restarts from its start each time and plays only for unsealed nodes.
        tweenScale.ResetToBegin();
        if (vo.status == ZodiacSealStatus.Unseal)
        {
            tweenScale.Play(true);
        }
    }

    private void OnTrigger()
    {
        ApplicationFacade.Instance.SendNotification("module_zodiac_seal_req", this.mData.id);
    }
}
