/*
 * Runs named per-second countdowns that carry over between sessions. resetTimer stores the current
 * local-time Unix seconds in PlayerPrefs under the name. addDurationTimer later works out the
 * seconds left from that stamp and a cooldown, then drives a one-second Timer callback kept in
 * timerDict, so adding the same name again replaces the running countdown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public static class DurationTimer
{
    private static Dictionary<string, TimerData> timerDict = new Dictionary<string, TimerData>();
    public static void addDurationTimer(string timerName,int cd,TimerHandle start, TimerHandle func, TimerHandle end){
        if(getTimer(timerName)!=null){
            removeTimer(timerName);
        }
		// A name never stamped by resetTimer reads 0, so no countdown starts.
		int time=PlayerPrefs.GetInt(timerName,0);
		if(time==0){
			return;
		}
		// Example: stamp 1000, cd 300 and now 1100 give 200; start gets 200, each tick passes 199,
		// 198 and so on, and at 0 the timer is removed before end runs.
		int diff=time+cd-(int)Timer.ConvertDateTimeInt(DateTime.Now);
		if(diff<=0){
			return;
		}
        int timeCount=diff;
		if(start!=null){
            start(timeCount);
		}
		TimerData timerData=Timer.addTimer(1000, (o)=>{
			timeCount--;
		
            if(func!=null){
                func(timeCount);
			}
			if(timeCount<=0){
				removeTimer(timerName);
                if(end!=null){
                    end(null);
				}
			}
		        },uint.MaxValue,null);
		timerDict.Add(timerName,timerData);
	}

	public static void resetTimer(string timerName){
		PlayerPrefs.SetInt(timerName,(int)Timer.ConvertDateTimeInt(DateTime.Now));
	}

    private static void removeTimer(string timerName){
        TimerData timerData = getTimer(timerName);
		if(timerData!=null){
			Timer.removeTimer(timerData);
			timerDict.Remove(timerName);
		}
	}

    private static TimerData getTimer(string timerName){
        return timerDict.ContainsKey(timerName) ? timerDict[timerName] : null;
	}
}
