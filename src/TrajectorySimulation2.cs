using UnityEngine;


/// <summary>
/// Previews a forward throw by stepping gravity and drag at the fixed timestep, then moves the body
/// by the same integration after a click.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class TrajectorySimulation2 : MonoBehaviour {

    [SerializeField]
    private int pathIndex;
    private Vector3[] pathPoints;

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
    }

    void Update()
    {
        // Input is read each frame and kept for the next physics step, which a frame may lack.
        m_IsClicked |= Input.GetMouseButtonDown(0);
    }

    void FixedUpdate()
    {
        rb = GetComponent<Rigidbody>();
        Gravity = Physics.gravity;
        Mass = rb.mass;
        Drag = rb.drag;
        rb.useGravity = true;
        if (m_IsClicked)
        {
            m_IsClicked = false;
            stop = true;
            // Impulse-like start speed: force 100 on a mass of 2 gives 50 units per second
            // forward. Only the script moves the body from here on.
            velocity = (Vector3.forward * force / Mass);
        }
        if (!stop)
        {
            // Preview runs every physics step until the first click; the array is new each call
            // and holds MaxPoints points.
            GetPositions(transform.position, Vector3.forward, 0.15f, new Vector3[MaxPoints]);
        }
        else
        {
            Debug.LogError("S");
            velocity += Physics.gravity * Time.fixedDeltaTime;
            // Same drag model as the preview, so the flight follows the drawn line; Clamp01 stops
            // a large drag from reversing velocity.
            velocity *= Mathf.Clamp01(1f - rb.drag * Time.fixedDeltaTime);

            // Height is pinned to the start height, so the body slides along the plane while
            // gravity only bends the stored velocity.
            transform.position = new Vector3(transform.position.x, orgpos.y, transform.position.z) + velocity * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Returns the count of steps before the path drops below yFloor, or MaxPoints if it never
    /// does.
    /// </summary>
    public int GetPositions(Vector3 startPos, Vector3 direction, float yFloor, Vector3[] positions)
    {
        LineRenderer line = gameObject.GetComponent<LineRenderer>();
        // The count is trimmed to the points drawn once the loop ends.
        line.positionCount = MaxPoints;
        float tFlightTime = Time.fixedDeltaTime;
        int numToFire = 0;
        Vector3 velocity = direction * this.force / Mass;
        Vector3 lastPos = startPos;

        for (; numToFire < MaxPoints; numToFire++)
        {
            velocity += Gravity * tFlightTime;
            velocity *= Mathf.Clamp01((1f - Drag * tFlightTime));
            lastPos += velocity * tFlightTime;
            if (lastPos.y < yFloor)
            {
                break;
            }
            {
                // Points are drawn at the start height so the line lies flat while the break test
                // uses the true falling height.
                line.SetPosition(numToFire, new Vector3(lastPos.x, startPos.y, lastPos.z));
                // Throws if MaxPoints exceeds the positions array length before the floor is
                // reached.
                positions[numToFire] = lastPos;
            }
        }
        line.positionCount = numToFire;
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
            l_Renderer.SetPosition(i, l_CurrentVertex);
            l_Velocity += l_Gravity * Time.fixedDeltaTime;

            l_CurrentVertex += Vector3.forward * force * Time.fixedDeltaTime;
        }
    }
}
