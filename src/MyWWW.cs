using System.Collections;
using UnityEngine;

/// <summary>
/// Waits for a WWW as a coroutine, at most timeOut seconds; isTimeOut tells when time ran out first.
/// </summary>
public class MyWWW : IEnumerator
{
    private WWW _www;
    private float _timeOut;
    private float _beginTime;

    public bool isTimeOut { get; private set; }

    public MyWWW(WWW www, float timeOut)
    {
        _www = www;
        _timeOut = timeOut;
        _beginTime = Time.realtimeSinceStartup;
    }

    public object Current { get { return null; } }

    public bool MoveNext()
    {
        if (_www.isDone)
        {
            return false;
        }
        if (Time.realtimeSinceStartup - _beginTime >= _timeOut)
        {
            isTimeOut = true;
            return false;
        }
        return true;
    }

    public void Reset()
    {
    }
}
