/*
 * Moves one traffic car or energy pickup forward along the road's z axis. CarController spawns it
 * from a pool and calls Init, which rolls a level-scaled speed. Update moves ordinary cars by
 * setting their rigidbody position and energy cars by their transform. Once its z distance to the
 * player drops to DelDis or below while the game is Running, Update despawns the car's pool
 * parent. In the crash phase, OnCollision or GodHit turn an ordinary car into a falling physics
 * body, and energy cars are collected on trigger. Turn moves a car to the other lane after
 * checking carList for traffic.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Car : MonoBehaviour
{
	[Tooltip("车子的类型")]
	public CarType carType;
	[Tooltip("随机速度最小值")]
	public float minSpeed = 7f;
	[Tooltip("随机速度最大值")]
	public float maxSpeed = 8f;
	[Tooltip("转弯时间")]
	public AnimationClip turnMoveClip;
	[Tooltip("转弯延迟")]
	public float turnMoveDelay = 1f;
	[Tooltip("转弯时检测前方车的最大距离")]
	public float checkAheadCarDistance = 30;
	[Tooltip("转弯时检测后方车的最大距离")]
	public float checkBehindCarDistance = 30;
	[Tooltip("被主角车无敌状态撞到车的移动初速度（相对于主角车）")]
	public Vector3 godHitSpeed;
	[Tooltip("撞击音量上限值")]
	public float fVolumMax = 100;
	/// <summary>
	/// Indexed by GameManager.CurLevel. Each entry's x and y are the lower and upper bounds of a
	/// random multiplier on the base speed, and levels past the end use the last entry.
	/// </summary>
	[Tooltip("速度因子")]
	public Vector2[] speedFactors = { new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(1f, 1f),
		 new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(1f, 1f), new Vector2(1f, 1f),
	};
	bool _bUpdate = false;
	float _speed = 8f;
	bool _bCanTurn = false;
	/// <summary>
	/// Lane number, -1 or 1, compared with other cars' lanes in the turn checks.
	/// </summary>
	int _posIndex;
	bool _isTurn;
	public float Speed
	{
		get { return _speed; }
		set { _speed = value; }
	}
	public bool BCanTurn
	{
		get { return _bCanTurn; }
		set { _bCanTurn = value; }
	}

	public int PosIndex
	{
		get { return _posIndex; }
		set { _posIndex = value; }
	}

	public bool IsTurn
	{
		get { return _isTurn; }
	}
	Rigidbody _rigidbody;
	Animation _animation;
	BoxCollider _bc;
	bool _bInit = false;
	void Awake()
	{

	}
	void Start()
	{

	}
	/// <summary>
	/// Called from OnDisable so a pooled car goes back to its spawn state: trigger collider, no
	/// gravity, kinematic body, upright. Velocity is zeroed only while the body is still dynamic,
	/// before it is made kinematic.
	/// </summary>
	void Reset()
	{
		if (_bc)
		{
			_bc.isTrigger = true;
		}
		if (_rigidbody)
		{
			_rigidbody.useGravity = false;
			if (!_rigidbody.isKinematic)
			{
				_rigidbody.velocity = Vector3.zero;
			}
			_rigidbody.isKinematic = true;
		}

		transform.rotation = Quaternion.identity;
	}

	void OnEnable()
	{
		// _bInit stops the pause handlers from being added again each time the pool re-enables the
		// object.
		if (!_bInit)
		{
			_bInit = true;
			if (GameManager.Instance != null)
			{
				GameManager.Instance.onGamePause += this.OnGamePause;
				GameManager.Instance.onGamePauseResume += this.OnGamePauseResume;
			}

			if (carType != CarType.energy)
			{
				if (_rigidbody == null)
				{
					_rigidbody = GetComponent<Rigidbody>();
				}
				if (_animation == null)
				{
					_animation = GetComponent<Animation>();
				}
				if (_bc == null)
				{
					_bc = GetComponent<BoxCollider>();
				}

			}
		}
	}
	bool isFirstColliderRoad = true;
	public void Init()
	{
		isFirstColliderRoad = true;
		// Speed is a base roll times a level factor. For example, base 7.5 from the range 7 to 8
		// and factor 1.3 from a (1.2, 1.4) entry give 9.75.
		_speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
		int curLevel = GameManager.Instance.CurLevel;
		if (curLevel >= speedFactors.Length)
		{
			curLevel = speedFactors.Length - 1;
		}
		Vector2 factor = speedFactors[curLevel];
		float speedFactor = UnityEngine.Random.Range(factor.x, factor.y);
		_speed *= speedFactor;
		// Energy cars return here without calling StartMove. CreateCar starts them afterwards.
		if (carType == CarType.energy)
		{
			return;
		}

		if (_rigidbody == null)
		{
			_rigidbody = GetComponent<Rigidbody>();
		}
		if (_animation == null)
		{
			_animation = GetComponent<Animation>();
		}
		if (_bc == null)
		{
			_bc = GetComponent<BoxCollider>();
		}
		((transform.FindChild("leftHalo")).GetComponent("Halo") as Behaviour).enabled = false;
		((transform.FindChild("rightHalo")).GetComponent("Halo") as Behaviour).enabled = false;
		StartMove();
	}
	private void OnDestroy()
	{
		GameManager.Instance.onGamePause -= this.OnGamePause;
		GameManager.Instance.onGamePauseResume -= this.OnGamePauseResume;
	}

	void Update()
	{

		if (GameManager.Instance.IsPause)
			return;

		if (_bUpdate)
		{
			if (carType == CarType.energy)
			{
				if (GameManager.Instance.Status < GameStatus.Crash)
				{
					Vector3 pos = transform.position;
					pos.z += _speed * Time.deltaTime;
					transform.position = pos;
				}
			}
			else
			{
				// A pooled car comes back kinematic from Reset, so the first moving frame hands it
				// back to physics.
				if (_rigidbody.isKinematic)
				{
					_rigidbody.isKinematic = false;
				}
				Vector3 pos = _rigidbody.position;
				pos.z += _speed * Time.deltaTime;
				_rigidbody.position = pos;
			}
		}
		if (GameManager.Instance.Status == GameStatus.Running)
		{
			// Suppose DelDis is -10. A car 12 units behind the player gives -12, which is at most
			// -10, so the car leaves carList and its pool parent is despawned.
			if (CheckView())
			{
				CarController.Instance.RemoveCar(this);
				PathologicalGames.PoolManager.Pools[CarController.getCarPoolName(carType)].Despawn(transform.parent);
			}
		}
	}


	public void StartMove()
	{
		_bUpdate = true;
	}
	public void StopMove()
	{
		_bUpdate = false;
	}

	void OnDisable()
	{
		_bCanTurn = false;
		Reset();
	}

	bool CheckView()
	{
		bool bInView = false;
		if (transform.position.z - SelectCarManager.Instance.CurPlayerTrans.position.z <= GameManager.Instance.DelDis)
		{
			bInView = true;
		}
		return bInView;
	}
	void OnGameOver()
	{
		_bUpdate = false;
		((transform.FindChild("leftHalo")).GetComponent("Halo") as Behaviour).enabled = false;
		((transform.FindChild("rightHalo")).GetComponent("Halo") as Behaviour).enabled = false;
	}
	void OnGamePause()
	{
		if (_rigidbody)
		{
			if (!_rigidbody.isKinematic)
			{
				_rigidbody.isKinematic = true;
			}
		}
	}

	void OnGamePauseResume()
	{
		if (_rigidbody)
		{
			if (_rigidbody.isKinematic)
			{
				_rigidbody.isKinematic = false;
			}
		}
	}
	public void OnCollision()
	{
		StopMove();
		if (carType == CarType.energy)
		{

		}
		else
		{
			// The car becomes a solid falling body and keeps its forward speed as velocity.
			// Killing tweens on the rigidbody stops a lane change started by Turn from moving it
			// further.
			_rigidbody.useGravity = true;
			_bc.isTrigger = false;
			_animation.enabled = false;
			DOTween.Kill(_rigidbody);
			_rigidbody.velocity = new Vector3(0f, 0f, _speed);
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if (carType == CarType.energy)
		{
			if (other.tag == "Player" || other.tag == "PlayerTrigger")
			{
				GameManager.Instance.Energy += GameData.Instance.oneEnergy;
				CarController.Instance.RemoveCar(this);
				PathologicalGames.PoolManager.Pools[CarController.getCarPoolName(carType)].Despawn(transform.parent);
				SelectCarManager.Instance.CurPlayerEffect.OnEat();
			}
		}
		else
		{
			if (other.tag == "Player" || other.tag == "Car")
			{
				// Contacts with the player or other cars only count once the game status has
				// reached Crash or later.
				if (GameManager.Instance.Status >= GameStatus.Crash)
				{
					OnCollision();
				}
			}
		}

	}

	void OnCollisionEnter(Collision collision)
	{
		if (GameManager.Instance.Status >= GameStatus.Crash)
		{
			bool spawnedEffect = false;
			Vector3 point = Vector3.zero;
			if (collision.contacts.Length > 0)
			{
				point = collision.contacts[0].point;
			}

			if (collision.transform.tag == "Road")
			{
				// The first road contact after Init returns early. Road contacts never set spawnedEffect,
				// so they never spawn an effect or a sound.
				if (isFirstColliderRoad)
				{
					isFirstColliderRoad = false;
					return;
				}
			}
			else
			{
				float otherSpeed = 0;
				if (collision.transform.tag == "Car")
				{
					Car car = collision.transform.GetComponent<Car>();
					if (car)
					{
						otherSpeed = car.Speed;
					}
				}
				else if (collision.transform.tag == "Player")
				{
					otherSpeed = SelectCarManager.Instance.CurPlayerInfo.CurSpeed;
				}
				// Both cars in a crash get this callback. Only the one at least as fast as the
				// other spawns the effect, so equal speeds give two effects.
				if (_speed >= otherSpeed)
				{
					Transform effect = PathologicalGames.PoolManager.Pools["pengzhuang"].Spawn("pengzhuang", point, transform.rotation);
					// Parented to the car, so the effect follows it until it is despawned after
					// 0.5 seconds.
					effect.parent = this.transform;
					PathologicalGames.PoolManager.Pools["pengzhuang"].Despawn(effect, 0.5f);
					spawnedEffect = true;
				}
			}

			if (spawnedEffect)
			{
				Transform playColliderObj = PathologicalGames.PoolManager.Pools["PlayCollider"].Spawn("PlayCollider", point, Quaternion.identity, transform);
				AudioSource audioSource = playColliderObj.GetComponent<AudioSource>();
				// Volume starts as impact strength divided by fVolumMax, e.g. relative speed 30
				// with fVolumMax 100 gives 0.3. It is then adjusted by distance to the player
				// through MathfUtil.InverseLerp.
				audioSource.volume = collision.relativeVelocity.magnitude / fVolumMax;
				float distance = Vector3.Distance(transform.position, SelectCarManager.Instance.CurPlayerTrans.position);
				audioSource.volume = MathfUtil.InverseLerp(distance, 50f, 0, 0.1f, audioSource.volume);
				AudioManager.Instance.playSound(audioSource);
				PathologicalGames.PoolManager.Pools["PlayCollider"].Despawn(playColliderObj, 2f);
			}
		}
	}
	/// <summary>
	/// Lanes are -1 and 1. Moving by 2 swaps the sign, so lane 1 goes to -1 and lane -1 goes to 1.
	/// Target x is RoadDis * lane, e.g. RoadDis 3 moves the car from 3 to -3. _isTurn blocks a
	/// second tween until this one completes. A car in the way keeps the car in its lane.
	/// </summary>
	public void Turn()
	{
		if (!_isTurn)
		{
			_isTurn = true;
			bool toLeft = _posIndex > 0;
			bool toRight = _posIndex < 0;
			if (toLeft ? !isCanTurnLeft() : !isCanTurnRight())
			{
				return;
			}

			if (toLeft)
			{
				_posIndex -= 2;
				_animation.CrossFade("TurnLeft");
			}
			else if (toRight)
			{
				_posIndex += 2;
				_animation.CrossFade("TurnRight");
			}
			// The move lasts as long as turnMoveClip, so the slide matches the turn animation. The
			// tween targets the rigidbody, which is what OnCollision kills.
			_rigidbody.DOMoveX(GameManager.Instance.RoadDis * _posIndex, turnMoveClip.length).SetEase(Ease.Linear).OnComplete(() =>
			{
				_isTurn = false;
			});
		}
	}
	bool isCanTurnLeft()
	{
		bool canTurn = true;
		for (int i = 0; i < CarController.Instance.carList.Count; i++)
		{
			Car car = CarController.Instance.carList[i];
			if (car != this)
			{
				// Another car blocks the turn if it is in lane _posIndex-1 or _posIndex-2 and lies
				// within checkBehindCarDistance behind or checkAheadCarDistance ahead. With both
				// distances at 30 and this car at z 100, a car at z 125 blocks the turn and one at
				// z 135 does not.
				if (car._posIndex == _posIndex - 1 || car._posIndex == _posIndex - 2)
				{
					Vector3 pos = car.transform.position;
					if (pos.z <= transform.position.z + checkAheadCarDistance)
					{
						if (pos.z >= transform.position.z - checkBehindCarDistance)
						{
							canTurn = false;
							break;
						}
					}
				}
			}
		}
		return canTurn;
	}

	bool isCanTurnRight()
	{
		bool canTurn = true;
		for (int i = 0; i < CarController.Instance.carList.Count; i++)
		{
			Car car = CarController.Instance.carList[i];
			if (car != this)
			{
				// Same test as isCanTurnLeft, for lanes _posIndex+1 and _posIndex+2.
				if (car._posIndex == _posIndex + 1 || car._posIndex == _posIndex + 2)
				{
					Vector3 pos = car.transform.position;
					if (pos.z <= transform.position.z + checkAheadCarDistance)
					{
						if (pos.z >= transform.position.z - checkBehindCarDistance)
						{
							canTurn = false;
							break;
						}
					}
				}
			}
		}
		return canTurn;
	}

	public void GodHit()
	{
		_bc.isTrigger = false;
		_rigidbody.useGravity = true;
		StopMove();
		// godHitSpeed is used as given in lane 1, and its x is negated in lane -1, e.g. (5, 2, 10)
		// becomes (-5, 2, 10). The player's current speed is added on z, so the car flies off
		// relative to the player.
		bool toLeft = _posIndex == -1;
		bool toRight = _posIndex == 1;
		Vector3 velocity = godHitSpeed;
		if (toLeft)
		{
			_animation.CrossFade("GodTurnLeft");
			velocity.x = -velocity.x;
		}
		else if (toRight)
		{
			_animation.CrossFade("GodTurnRight");
		}
		_rigidbody.velocity = new Vector3(0f, 0f, SelectCarManager.Instance.CurPlayerInfo.CurSpeed) + velocity;
	}
}
