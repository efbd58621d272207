/*
 * Runs callbacks after millisecond delays from one MonoBehaviour that addTimer creates lazily. Add
 * stores each TimerData under a rising id, and every Update fires due entries, reschedules or
 * counts down repeats, and drops finished ones. Times are 100-nanosecond ticks of Time.time, so
 * delays follow game time. The two Convert methods map between DateTime and seconds since the Unix
 * epoch taken as local time.
 */
using UnityEngine;
using System.Collections.Generic;
public delegate void TimerHandle(object param);

/// <summary>  
/// 定时器组件  
/// </summary>  
class Timer:MonoBehaviour{
    
	private static Timer mTimer;

	private Dictionary<uint,TimerData> m_dic=new Dictionary<uint,TimerData>();

	/// <summary>
	/// Update iterates this snapshot of keys, rebuilt only when ListChanged is set, so callbacks
	/// that add or remove timers don't alter the list mid-loop.
	/// </summary>
	private List<uint> keyList=new List<uint>();

	private bool ListChanged;
	private uint id;
	private void Update()
	{
		if (m_dic.Count == 0)
			return;

		if (ListChanged)
		{
			ListChanged = false;
			keyList.Clear();
			keyList.AddRange(m_dic.Keys);
		}

		uint key = 0;
		for(int i = 0;i < keyList.Count;i++)
		{
			key = keyList[i];
			if (!m_dic.ContainsKey(key))
				continue;
			TimerData data = m_dic[key];

			if ((long)(Time.time*10000000) >= data.time)
			{
                // The overshoot past the due time is subtracted from the next due time to keep the
                // period steady. For example, due at 10,000,000, checked at 10,200,000 with delay
                // 1000, the next due time is 20,000,000.
                long unused = (long)(Time.time * 10000000) - data.time;
				if(data.func!=null)
					data.func(data.param);

				// repeat 0 repeats forever, values above 1 count down, and 1 fires once more and
				// is then removed.
				if(data.repeat == 0)
				{
					data.time = (long)(Time.time*10000000) + (data.delay*10000)-unused;
					if (m_dic.ContainsKey(key))
						m_dic[key] = data;
				}
				else if(data.repeat > 1)
				{
					data.repeat--;
					data.time = (long)(Time.time*10000000) + (data.delay*10000)-unused;
					if (m_dic.ContainsKey(key))
						m_dic[key] = data;
				}
				else
				{
					if (m_dic.ContainsKey(key))
					{
						m_dic.Remove(data.id);
						ListChanged = true;
					}
				}
			}
		}
	}

    


	public TimerData Add(uint time,TimerHandle func,uint repeat=0,object param=null)
	{
        TimerData data = new TimerData();
        data.delay = time;
		// The delay in milliseconds times 10,000 gives ticks, matching Time.time times 10,000,000.
		data.time = (long)(Time.time*10000000)+data.delay*10000;
        data.func = func;
		data.param = param;
		data.repeat = repeat;
		data.id = id;
        
        m_dic.Add(id,data);
		id++;
		ListChanged = true;
		return data;
	}

   

    public static void Reset(TimerData data){
        data.time = (long)(Time.time * 10000000) + (data.delay * 10000);
	}

	/// <summary>
	/// Only a TimerData instance still held is removed; any other is ignored.
	/// </summary>
	public void Remove(TimerData value)
	{
		if (!m_dic.ContainsValue (value))
			return;
		m_dic.Remove(value.id);
		ListChanged = true;
	}



    public static TimerData addTimer(uint time,TimerHandle func,uint repeat=0,object param=null){
		if(mTimer==null){
			Init();
		}
		TimerData data=mTimer.Add(time, func, repeat, param);
		return data;
	}

	public static void removeTimer(TimerData data){
        
		// Before any timer exists there is nothing to remove.
		if(mTimer==null){
			return;
		}
		mTimer.Remove(data);
		data=null;
	}

	private static void Init(){
		GameObject obj=new GameObject("Timer");
		mTimer=obj.AddComponent<Timer>();
	}

	/// <summary>
	/// unix时间戳转 DateTime
	/// </summary>
	/// <param name="d"></param>
	/// <returns></returns>
	public static System.DateTime ConvertIntDateTime(double d)
	{
		System.DateTime time = System.DateTime.MinValue;
		System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
		time = startTime.AddSeconds(d);
		return time;
	}

	/// <summary>
	/// 时间(DateTime格式)转换成unix时间戳(秒)
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	public static double ConvertDateTimeInt(System.DateTime time)
	{
		double intResult = 0;
		System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
		intResult = (time - startTime).TotalSeconds;
		return intResult;
	}
}
