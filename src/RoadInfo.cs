/*
 * Holds per-segment data for the road chain: a fixed 100-unit length, the RoadType used to pick
 * its pool, and links to the neighbouring segments set by RoadController. When the game is about
 * to end, it makes the collider on its "lu" child solid instead of a trigger.
 */
using UnityEngine;

public class RoadInfo : MonoBehaviour
{
    private Transform renderTrans;
    private float _length = 100.0f;

    public float Length
    {
        get { return _length; }
    }

    private RoadType _roadType;

    public RoadType roadType
    {
        get { return _roadType; }
    }

    private RoadInfo _preRoad;
    public RoadInfo PreRoad
    {
        get { return _preRoad; }
        set { _preRoad = value; }
    }

    private RoadInfo _nextRoad;
    public RoadInfo NextRoad
    {
        get { return _nextRoad; }
        set { _nextRoad = value; }
    }

    private BoxCollider bc;

    private void Awake()
    {
        renderTrans = transform.FindChild("lu");
        _length = 100.0f;
    }

    private bool _bInit;
    void OnEnable()
    {
        // Pooled segments are enabled again on every spawn, and the flag keeps the game-over
        // handler from being added more than once.
        if (!_bInit)
        {
            _bInit = true;
            bc = renderTrans.GetComponent<BoxCollider>();
            if (GameManager.Instance != null)
            {
                GameManager.Instance.onPreGameOver += OnPreGameOver;
            }
        }
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        GameManager.Instance.onPreGameOver -= OnPreGameOver;
    }

    public void Init(RoadType type = RoadType.None)
    {
        _roadType = type;
    }

    void OnPreGameOver()
    {
        bc.isTrigger = false;
    }
}
