/*
 * Plays a closing error screen on real time and then quits the application. It shows the
 * background, then the error box and text, fades in a second line, darkens the background to black
 * and fades both texts out. Waits use `WaitForSecondsRealtime` and tweens use `SetUpdate(true)`,
 * so the screen still runs when `Time.timeScale` is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class ErrorFinal : MonoBehaviour 
{
    [SerializeField]
    private Text _textoError;
    [SerializeField]
    private Text _textoNextYear;
    [SerializeField]
    private Image _fondoError;
    [SerializeField]
    private Image _fondoTextoError;

    private static Color _transparente = new Color(1, 1, 1, 0);
    private static Color _blanco = new Color(1, 1, 1, 1);

    /// <summary>
    /// Setting this to true, for example from the inspector, triggers `Muestra` once on the next
    /// frame and clears the flag.
    /// </summary>
    public bool muestra;

    void Awake()
    {
        _fondoError.enabled = false;
        _fondoTextoError.enabled = false;

        _textoError.enabled = false;
        _textoNextYear.color = _transparente;
    }

    void Update()
    {
        if (muestra)
        {
            muestra = false;
            Muestra();
        }
    }

    public void Muestra()
    {
        StartCoroutine(MuestraAsync());
    }

    private IEnumerator MuestraAsync()
    {
        _fondoError.enabled = true;
        yield return new WaitForSecondsRealtime(1);
        _fondoTextoError.enabled = true;
        _textoError.enabled = true;

        yield return new WaitForSecondsRealtime(1);

        _textoNextYear.DOColor(_blanco, 1)
            .SetUpdate(true);

        yield return new WaitForSecondsRealtime(2);

        _fondoError.DOColor(new Color(0,0,0,1), 2)
            .SetUpdate(true);

        yield return new WaitForSecondsRealtime(3);

        _textoError.DOColor(_transparente, 1)
            .SetUpdate(true);

        _textoNextYear.DOColor(_transparente, 1)
            .SetUpdate(true);

        yield return new WaitForSecondsRealtime(2);
        // Reached about 9 s after the call; `Application.Quit` has no effect in the editor.
        Application.Quit();
    }
}
