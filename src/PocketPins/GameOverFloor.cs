using UnityEngine;
using DG.Tweening;

namespace PocketPins
{
    /// <summary>
    /// The trigger body is empty: the ball reads TimeToKill when it enters this floor
    /// (BowlingBall.OnTriggerEnter) and reports a miss once that time has passed.
    /// </summary>
    public class GameOverFloor : MonoBehaviour
    {
        [Tooltip("How much time to wait for the pins to fall")]
        public float TimeToKill = 1.5f;

        public void OnTriggerEnter(Collider i_Collider)
        {
        }
    }
}
