/*
 * Slowly turns its object every frame, by default 2 degrees per second around Y.
 */
using UnityEngine;

public class GiroEscenario : MonoBehaviour 
{
    [SerializeField]
    public Vector3 _velocidad = new Vector3(0, -2, 0);

    void Update()
    {
        transform.Rotate(_velocidad * Time.deltaTime);
    }
}
