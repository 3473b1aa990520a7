/*
 * Passes the fraction through, so Get moves evenly from min to max.
 */
using UnityEngine;

public class LinearInterpolate : Interpolate
{
	protected override float Calc(float normalizedTime)
	{
		return normalizedTime;
	}
}
