/*
 * Holds one lane's ball, pins, two diamond sets and obstacles, and resets them for a new throw.
 * Init resets the trajectory dots and re-arms and spins every diamond in both arrays. It then
 * reparents the ball and trajectory designer under BowlingBallParent through SetBall and resets
 * the ball. SetDiamondRotation toggles the spin on both sets without changing whether a diamond is
 * collected.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
    public BowlingBall BowlingBall;
    public Transform BowlingBallParent;
    public PinPool PinPool;
    public int PinsNumberToHit;
    public Diamond[] Diamonds1;
    public Diamond[] Diamonds2;
    public GameObject Obstacle;
    public GameObject MovingObstacle;
    public GameObject HalfCircle;
    public GameObject RotatingWall;

    private void Start()
    {
        // An empty Diamonds1 is only logged and play continues; Diamonds2 is not checked.
        if (Diamonds1.Length == 0)
        {
            Debug.LogError(string.Format("Error in {0} no Diamonds were set, please check!",name));
        }

        if (PinPool != null)
        {
            PinPool.gameObject.SetActive(true);
            // The pool's parent is activated too, because a child stays inactive in the hierarchy
            // while its parent is inactive.
            PinPool.transform.parent.gameObject.SetActive(true);
        }
    }

    public void Init()
    {
        Singleton<TrajectoryDesigner>.Instance.Init();

        if (Diamonds1.Length > 0)
        {
            foreach (var diamond in Diamonds1)
            {
                // Applies the same re-arm as Diamond.SetPosition without moving it: particles off
                // and mesh on, which makes the diamond collectible again.
                diamond.ParticleSystem.gameObject.SetActive(false);
                diamond.MeshRenderer.enabled = true;
                diamond.StartRotation();
            }
        }

        if (Diamonds2.Length > 0)
        {
            foreach (var diamond in Diamonds2)
            {
                diamond.ParticleSystem.gameObject.SetActive(false);
                diamond.MeshRenderer.enabled = true;
                diamond.StartRotation();
            }
        }

        SetBall();

        // The ball is reset after it has been reparented.
        BowlingBall.ResetBall();
    }

    public void SetDiamondRotation(bool i_Value)
    {
        foreach (var diamond in Diamonds1)
        {
            if (i_Value)
            {
                diamond.StartRotation();
            }
            else
            {
                diamond.StopAnimations();
            }
        }

        foreach (var diamond in Diamonds2)
        {
            if (i_Value)
            {
                diamond.StartRotation();
            }
            else
            {
                diamond.StopAnimations();
            }
        }
    }

    public void SetBall()
    {
        // The ball and the trajectory designer are put under the same parent transform.
        BowlingBall.SetParent(BowlingBallParent);
        Singleton<TrajectoryDesigner>.Instance.SetParent(BowlingBallParent);
    }

    [EasyEditor.Inspector(group = "Buttons")]
    public void SetDiamondsName()
    {
        for (int i = 0; i < Diamonds1.Length; i++)
        {
            // Numbering starts at 1, so the first entry becomes Diamond-A1; Diamonds2 uses the B
            // prefix.
            Diamonds1[i].name = string.Format("Diamond-A{0}",i + 1);

        }

        for (int i = 0; i < Diamonds2.Length; i++)
        {
            Diamonds2[i].name = string.Format("Diamond-B{0}", i + 1);

        }
    }
}
