/*
 * Fades in four text lines at staggered times, starts the typewriter on the fifth, then fades all
 * five out. The caller's callback runs only once the fifth line's fade has completed. The four
 * lines are made transparent in Awake, so they start hidden before Muestra is called.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Presentacion : MonoBehaviour
{
	private System.Action _callbackOnComplete;

	[SerializeField]
	private Text _linea1;

	[SerializeField]
	private Text _linea2;

	[SerializeField]
	private Text _linea3;

	[SerializeField]
	private Text _linea4;

	[SerializeField]
	private MaquinaEscribir _linea5;

	private static Color _transparente = new Color(1, 1, 1, 0);
	private static Color _blanco = new Color(1, 1, 1, 1);

	private void Awake()
	{
		_linea1.color = _transparente;
		_linea2.color = _transparente;
		_linea3.color = _transparente;
		_linea4.color = _transparente;
	}

	public void Muestra(System.Action callback)
	{
		_callbackOnComplete = callback;

		StartCoroutine(MuestraCoroutine());
	}

	private IEnumerator MuestraCoroutine()
	{
		_linea1.DOColor(_blanco, 2);
		yield return new WaitForSeconds(0.75f);

		_linea2.DOColor(_blanco, 2);
		yield return new WaitForSeconds(1.5f);

		_linea3.DOColor(_blanco, 2);
		yield return new WaitForSeconds(1.5f);

		_linea4.DOColor(_blanco, 0.5f);
		yield return new WaitForSeconds(0.5f);

		_linea5.Escribe();

		yield return new WaitForSeconds(7.5f);

		_linea1.DOColor(_transparente, 1);
		_linea2.DOColor(_transparente, 1);
		_linea3.DOColor(_transparente, 1);
		_linea4.DOColor(_transparente, 1);
		// Only this tween carries OnComplete. All five fades last one second, so the callback
		// fires when every line is gone.
		_linea5.GetComponent<Text>().DOColor(_transparente, 1).OnComplete(() =>
		{
			// Muestra may be given a null callback, so it is checked before being invoked.
			if (_callbackOnComplete != null)
				_callbackOnComplete();
		});
	}
}
