/*
 * Spins its object every frame by `_velocidad` degrees per second, 30 around Y by default.
 */
using UnityEngine;

public class CirculoAparicion : MonoBehaviour 
{
    [SerializeField]
    public Vector3 _velocidad = new Vector3(0, 30, 0);

	void Update () 
	{
        transform.Rotate(_velocidad * Time.deltaTime);
	}
}
