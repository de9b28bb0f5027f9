/*
 * Bounces the object along local Y by an eased offset above a base height recorded at Start,
 * rising over each period's first half and falling over its second.
 */
using UnityEngine;
using MIVAREX.Utility;

public class AnimBounceObject : MonoBehaviour
{
    public float paramBounceHeight_ = 2.0f;
    public float paramTimePeriod_ = 1.0f;   // should divided by 2 in calc.

    void Start()
    {
        resetState();
    }

    // Update is called once per frame
    void Update()
    {
        timer_ += Time.deltaTime;
        float var = timer_ / paramTimePeriod_;
        // Surplus time carries into the next cycle while this frame is clamped to the end, e.g.
        // period 1 and timer 1.02 leave timer 0.02.
        if (var > 1.0f)
        {
            timer_ -= paramTimePeriod_;
            var = 1.0f;
        }

        float easingForUpDown = 0;
        if (var <= 0.5f)
        {
            easingForUpDown = UtilityMathEasings.CubicEaseInOut(var * 2);
        }
        else
        {
            easingForUpDown = 1 - UtilityMathEasings.CubicEaseInOut((var - 0.5f) * 2);
        }
        float predictY = paramBounceHeight_ * easingForUpDown;
        Vector3 curLocalPos = transform.localPosition;
        curLocalPos.y = origLocalY_ + predictY;
        transform.localPosition = curLocalPos;
    }

    public void resetState()
    {
        // Records the current Y, so calling this mid-bounce makes the raised height the new base.
        origLocalY_ = transform.localPosition.y;
        timer_ = 0.0f;
    }

    public void resetY()
    {
        Vector3 curLocalPos = transform.localPosition;
        curLocalPos.y = origLocalY_;
        transform.localPosition = curLocalPos;
    }

    private float origLocalY_ = 0.0f;
    private float timer_ = 0.0f;
}
