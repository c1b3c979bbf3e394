/*
 * Animates a UILabel toward ResultValue in steps. Every TickTime seconds it moves the shown value
 * by JumpyFactor of the remaining gap, at least one, in the right direction. Each step plays a
 * clock sound, and the label is rewritten with the prefix and suffix.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class JumpyNumber : MonoBehaviour
{
    protected int mValue;
    protected float mTickDelta;

    public int ResultValue;

    public float TickTime = 0.1f;
    public float JumpyFactor = 0.2f;

    public string PrefixStr = string.Empty;
    public string SuffixStr = string.Empty;

    void Update()
    {
        this.mTickDelta += Time.deltaTime;
        if (this.mTickDelta > this.TickTime)
        {
            // Resetting to zero rather than subtracting TickTime drops the leftover time, so there
            // is at most one step per frame.
            this.mTickDelta = 0;
            if (this.ResultValue != this.mValue)
            {
                int deltaValue = this.ResultValue - this.mValue;
                // Example with factor 0.2 from 0 toward 25: steps of 5, 4, 3, 2, 2 and then ones.
                // While JumpyFactor is at most 1 the step never exceeds the gap, so the value
                // never overshoots.
                int addValue = Mathf.Max(1, (int)(Mathf.Abs(deltaValue) * this.JumpyFactor));
                // deltaValue divided by its absolute value is +1 or -1; zero can't occur because
                // equal values are skipped above.
                addValue *= deltaValue / Mathf.Abs(deltaValue);
                this.mValue += addValue;
                Common.PlaySoundEffect("Common:clock");
            }
            this.GetComponent<UILabel>().text = this.PrefixStr + this.mValue.ToString() + this.SuffixStr;
        }
    }

    public void SetCurValue(int v)
    {
        this.mValue = v;
    }
}
