/*
 * Slides the body across the ground plane on a click and draws a preview when the O key is
 * pressed. Input is latched in Update and used in FixedUpdate. After a click, the body's velocity
 * takes gravity and drag each step, but only its x and z parts move the position, so the height
 * stays fixed. GetPositions runs the same integration and adds line points spaced more than 0.4
 * units apart along z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[RequireComponent(typeof(Rigidbody))]
public class TrajectorySimulation4 : MonoBehaviour {

    [SerializeField]
    private int pathIndex;
    private Vector3[] pathPoints;
    public Rigidbody PlayerGhost;

    private List<Vector3> pos = new List<Vector3>();

    private Rigidbody rb;
    private Vector3 Gravity;
    private float Mass;
    private float Drag;
    public int MaxPoints = 500;
    public int force = 100;
    private Vector3 orgpos;

    private bool stop;
    private Vector3 velocity;

    private bool m_IsMoving;
    private bool m_IsClicked;
    private bool m_IsPreviewKeyPressed;
    void Start()
    {
        orgpos = transform.position;
    }

    void Update()
    {
        // Input is read each frame and kept for the next physics step, which a frame may lack.
        m_IsClicked |= Input.GetMouseButtonDown(0);
        m_IsPreviewKeyPressed |= Input.GetKeyDown(KeyCode.O);
    }

    void FixedUpdate()
    {
        rb = GetComponent<Rigidbody>();
        Gravity = Physics.gravity;
        Mass = rb.mass;
        Drag = rb.drag;
        rb.useGravity = true;

        // The preview is rebuilt only on a key press. The 300-slot array is passed in, but
        // GetPositions here fills only the line.
        if (m_IsPreviewKeyPressed)
        {
            m_IsPreviewKeyPressed = false;
            GetPositions(transform.position, Vector3.forward, 0.01f, new Vector3[300]);
        }
        if (m_IsClicked)
        {
            m_IsClicked = false;
            // For example, force 100 and mass 2 give 50 units per second forward. Each click
            // restarts from this speed.
            velocity = (Vector3.forward * force / Mass);
            m_IsMoving = true;
        }

        if(m_IsMoving)
        {
            // Gravity still builds up in velocity.y, and drag damps every axis.
            velocity += Gravity * Time.fixedDeltaTime;
            velocity *= Mathf.Clamp01((1f - Drag * Time.fixedDeltaTime));
            // Only x and z are applied. With no drag, 50 units per second moves the body 1 unit
            // per 0.02 s step.
            rb.transform.position += new Vector3(velocity.x, 0, velocity.z)*Time.fixedDeltaTime;
        }
    }

    IEnumerator Sample()
    {
        pos.Clear();
        LineRenderer line = gameObject.GetComponent<LineRenderer>();
        line.positionCount = 0;
        // Samples until the ghost's squared speed falls to 0.1 or below.
        while (PlayerGhost.velocity != Vector3.zero && PlayerGhost.velocity.sqrMagnitude > 0.1f)
        {
            Debug.LogError(PlayerGhost.velocity.sqrMagnitude);
            pos.Add(PlayerGhost.position);
            line.positionCount = line.positionCount + 1;
            line.SetPosition(line.positionCount - 1, PlayerGhost.position);
            yield return new WaitForSeconds(0.15f);
        }
    }
    public int GetPositions(Vector3 startPos, Vector3 direction, float yFloor, Vector3[] positions)
    {
        LineRenderer line = gameObject.GetComponent<LineRenderer>();
        // The line is cleared so the preview is rebuilt from scratch.
        line.positionCount = 0;
        float tFlightTime = Time.fixedDeltaTime;
        int numToFire = 0;
        Vector3 velocity = direction * this.force / Mass;
        Vector3 lastPos = startPos;

        // There is no floor check here: all MaxPoints steps run, yFloor is not read, and the
        // return value is always MaxPoints.
        for (; numToFire < MaxPoints; numToFire++)
        {
            velocity += Gravity * tFlightTime;
            velocity *= Mathf.Clamp01((1f - Drag * tFlightTime));
            lastPos += velocity * tFlightTime;
            // Starting at 1 means the first point is always added, because 1 is greater than 0.4.
            float diff = 1;
            if(line.positionCount>0)
            {
                // The gap along z to the last drawn point. x is ignored.
                diff = lastPos.z- line.GetPosition(line.positionCount-1).z;
                Debug.LogError(diff);

            }
            // At 50 units per second each step moves 1 unit, so every step adds a point. At 15
            // units per second each step moves 0.3, so a point is added every second step, at a
            // gap of 0.6.
            if (diff>0.4f)
            {
                line.positionCount = line.positionCount+1;
                line.SetPosition(line.positionCount-1, new Vector3(lastPos.x, startPos.y, lastPos.z));
            }
        }
        return numToFire;
    }

    private void DrawTraject(Vector3 i_StartPos, Vector3 i_StartVelocity)
    {
        LineRenderer l_Renderer = gameObject.GetComponent<LineRenderer>();
        l_Renderer.positionCount = MaxPoints;
        Vector3 l_CurrentVertex = i_StartPos;
        Vector3 l_Velocity = i_StartVelocity;
        Vector3 l_Gravity = Physics.gravity;

        for (int i = 0; i < l_Renderer.positionCount; i++)
        {
            // The vertex moves straight along z by force times the fixed step. l_Velocity builds
            // up but does not move it.
            l_Renderer.SetPosition(i, l_CurrentVertex);
            l_Velocity += l_Gravity * Time.fixedDeltaTime;

            l_CurrentVertex += Vector3.forward * force * Time.fixedDeltaTime;
        }
    }
}
