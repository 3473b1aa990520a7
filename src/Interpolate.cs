/*
 * Eases a value from min to max over endTime seconds. Init starts it, Update adds Time.deltaTime
 * each frame and stops at endTime, and Get maps the elapsed fraction through the subclass's Calc.
 * For example, min 10, max 20 and endTime 2 with the linear curve give 15 after 1 s.
 */
using UnityEngine;

public abstract class Interpolate
{
	private float endTime;
	private float min;
	private float max;
	private float currentTime;
	private bool isRunning;

	public void Stop()
	{
		isRunning = false;
	}

	public void Init(float min, float max, float endTime)
	{
		currentTime = 0f;
		this.endTime = endTime;
		this.min = min;
		this.max = max;
		isRunning = true;
	}
	
	public bool IsRunning()
	{
		return isRunning;
	}
	
	public void Update () 
	{
	    currentTime += Time.deltaTime;
	    // Time is clamped at endTime, so Get ends at max.
	    if (currentTime > endTime)
	    {
	        currentTime = endTime;
	        isRunning = false;
	    }
	}
	
	public float Get()
	{
		float normalizedTime = currentTime/ endTime;
		float res = Calc(normalizedTime);
		return (max-min) * res + min;
	}
	
	protected abstract float Calc(float normalizedTime);
}
