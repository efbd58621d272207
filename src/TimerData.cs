/*
 * Plain records: a Timer entry's schedule and callback, and a name paired with one.
 */
using UnityEngine;



public class TimerData
{
	public uint delay;
	public long time;
	public uint repeat;
	public uint id;
	public object param;
    public TimerHandle func;
}

public class DurationTimerData
{
    public string timerName;
    public TimerData timerData;
}
