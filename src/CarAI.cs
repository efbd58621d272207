/*
 * Makes its Car change lanes once per spawn. When the car is within disPlayerBeginTurn of the
 * player on z and CarController allowed turning, Turn calls Car.Turn and latches isTurn until the
 * next Init. disPlayerBeginTurn comes from the current level's DataSetting entry and is refreshed
 * on Init and on every level-up event.
 */
using UnityEngine;
using PathologicalGames;

public class CarAI : MonoBehaviour
{
	[Tooltip("距离多少米开始减速")]
	public float decelerationDistance = 40;
	[Tooltip("减速时间")]
	public float decelerationTime = 0.5f;
	[Tooltip("是否使用减速时间")]
	public bool isUsedecelerationTime = true;
	[Tooltip("距离主角车还有多少米时显示新手提示")]
	public float playerTipsDistance = 20;
	[Tooltip("距离主角车还有多少米时显示跳跃新手提示")]
	public float playerJumpTipsDistance = 10;

	bool isPostPromptOperation = true;
	public bool IsPostPromptOperation
	{
		get { return isPostPromptOperation; }
		set { isPostPromptOperation = value; }
	}
	float origSpeed;
	public float OrigSpeed
	{
		get { return origSpeed; }
		set { origSpeed = value; }
	}

	protected Car car;
	protected bool isTurn;

	// 玩家开始转弯时，在哪个范围内AI开始转弯
	protected float disPlayerBeginTurn;

	protected bool bDeceleration;
	bool _bInit = false;
	// Use this for initialization
	void Awake()
	{
	}
	void Start()
	{

	}
	void OnEnable()
	{
		if (!_bInit)
		{
			_bInit = true;
			if (GameManager.Instance != null)
			{
				GameManager.Instance.onLevelUp += this.OnLevelUp;
			}
		}
	}
	/// <summary>
	/// CarController calls this after Car.Init, so origSpeed holds the speed Car.Init rolled.
	/// </summary>
	public virtual void Init()
	{
		if (car == null)
		{
			car = GetComponent<Car>();
		}
		isTurn = false;
		bDeceleration = false;
		isPostPromptOperation = true;
		OnLevelUp();
		if (car != null)
		{
			origSpeed = car.Speed;
		}
	}
	protected void OnDestroy()
	{
		GameManager.Instance.onLevelUp -= this.OnLevelUp;
	}

	void Update()
	{
		if (GameManager.Instance.IsPause)
			return;

		if (CheckTurn())
		{
			Turn();
		}
	}
	protected bool CheckTurn()
	{
		if (isTurn)
		{
			return false;
		}

		// For example, with disPlayerBeginTurn 20, a car 18 units ahead of the player gives 18 <=
		// 20, so the turn starts.
		if (transform.position.z - SelectCarManager.Instance.CurPlayerTrans.position.z <= disPlayerBeginTurn && car.BCanTurn == true)
		{
			return (true);
		}

		return false;
	}

	protected void Turn()
	{
		isTurn = true;
		car.Turn();
	}

	protected void OnLevelUp()
	{
		this.disPlayerBeginTurn = DataSetting.Instance.dataList[GameManager.Instance.CurLevel].disPlayerBeginTurn;
	}
}
