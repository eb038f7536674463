/*
 * Counts a UILabel's number up or down from its old value to its new one over effectFrames frames
 * whenever its text changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public sealed class UILabelNumberJumper : UILabelEffect
{
    bool inJumper = false;
    /// <summary>
    /// True while this class writes lab.text, so its own writes are ignored by LabelValueChanged
    /// instead of restarting the count.
    /// </summary>
    bool selfSet = false;
    [SerializeField]
    int effectFrames = 10;

    public override void LabelValueChanged(string lastValue, string curValue)
    {
        if (selfSet || lastValue.Equals(curValue))
        {
            return;
        }

        if (inJumper)
        {
            StopAllCoroutines();
            inJumper = false;
        }
        int iLastValue = 0;
        // Text that does not parse as an int counts as 0.
        int.TryParse(lastValue, out iLastValue);

        int iNewValue = 0;
        int.TryParse(curValue, out iNewValue);

        StartCoroutine(IE_NumberJump(iLastValue,iNewValue));
    }

    IEnumerator IE_NumberJump(int lastValue,int curNum)
    {
        inJumper = true;
        float perValue = 1f / effectFrames;
        int frame = 0;

        float deltatime = Time.deltaTime;
        while (frame < effectFrames && inJumper)
        {
            // Each step covers fraction perValue of the remaining gap and is floored; perValue
            // starts at 1/effectFrames and grows by the first frame's deltaTime. Going from 0 to
            // 100 over 10 frames, the first step shows 10.
            lastValue = Mathf.FloorToInt(Mathf.Lerp(lastValue, curNum, perValue));
            selfSet = true;
            lab.text = lastValue.ToString();
            selfSet = false;
            ++frame;
            perValue += deltatime;
            yield return null;
        }
        selfSet = true;
        lab.text = curNum.ToString();
        selfSet = false;
        inJumper = false;
    }
}
