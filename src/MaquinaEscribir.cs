using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes "Our first", types the second line, erases it back to the first line, then types the
/// third line in its place.
/// </summary>
public class MaquinaEscribir : MonoBehaviour
{
	private bool pasoDos;

	[SerializeField]
	private Text _texto;
	private int _caracteresEscritos;

	public bool escribe;

	private string _cadenaLinea1 = "Our first";
	private string _cadenaLinea2 = "OPEN DEMO COMPO";
	private string _cadenaLinea3 = "FAST OPEN DEMO COMPO";

	[SerializeField]
	private float _retaso = 0.1f;

	private void Awake()
	{
		_texto.text = string.Empty;
	}

	private void Update()
	{
		if (escribe)
		{
			escribe = false;
			Escribe();
		}
	}

	public void Escribe()
	{
		StartCoroutine(EscribeCoroutine());
	}

	private IEnumerator EscribeCoroutine()
	{
		// The count is the total characters shown across both lines; values up to
		// _cadenaLinea1.Length fill only the first line.
		_caracteresEscritos = 0;

		while (_caracteresEscritos < _cadenaLinea1.Length + _cadenaLinea2.Length)
		{
			yield return new WaitForSeconds(_retaso);
			_texto.text = GeneraCadena(_caracteresEscritos++);
		}

		while (_caracteresEscritos > _cadenaLinea1.Length)
		{
			yield return new WaitForSeconds(_retaso);
			_texto.text = GeneraCadena(_caracteresEscritos--);
		}

		// Must be set before the count grows past the first line again, or GeneraCadena would cut
		// from the shorter second string and throw (29 - 9 = 20 > 15).
		pasoDos = true;

		// Inclusive bound so the last call is GeneraCadena(9 + 20), which shows the full third
		// line.
		while (_caracteresEscritos <= _cadenaLinea1.Length + _cadenaLinea3.Length)
		{
			yield return new WaitForSeconds(_retaso);
			_texto.text = GeneraCadena(_caracteresEscritos++);
		}
	}

	private string GeneraCadena(int caracteres)
	{
		string cadena = string.Empty;
		// A newline is always appended so the caption keeps two lines while the first one is
		// typed.
		if (caracteres >= _cadenaLinea1.Length)
		{
			cadena = _cadenaLinea1;
			cadena += '\n';

			if (pasoDos)
			{
				cadena += _cadenaLinea3.Substring(0, caracteres - _cadenaLinea1.Length);
			}
			else
			{
				cadena += _cadenaLinea2.Substring(0, caracteres - _cadenaLinea1.Length);
			}
		}
		else
		{
			cadena = _cadenaLinea1.Substring(0, caracteres);
			cadena += '\n';
		}
		
		return cadena;
	}
}
