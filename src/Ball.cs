/*
 * Drives one ball in a 2D shooting game by tracking its passage through ring and net triggers to
 * detect a goal, playing impact sounds, switching its particle effects, and wrapping it to the
 * opposite side when it leaves the screen horizontally. Init must run first because it fetches the
 * Rigidbody2D and images that Update, the physics callbacks and SetGoaled use. The ring and net
 * flags set in OnTriggerEnter2D are cleared only by SetGoaled. Game completion is reported through
 * NT_GAME_COMPLETE, either on floor contact or when an NT_CHECK_COMPLETE notification finds the
 * ball vertically at rest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Controller;

public class Ball : MonoBehaviour {

	/// <summary>
	/// The trigger names are matched against the other collider's GameObject name, while RING, NET,
	/// FLOOR and BOARD below are matched against its tag in OnCollisionEnter2D.
	/// </summary>
	const string TRIGGER_RING = "triggerRing";
	const string TRIGGER_NET = "triggerNet";

	const string RING = "ring";
	const string NET = "net";
	const string FLOOR = "floor";
	const string BOARD = "board";

	/// <summary>
	/// Minimum gap in seconds between two counted hits in AddCollideRecord.
	/// </summary>
	const float Delta_Collider_Time = 0.1f;
	[HideInInspector]
	public string tag = TAG_PLAYER;
	[HideInInspector]
	public Image BallEffectImage;
	[HideInInspector]
	public Image BallFigureImage;
	[HideInInspector]
	public GameObject StartBallEffect;
	[HideInInspector]
	public GameObject BonusBallEffect;
	[HideInInspector]
	public GameObject UltimateBallEffect;

	public static string lastGoalBallName = "ball_2D";
	public static string TAG_AI = "ai_ball";
	public static string TAG_PLAYER = "player_ball";

	/// <summary>
	/// passedRing is set when the ball enters the ring trigger while falling, and upNet when it
	/// enters while rising; passedNet is set when it enters the net trigger while falling.
	/// </summary>
	private bool passedRing;
	private bool passedNet;
	private bool upNet;

	public GoalSetting goalSetting;
	public IntVariable aiHitBarrierCount;
	[HideInInspector]
	public int collideCount;
	[HideInInspector]
	public float maxHeight;
	private float lastColliderTime;

	private Rigidbody2D _BallRigidbody2D;
	private GameObject _ParticleSystem;
	private GameObject _ParticleSystem_tll;
	private Dictionary<string,GameObject> allObjects;

	void Awake()
	{
	}

	void Update()
	{
		// The right bound is the world x of a point 40 pixels past the screen's right edge, and
		// the left bound is its negation. The ball switches sides only when it is beyond a bound
		// and still moving outward.
		if(transform.position.x > Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 40, 0, 0)).x)
		{
			if(_BallRigidbody2D.velocity.x > 0)
			{
				StartCoroutine(SwitchSide());
			}
		}

		if(transform.position.x < - Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 40, 0, 0)).x)
		{
			if(_BallRigidbody2D.velocity.x < 0)
			{
				StartCoroutine(SwitchSide());
			}
		}

		// A tap during play sets the height baseline to the current position.
		if(MonoSingleton<GameController>.Instance.IsPlaying && Input.GetMouseButtonDown(0))
		{
			maxHeight = transform.localPosition.y;
		}
		// The ball's rise is not tracked. On the first falling frame after the apex, y is above
		// the baseline, so maxHeight takes roughly the apex height; later falling frames are lower
		// and leave it unchanged.
		if(_BallRigidbody2D.velocity.y < 0)
		{
			if(transform.localPosition.y > maxHeight)
			{
				maxHeight = transform.localPosition.y;
			}
		}
	}

	void OnEnable()
	{
		// The listener is added on enable and removed on both disable and destroy, so
		// CheckIsComplete runs only while the ball is active.
		Singleton<NotificationController>.Instance.AddNotificationListener(NotificationType.NT_CHECK_COMPLETE, CheckIsComplete);
	}

	void OnDisable()
	{
		Singleton<NotificationController>.Instance.RemoveEventListener(NotificationType.NT_CHECK_COMPLETE, CheckIsComplete);
	}

	void OnDestroy()
	{
		Singleton<NotificationController>.Instance.RemoveEventListener(NotificationType.NT_CHECK_COMPLETE, CheckIsComplete);
	}

	public void Init()
	{
		allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
		BallEffectImage = transform.Find("effect").gameObject.GetComponent<Image>();
		BallFigureImage = transform.Find("figure").gameObject.GetComponent<Image>();
		_BallRigidbody2D = GetComponent<Rigidbody2D>();
		goalSetting.Initialize();
		// This uses world y, while Update compares against local y.
		maxHeight = transform.position.y; 
	}

	/// <summary>
	/// Each of the three effects is rebuilt: any earlier instance is destroyed, and a new one is
	/// made from the player particle prefabs, then parented and hidden by InitEffect. The
	/// Enter*Status methods dereference these objects, so a setup method must run before them.
	/// </summary>
	public void SetupBallPerfmence()
	{
		BallFigureImage.sprite = Singleton<BSKData.BallSkinManager>.Instance.CurrentBallSkin;

		if(StartBallEffect != null)
		{
			Destroy(StartBallEffect);
		}

		StartBallEffect =  Instantiate (Singleton<BallParticlenManager>.Instance.SmokeLittle);
		InitEffect(StartBallEffect);

		if(BonusBallEffect != null)
		{
			Destroy(BonusBallEffect);
		}
		BonusBallEffect = Instantiate (Singleton<BallParticlenManager>.Instance.SmokeBig);
		InitEffect(BonusBallEffect);

		if(UltimateBallEffect != null)
		{
			Destroy(UltimateBallEffect);
		}

		UltimateBallEffect = Instantiate(Singleton<BallParticlenManager>.Instance.Particlen);
		InitEffect(UltimateBallEffect);

	}

	/// <summary>
	/// This mirrors SetupBallPerfmence but uses the AI skin and the AIParticleManager prefabs.
	/// </summary>
	public void SetupAIBallPerfmence()
	{
		BallFigureImage.sprite = Singleton<BSKData.BallSkinManager>.Instance.AIBallSkin;

		if(StartBallEffect != null)
		{
			Destroy(StartBallEffect);
		}

		StartBallEffect =  Instantiate (Singleton<AIParticleManager>.Instance.SmokeLittle);
		InitEffect(StartBallEffect);

		if(BonusBallEffect != null)
		{
			Destroy(BonusBallEffect);
		}
		BonusBallEffect = Instantiate (Singleton<AIParticleManager>.Instance.SmokeBig);
		InitEffect(BonusBallEffect);

		if(UltimateBallEffect != null)
		{
			Destroy(UltimateBallEffect);
		}

		UltimateBallEffect = Instantiate(Singleton<AIParticleManager>.Instance.Particlen);
		InitEffect(UltimateBallEffect);

	}

	public void ResetGoalState()
	{
		collideCount = 0;
		maxHeight = 0;
	}

	/// <summary>
	/// Each Enter*Status method records the state, zeroes StateCleanCount and shows exactly one of
	/// the three effects. Bonus and Utilmate also show the lightning image, which Normal hides.
	/// </summary>
	public void EnterBonusStatus()
	{
		goalSetting.goalState.ballEffect = BallEffectState.Bonus;
		goalSetting.goalState.StateCleanCount = 0;
		BallEffectImage.sprite = Singleton<BallParticlenManager>.Instance.LightingBallSprite;
		BallEffectImage.gameObject.SetActive(true);
		BonusBallEffect.SetActive(true);
		StartBallEffect.SetActive(false);
		UltimateBallEffect.SetActive(false);

	}

	public void EnterNormalStatus()
	{
		goalSetting.goalState.ballEffect = BallEffectState.Normal;
		goalSetting.goalState.StateCleanCount = 0;
		BallEffectImage.gameObject.SetActive(false);
		BonusBallEffect.SetActive(false);
		StartBallEffect.SetActive(true);
		UltimateBallEffect.SetActive(false);

	}

	public void EnterUtilmateStatus()
	{
		goalSetting.goalState.ballEffect = BallEffectState.Utilmate;
		goalSetting.goalState.StateCleanCount = 0;
		BallEffectImage.sprite = Singleton<BallParticlenManager>.Instance.LightingBallSprite;
		BallEffectImage.gameObject.SetActive(true);
		BonusBallEffect.SetActive(false);
		StartBallEffect.SetActive(false);
		UltimateBallEffect.SetActive(true);
	}

	/// <summary>
	/// The flags are cleared, so the next shot must pass the ring and net again. Horizontal
	/// velocity is zeroed so the ball drops straight down. The goal notification carries this
	/// ball's GameObject and is sent before ResetGoalState clears collideCount and maxHeight.
	/// </summary>
	public void SetGoaled()
	{
		if(aiHitBarrierCount != null)
		{
			aiHitBarrierCount.Value = 0;
		}
		passedNet = passedRing = upNet = false;
		_BallRigidbody2D.velocity = new Vector2(0, _BallRigidbody2D.velocity.y);
		Singleton<NotificationController>.Instance.SendNotification(NotificationType.NT_GAME_GOAL, gameObject);
		ResetGoalState();
	}

	private float BallSpeed
	{
		get
		{
			// Speed is capped for the sound calls. For example, a velocity of (12, 16) has
			// magnitude 20 and is reported as 15.
			return Mathf.Clamp(_BallRigidbody2D.velocity.magnitude, 0, 15);
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.name.Equals(TRIGGER_NET))
		{
			// Removes the drag that OnTriggerEnter2D applies inside the net.
			_BallRigidbody2D.drag = 0;
		}
	}

	void OnTriggerEnter2D(Collider2D collideGO)
	{
		switch(collideGO.gameObject.name)
		{
		case TRIGGER_RING:

			// Direction decides the flag: falling through the ring counts toward a goal, while
			// rising through it only sets upNet.
			if(_BallRigidbody2D.velocity.y <= 0)
			{
				passedRing = true;
			}
			else
			{
				upNet = true;
			}

			break;

		case TRIGGER_NET:
			Singleton<SoundController>.Instance.PlayImpactNet(BallSpeed, tag == TAG_PLAYER);

			if(_BallRigidbody2D.velocity.y <= 0)
			{
				passedNet = true;
			}

			if(passedRing)
			{
				// Drag scales with speed, so a ball at speed 10 gets drag 4 and slows inside the
				// net.
				_BallRigidbody2D.drag = _BallRigidbody2D.velocity.magnitude * 2 / 5;

				// A goal needs both flags. Because passedNet requires downward motion, a ball that
				// enters the net while rising is not scored on that entry.
				if(passedRing && passedNet)
				{
					if(MonoSingleton<GameController>.Instance.IsCompelete())
					{
						MonoSingleton<GameController>.Instance.ChangeStateToPlay();
					}	
					SetGoaled();
				}
			}

			break;
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		switch(other.gameObject.tag)
		{
		case RING:
			AddCollideRecord();
			Singleton<SoundController>.Instance.PlayImpactRing(BallSpeed, tag == TAG_PLAYER);
			break;

		case FLOOR:
			// Vertical speed of 2 or less plays no floor sound, which keeps small bounces and
			// rolling silent.
			if(Mathf.Abs(_BallRigidbody2D.velocity.y) > 2f)
			{
				Singleton<SoundController>.Instance.PlayImpactFloor(BallSpeed, tag == TAG_PLAYER);
			}

			// Once the game is complete, touching the floor ends it.
			if(MonoSingleton<GameController>.Instance.IsCompelete())
			{
				Singleton<NotificationController>.Instance.SendNotification(NotificationType.NT_GAME_COMPLETE);
			}

			break;

		case BOARD:
			AddCollideRecord();
			Singleton<SoundController>.Instance.PlayImpactSheet(BallSpeed, tag == TAG_PLAYER);
			break;

		case NET:
			Singleton<SoundController>.Instance.PlayImpactNet(BallSpeed, tag == TAG_PLAYER);
			break;
		}

	}

	/// <summary>
	/// Notifies the AI with MSG_GOAL and resets the barrier counter, then makes the body kinematic
	/// so physics does not move it during the jump. Across frame ends, the ball moves to y = 20 at
	/// the same x, then mirrors x (12 becomes -12), then returns to its original y and becomes
	/// dynamic again.
	/// </summary>
	IEnumerator SwitchSide()
	{
		Singleton<NotificationController>.Instance.SendNotification(NotificationType.NT_UPDATE_AI_STATE,AIConst.MSG_GOAL);
		Singleton<NotificationController>.Instance.SendNotification(NotificationType.NT_UPDATE_LAST_AI_STATE, AIConst.MSG_GOAL);
		if(aiHitBarrierCount != null)
		{
			aiHitBarrierCount.Value = 0;
		}
		Vector3 currentPos = transform.position;
		Vector3 newPos = new Vector3(currentPos.x, currentPos.y, currentPos.z);
		_BallRigidbody2D.bodyType = RigidbodyType2D.Kinematic;
		newPos.y = 20;
		transform.position = newPos;
		yield return new WaitForEndOfFrame();
		newPos.x = -currentPos.x;
		transform.position = newPos;
		yield return new WaitForEndOfFrame();
		newPos.y = currentPos.y;
		_BallRigidbody2D.bodyType = RigidbodyType2D.Dynamic;
		transform.position = newPos;
	}

	void InitEffect(GameObject effect)
	{
		// Centers the effect on the ball at unit scale and hides it until an Enter*Status call
		// activates it.
		effect.transform.SetParent(transform);
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localScale = Vector3.one;
		effect.SetActive(false);
	}

	private void AddCollideRecord()
	{
		// lastColliderTime advances only when a hit counts. Hits at 1.00 and 1.05 count once, and
		// a hit at 1.20 counts again.
		if(Time.timeSinceLevelLoad - lastColliderTime > Delta_Collider_Time)
		{
			collideCount ++;
			lastColliderTime = Time.timeSinceLevelLoad;
		}
	}

	private void CheckIsComplete(Notification notification)
	{
		if(MonoSingleton<GameController>.Instance.IsCompelete())
		{
			// A game only completes when vertical speed is below 0.05, so a ball still in flight
			// does not end it.
			if(Mathf.Abs(_BallRigidbody2D.velocity.y) < 0.05)
			{
				Singleton<NotificationController>.Instance.SendNotification(NotificationType.NT_GAME_COMPLETE);
			}
		}
	}

}
