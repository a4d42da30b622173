/*
 * On start, passes `Power` once to `CameraEffect.Shake`.
 */
using UnityEngine;

namespace MagicalFX
{
public class FX_ShakeCamera : MonoBehaviour {
    public Vector3 Power = Vector3.up;
    // Use this for initialization
    void Start () {
        CameraEffect.Shake(Power);
    }
}
}
