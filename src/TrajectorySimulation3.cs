/*
 * Pushes the body forward on a click and traces a preview path from a second, ghost rigidbody. At
 * start the ghost gets a forward velocity, and a coroutine adds the ghost's position to a list and
 * line renderer every 0.15 seconds until it slows down. Clicks are latched in Update and applied
 * in FixedUpdate, which also refreshes mass, drag and gravity for GetPositions, a step-by-step
 * projectile integration that writes to the same line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[RequireComponent(typeof(Rigidbody))]
public class TrajectorySimulation3 : MonoBehaviour {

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
    private bool m_IsClicked;
    void Start()
    {
        orgpos = transform.position;

        // Speed is force times the fixed step, for example 100 × 0.02 = 2 units per second
        // forward, with mass not involved.
        PlayerGhost.velocity = Vector3.forward * force * Time.fixedDeltaTime;
        StartCoroutine(Sample());
    }

    void Update()
    {
        // Input is read each frame and kept for the next physics step, which a frame may lack.
        m_IsClicked |= Input.GetMouseButtonDown(0);
    }

    void FixedUpdate()
    {
        // Read again every physics step so that GetPositions uses the current mass, drag and
        // gravity.
        rb = GetComponent<Rigidbody>();
        Gravity = Physics.gravity;
        Mass = rb.mass;
        Drag = rb.drag;
        rb.useGravity = true;
        if (m_IsClicked)
        {
            m_IsClicked = false;
            // Sets the velocity directly, replacing whatever motion the body had.
            rb.velocity =(Vector3.forward * force *Time.fixedDeltaTime);
        }
    }

    IEnumerator Sample()
    {
        pos.Clear();
        LineRenderer line = gameObject.GetComponent<LineRenderer>();
        line.positionCount = 0;
        // Stops once the squared speed is at most 0.1, about 0.32 units per second.
        while (PlayerGhost.velocity != Vector3.zero && PlayerGhost.velocity.sqrMagnitude > 0.1f)
        {
            Debug.LogError(PlayerGhost.velocity.sqrMagnitude);
            pos.Add(PlayerGhost.position);
            // The line grows by one point per sample.
            line.positionCount = line.positionCount + 1;
            line.SetPosition(line.positionCount - 1, PlayerGhost.position);
            // WaitForSeconds uses scaled time, so the sampling follows the time scale.
            yield return new WaitForSeconds(0.15f);
        }
    }
    public int GetPositions(Vector3 startPos, Vector3 direction, float yFloor, Vector3[] positions)
    {
        LineRenderer line = gameObject.GetComponent<LineRenderer>();
        line.positionCount = MaxPoints;
        float tFlightTime = Time.fixedDeltaTime;
        int numToFire = 0;
        Vector3 velocity = direction * this.force / Mass;
        Vector3 lastPos = startPos;

        for (; numToFire < MaxPoints; numToFire++)
        {
            // Each step adds gravity, damps by drag (the factor is clamped to 0 to 1), then moves
            // one fixed step. With force 100, mass 2 and no drag, the start speed of 50 moves 1
            // unit forward per 0.02 s step.
            velocity += Gravity * tFlightTime;
            velocity *= Mathf.Clamp01((1f - Drag * tFlightTime));
            lastPos += velocity * tFlightTime;
            // Stops at the floor. Otherwise the loop is capped at MaxPoints, so positions needs
            // that many slots.
            if (lastPos.y < yFloor)
            {
                break;
            }
            {
                // The line point is flattened to the start height, while positions keeps the real
                // height.
                line.SetPosition(numToFire, new Vector3(lastPos.x, startPos.y, lastPos.z));
                positions[numToFire] = lastPos;
            }
        }
        // The number of points written before the floor or the cap.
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
            // Each vertex steps straight along z by force times the fixed step, for example 2
            // units with force 100 and a 0.02 s step.
            l_Renderer.SetPosition(i, l_CurrentVertex);
            l_Velocity += l_Gravity * Time.fixedDeltaTime;

            l_CurrentVertex += Vector3.forward * force * Time.fixedDeltaTime;
        }
    }
}
