/*
 * Stores one level layout: pin positions, two sets of diamond positions and obstacle anchors. The
 * level deactivates itself on Start. The editor button SetPinsTransformPositions first tags
 * children by name and then gathers the direct-child PinPos components. It gives top-level pins
 * the LevelManager's editor mesh and a single material and numbers them. Finally it finds the
 * obstacle anchors by tag and renames them.
 */
using UnityEngine;
using System.Collections.Generic;
public class Level : MonoBehaviour
{
    public PinPos[] PinsTransformPositions;
    public Transform[] Diamond1;
    public Transform[] Diamond2;
    public Transform ObstaclePosition;
    public Transform MovingObstaclePosition;
    public Transform HalfCirclePosition;
    public Transform RotatingWallPosition;

    private void Start()
    {
        // Deactivates the level once it starts, so it stays hidden until something activates it
        // again.
        gameObject.SetActive(false);
    }

    private void OnValidate()
    {
        if (PinsTransformPositions.Length == 0)
        {
            Debug.LogError(string.Format("{0}: Please set PinsTransformPositions reference", name));
        }

        // Only a null array is reported; an empty Diamond1 passes this check.
        if (Diamond1 == null)
        {
            Debug.LogError(string.Format("{0}: Please set DiamondPosition reference", name));
        }
    }

    [EasyEditor.Inspector(group = "Buttons")]
    public void SetPinsTransformPositions()
    {
        setTags();

        List<PinPos> transformsList = new List<PinPos>();

        // Only direct children are scanned, so PinPos components deeper in the hierarchy are not
        // collected.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<PinPos>() != null)
            {
                transformsList.Add(transform.GetChild(i).GetComponent<PinPos>());
            }
        }

        PinsTransformPositions = transformsList.ToArray();

        int pinNumber = 0;
        foreach (var pin in PinsTransformPositions)
        {
            // Pins whose parent carries a PinPos are skipped for mesh, material and numbering, so
            // the numbers count only the remaining pins.
            if (pin.transform.parent.GetComponent<PinPos>() != null)
            {
                continue;
            }

            pin.GetComponent<MeshFilter>().sharedMesh = GetComponentInParent<LevelManager>().PinsLevelEditorMesh;

            // Keeps only the first shared material. For example, a renderer with three materials
            // ends up with one.
            pin.GetComponent<MeshRenderer>().sharedMaterials = new Material[]{ pin.GetComponent<MeshRenderer>().sharedMaterials[0] };

            pin.name = string.Format("Pin-{0}", pinNumber + 1);

            pinNumber++;
        }

        // Each anchor is renamed only when the tag search returns one. A null result still
        // overwrites the stored reference.
        ObstaclePosition = gameObject.FindObjectTag<Transform>(Tags.Wall, true, false);
        if (ObstaclePosition != null)
        {
            ObstaclePosition.name = "ObstaclePosition";
        }

        MovingObstaclePosition = gameObject.FindObjectTag<Transform>(Tags.MovingWall, true, false);
        if (MovingObstaclePosition != null)
        {
            MovingObstaclePosition.name = "MovingObstaclePosition";
        }

        RotatingWallPosition = gameObject.FindObjectTag<Transform>(Tags.RotatingWall, true, false);
        if (RotatingWallPosition != null)
        {
            RotatingWallPosition.name = "RotatingObstaclePosition";
        }
    }

    private void setTags()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            // Matching is a case-insensitive substring test, so BigPin2 gets the pin tag. A name
            // containing both words ends up with the diamond tag, because that check runs second.
            if (child.name.ToLower().Contains("pin"))
            {
                child.tag = Tags.PinPosition;
            }

            if (child.name.ToLower().Contains("diamond"))
            {
                child.tag = Tags.DiamondPosition;
            }
        }
    }
}
