using UnityEngine;
using DG.Tweening;

namespace PocketPins
{
    /// <summary>
    /// The trigger body is empty, so TimeToKill is not read here.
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
