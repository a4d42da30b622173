using UnityEngine;

namespace MagicalFX
{
public class CameraEffect : MonoBehaviour {
    private static CameraEffect instance;
    private Vector3 rest;
    private Vector3 power;
    private float fade;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Shakes the camera that holds this component by up to power on each axis. The power fades to zero
    /// within a second and the camera is then back where it stood when the shake began.
    /// </summary>
    public static void Shake(Vector3 power) {
        if (!instance)
            return;
        if (instance.fade <= 0)
            instance.rest = instance.transform.localPosition;
        instance.power = power;
        instance.fade = 1;
    }

    void Update() {
        if (fade <= 0)
            return;
        fade -= Time.deltaTime;
        Vector3 current = power * fade;
        transform.localPosition = fade > 0
            ? rest + new Vector3(Random.Range(-current.x, current.x), Random.Range(-current.y, current.y), Random.Range(-current.z, current.z))
            : rest;
    }
}
}
