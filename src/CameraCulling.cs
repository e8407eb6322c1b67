using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that hides all the objects between the camera and the player by
/// making them transparent
/// </summary>
public class CameraCulling : MonoBehaviour {

    // player
    private GameObject player;

    /// <summary>
    /// Objects made transparent during the current physics step. The list is emptied and the
    /// objects restored at the start of the next step.
    /// </summary>
    private List<GameObject> transparentObjs = new List<GameObject>();

    void Start () {
        player = FindObjectOfType<Player>().gameObject;
    }

	void FixedUpdate () {
        // Restore first, so anything that stopped blocking the view goes back to opaque. The
        // checks below then re-add whatever still blocks it.
        UnTransparentAll();

        // make transparent anything between the camera and the player
        MakeObstaclesBetweenCameraAndTargetTransparent(player);

        // if the player is about to possess and the center of the camera hits the
        // starting objects, make it transparent
        if (Jump.isJumpPreview && Jump.isPossessing && CenterOfCameraHitsStartingObj())
        {
            MakeTransparent(Jump.possessed);
        }
	}

    // make everything transparent between the camera and the target object
    private void MakeObstaclesBetweenCameraAndTargetTransparent(GameObject target)
    {
        Vector3 targetPos = target.transform.position;
        Vector3 camPos = transform.position;

        // raycast line from camera to targetted object
        int mask = LayerMask.GetMask("Platform");
        // Only the Platform layer is tested, and the ray stops half a unit short of the target, so
        // hits within that last half unit stay opaque.
        RaycastHit[] hits = Physics.RaycastAll(camPos, targetPos - camPos, Vector3.Distance(camPos, targetPos) - 0.5f, mask);

        // make all obstacles transparent
        for (int i = 0; i < hits.Length; i++)
        {
            GameObject hitObj = hits[i].transform.gameObject;

            if (hitObj.GetComponent<Player>()) continue;

            // the object being possessed is never made transparent
            if (Jump.isJumpPreview && hitObj == Jump.possessed) continue;

            MakeTransparent(hitObj);
        }
    }

    // Check if the center of the camera is directly towards an obstacle, it need to be
    // towards the obstacle the player wants to possess
    private bool CenterOfCameraHitsStartingObj()
    {
        // There is no layer mask here, so any collider can count. The length matches the jump
        // preview range.
        RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward,
            JumpPreview.maxDistance);

        for (int i = 0; i < hits.Length; i++)
        {
            GameObject hitObj = hits[i].transform.gameObject;

            if (hitObj == Jump.possessed) return true;
        }

        return false;
    }

    private void MakeTransparent(GameObject obj)
    {
        if (obj.GetComponent<MeshRenderer>() == null) return;

        // make object transparent
        Material transparentMaterial = Resources.Load("Materials/Transparent/" +
            obj.GetComponent<MeshRenderer>().material.name.Split(' ')[0]) as Material;

        // Reading material gives an instance named like "Name (Instance)". The text before the
        // first space must match an asset under Resources/Materials/Transparent, or the renderer
        // keeps its current material.
        if (transparentMaterial != null)
        {
            obj.GetComponent<MeshRenderer>().material = transparentMaterial;
        }

        // Recorded even when no transparent material was found, so the restore pass still visits
        // it.
        transparentObjs.Add(obj);
    }

    private void UnTransparentAll()
    {
        foreach (GameObject obj in transparentObjs)
        {
            // Unity objects destroyed since the last step compare equal to null.
            if (obj == null)
            {
                continue;
            }

            // make object opaque
            Material opaqueMaterial = Resources.Load("Materials/Opaque/" +
                obj.GetComponent<MeshRenderer>().material.name.Split(' ')[0]) as Material;

            // Same naming rule as above, but loaded from Resources/Materials/Opaque.
            if (opaqueMaterial != null)
            {
                obj.GetComponent<MeshRenderer>().material = opaqueMaterial;
            }
        }

        transparentObjs.Clear();
    }
}
