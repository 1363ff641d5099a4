/*
 * Loops a local rotation and a local position offset on this object, each driven by animation
 * curves over its own duration, and fires timed events as progress passes them. The first Update
 * captures the start pose, then copies and time-sorts both event lists. Every Update adds
 * deltaTime, wraps at the duration, evaluates the curves against the start pose and walks the
 * sorted list from a cursor that resets on each wrap. Only PlayParticle events have an effect.
 */
using UnityEngine;

public class SC_SimpleMotion : MonoBehaviour
{
    //Attach this script to the game object you want to move with the rotation
    [System.Serializable]
	public struct MontionEvent : System.IComparable<MontionEvent>
	{
		public GameObject Object;
		[Range(0,1)]
        public float Time;
		public MotionEventType EventType;

		/// <summary>
		/// Ascending Time order, so List.Sort puts events in firing order.
		/// </summary>
		public int CompareTo(MontionEvent other)
        {
			if (Time > other.Time)
				return 1;
            if (Time < other.Time)
                return -1;
            return 0;
        }
	}

	[HeaderAttribute("旋转")]
	public bool enableRotation = false;
	public float rotationDuration;
	/// <summary>
	/// Flat zero curve by default: no rotation until a curve is assigned.
	/// </summary>
	public AnimationCurve rotationCurve = AnimationCurve.Linear(0, 0, 0, 0);
	public Axis rotationAxis;
	/// <summary>
	/// Copied and sorted once on the first Update; later edits to this list are not picked up.
	/// </summary>
	public System.Collections.Generic.List<MontionEvent> m_kRotationEvents;
	//事件,按时间排序后激活
	private System.Collections.Generic.List<MontionEvent> mRotationEvents;
	/// <summary>
	/// Index of the first unfired rotation event in the sorted copy; reset to 0 each time the
	/// rotation wraps.
	/// </summary>
	private int mNextRotationEventIndex = 0;

    private float mElapsedTime = 0;
	private Quaternion mStartQuat;
	private Vector3 mCurAxis;

    [HeaderAttribute("运动")]
    public bool enableMotion = false;
	public float motionDuration;
	public AnimationCurve motionCurveX=AnimationCurve.Linear(0, 0, 0, 0);
    public AnimationCurve motionCurveY = AnimationCurve.Linear(0, 0, 0, 0);
    public AnimationCurve motionCurveZ = AnimationCurve.Linear(0, 0, 0, 0);
    public System.Collections.Generic.List<MontionEvent> m_kMotionEvents;
    //事件
    private System.Collections.Generic.List<MontionEvent> mMotionEvents;
    private int mNextMotionEventIndex = 0;

    private float mElapsedMotionTime = 0;
	private Vector3 mStartPos;	
	private bool bInit = false;
	
	public bool bEnter { get; private set;} = false;		

	private void SetupMotion()
    {
		// Curves are applied relative to this pose rather than added frame to frame.
		mStartQuat = transform.localRotation;
		mStartPos = transform.localPosition;

		ResetAnimProgress();
		bInit = true;
    }

    private void ResetAnimProgress()
    {
		mElapsedMotionTime = 0;
		mElapsedTime = 0;

		transform.localRotation = mStartQuat;
        transform.localPosition = mStartPos;

        // An axis value outside X, Y and Z leaves mCurAxis as it was.
        switch (rotationAxis)
		{
			case Axis.X:
				mCurAxis = Vector3.right;
				break;

			case Axis.Y:
				mCurAxis = Vector3.up;
				break;

			case Axis.Z:
				mCurAxis = Vector3.forward;
                break;
        
			default:
				break;
        }

		mRotationEvents = new System.Collections.Generic.List<MontionEvent>(m_kRotationEvents);
		mRotationEvents.Sort();
		mNextRotationEventIndex = 0;

        mMotionEvents = new System.Collections.Generic.List<MontionEvent>(m_kMotionEvents);
        mMotionEvents.Sort();
        mNextMotionEventIndex = 0;
    }

    void Update ()
    {
		if(!bInit)
        {
			SetupMotion();
		}

		UpdateMotion();
    }
	void UpdateMotion()
    {        
        if (enableRotation && rotationDuration > 0)
		{
			mElapsedTime += Time.deltaTime;
			// Subtracting keeps the overshoot: with duration 2, elapsed 1.95 plus 0.1 becomes
			// 0.05, giving progress 0.025.
			if (mElapsedTime > rotationDuration)
            {
				mElapsedTime -= rotationDuration;
				mNextRotationEventIndex = 0;
			}
			
			float progress = mElapsedTime / rotationDuration;
			float curveRot = rotationCurve.Evaluate(progress);

            // The curve value is an angle in degrees about the axis, applied after the start
            // rotation.
            transform.localRotation = mStartQuat*Quaternion.AngleAxis(curveRot,mCurAxis);

            CheckMotionEvents(mRotationEvents, ref mNextRotationEventIndex, progress);
        }
        if(enableMotion && motionDuration > 0)
        {
            mElapsedMotionTime += Time.deltaTime;
            if (mElapsedMotionTime > motionDuration)
            {
                mElapsedMotionTime -= motionDuration;
                mNextMotionEventIndex = 0;
            }

            float progress = mElapsedMotionTime / motionDuration;
            
            Vector3 ve3Y = motionCurveY.Evaluate(progress) * Vector3.up;
            Vector3 ve3X = motionCurveX.Evaluate(progress) * Vector3.right;
            Vector3 ve3Z = motionCurveZ.Evaluate(progress) * Vector3.forward;

            // Offsets replace rather than accumulate, since each frame starts from mStartPos.
            transform.localPosition = mStartPos + ve3Y +ve3X + ve3Z;

            CheckMotionEvents(mMotionEvents, ref mNextMotionEventIndex, progress);
        }
	}

	private void CheckMotionEvents(System.Collections.Generic.List<MontionEvent> events,ref int index, float time)
    {
		if (events.Count > 0)
		{
			// Fires each event whose Time is strictly below progress and advances the cursor once
			// per fire; because the events are sorted, the cursor skips those already fired this
			// cycle.
			for (int iIndex = index; iIndex < events.Count; iIndex++)
			{
				if (events[iIndex].Time < time)
                {
					ProcessMotionEvent(events[iIndex]);

					index++;
				}
			}
		}
	}

	private void ProcessMotionEvent(MontionEvent motionEvent)
    {
        switch (motionEvent.EventType)
        {
            case MotionEventType.PlayParticle:
				// Plays only when the target has a ParticleSystem; every other event type does
				// nothing.
				ParticleSystem ps = motionEvent.Object?.GetComponent<ParticleSystem>();
				if (ps != null)
					ps.Play();
                break;
			default:
				break;
        }
    }

	//运动走向事件
	public enum MotionEventType
    {
		None,
		PlayParticle
    }
    //时间的计数
    public enum MotionEventTimeBaseType
    {
         Rotation,
         Motion
    }
	//旋转轴
	public enum Axis
	{
		X,
		Y,
		Z
	}

	
}
