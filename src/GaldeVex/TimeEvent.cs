/*
 * Drives repeating wall-clock countdowns that survive restarts. Each event name keeps its start,
 * end, remaining seconds and repeat count in PlayerPrefs. myDictionary holds the first
 * registration's interval and repeat plus a cached "remaining" value. updateTimeEvent runs every
 * second: it checks the stored times against the clock, caches the seconds left, and on expiry
 * clears the times, counts down the repeats and raises onEventTrigger with the name.
 * restartTimeEventListener then starts the next round.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GaldeVex{
	public class TimeEvent : MonoBehaviour {

		public delegate void MyEventArgs(string str);

		/// <summary>
		/// Stored repeat value for an endless event; a stored -1 means the repeats are used up.
		/// </summary>
		public static int s_nEvent_repeat_forever = -2;

		public event MyEventArgs onEventTrigger;

		/// <summary>
		/// Per event name: "interval", "repeat" and, after a tick, "remaining".
		/// </summary>
		Dictionary<string, Dictionary<string, int> > myDictionary = new Dictionary<string, Dictionary<string, int>>();

		public void registerTimeEventListener(string eventName, MyEventArgs handler, int interval, int repeat)
		{
			// One event is shared by all event names, and the handler receives the name. A handler
			// is added once, however often it registers.
			onEventTrigger -= handler;
			onEventTrigger += handler;
			recordEventData(eventName,interval,repeat, false);
			addEventMap(eventName, interval, repeat);
		}

		public void reRegisterTimeEventListener(string eventName, MyEventArgs handler, int interval, int repeat)
		{ 
			onEventTrigger -= handler;
			onEventTrigger += handler;
			recordEventData(eventName,interval,repeat, true);
			addEventMap(eventName, interval, repeat);
		}

		public void removeTimeEventListener(string eventName, bool clearLocal)
		{
			myDictionary.Remove(eventName);
			if(clearLocal)
			{
				resetEventData(eventName);
			}
		}

		/// <summary>
		/// Acts only when the event is registered, has repeats left, and a tick has cached exactly
		/// 0 remaining, meaning it has expired. The repeat count is left unchanged.
		/// </summary>
		public void restartTimeEventListener(string eventName){
			if(!myDictionary.ContainsKey(eventName))
				return;

			int times = this.times(eventName);
			if (times == -1)
				return;

			int remainningTime = this.remainingTime(eventName);
			if (remainningTime == -1 || remainningTime > 0)
				return;

			//重新开始--reset
			Dictionary<string,int> value = myDictionary[eventName];
			int interval = value["interval"];

			int began = nowSeconds();
			int ended = began + interval;

			writeData(getBeganKey(eventName), began);
			writeData(getEndedKey(eventName), ended);
			writeData(getRemainKey(eventName), interval);

		}

		//剩余时间
		public int remainingTime(string eventName){
			// Stays -1 until the first tick after registration, and while the repeats are used up.
			if(!myDictionary.ContainsKey(eventName))
				return -1;

			Dictionary<string,int> value = myDictionary[eventName];
			int remaining;
			return value.TryGetValue("remaining", out remaining) ? remaining : -1;

		}

		//当前循环 次数 0为无限循环
		public int times(string eventName){
			if(!myDictionary.ContainsKey(eventName))
				return -1;

			Dictionary<string,int> value = myDictionary[eventName];
			// Returns 0 for events registered with repeat 0 or an endless stored count, the count
			// while repeats remain, and -1 once they are used up.
			if(value["repeat"]==0)
				return 0;

			int repeat = readData(getRepeatKey(eventName));
			if(s_nEvent_repeat_forever == repeat)
				return 0;
			if (repeat <= 0)
				return -1;
			return repeat;
		}

		private void recordEventData(string eventName, int interval, int repeat, bool reset)
		{
			// Without reset, a stored countdown or count is kept, so registering at each launch
			// does not restart the clock. For counted events a stored -1 also stays, because the
			// count is only written over 0.
			if (!reset) {
				if(readData(getBeganKey(eventName)) > 0 || readData(getEndedKey(eventName)) > 0 || readData(getRemainKey(eventName))>0)
					return;

				if(readData(getRepeatKey(eventName))>0)
					return;

				if (readData(getRepeatKey(eventName)) == s_nEvent_repeat_forever && repeat == 0)
					return;
			}

			int began = nowSeconds();
			int ended = began + interval;

			writeData(getBeganKey(eventName), began);
			writeData(getEndedKey(eventName), ended);
			writeData(getRemainKey(eventName), interval);

			int nRepeat = readData(getRepeatKey(eventName));
			// With reset the repeat is written as given, so 0 is stored as 0 rather than the
			// endless marker.
			if (reset) {
				writeData(getRepeatKey(eventName), repeat);
			} else {
				if(repeat != 0){
					if(nRepeat == 0)
						writeData(getRepeatKey(eventName), repeat);
				} else {
					if(s_nEvent_repeat_forever != nRepeat)
						writeData(getRepeatKey(eventName), s_nEvent_repeat_forever);
				}
			}
		}

		public void resetEventData(string eventName){
			writeData(getBeganKey(eventName), 0);
			writeData(getEndedKey(eventName), 0);
			writeData(getRemainKey(eventName), 0);
			writeData(getRepeatKey(eventName), 0);
		}

		private void addEventMap(string eventName, int interval, int repeat)
		{
			// The first registration's interval and repeat stay; later calls only rewrite the
			// stored times.
			if(myDictionary.ContainsKey(eventName))
				return;
			Dictionary<string, int> value = new Dictionary<string, int>();
			value.Add("interval", interval);
			value.Add("repeat", repeat);
			myDictionary.Add(eventName, value);
		}

		public void Awake()
		{
			InvokeRepeating("updateTimeEvent", 0, 1);
		}

		public void updateTimeEvent()
		{
			foreach (KeyValuePair<string, Dictionary<string,int>> kvp in myDictionary)
			{
				string key = kvp.Key;
				Dictionary<string,int> value = kvp.Value;

				int began = readData(getBeganKey (key));
				int nRepeat = readData(getRepeatKey (key));
				// A counted event whose stored count is 0 or below reports -1 and is not advanced.
				if (value ["repeat"] != 0 && s_nEvent_repeat_forever != nRepeat && nRepeat <= 0) {
					value["remaining"] = -1;
					continue;
				}
				if (began <= 0) {
					value["remaining"] = 0;
					continue;
				}

				int ended = readData(getEndedKey (key));
				int remain = readData(getRemainKey (key));
				// remain is capped at the interval and acts as an upper bound on the seconds left.
				remain = (remain < value ["interval"] ? remain : value ["interval"]);
				int now = nowSeconds();

				//1.Rollback system time
				int diff = began - now;
				// The start lies in the future, so the window is moved to end remain seconds from
				// now.
				if (diff > 0) {
					ended = now + remain;
					began = ended - value ["interval"];
					writeData (getBeganKey (key), began);
					writeData (getEndedKey (key), ended);
					value ["remaining"] = remain;
					continue;
				}
				//2.changed interval by new version
				if (ended - began != value ["interval"]) {
					writeData(getEndedKey (key), began + value["interval"]);
					value ["remaining"] = remain;
					continue;
				}

				//3.normal calculation
				int diffTime = ended - now;
				if (diffTime > 0) {
					//if remain not match, repaire it
					if(remain - diffTime >= 10){
						writeData(getRemainKey (key), diffTime);
					} else if(remain - diffTime < 0) {
						writeData(getEndedKey (key), now+remain);
						diffTime = remain;
					}
					value ["remaining"] = diffTime;
					continue;
				}

				// On expiry all four stored values are cleared. The count is then written back one
				// lower, or -1 after the last round, so repeat-0 events need
				// restartTimeEventListener to run again.
				resetEventData(key);
				value ["remaining"] = 0;
				if (value ["repeat"] != 0) {
					if(nRepeat > 1){
						nRepeat--;
						writeData(getRepeatKey (key), nRepeat);
					} else if(nRepeat == 1 || nRepeat == 0){
						writeData(getRepeatKey (key), -1);
					}
				} 

				if(onEventTrigger != null)
				{
					// Every subscribed handler receives the name of each expiring event.
					onEventTrigger(key);
				}
			}
		}

		static public string getKey(string key, string ext) {
			return key + ext;
		}

		static public string getCheckKey(string key){
			return getKey(key,"_ck");
		}

		static public string getBeganKey(string key){
			return getKey(key,"_bn");
		}

		static public string getEndedKey(string key){
			return getKey(key,"_ed");
		}

		static public string getRemainKey(string key){
			return getKey(key,"_re");
		}

		static public string getRepeatKey(string key){
			return getKey(key,"_rt");
		}

		/// <summary>
		/// UTC seconds since 1970, unlike Timer's local-time conversion.
		/// </summary>
		static int nowSeconds()
		{
			return (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
		}

		void writeData(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		int readData(string key)
		{
			return PlayerPrefs.GetInt(key, 0);
		}
	}
}
