/*
 * tanh(π·t) rises fast and ends near 0.996, just short of max.
 */
using UnityEngine;
using System;

public class TanHInterpolate : Interpolate
{
	protected override float Calc(float normalizedTime)
	{
		return (float)Math.Tanh(Mathf.PI*normalizedTime);
	}
}
