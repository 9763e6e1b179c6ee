/*
 * Runs one collectible diamond: a DOTween spin keyed to the component, a single trigger pickup
 * that credits DataManager, and repositioning for reuse. SetPosition re-arms the pickup by turning
 * the mesh back on and hiding the particles. The enabled mesh is the only guard against a second
 * pickup.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Spinning pickup. Touching any trigger collider hides the mesh, shows the burst particles and
/// stops the spin. The hidden mesh marks it collected until the lane shows it again.
/// </summary>
public class Diamond : MonoBehaviour
{
    public int Value = 1;
    public float RotationTime = 2f;
    public bool ShowText = true;

    public ParticleSystem ParticleSystem;
    public MeshRenderer MeshRenderer;

    public int DiamondTextNumber;
    public bool PlaySound;

    private void OnTriggerEnter(Collider other)
    {
        // A disabled mesh means the diamond is already collected, so further trigger contacts
        // credit nothing until the mesh is enabled again.
        if (!MeshRenderer.enabled)
        {
            return;
        }

        MeshRenderer.enabled = false;
        ParticleSystem.gameObject.SetActive(true);
        StopAnimations();

        if (ShowText)
        {
            // With text shown, the diamonds are credited only when the callback passed to
            // SetDiamondText runs. The third AddDiamonds argument differs between the two
            // branches.
            Singleton<GUIManager>.Instance.SetDiamondText(DiamondTextNumber, transform.position, () =>
            {
                Singleton<DataManager>.Instance.AddDiamonds(Value, true, true);
            } );
        }
        else
        {
            Singleton<DataManager>.Instance.AddDiamonds(Value, true, false);
        }

        if (PlaySound)
        {
            Singleton<SoundManager>.Instance.PlayDiamondPickupSound();
        }

    }

    public void StartRotation()
    {
        // Adds a full turn about local Y every RotationTime seconds and loops forever. The id this
        // lets StopAnimations kill it.
        MeshRenderer.transform.DORotate(Vector3.up * 360f,RotationTime,RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetId(this).SetLoops(-1);
    }

    public void StopAnimations()
    {
        // Kills every tween registered with this id, then sets the mesh's world rotation back to
        // identity.
        DOTween.Kill(this);
           MeshRenderer.transform.rotation = Quaternion.identity;
    }

    public void SetPosition(Transform i_DiamondPosition)
    {
        // Takes the target's local x and z but keeps this diamond's own height. For example,
        // target (2,0,5) with a current y of 0.5 gives (2,0.5,5).
        transform.localPosition = i_DiamondPosition.localPosition.Change(y: transform.localPosition.y);
        MeshRenderer.enabled = true;
        ParticleSystem.gameObject.SetActive(false);
    }
}
