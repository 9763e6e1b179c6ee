/*
 * Turns touch presses into a bowling throw in one of two modes chosen by GameManager.InputMode.
 * OnTouchDown and OnTouchUp only set m_TouchDownCounter. While that counter is non-zero, Update
 * passes each frame to PowerAndAimInput or DrawInput, and both read the pointer by raycasting from
 * the main camera. In power-and-aim mode one drag sets ForceVector, and a later drag sets
 * CurveForceVector and throws on release. In draw mode the stroke is sampled into points whose
 * segments set both vectors. Both paths end in BowlingBall.PlayBall(ForceVector,
 * CurveForceVector).
 */
using System.Collections.Generic;
using EasyEditor;
using UnityEngine;

public class InputManager : Singleton<InputManager>
{

    #region Power and Aim
    [Header("Power And Aim")]
    public bool InvertPower;
    /// <summary>
    /// Power magnitude is drag length times m_forceMultiplier times 2, clamped between m_MinForce
    /// and m_maxForce; curve uses the curve pair the same way with a floor of 0.
    /// </summary>
    public float m_forceMultiplier;
    public float m_maxForce;
    public bool InvertCurve;
    public float m_curveForceMultiplier;
    public float m_curveMaxForce;

    /// <summary>
    /// Set once the pointer has moved more than DistanceToCountAsInputDrag from the first hit
    /// point, and cleared on each release.
    /// </summary>
    [ReadOnly] public bool IsDragging = false;
    public float DistanceToCountAsInputDrag = 0.5f;

    /// <summary>
    /// World hit point on the first frame of the press; m_SecondPressPos is the latest hit point
    /// while the press is held.
    /// </summary>
    private Vector3 m_FirstPressPos;
    private Vector3 m_SecondPressPos;

    [HideInInspector] public Vector3 ForceVector;
    [HideInInspector] public Vector3 CurveForceVector;
    #endregion

    #region Draw

    [Header("Draw")]
    public float DistanceToAnotherDrawPosition;

    #endregion

    /// <summary>
    /// The GameManager state captured on the first frame of a press, before this class advances it,
    /// so the held and release frames act on the state the press began in.
    /// </summary>
    private GameInputState m_CurrentState;

    private Vector3 m_CurveSum;
    private RaycastHit m_DummyRaycastHit;

    /// <summary>
    /// 0 is idle, 1 is the first frame of a press, above 1 the held frames, and -1 the release;
    /// Update does nothing at 0.
    /// </summary>
    [ReadOnly] public int m_TouchDownCounter = 0;

    public float m_MinForce = 25;

    public bool DrawInputLinesPath = true;
    public float m_drawForceMultiplier = 1;
    public float m_drawCurveMultiplier = 1;

    /// <summary>
    /// Stroke sample points. From the third point on, m_Angles and m_AnglesToFirstSegment each gain
    /// one entry per point, so both lists have Count - 2 entries.
    /// </summary>
    [HideInInspector] public List<Vector3> m_DrawPositions = new List<Vector3>();
    [HideInInspector] public List<float> m_Angles = new List<float>();
    [HideInInspector] public List<float> m_AnglesToFirstSegment = new List<float>();

    /// <summary>
    /// Cleared when a sharp turn throws the ball mid-stroke, so the rest of that stroke is ignored;
    /// set back on release.
    /// </summary>
    private bool m_CanDraw = true;

    /// <summary>
    /// Raised on the first frame of each power-and-aim press with the captured state, which is
    /// WaitingInput on a throw's first press even though GameManager is already in InputPhase.
    /// </summary>
    public System.Action<GameInputState> OnInputStateChanged;


    /// <summary>
    /// Clears both throw vectors and puts GameManager back to waiting for the first press.
    /// </summary>
    public void Init()
    {
        ResetInput();
        Singleton<GameManager>.Instance.CurrentInputState = GameInputState.WaitingInput;
    }
    public void ResetInput()
    {
        ForceVector = CurveForceVector = Vector3.zero;
    }

    public void OnTouchDown()
    {
        // The next Update treats this as the first frame of the press.
        m_TouchDownCounter = 1;
    }
    public void OnTouchUp()
    {
        // -1 marks release. The mode's input runs here once for the release and the counter ends
        // at 0, which stops Update from processing further frames.
        m_TouchDownCounter = -1;
        // Draw mode resets the counter to 0 at once, since DrawInput only advances it while a
        // stroke is still open.
        if (Singleton<GameManager>.Instance.InputMode == InputMode.Draw)
        {
            DrawInput();
            m_TouchDownCounter = 0;
            return;
        }
        PowerAndAimInput();
    }

    public void Update()
    {
        // The Q key calls MissedPins on any frame, before the touch check.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Singleton<GameManager>.Instance.MissedPins();
            
        }


        if (Singleton<GameManager>.Instance == null ||
            m_TouchDownCounter == 0)
        {
            return;
        }

        switch (Singleton<GameManager>.Instance.InputMode)
        {
            case InputMode.PowerAndAim:
                PowerAndAimInput();
                break;
            case InputMode.Draw:
                DrawInput();
                break;
            default:
                break;
        }
    }

    private void PowerAndAimInput()
    {
        // No input is handled while lives are zero, unlimited lives are off and the current game
        // is not the gift game.
        if (Singleton<DataManager>.Instance.Lives == 0 &&
            !Singleton<DataManager>.Instance.UnlimitedLives &&
            Singleton<GameManager>.Instance.CurrentGame != Singleton<GameManager>.Instance.GiftGame)
        {
            return;
        }

        if (m_TouchDownCounter == 1)
        {
            // int.MinValue has only bit 31 set, so the ray, 10000 units long, only hits colliders
            // on layer 31.
            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out m_DummyRaycastHit, 10000, int.MinValue);
            m_FirstPressPos = m_DummyRaycastHit.point;

            m_CurrentState = Singleton<GameManager>.Instance.CurrentInputState;

            // The first press of a throw moves the game into InputPhase and marks it started.
            if (Singleton<GameManager>.Instance.CurrentInputState == GameInputState.WaitingInput)
            {
                Singleton<TutorialManager>.Instance.TouchDown();
                Singleton<GameManager>.Instance.CurrentInputState = GameInputState.InputPhase;
                Singleton<GameManager>.Instance.GameStarted = true;
            }

            OnInputStateChanged.InvokeSafe(m_CurrentState);
        }
        else if (m_TouchDownCounter > 1)
        {
            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out m_DummyRaycastHit, 10000, int.MinValue);

            m_SecondPressPos = m_DummyRaycastHit.point;

            if ((m_SecondPressPos - m_FirstPressPos).magnitude > DistanceToCountAsInputDrag)
            {
                IsDragging = true;
            }

            if (m_CurrentState == GameInputState.WaitingInput)
            {
                // Power points opposite the drag unless InvertPower is set; y is then dropped so
                // the throw stays flat.
                ForceVector = (m_SecondPressPos - m_FirstPressPos) * (InvertPower ? 1 : -1);
                // Example: a 3-unit drag with m_forceMultiplier 5 gives 3 × 5 × 2 = 30, then
                // clamped; a 1-unit drag gives 10, raised to 25 with the default m_MinForce.
                ForceVector = new Vector3(ForceVector.x, 0f, ForceVector.z).normalized * Mathf.Clamp((m_SecondPressPos - m_FirstPressPos).magnitude * m_forceMultiplier * 2, m_MinForce, m_maxForce);
            }

            else if (m_CurrentState == GameInputState.InputPhase)
            {
                // Curve is only taken once the tutorial is done or past stage 2; until then
                // CurveForceVector keeps its value.
                if (Singleton<DataManager>.Instance.HasDoneTutorial || Singleton<TutorialManager>.Instance.TutorialStage > 2)
                {
                    CurveForceVector = (m_SecondPressPos - m_FirstPressPos) * (InvertCurve ? -1 : 1);
                    CurveForceVector = new Vector3(CurveForceVector.x, 0f, CurveForceVector.z).normalized * Mathf.Clamp((m_SecondPressPos - m_FirstPressPos).magnitude * m_curveForceMultiplier * 2, 0, m_curveMaxForce);
                }
            }
        }
        else if (m_TouchDownCounter == -1)
        {
            // Releasing the press that began in InputPhase throws the ball.
            if (m_CurrentState == GameInputState.InputPhase)
            {
                Singleton<TutorialManager>.Instance.TouchUp();
                Singleton<GameManager>.Instance.CurrentInputState = GameInputState.Playing;
                Singleton<GameManager>.Instance.CurrentGame.BowlingBall.PlayBall(ForceVector, CurveForceVector);
            }
            else if (m_CurrentState == GameInputState.WaitingInput)
            {
                // A tap that never passed the drag threshold returns to WaitingInput, so the next
                // press sets power again; a real drag leaves InputPhase, so the next press sets
                // curve.
                if (!IsDragging)
                {
                    Singleton<GameManager>.Instance.CurrentInputState = GameInputState.WaitingInput;
                }
                else
                {
                    Singleton<TutorialManager>.Instance.TouchUp();
                }
            }
            IsDragging = false;
        }

        // Runs on every handled frame; on release it moves -1 to 0, which ends the press.
        m_TouchDownCounter++;
    }

    private void DrawInput()
    {
        // The same lives rule as PowerAndAimInput: no throw without lives, except in the gift game.
        if (Singleton<DataManager>.Instance.Lives == 0 &&
            !Singleton<DataManager>.Instance.UnlimitedLives &&
            Singleton<GameManager>.Instance.CurrentGame != Singleton<GameManager>.Instance.GiftGame)
        {
            return;
        }

        // Debug.DrawLine draws only in the editor views, so this shows the sampled stroke.
        if (DrawInputLinesPath)
        {
            DrawInputLine();
        }

        // On release the stroke so far is thrown, unless a sharp turn already threw it.
        if (m_TouchDownCounter == -1)
        {
            if (m_CanDraw)
            {
                DrawInputPlayBall();
            }

            m_CanDraw = true;
        }
        else if (m_CanDraw)
        {
            if (m_TouchDownCounter == 1)
            {
                // A new stroke starts from empty lists, with the press point as its first sample.
                m_DrawPositions.Clear();
                m_Angles.Clear();
                m_AnglesToFirstSegment.Clear();
                
                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out m_DummyRaycastHit, 10000, int.MinValue);
                m_FirstPressPos = m_DummyRaycastHit.point;
                m_DrawPositions.Add(m_FirstPressPos);
            }
            else if (m_TouchDownCounter > 1)
            {
                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out m_DummyRaycastHit, 10000, int.MinValue);
                m_SecondPressPos = m_DummyRaycastHit.point;

                // A point is kept only when it lies farther than DistanceToAnotherDrawPosition
                // from the last kept point.
                if (Vector3.Distance(m_DrawPositions[m_DrawPositions.Count - 1], m_SecondPressPos) > DistanceToAnotherDrawPosition)
                {
                    m_DrawPositions.Add(m_SecondPressPos);

                    if (m_DrawPositions.Count > 2)
                    {
                        // m_Angles holds the turn between consecutive segments.
                        // m_AnglesToFirstSegment holds each new segment's angle relative to the
                        // first segment, measured around world up.
                        m_Angles.Add(Vector3.SignedAngle(m_DrawPositions[m_DrawPositions.Count - 2] - m_DrawPositions[m_DrawPositions.Count - 3], m_DrawPositions[m_DrawPositions.Count - 1] - m_DrawPositions[m_DrawPositions.Count - 2], Vector3.up));
                        m_AnglesToFirstSegment.Add(Vector3.SignedAngle(m_DrawPositions[1] - m_DrawPositions[0], m_DrawPositions[m_DrawPositions.Count - 1] - m_DrawPositions[m_DrawPositions.Count - 2], Vector3.up));

                        // A turn sharper than 90 degrees drops the new point and its angles,
                        // throws with the points before it and locks the stroke.
                        if (Mathf.Abs(m_Angles[m_Angles.Count - 1]) > 90f)
                        {
                            m_DrawPositions.RemoveAt(m_DrawPositions.Count - 1);
                            m_Angles.RemoveAt(m_Angles.Count - 1);
                            m_AnglesToFirstSegment.RemoveAt(m_AnglesToFirstSegment.Count - 1);

                            DrawInputPlayBall();

                            m_CanDraw = false;
                        }
                    }
                }
            }
            // While the stroke is open the vectors are recomputed each frame; once locked, the
            // counter stops here until release.
            m_TouchDownCounter++;
            UpdateForceAndRotation();
        }
    }

    private void DrawInputLine()
    {
        for (int i = 0; i < m_DrawPositions.Count - 1; i++)
        {
            Debug.DrawLine(m_DrawPositions[i], m_DrawPositions[i + 1]);
        }
    }

    private void DrawInputPlayBall()
    {
        // Recomputes from the final points so the throw uses the whole stroke.
        UpdateForceAndRotation();

        Singleton<GameManager>.Instance.CurrentGame.BowlingBall.PlayBall(ForceVector, CurveForceVector);
    }
    
    private void UpdateForceAndRotation()
    {
        // Fewer than two points give no direction, so both vectors keep their previous values.
        if (m_DrawPositions.Count < 2)
        {
            return;
        }

        // Direction comes from the first segment only.
        ForceVector = (m_DrawPositions[1] - m_DrawPositions[0]).normalized;

        for (int i = 0; i < m_DrawPositions.Count - 2; i++)
        {
            // Adds the length of every segment except the last. Example: points at z = 0, 2 and 5
            // give 1 + 2 = 3 along the first segment.
            ForceVector += (ForceVector.normalized * (m_DrawPositions[i + 1] - m_DrawPositions[i]).magnitude);
        }

        // With m_drawForceMultiplier 1 that 3 is raised to m_MinForce.
        ForceVector = (ForceVector.normalized * Mathf.Clamp((ForceVector.magnitude * m_drawForceMultiplier), m_MinForce, m_maxForce));

        // With fewer than three points there are no angles, and CurveForceVector is left
        // unchanged.
        if (m_AnglesToFirstSegment.Count == 0)
        {
            return;
        }

        // Rotating 90 degrees around up turns the force direction sideways, e.g. forward (0,0,1)
        // becomes (1,0,0).
        CurveForceVector = m_CurveSum = (Quaternion.AngleAxis(90, Vector3.up) * ForceVector).normalized;
        for (int i = 0; i < m_AnglesToFirstSegment.Count; i++)
        {
            // Sum is the side vector times (1 + sum of angles). Angles 10 and 20 give 31 on that
            // side; -15 and -20 give -34, which flips the side.
            m_CurveSum += (CurveForceVector.normalized * m_AnglesToFirstSegment[i]);
        }

        // Magnitude is |1 + sum of angles| × m_drawCurveMultiplier, clamped between 0 and
        // m_curveMaxForce.
        CurveForceVector = (m_CurveSum.normalized * Mathf.Clamp((m_CurveSum.magnitude * m_drawCurveMultiplier), 0, m_curveMaxForce));

    }
}
