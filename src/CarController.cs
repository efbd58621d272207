/*
 * Spawns traffic in waves and keeps live cars in carList, which Car uses for lane checks and
 * leaves when it despawns. Each CreateCar() call during Running does the following: picks one or
 * two cars from the level's chances and gives them different lanes; picks their types while
 * limiting runs of one type; decides whether each car may turn; and flips lanes to limit runs in
 * one lane. The overload with index, type and canTurn does the pool spawn and placement.
 * OnEnergyOut drops an empty car ahead of the player, and clearAllCar despawns everything.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;
using DG.Tweening;

public class CarController : MonoBehaviour
{
    [Tooltip("出现2两车后，几次出车内不允许再出现2辆车")]
    public int twoCarDown = 2;
    public GameObject emptyCar;
    [Tooltip("最多连续多少辆同车道车")]
    public int turnCarDown = 3;
    [Tooltip("最多连续多少辆同类型的车")]
    public int theSameCarDown = 2;
    public List<Car> carList = new List<Car>();

    /// <summary>
    /// Countdown of waves in which a second car is not allowed after a two-car wave.
    /// </summary>
    int _twoCarDown = 0;

    /// <summary>
    /// Counts consecutive cars that end in the same lane, compared with turnCarDown.
    /// </summary>
    int _turnLeftCarDown = 0;
    int _turnRightCarDown = 0;
    int _lastCarPosIndex = 0;

    /// <summary>
    /// Current run of identical car types, reset once it grows past theSameCarDown.
    /// </summary>
    List<CarType> _checkSameCar;
    Transform _emptyCar;
    static CarController _instance;
    public static CarController Instance { get { return _instance; } }
    // Use this for initialization
    void Awake()
    {
        _instance = this;
        carList.Clear();
        _checkSameCar = new List<CarType>();
    }

    void Start()
    {
        GameManager.Instance.onGameOver += this.OnGameOver;
        GameManager.Instance.onLevelUp += this.OnLevelUp;
        GameManager.Instance.onEnergyOut += this.OnEnergyOut;
    }
    private void OnDestroy()
    {
        GameManager.Instance.onGameOver -= this.OnGameOver;
        GameManager.Instance.onLevelUp -= this.OnLevelUp;
        GameManager.Instance.onEnergyOut -= this.OnEnergyOut;
    }
    public void RemoveCar(Car _car)
    {
        if (carList.Contains(_car))
        {
            carList.Remove(_car);
        }
    }

    void OnGameOver()
    {

    }

    bool checkHas(CarType[] carTypeList, CarType _carType)
    {
        for (int i = 0; i < carTypeList.Length; i++)
        {
            if (carTypeList[i] == _carType)
            {
                return true;
            }
        }
        return false;
    }

    public Car CreateCar(int index, CarType _carType, bool isCanTurn = true)
    {
        string poolName = getCarPoolName(_carType);
        GameObject carObj = PoolManager.Pools[poolName].Spawn(poolName).gameObject;
        // The Car sits on a child of the pooled object, which is why despawns target the Car's
        // parent.
        Car car = carObj.GetComponentInChildren<Car>();
        car.Init();
        car.PosIndex = index;
        // Lane -1 or 1 times RoadDis gives x, and the car appears origDistance ahead of the
        // player.
        car.transform.position = new Vector3(index * GameManager.Instance.RoadDis, 0, SelectCarManager.Instance.CurPlayerTrans.position.z + GameData.Instance.origDistance);
        car.StartMove();
        carObj.transform.parent = this.transform;
        CarAI ai = car.GetComponent<CarAI>();
        if (ai != null)
        {
            // Runs after Car.Init so the AI reads the rolled speed.
            car.GetComponent<CarAI>().Init();
        }
        car.BCanTurn = isCanTurn;
        carList.Add(car);
        return car;
    }

    public void CreateCar()
    {

        if (GameManager.Instance.Status == GameStatus.Running)
        {
            if (_twoCarDown > 0)
            {
                _twoCarDown--;
            }
            int curLevel = GameManager.Instance.CurLevel;
            int carNum = 1;
            float probabself = Random.Range(0f, 100f);
            // The 0 to 100 roll is compared with the level's percentages. For example, with
            // one-car 60 and two-car 30, below 60 gives one car, 60 to 90 gives two, and 90 or
            // above stays one car.
            if (0 <= probabself && probabself < DataSetting.Instance.dataList[curLevel].probabilityonecars)
            {
            }
            else if (DataSetting.Instance.dataList[curLevel].probabilityonecars <= probabself && probabself < DataSetting.Instance.dataList[curLevel].probabilityonecars + DataSetting.Instance.dataList[curLevel].probabilitytwocars)
            {
                carNum = 2;
                if (_twoCarDown > 0)
                {
                    carNum = 1;
                }
                else
                {
                    // With twoCarDown 2 this becomes 3. The decrements at the start of the next
                    // two waves leave 2 and 1, which forces one car, and the third wave can have
                    // two again.
                    _twoCarDown = twoCarDown + 1;
                }
            }

            if (carNum > 2)
            {
                carNum = 2;
            }

            int[] posIndexs = new int[carNum];
            // i only advances when the rolled lane differs from earlier picks, so a two-car wave
            // uses both lanes -1 and 1.
            for (int i = 0; i < carNum;)
            {
                posIndexs[i] = -100;
                int index = MathfUtil.IsRandSuccess(2) ? -1 : 1;
                bool isSameIndex = false;
                for (int j = 0; j < i; j++)
                {
                    if (posIndexs[j] == index)
                    {
                        isSameIndex = true;
                    }
                }
                if (isSameIndex == false)
                {
                    posIndexs[i++] = index;
                }
            }

            float relativeVelocity = 0;
            for (int i = 0; i < carNum; i++)
            {
                CarType carType = getCarType();

                // Tracks a run of the same type. A different type starts a new run.
                if (this._checkSameCar.Count == 0)
                {
                    this._checkSameCar.Add(carType);
                }
                else if (this._checkSameCar[this._checkSameCar.Count - 1] == carType)
                {
                    this._checkSameCar.Add(carType);
                }
                else
                {
                    this._checkSameCar.Clear();
                    this._checkSameCar.Add(carType);
                }

                // Once the run grows past theSameCarDown, the type is rerolled until it differs,
                // and the run starts again with the new type.
                if (this._checkSameCar.Count > theSameCarDown)
                {
                    for (CarType excludeCarType = carType; excludeCarType == carType; carType = getCarType())
                    {
                    }
                    this._checkSameCar.Clear();
                    this._checkSameCar.Add(carType);
                }

                bool canTurn = checkCanTurn(carType);

                // A two-car wave fills both lanes, so neither car may turn.
                if (carNum >= 2)
                {
                    canTurn = false;
                }
                // index2 is the lane the car ends in after any turn. A turning car spawns in
                // posIndexs[i] and moves to the other lane.
                int index2 = canTurn ? -posIndexs[i] : posIndexs[i];
                if (index2 == -1)
                {
                    if (this._lastCarPosIndex == -1)
                    {
                        this._turnLeftCarDown++;
                    }
                    else
                    {
                        this._turnLeftCarDown = 0;
                    }
                }
                else if (index2 == 1)
                {
                    if (this._lastCarPosIndex == 1)
                    {
                        this._turnRightCarDown++;
                    }
                    else
                    {
                        this._turnRightCarDown = 0;
                    }
                }

                // When turnCarDown cars in a row end in one lane, the final lane is flipped and
                // the spawn lane is worked out again from it. For example, a turning car that
                // would end at 1 now ends at -1 and spawns at 1. A two-car wave only resets both
                // counters.
                if (this._turnLeftCarDown >= this.turnCarDown || this._turnRightCarDown >= this.turnCarDown || carNum == 2)
                {
                    if (carNum < 2)
                    {
                        index2 = -index2;
                        posIndexs[i] = canTurn ? -index2 : index2;
                    }

                    this._turnLeftCarDown = 0;
                    this._turnRightCarDown = 0;
                }

                Car newCar = CreateCar(posIndexs[i], carType, canTurn);

                if (carNum > 1)
                {
                    if (i == 0)
                    {
                        relativeVelocity = newCar.Speed;
                    }
                    else
                    {
                        int level = GameManager.Instance.CurLevel;
                        if (level >= DataSetting.Instance.dataList.Length)
                        {
                            level = DataSetting.Instance.dataList.Length - 1;
                        }
                        // The second car of a pair gets the first car's speed plus the level's
                        // relativeVelocity, with the level capped at the last dataList entry.
                        newCar.Speed = relativeVelocity + DataSetting.Instance.dataList[level].relativeVelocity;
                    }


                }

                this._lastCarPosIndex = index2;
            }
        }
    }
    void OnLevelUp()
    {

    }

    void OnEnergyOut()
    {
        // Acts only when energy is zero or less. The empty car goes 5 units ahead of the player.
        if (GameManager.Instance.Energy <= 0)
        {
            Debug.Log("EmptyCar");
            _emptyCar = Instantiate(emptyCar, Vector3.zero, Quaternion.identity).transform;
            Vector3 pos = SelectCarManager.Instance.CurPlayerTrans.position;
            _emptyCar.position = new Vector3(pos.x, pos.y, pos.z + 5);
        }
    }
    public void clearAllCar()
    {
        for (int i = 0; i < carList.Count; i++)
        {
            PathologicalGames.PoolManager.Pools[getCarPoolName(carList[i].carType)].Despawn(carList[i].transform.parent);
        }
        carList.Clear();
        if (_emptyCar != null)
        {
            _emptyCar.position = Vector3.zero;
            DestroyObject(_emptyCar.gameObject);
            _emptyCar = null;
        }
    }

    CarType getCarType()
    {
        int curLevel = GameManager.Instance.CurLevel;
        float probabsmall = DataSetting.Instance.dataList[curLevel].probabilitysmallcar;
        float probabbig = DataSetting.Instance.dataList[curLevel].probabilitybigcar;
        // This default is always replaced below. Because the integer Random.Range excludes its
        // upper bound, the +1 makes zhiboche and xin_guhai005_wuliu possible. For example, with
        // small 50 and big 30, a roll below 50 gives a small car, 50 to 80 a big car, and 80 or
        // above an energy pickup.
        CarType carType = CarType.ji_jiu_che;
        float probab = Random.Range(0f, 100f);
        if (0 <= probab && probab < probabsmall)
        {
            int rand = Random.Range((int)CarType.audi, (int)CarType.zhiboche + 1);
            carType = (CarType)rand;
        }
        else if (probabsmall <= probab && probab < probabsmall + probabbig)
        {
            int rand = Random.Range((int)CarType.bian_pingche, (int)CarType.xin_guhai005_wuliu + 1);
            carType = (CarType)rand;
        }
        else
        {
            carType = CarType.energy;
        }
        return carType;
    }

    bool checkCanTurn(CarType carType)
    {
        // Types strictly between car and car004 use the level's changecar chance, and those
        // strictly between car004 and car010 use changebigcar. Any other type never turns.
        if ((int)carType > (int)CarType.car && (int)carType < (int)CarType.car004)
        {
            if (MathfUtil.Rand100((int)DataSetting.Instance.dataList[GameManager.Instance.CurLevel].changecar))
            {
                return true;
            }
        }
        else if ((int)carType > (int)CarType.car004 && (int)carType < (int)CarType.car010)
        {
            if (MathfUtil.Rand100((int)DataSetting.Instance.dataList[GameManager.Instance.CurLevel].changebigcar))
            {
                return true;
            }
        }
        return false;
    }

    public static string getCarPoolName(CarType type)
    {
        // Pool names equal the enum names, so every spawned type needs a pool with that name.
        return type.ToString();
    }
}
