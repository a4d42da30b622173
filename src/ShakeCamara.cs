/*
 * Shakes this object's local position after a delay. It jitters up to ±0.1 per axis for a number
 * of frames, then up to ±0.05 for the cool-down frames, and finally restores the saved position.
 */
using System.Collections;
using UnityEngine;

public class ShakeCamara : MonoBehaviour
{
	private float variacion = 0.1f;

	/// <summary>
	/// Both duracion and enfria are counted in frames, not seconds; only retraso is in seconds.
	/// </summary>
	public void Shake(int duracion, int enfria, float retraso)
	{
		StartCoroutine(ShakeCoroutine(duracion, enfria, retraso));
	}

	private IEnumerator ShakeCoroutine(int fotogramas, int enfria, float retraso)
	{
		yield return new WaitForSeconds(retraso);

		// The rest position is captured after the delay, so any movement made during the wait is
		// kept.
		Vector3 posicion = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		int cuenta = 0;

		while (cuenta < fotogramas)
		{
			yield return new WaitForEndOfFrame();

			transform.localPosition = posicion + new Vector3(
				Random.Range(variacion * -1, variacion),
				Random.Range(variacion * -1, variacion),
				Random.Range(variacion * -1, variacion));
			cuenta++;
		}

		cuenta = 0;

		while (cuenta < enfria)
		{
			yield return new WaitForEndOfFrame();

			transform.localPosition = posicion + new Vector3(
				Random.Range(variacion / 2 * -1, variacion / 2),
				Random.Range(variacion / 2 * -1, variacion / 2),
				Random.Range(variacion / 2 * -1, variacion / 2));
			cuenta++;
		}

		// One more frame passes before the final reset, so the last jitter is visible for a full
		// frame.
		yield return new WaitForEndOfFrame();

		transform.localPosition = posicion;
	}
}
