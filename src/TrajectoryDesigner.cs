/*
 * Shows the predicted ball path as a row of dot objects during input. Awake collects DotsParent's
 * children as the dot pool. Each frame in the input phase or draw mode, CalculateTrajectory steps
 * the ball's position forward using the input force and sideways curve. DrawTrajectory then places
 * pool dots on that path. Init moves every dot back to its parent's origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrajectoryDesigner : Singleton<TrajectoryDesigner>
{
    public Transform DotsParent;
    public GameObject[] DotsTutorialStages;

    [Header("Dots")]
    public int InitDistance;
    public float YOffset;
    public Material DotsMaterial;

    [Header("Trajectory")]
    public int TrajectoryPoints = 50;
    public float TrajectoryErrorCompensation = 1f;
    public int DotsOffset = 1;
    public int DotsAmount = 6;
    public int TutorialDotsAmount = 10;

    public float SizeMultiplier = 1f;

    [EasyEditor.ReadOnly]
    public bool IsEnabled = true;

    List<Transform> m_DotChildren = new List<Transform>();

    List<Vector3> CalculatedTrajectoryPos = new List<Vector3>();

    int m_DummyInt;

    Vector3 initPos;
    Vector3 initVel;
    Vector3 Vel;

    public override void Awake()
    {
        base.Awake();

        // Only direct children of DotsParent become dots, and the pool is built once.
        checkChildren(DotsParent);

        SetDotsColor(Color.white);
    }

    void checkChildren(Transform i_Transform)
    {
        for (int i = 0; i < i_Transform.childCount; i++)
        {
            m_DotChildren.Add(i_Transform.GetChild(i));
        }
    }

    public void Init()
    {
        foreach (var child in m_DotChildren)
        {
            child.localPosition = Vector3.zero;
        }
    }

    void Update()
    {
        if (Singleton<GameManager>.Instance == null || !IsEnabled)
            return;

        if (Singleton<GameManager>.Instance.CurrentInputState == GameInputState.InputPhase || Singleton<GameManager>.Instance.InputMode == InputMode.Draw)
        {
            // Dots are shown while dragging, or when not dragging and the touch-down counter is
            // negative. Otherwise their visibility is left unchanged until input leaves this
            // state.
            if (Singleton<InputManager>.Instance.IsDragging ||
                (Singleton<InputManager>.Instance.IsDragging == false && Singleton<InputManager>.Instance.m_TouchDownCounter < 0)
               )
            {
                DotsParent.gameObject.SetActive(true);
            }

            if (!Singleton<InputManager>.Instance.IsDragging && Singleton<InputManager>.Instance.m_TouchDownCounter == 1)
            {
                initVel = Singleton<InputManager>.Instance.ForceVector * 0.1f;

            }

            CalculateTrajectory();

            DrawTrajectory(DotsAmount, DotsOffset);
        }
        else
        {
            DotsParent.gameObject.SetActive(false);
        }
    }

    public void SetDotsColor(Color i_Color)
    {
        // Sets a shader property on the material asset, so every renderer using DotsMaterial
        // changes colour.
        DotsMaterial.SetColor("_ColorMultiplier", i_Color);
    }

    [ContextMenu("Draw Trajectory")]
    public void CalculateTrajectory()
    {
        CalculatedTrajectoryPos.Clear();

        initPos = Singleton<GameManager>.Instance.CurrentGame.BowlingBall.ModelTransform.position;

        // The force is scaled by 0.1, the same factor applied to the curve term below.
        Vel = Singleton<InputManager>.Instance.ForceVector * 0.1f;

        CalculatedTrajectoryPos.Add(initPos);
        for (int i = 1; i < TrajectoryPoints; ++i)
        {
            // Euler step: each point adds the current velocity times the physics step. With
            // velocity (0,0,10) and a 0.02 s step, each point is 0.2 units further in z.
            CalculatedTrajectoryPos.Add(CalculatedTrajectoryPos[i - 1] + Vel * Time.fixedDeltaTime);

            // Only the curve vector's x acts, as a constant sideways acceleration; no gravity is
            // applied.
            Vel += Vector3.right * Singleton<InputManager>.Instance.CurveForceVector.x * 0.1f * Time.fixedDeltaTime * TrajectoryErrorCompensation;
        }
    }

    void DrawTrajectory(int i_DotsAmount, int i_DotsOffset)
    {
        int counter = 0;
        // Starts InitDistance points out and takes every i_DotsOffset-th point. For example,
        // InitDistance 2 and offset 3 use points 2, 5, 8 and so on.
        for (int i = InitDistance; i < CalculatedTrajectoryPos.Count; i = i + i_DotsOffset)
        {
            // Scale grows geometrically with dot index: a SizeMultiplier of 0.9 gives 1, 0.9, 0.81
            // and so on.
            m_DotChildren[counter].localScale = Vector3.one * Mathf.Pow(SizeMultiplier, counter);

            m_DotChildren[counter].position = CalculatedTrajectoryPos[i];

            // Each dot is lifted by YOffset times its distance from the ball, so farther dots rise
            // more.
            m_DotChildren[counter].position += Vector3.up * Vector3.Distance(m_DotChildren[counter].position, Singleton<GameManager>.Instance.CurrentGame.BowlingBall.ModelTransform.position) * YOffset;

            // Dots beyond DotsAmount are still positioned but hidden.
            if (counter >= i_DotsAmount)
            {
                m_DotChildren[counter].gameObject.SetActive(false);
            }
            else
            {
                m_DotChildren[counter].gameObject.SetActive(true);
            }

            counter++;
            // Stops when the pool runs out, so each child is used at most once per frame.
            if (counter >= m_DotChildren.Count)
                break;
        }
    }

    void OnDrawGizmos()
    {
        for (int i = 0; i < CalculatedTrajectoryPos.Count; i++)
        {
            Gizmos.DrawSphere(CalculatedTrajectoryPos[i], 0.1f);
        }
    }
}
