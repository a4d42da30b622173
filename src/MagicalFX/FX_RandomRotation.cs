/*
 * On start, turns the object once by a random angle within ±`Rotation` on each axis.
 */
using UnityEngine;

namespace MagicalFX
{
public class FX_RandomRotation : MonoBehaviour {
    public Vector3 Rotation;

    void Start() {
        transform.Rotate(new Vector3(Random.Range(-Rotation.x, Rotation.x), Random.Range(-Rotation.y, Rotation.y), Random.Range(-Rotation.z, Rotation.z)));
    }
}
}
