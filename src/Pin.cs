/*
 * Tracks one bowling pin from standing to down and reports each fall once. A pin enabled with Move
 * yoyos toward DestVector. With Rotate, it is reparented under a new pivot at DestVector, and the
 * pivot spins. A hit by the ball or another pin stops the pin's tweens and starts the Update tilt
 * check. Touching the lane side or a pin-killer trigger knocks it down at once. PinDown credits
 * DataManager and GameManager. ResetPin clears the motion flags, removes the pivot and restores
 * the position saved in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class Pin : MonoBehaviour
{
    [EasyEditor.ReadOnly]
    public bool IsDown;
    public bool Move;
    public bool Rotate;
    public Vector3 DestVector = Vector3.zero; //So move will be animated also in there local space
    public int RotateAxis = 1;
    public Ease Ease = Ease.InOutQuad;

    public Rigidbody RigidBody;

    bool m_CheckForPinFall;
    GameObject m_RotatePivot;
    Vector3 m_OriginalLocalPosition;

    void Awake()
    {
        if (RigidBody == null)
        {
            RigidBody = GetComponent<Rigidbody>();
        }

        // The start position is captured once, here, and ResetPin restores it.
        m_OriginalLocalPosition = RigidBody.transform.localPosition;
    }

    void OnEnable()
    {
        if (Move)
        {
            transform.DOLocalMove(DestVector, 1.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease);
        }
        if (Rotate)
        {
            m_RotatePivot = new GameObject("RotatePivot");
            // The pivot goes under the pin's current parent and takes the pin's sibling slot, so
            // the order among siblings is kept.
            m_RotatePivot.transform.SetParent(gameObject.transform.parent);
            m_RotatePivot.transform.localPosition = DestVector;

            int thisIndex = transform.GetSiblingIndex();
            gameObject.transform.SetParent(m_RotatePivot.transform);
            m_RotatePivot.transform.SetSiblingIndex(thisIndex);

            // Incremental loops keep adding a turn every 2.5 s, and a RotateAxis of -1 reverses
            // the direction. The tween targets the pin, so transform.DOKill on the pin stops it.
            m_RotatePivot.transform.DOLocalRotate(RotateAxis * Vector3.up * 360, 2.5f, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear).SetTarget(transform);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!IsDown)
        {
            if (collision.collider.tag.Equals(Tags.Player) || collision.collider.tag.Equals(Tags.Pin))
            {
                // Only the tweens stop here; the pin counts as down later, once it tips over.
                transform.DOKill();
                m_CheckForPinFall = true;
            }
            else if (collision.collider.tag.Equals(Tags.LaneSide))
            {
                PinDown();
            }
        }
    }

    void OnTriggerEnter(Collider i_Collider)
    {
        if (!IsDown && i_Collider.tag.Equals(Tags.PinKiller))
        {
            PinDown();
        }
    }

    void Update()
    {
        if (m_CheckForPinFall)
        {
            // The pin is down once its up axis leans more than 30 degrees from world up.
            if (Vector3.Angle(transform.up,Vector3.up) > 30)
            {
                m_CheckForPinFall = false;
                PinDown();
            }
        }
    }

    public void PinDown()
    {
        // IsDown stops the same pin from being counted twice.
        if (!IsDown)
        {
            transform.DOKill();
            IsDown = true;
            Singleton<DataManager>.Instance.AddPins(1);
            Singleton<GameManager>.Instance.SetPinsDown(1);
        }
    }

    public void ResetPin()
    {
        transform.DOKill();

        Move = false;
        Rotate = false;
        DestVector = Vector3.zero;
        removeRotatePivot();
        IsDown = false;
        // The body is made kinematic while it is moved, and its velocities are cleared so no
        // momentum carries over after physics resumes.
        RigidBody.isKinematic = true;
        RigidBody.velocity = Vector3.zero;
        RigidBody.angularVelocity = Vector3.zero;

        // Outside play mode, the position is left unchanged.
        if (Application.isPlaying)
        {
            RigidBody.transform.localPosition = m_OriginalLocalPosition;
        }
        RigidBody.isKinematic = false;
    }

    void removeRotatePivot()
    {
        if (m_RotatePivot != null)
        {
            // The pin takes back the pivot's sibling slot before the pivot is destroyed.
            int thisIndex = m_RotatePivot.transform.GetSiblingIndex();
            transform.SetParent(m_RotatePivot.transform.parent);
            transform.SetSiblingIndex(thisIndex);

            Destroy(m_RotatePivot);
        }
    }
}
