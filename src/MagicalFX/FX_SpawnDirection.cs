using UnityEngine;

namespace MagicalFX
{
public class FX_SpawnDirection : MonoBehaviour {
    public GameObject Effect;
    public int Number = 15;

    void Start() {
        // Lays the copies one unit apart along the forward axis, each turned as the effect is.
        for (int i = 0; i < Number; i++)
            Instantiate(Effect, transform.position + transform.forward * i, Effect.transform.rotation);
    }
}
}
