/*
 * Streams an endless road along +Z in front of the main camera. Segments come from
 * PathologicalGames pools, are linked into a doubly linked chain of RoadInfo from _first to _last,
 * and each is placed end to end after the previous one. Each frame until game over it spawns at
 * most one new batch when the last segment comes within GameData.checkRoadView of the camera, and
 * it despawns the oldest segment once that segment reaches GameManager.DelDis relative to the
 * camera. After keepNum segments of one ThreeWay variant, a ThreeWay_guodu1 segment is inserted
 * and the variant switches.
 */
using UnityEngine;
using PathologicalGames;

public class RoadController : MonoBehaviour
{
    [Tooltip("保持多少个同样的就过度切换")]
    public int keepNum = 3;
    [Tooltip("自动生成的路起始Z值")]
    public float beginPos = 200.0f;

    private Transform _mainCamera;

    private RoadInfo _first;
    private RoadInfo _last;
    /// <summary>
    /// Current variant suffix, kept within 1 to 3 by the switch in createNew.
    /// </summary>
    private int _curIndex = 1;
    /// <summary>
    /// Segments created since the last switch.
    /// </summary>
    private int _curNum;

    void Start()
    {
        _curIndex = Random.Range(1, 4); 
        _curIndex = 1;
        _mainCamera = Camera.main.transform;

        // Fills the view at start by spawning until the newest segment is more than checkRoadView
        // ahead of the camera.
        while (_last == null || checkNew())
        {
            createNew();
        }
    }

    void Update()
    {
        if (GameManager.Instance.Status == GameStatus.GameOver)
        {
            return;
        }

        if(checkNew())
        {
            createNew();
        }

        if(checkDel())
        {
            delOld();
        }
    }

    bool checkNew()
    {
        if(_last == null)
        {
            return true;
        }

        if(_last.transform.position.z - _mainCamera.position.z <= GameData.Instance.checkRoadView)
        {
            return true;
        }

        return false;
    }

    bool checkDel()
    {
        if(_first == null)
        {
            return false;
        }

        if(_first.transform.position.z - _mainCamera.position.z <= GameManager.Instance.DelDis)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Example with keepNum 3: the first three calls each add ThreeWay_1 and raise _curNum to 3.
    /// The fourth call drops it to 0, adds ThreeWay_guodu1, switches to another variant, adds that
    /// variant and leaves _curNum at 1.
    /// </summary>
    void createNew()
    {
        int curIndex = _curIndex;
        string curName = string.Empty;
        RoadType curType = RoadType.None;

        if(_curNum >= keepNum)
        {
            _curNum -= keepNum;

            // Random.Range with int arguments excludes its upper bound, so this rerolls among 1, 2
            // and 3 until the result differs from the current variant.
            while (curIndex == _curIndex)
            {
                curIndex = Random.Range(1, 4);
            }

            curName = "ThreeWay_guodu1";
            curType = getRoadType(curName);
            if (curType != RoadType.None)
            {
                createNew(curType);
                // The variant switches only after the transition segment has been spawned, so the
                // transition follows the old run.
                _curIndex = curIndex;
            }
        }

        curName = string.Format("ThreeWay_{0}", _curIndex);
        curType = getRoadType(curName);
        if (curType != RoadType.None)
        {
            createNew(curType);
        }

        _curNum++;
    }

    //生成一条路
    void createNew(RoadType type)
    {
        // The pool name doubles as the prefab name passed to Spawn.
        string poolName = getPoolsName(type);
        Transform objTrans = PoolManager.Pools[poolName].Spawn(poolName);

        RoadInfo newRoad = objTrans.GetComponent<RoadInfo>();
        newRoad.Init(type);

        // NextRoad is cleared because a pooled segment may still hold the link from its previous
        // use.
        newRoad.PreRoad = _last;
        newRoad.NextRoad = null;

        Vector3 pos = new Vector3(0.0f, 0.0f, beginPos);
        if (_last != null)
        {
            // Centres are half of each length apart, truncated to whole units. Two 100-unit
            // segments give 100, so the new one sits at the last segment's z plus 100.
            float length = (_last.Length + newRoad.Length) * 0.5f;
            length = (int)length;

            pos = _last.transform.position;
            pos.z += length;
        }

        objTrans.parent = this.transform;
        objTrans.position = pos;

        if(_first == null)
        {
            _first = newRoad;
        }
        if (_last != null)
        {
            _last.NextRoad = newRoad;
        }

        _last = newRoad;
    }

    /// <summary>
    /// Unlinks the oldest segment and returns it to the pool named by its type, which is why
    /// RoadInfo keeps the type set in createNew.
    /// </summary>
    void delOld()
    {
        RoadInfo del = _first;
        _first = _first.NextRoad;

        PoolManager.Pools[getPoolsName(del.roadType)].Despawn(del.transform);
    }

    /// <summary>
    /// Names other than those listed yield None, and createNew then spawns nothing.
    /// </summary>
    RoadType getRoadType(string name)
    {
        RoadType type = RoadType.None;

        if (name == "ThreeWay_1")
        {
            type = RoadType.ThreeWay_1;
        }

        else if (name == "ThreeWay_2")
        {
            type = RoadType.ThreeWay_2;
        }

        else if (name == "ThreeWay_3")
        {
            type = RoadType.ThreeWay_3;
        }

        else if (name == "ThreeWay_4")
        {
            type = RoadType.ThreeWay_4;
        }

        else if (name == "ThreeWay_1_2")
        {
            type = RoadType.ThreeWay_1_2;
        }

        else if (name == "ThreeWay_1_3")
        {
            type = RoadType.ThreeWay_1_3;
        }

        else if (name == "ThreeWay_2_1")
        {
            type = RoadType.ThreeWay_2_1;
        }

        else if (name == "ThreeWay_2_3")
        {
            type = RoadType.ThreeWay_2_3;
        }

        else if (name == "ThreeWay_3_1")
        {
            type = RoadType.ThreeWay_3_1;
        }

        else if (name == "ThreeWay_3_2")
        {
            type = RoadType.ThreeWay_3_2;
        }

        else if (name == "ThreeWay_guodu1")
        {
            type = RoadType.ThreeWay_guodu1;
        }

        return type;
    }

    //获取对象池的名字
    string getPoolsName(RoadType type)
    {
        // Types without a case, including None, give an empty name.
        string path = string.Empty;
        switch (type)
        {
            case RoadType.ThreeWay_1:
                path = "ThreeWay_1";
                break;

            case RoadType.ThreeWay_2:
                path = "ThreeWay_2";
                break;

            case RoadType.ThreeWay_3:
                path = "ThreeWay_3";
                break;

            case RoadType.ThreeWay_4:
                path = "ThreeWay_4";
                break;

            case RoadType.ThreeWay_1_2:
                path = "ThreeWay_1_2";
                break;

            case RoadType.ThreeWay_1_3:
                path = "ThreeWay_1_3";
                break;

            case RoadType.ThreeWay_2_1:
                path = "ThreeWay_2_1";
                break;

            case RoadType.ThreeWay_2_3:
                path = "ThreeWay_2_3";
                break;

            case RoadType.ThreeWay_3_1:
                path = "ThreeWay_3_1";
                break;

            case RoadType.ThreeWay_3_2:
                path = "ThreeWay_3_2";
                break;

            case RoadType.FourWay:
                path = "FourWay";
                break;

            case RoadType.ThreeWay2FourWay_Left:
                path = "ThreeWay2FourWay_Left";
                break;

            case RoadType.ThreeWay2FourWay_Right:
                path = "ThreeWay2FourWay_Right";
                break;

            case RoadType.FourWay2ThreeWay_Left:
                path = "FourWay2ThreeWay_Left";
                break;

            case RoadType.FourWay2ThreeWay_Right:
                path = "FourWay2ThreeWay_Right";
                break;

            case RoadType.ThreeWay_guodu1:
                path = "ThreeWay_guodu1";
                break;
        }

        return path;
    }
}
