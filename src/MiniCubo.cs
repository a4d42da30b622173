/*
 * Launches a small cube from a random point on one face of a parent-sized cube. After launch,
 * Update moves it along the launch direction in local space at velocidad units per second.
 */
using UnityEngine;

public class MiniCubo : MonoBehaviour
{
	private Vector3 _direccion;
	private float _velocidad;
	private bool _lanzado;

	private void Update()
	{
		if (_lanzado)
		{
			transform.localPosition += _direccion * _velocidad * Time.deltaTime;
		}
	}

	public void Lanza(Vector3 direccion, float velocidad, float escalaCubo = 1f, float escalaMiniCubo = 0.1f)
	{
		// Posiciona y da escala
		transform.localScale = Vector3.one * escalaMiniCubo;
		name = "MiniCubo";

		// Half the cube's size minus half the mini cube's size keeps the mini cube inside the
		// face. With the defaults 1 and 0.1, this gives 0.45.
		float limite = escalaCubo / 2 - escalaMiniCubo / 2;
		Vector3 posInicio = Vector3.zero;

		// Only the first nonzero axis of direccion picks the face. A zero vector leaves the cube
		// at the centre, and it then never moves.
		if (direccion.x != 0)
		{
			posInicio.x = limite * direccion.x;
			posInicio.y = Random.Range(limite * -1, limite);
			posInicio.z = Random.Range(limite * -1, limite);
		}
		else if (direccion.y != 0)
		{
			posInicio.x = Random.Range(limite * -1, limite);
			posInicio.y = limite * direccion.y;
			posInicio.z = Random.Range(limite * -1, limite);
		}
		else if (direccion.z != 0)
		{
			posInicio.x = Random.Range(limite * -1, limite);
			posInicio.y = Random.Range(limite * -1, limite);
			posInicio.z = limite * direccion.z;
		}

		transform.localPosition = posInicio;
		transform.localEulerAngles = Vector3.zero;

		_direccion = direccion;
		_velocidad = velocidad;
		_lanzado = true;
	}
}
