/*
 * Runs the demo as a chain of callbacks: the fake console, then the main track and the
 * presentation, then the cube animation. It ends with the beep and the final error. Escape quits
 * at any point.
 */
using System.Collections;
using UnityEngine;

public class Principal : MonoBehaviour
{
	[SerializeField]
	private ConsolaFake _consolaFake;

	[SerializeField]
	private Presentacion _presentacion;

	[SerializeField]
	private AnimacionCubo _animacionCubo;

	[SerializeField]
	private ErrorFinal _errorFinal;

	[SerializeField]
	private AudioSource _pistaPrincipal;

	[SerializeField]
	private AudioSource _pitidoFinal;

	[SerializeField]
	private AudioSource _terremoto;

	private void Start()
	{
		_consolaFake.Arranca(() =>
		{
			_pistaPrincipal.Play();
			_presentacion.Muestra(() =>
			{
				// Both callbacks are assigned before _animando is set, so they are already in
				// place when the flag turns on.
				_animacionCubo._callbackOnComplete = () =>
				{
					_pistaPrincipal.Stop();
					_pitidoFinal.Play();
					_errorFinal.Muestra();
				};
				_animacionCubo._callbackTerremoto = () =>
				{
					StartCoroutine(Terremoto());
				};
				_animacionCubo._animando = true;
			});
		});
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
    }

	/// <summary>
	/// Delays the rumble sound by 1.5 seconds after the cube animation signals the earthquake.
	/// </summary>
	private IEnumerator Terremoto()
	{
		yield return new WaitForSeconds(1.5f);
		_terremoto.Play();
	}
}
