/*
 * Animates an NGUI label from its shown value toward a target in equal steps per frame, optionally
 * with an upper range value, a fractional part, a leading plus and a trailing percent. Setting
 * number works out a step so the count takes about duration seconds at FPSDisplay.currentFps, then
 * starts the loop. Because number resets the fraction and the upper value, floatNumber and
 * maxNumber must be set after it, and maxNumber after floatNumber. Update adds the step each
 * frame, clamps at the target, redraws, and stops once both values arrive.
 */
using UnityEngine;

public class JumpingNumber : MonoBehaviour
{
	/// <summary>
	/// Tween duration in seconds.
	/// </summary>
	public float duration = 0.2f;
	public UILabel lb_number;

	int nFrames = 0;

	bool bLooping;
	//目标跳动数字
	int mFinal;
	//目标跳动数字的最大值
	int mFinalMax;
	//目标跳动的浮点数
	float mFinalFloat;

	//上一个浮点数
	float mLastFloat;

	int nSpeed = 1;
	public bool bNeedSound;
	bool bHasPlus;
	bool bHasPercent;

	//当前显示的值 最小的
	int mLastNum;
	//当前显示的值 最大的
	int mLastMaxNum;

	void Awake()
	{
		if(lb_number == null){
			lb_number = GetComponent<UILabel>();
		}
	}

	void Update()
	{
		if (bLooping)
		{
			if (mFinalFloat == mLastFloat &&
			    mLastNum == mFinal && 
			    mLastMaxNum == mFinalMax)
			{
				bLooping = false;
				return;
			}

			mLastFloat = mFinalFloat;
			
			mLastNum += nSpeed;
			if (mFinalMax != 0) {
				// The upper value moves by the step times the integer ratio of upper to lower
				// target, so both arrive at about the same time; for a target of 10 to 30 with
				// step 2, it moves 6 per frame.
				mLastMaxNum += nSpeed * (mFinalMax > mFinal && mFinal != 0 ? mFinalMax / mFinal : 1);
			} else {
				mLastMaxNum = 0;
			}

			if ((nSpeed > 0 && mLastNum > mFinal) || (nSpeed < 0 && mLastNum < mFinal))
			{
				mLastNum = mFinal;
			}
			if ((nSpeed > 0 && mLastMaxNum > mFinalMax) || (nSpeed < 0 && mLastMaxNum < mFinalMax)) {
				mLastMaxNum = mFinalMax;
			}

			if (mFinalFloat != 0) {
				var valueOne = mLastNum + mFinalFloat;
				// An upper value of 0 means there is no range, so the " ~ " part is left out.
				var valueTwo = mLastMaxNum == 0 ? 0 : mLastMaxNum + mFinalFloat;

				if (bHasPlus) {
					lb_number.text = "+" + valueOne + (valueTwo == 0 ? string.Empty : " ~ +" + valueTwo);
				} else {
					lb_number.text = valueOne + (valueTwo == 0 ? string.Empty : " ~ " + valueTwo);
				}
			} else {
				if (bHasPlus) {
					lb_number.text = "+" + mLastNum + (mLastMaxNum == 0 ? string.Empty : " ~ +" + mLastMaxNum);
				} else {
					lb_number.text = mLastNum + (mLastMaxNum == 0 ? string.Empty : " ~ " + mLastMaxNum);
				}
			}
			if (bHasPercent) {
				lb_number.text += "%";
			}
		}
	}

	public bool HasPlusSymbol{
		set{bHasPlus = value;}
	}


	public bool HasPercent{
		set{bHasPercent = value;}
	}

	public void SetInstantly(string value, int representInt)
	{
		if(lb_number != null){
			lb_number.text = value;
			mLastNum = representInt;
			// representInt becomes the starting point of the next animation; the upper start
			// follows mFinalMax unless the value is 0.
			mLastMaxNum = mLastNum == 0 ? 0 : mFinalMax;
			mFinalFloat = 0;
			mLastFloat = 0;
			bLooping = false;
		}
	}

	public void SetColor(Color color)
	{
		if(lb_number != null){
			lb_number.color = color;
		}
	}

	public float floatNumber{
		set{
			int newValue = (int)value;
			number = newValue;
			// For example, 12.5 sets number to 12 and then a fraction of 0.5 that is added to
			// every displayed value.
			mFinalFloat = value - newValue;
		}
	}

	public int maxNumber {
		set {
			mFinalMax = value;
		}
	}

	public int number
	{
		set
		{
			if (lb_number == null)
			{
				return;
			}
			// At 30 fps and 0.2 seconds this gives 6 frames. Going from 0 to 100 gives a step of
			// 16, reaching 96 on frame 6 and clamping to 100 on frame 7.
			nFrames = (int)((float)FPSDisplay.currentFps * duration);
			nFrames = Mathf.Max(1,nFrames);
			mFinal = value;
			mFinalMax = 0;
			mLastMaxNum = 0;
				mFinalFloat = 0;
				if(mFinal >= 0)
				{
					nSpeed =(int)( (mFinal - mLastNum) / nFrames );
					// When the difference is smaller than nFrames, the step would truncate to 0,
					// so it is replaced by 1 or -1 to keep the loop moving.
					nSpeed = nSpeed != 0 ? nSpeed : mFinal - mLastNum > 0 ? 1 : -1;
					bLooping = true;
				}
				else
				{
					// A negative target clears the label and resets the state instead of
					// animating.
					mLastNum = 0;
					mLastMaxNum = 0;
					mFinalFloat = 0;
					lb_number.text = string.Empty;
				}
		}
	}
	
}
