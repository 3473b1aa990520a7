/*
 * Squares the fraction, starting slowly: halfway yields a quarter of the range.
 */
using UnityEngine;

public class SquareInterpolate : Interpolate
{
	protected override float Calc(float normalizedTime)
	{
		return normalizedTime*normalizedTime;
	}
}
