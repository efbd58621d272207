/*
 * Shows the NewRecord child whenever GameManager raises onNewRecored and hides it again after
 * newRecordShowTime seconds. The handler is added in Start and removed in OnDestroy.
 */
using UnityEngine;
using DG.Tweening;


public class CameraEffect : MonoBehaviour
{
    static CameraEffect _instance;
    public static CameraEffect Instance { get { return _instance; } }
    GameObject newRecordObj;
    public float newRecordShowTime = 3;
    // Use this for initialization
    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        newRecordObj = transform.FindChild("NewRecord").gameObject;
        GameManager.Instance.onNewRecored += playNewRecordEffect;
    }

    void OnDestroy()
    {
        GameManager.Instance.onNewRecored -= playNewRecordEffect;
    }
    public void playNewRecordEffect()
    {
        newRecordObj.SetActive(true);
        // Timer takes milliseconds, so the default of 3 seconds becomes 3000.
        Timer.addTimer((uint)(newRecordShowTime * 1000), (o) =>
        {
            newRecordObj.SetActive(false);
        });
    }
}
