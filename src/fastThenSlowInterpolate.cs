/*
 * Cubic ease-out (t − 1)³ + 1: halfway gives 0.875, and the end gives exactly 1.
 */
using UnityEngine;

public class FastThenSlowInterpolate : Interpolate
{
	protected override float Calc(float normalizedTime)
	{
		return Mathf.Pow(normalizedTime - 1, 3) + 1;
	}
}
