using UnityEngine;

public enum InputType { Null, Jump, Attack, Slding }

/// <summary>
/// State for one finger, stored in touchInfoArray at the index of its fingerId.
/// </summary>
public class TouchInfo
{
	public Vector2 touchPosition = new Vector2();
	public bool swipeComplete = new bool();
	public float timeSwipeStarted = new float();
	public float touchStartTime = new float();
	public InputType inputType = new InputType();
}

public class InputManager : MonoBehaviour
{
	#region 멤버 변수

	#region 표준 변수

	[HideInInspector]
	public float inputH = 0.0f;
	//이동 입력값

	public bool IsUnityRemote = false;

	/// <summary>
	/// touchInfoArray has this many slots, so touches with fingerId &gt;= MAX_TOUCH are skipped.
	/// </summary>
	public const int MAX_TOUCH = 6;
	//최대 터치 수

	#endregion

	#region 점프 변수

	[HideInInspector]
	public bool jumpPressed = false;
	//한 프레임 동안 점프 버튼 누를 때

	[HideInInspector]
	public bool jumpHit = false;
	//점프 버튼 누를 때

	private bool jumpFlag = false;
	//점프 누름을 체크


	[HideInInspector]
	public bool jumpHitUp = false;
	//점프 버튼을 뗄 때

	#endregion

	#region 소드 다운 변수

	[HideInInspector]
	public bool descentPressed = false;
	//한 프레임 동안 소드 다운 버튼 누를 때

	[HideInInspector]
	public bool descentHit = false;
	//소드 다운 버튼 누를 때

	private bool descentFlag = false;
	//소드 다운 누름을 체크


	[HideInInspector]
	public bool descentHitUp = false;
	//소드 다운 버튼을 뗄 때

	#endregion

	#region 슬라이딩 변수

	[HideInInspector]
	public bool slidingPressed = false;
	//한 프레임 동안 슬라이딩 버튼 누를 때

	[HideInInspector]
	public bool slidingHit = false;
	//슬라이딩 버튼 누를 때

	private bool slidingFlag = false;
	//슬라이딩 누름을 체크


	[HideInInspector]
	public bool slidingHitUp = false;
	//슬라이딩 버튼을 뗄 때

	#endregion

	#region 공격 변수

	[HideInInspector]
	public bool attackPressed = false;
	//한 프레임 동안 공격 버튼 누를 때

	[HideInInspector]
	public bool attackHit = false;
	//공격 버튼 누를 때

	private bool attackFlag = false;
	//공격 누름을 체크


	[HideInInspector]
	public bool attackHitSecond = false;
	//공격 두 번째 버튼 누를 때

	#endregion

	[HideInInspector]
	public int frameCountAfterAttackHit = 0;
	//공격 버튼을 누를 이후로 지난 프레임 수를 카운팅

	#region 사용하지 않음

	[HideInInspector]
	public int swipeVariance = 0;
	//0x 스와이프 허용 오차 범위

	float swipeMinLength = 0;
	float swipeMinLengthSqr = 0;
	float swipeDistanceSqr = 0;
	float angle = 0;

	#endregion

	private TouchInfo[] touchInfoArray = null;

	private Vector2 swipeVector = Vector2.zero;

	[HideInInspector]
	public float swipeUpDownTimeLimit = 0.5f;
	//스와이프 점프/소드 다운에서 제한시간(느리면 아래위 점프가 일어나지 않음)

	public static InputManager st;
	#endregion 멤버 변수

	#region Monobehaviour 함수

	void Awake()
	{
		st = this;
	}

	// Use this for initialization
	void Start()
	{
		touchInfoArray = new TouchInfo[MAX_TOUCH];
		for( int i = 0; i < MAX_TOUCH; i++ )
			touchInfoArray[i] = new TouchInfo();

		// 1 mm expressed in pixels. At 320 dpi this is 0.03937 * 320 = about 12.6 px, or about 159
		// when squared. Screen.dpi is 0 when the device does not report it, which makes the
		// minimum zero.
		swipeMinLength = ( 0.03937f ) * Screen.dpi;//1mm = 0.03937인치
		swipeMinLengthSqr = swipeMinLength * swipeMinLength;
	}

	// Update is called once per frame
	void Update()
	{
		//Process Input Function
		ProcessInputVariableTouch();
		// Order matters here. Last frame's Hit flags are cleared before new touches may set them
		// again, so each Hit lasts exactly one frame.
		ProcessTouchInput();

		// t = deltaTime * 38 is about 0.63 at 60 fps. Below about 38 fps, t reaches 1 and Lerp
		// clamps it, so inputH jumps straight to the tilt value.
		inputH = Mathf.Lerp( inputH, Input.acceleration.x, Time.deltaTime * 38.0f );
	}

	/// <summary>
	/// -1 means idle. From 0 the count climbs by one each fixed step, and on the step after it
	/// reaches 11 it goes back to -1.
	/// </summary>
	void FixedUpdate()
	{
		//공격 초기화 설정
		if( frameCountAfterAttackHit > 10 )
			frameCountAfterAttackHit = -1;
		else if( frameCountAfterAttackHit != -1 )
			frameCountAfterAttackHit++;
	}
	#endregion

	#region InputManager 함수

	void ProcessEditorInputH()
	{
		inputH = Input.GetAxis( "Horizontal" ) * 0.45f;
	}

	/// <summary>
	/// Edge detection for each button. Hit is true only on the first call after a press, HitUp only
	/// on the first call after a release. The private Flag holds the pressed state between calls.
	/// </summary>
	void ProcessInputVariableKeyboard()
	{
		#region 점프 입력값 함수

		if( jumpPressed ) //jumpPressed 입력값이 true일 경우
		{
			if( !jumpFlag ) //플래스 값이 false므로 새로운 동작으로 판단.
			{
				jumpHit = true;
				//맨 처음 누른 것을 판단하기 위해 jumpHit을 true로 만든다.

				jumpFlag = true; //반드시 것음 조건식을 통과했음으로 true로 바꾼다.
			}
			else
			{
				jumpHit = false; //계속 누르고 있는 상태이므로 jumpHit를 false로 바꾼다.... if문과 colider기 때문이다.
			}
			jumpHitUp = false;
			//마지막 조건을 위해 초기화 한다.
		}
		else //Up처리
		{
			if( jumpFlag ) //플래스 값이 true인 상태
			{
				jumpHitUp = true; //jumpHitUp의 js파일에서 초기 false에서 -> true로 바뀌니까 한 framd 단위로 놓은 순간 Up동작을 수행하는 조건이 된다.
				jumpFlag = false; //놓았기 때문에 플래스 변수를 false로 바꾼다. 안바꾸면 한번 누르고에서 누른것으로 인식하여 계속 true가 된다.
			}
			else
				jumpHitUp = false;

			jumpHit = false;
		}
		#endregion

		#region 소드 다운 입력값 함수

		if( descentPressed )
		{
			if( !descentFlag )
			{
				descentHit = true;

				descentFlag = true;
			}
			else
				descentHit = false;

			descentHitUp = false;
		}
		else //Up처리
		{
			if( descentFlag )
			{
				descentHitUp = true;
				descentFlag = false;
			}
			else
				descentHitUp = false;

			descentHit = false;
		}


		#endregion

		#region 슬라이딩 입력값 함수

		if( slidingPressed )
		{
			if( !slidingFlag )
			{
				slidingHit = true;

				slidingFlag = true;
			}
			else
				slidingHit = false;

			slidingHitUp = false;
		}
		else //Up처리
		{
			if( slidingFlag )
			{
				slidingHitUp = true;
				slidingFlag = false;
			}
			else
				slidingHitUp = false;

			slidingHit = false;
		}


		#endregion

		#region 공격 입력값 함수

		if( attackPressed ) //attackPressed 입력값이 true일 경우
		{
			if( !attackFlag ) //플래스 값이 false므로 새로운 동작으로 판단.
			{
				attackHit = true;
				//맨 처음 누른 것을 판단하기 위해 attackHit을 true로 만든다.

				attackFlag = true; //반드시 것음 조건식을 통과했음으로 true로 바꾼다.
			}
			else
			{
				// attackHitSecond is true only on the second consecutive call with the button
				// held, and false after that.
				if( attackHit )
				{
					attackHit = false; //계속 누르고 있는 상태이므로 attackHit를 false로 바꾼다....
					attackHitSecond = true;
				}
				else
					attackHitSecond = false;
			}
		}
		else //Up처리
		{
			// Attack has no HitUp flag. A release only clears the flags.
			attackFlag = false; //놓았기 때문에 플래스 변수를 false로 바꾼다. 안바꾸면 한번 누르고에서 누른것으로 인식하여 계속 true가 된다.
			attackHit = false;
			attackHitSecond = false;
		}
		#endregion
	}

	void ProcessInputVariableTouch()
	{
		#region 터치

		//touch_Start, touch_Up 버튼은 한 프레임만 누른 것으로 항상 되어 있기 때문에 Pressed로 바꾸어줌
		if( attackHit )
			attackHit = false;

		if( jumpHit )
			jumpHit = false;

		if( descentHit )
			descentHit = false;

		if( slidingHit )
			slidingHit = false;
		#endregion
	}

	private void ProcessTouchInput()
	{
		// When more than MAX_TOUCH touches are down, no touch is handled that frame, releases
		// included.
		if( Input.touchCount > 0 && Input.touchCount <= MAX_TOUCH )
		{
			foreach( Touch touch in Input.touches )
			{
				//check finterid is in bounds otherwise ignore
				if( touch.fingerId >= MAX_TOUCH )
					continue;

				if( touch.phase == TouchPhase.Began )
				{
					// The right half of the screen is jump and the left half is sliding. The
					// choice is stored per finger, so the release clears the same action even if
					// the finger has crossed sides.
					if( touch.position.x > Screen.width / 2.0f )
					{
						touchInfoArray[touch.fingerId].inputType = InputType.Jump;
						jumpPressed = true;
						jumpHit = true;
					}
					else
					{
						touchInfoArray[touch.fingerId].inputType = InputType.Slding;
						slidingPressed = true;
						slidingHit = true;
					}
				}

				if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled )
				{
					if( touchInfoArray[touch.fingerId].inputType == InputType.Jump )
						jumpPressed = false;
					else if( touchInfoArray[touch.fingerId].inputType == InputType.Attack )
						attackPressed = false;
					else if( touchInfoArray[touch.fingerId].inputType == InputType.Slding )
						slidingPressed = false;

					// Reset to Null so a later touch with this fingerId does not inherit the old
					// action.
					touchInfoArray[touch.fingerId].inputType = InputType.Null;
				}
			}
		}
	}

	private void ProcessKeyboardInput()
	{
		if( Input.GetKey( KeyCode.LeftShift ) ) //Left Shift
			jumpPressed = true;
		else
			jumpPressed = false;

		if( Input.GetKey( KeyCode.X ) )
			slidingPressed = true;
		else
			slidingPressed = false;
	}

	private void ProcessSwipeInput()
	{
		// Each touch can trigger at most one swipe (swipeComplete). Within 45 degrees of up means
		// jump, within 45 degrees of down means descent, and sideways swipes do nothing.
		if( Input.touchCount > 0 && Input.touchCount < MAX_TOUCH )
		{
			foreach( Touch touch in Input.touches )
			{
				//get around issue when user uses more than 7 fingers on screen
				if( touch.fingerId >= MAX_TOUCH )
				{
					// Returns, so the remaining touches in this frame are not examined either.
					return;
				}


				if( touch.phase == TouchPhase.Began )
				{
					touchInfoArray[touch.fingerId].inputType = InputType.Null;
					touchInfoArray[touch.fingerId].touchPosition = touch.position;
					touchInfoArray[touch.fingerId].timeSwipeStarted = Time.time;
					touchInfoArray[touch.fingerId].swipeComplete = false;
				}

				swipeVector = touch.position - touchInfoArray[touch.fingerId].touchPosition;

				swipeDistanceSqr = swipeVector.sqrMagnitude;
				angle = Vector2.Angle( Vector2.up, swipeVector );

				if( !touchInfoArray[touch.fingerId].swipeComplete && touch.phase == TouchPhase.Moved && swipeDistanceSqr >= swipeMinLengthSqr )
				{
					if( angle < 45 )
					{
						jumpPressed = true;
						jumpHit = true;

						touchInfoArray[touch.fingerId].swipeComplete = true;
					}
					else if( angle > 135 )
					{
						descentPressed = true;
						descentHit = true;

						touchInfoArray[touch.fingerId].swipeComplete = true;
					}
				}
			}
		}

		return;
	}

	#endregion

	#region 버튼식 입력값 함수 처리

	/// <summary>
	/// These only set the held state. The edge flags are derived in ProcessInputVariableKeyboard.
	/// </summary>
	public void SetJumpPressedOn()
	{
		jumpPressed = true;
	}

	public void SetJumpPressedOff()
	{
		jumpPressed = false;
	}

	public void SetAttackPressedOn()
	{
		attackPressed = true;
	}

	public void SetAttackPressedOff()
	{
		attackPressed = false;
	}
	#endregion
}
