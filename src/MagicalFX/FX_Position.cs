/*
 * When `Normal` is set, drops the object onto the surface below it on Awake, facing along the hit
 * normal and shifted by `Offset`.
 */
using UnityEngine;

namespace MagicalFX
{
public class FX_Position : MonoBehaviour {
    public bool Normal;
    public SpawnMode Mode;
    public Vector3 Offset = new Vector3(0, 0.001f, 0);

    void Start() {
        
    }

    void Awake() {
        if (Normal)
            PlaceNormal(transform.position);
    }

    public void PlaceNormal(Vector3 position) {
        RaycastHit hit;
        // No max distance is given, so the cast has unlimited range. On a miss, only `Offset` is
        // added to the position.
        if (Physics.Raycast(position, -Vector3.up * 100, out hit)) {
            transform.position = hit.point + Offset;
            transform.forward = hit.normal;
        }
        else
            transform.position = position + Offset;
    }
}
}
