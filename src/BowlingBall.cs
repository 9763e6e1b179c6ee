using UnityEngine;
using PocketPins;

/// <summary>
/// The thrown ball. Its path follows the same model as TrajectoryDesigner's preview: the start
/// velocity is the force scaled by 0.1, and the sideways curve is added to it after each physics
/// step.
/// </summary>
public class BowlingBall : MonoBehaviour
{
    public Transform ModelTransform;
    public Rigidbody Rigidbody;

    private Vector3 m_OriginalLocalPosition;
    private Vector3 m_CurveAcceleration;
    private bool m_IsRolling;
    private bool m_IsFirstStep;

    private const string k_ReportMiss = "reportMiss";

    void Awake()
    {
        if (Rigidbody == null)
        {
            Rigidbody = GetComponent<Rigidbody>();
        }

        m_OriginalLocalPosition = transform.localPosition;
    }

    void Start()
    {
        if (Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrBallSelected, string.Empty) != string.Empty)
        {
            ChooseBall(Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrBallSelected, string.Empty));
        }
    }

    void FixedUpdate()
    {
        if (!m_IsRolling || Rigidbody.isKinematic)
        {
            return;
        }

        // The preview moves a step before it curves, so the first step runs straight.
        if (m_IsFirstStep)
        {
            m_IsFirstStep = false;
            return;
        }

        Rigidbody.velocity += m_CurveAcceleration * Time.fixedDeltaTime;
    }

    void OnTriggerEnter(Collider i_Collider)
    {
        GameOverFloor floor = i_Collider.GetComponent<GameOverFloor>();
        if (floor != null && m_IsRolling && !IsInvoking(k_ReportMiss))
        {
            Invoke(k_ReportMiss, floor.TimeToKill);
        }
    }

    void reportMiss()
    {
        m_IsRolling = false;
        if (!Singleton<GameManager>.Instance.IsLevelCompleted)
        {
            Singleton<GameManager>.Instance.MissedPins();
        }
    }

    public void PlayBall(Vector3 i_Force, Vector3 i_Curve)
    {
        Singleton<GameManager>.Instance.IsLevelCompleted = false;

        SetIsKinematic(false);
        Rigidbody.velocity = i_Force * 0.1f;
        m_CurveAcceleration = Vector3.right * i_Curve.x * 0.1f;
        m_IsRolling = true;
        m_IsFirstStep = true;
    }

    /// <summary>
    /// Back at its place on the lane, at rest and tagged Player; a pending miss is cancelled.
    /// </summary>
    public void ResetBall()
    {
        CancelInvoke(k_ReportMiss);
        m_IsRolling = false;

        SetIsKinematic(true);
        Rigidbody.velocity = Vector3.zero;
        Rigidbody.angularVelocity = Vector3.zero;
        transform.localPosition = m_OriginalLocalPosition;
        transform.localRotation = Quaternion.identity;
        tag = Tags.Player;
    }

    public void SetIsKinematic(bool i_Value)
    {
        Rigidbody.isKinematic = i_Value;
    }

    /// <summary>
    /// Only the model child whose name matches exactly stays active.
    /// </summary>
    public void ChooseBall(string i_ObjectName)
    {
        for (int i = 0; i < ModelTransform.childCount; i++)
        {
            ModelTransform.GetChild(i).gameObject.SetActive(ModelTransform.GetChild(i).name == i_ObjectName);
        }
    }
}
