/*
 * Shows a fake console message. `Arranca` fades the text in and then starts a blinking caret. In
 * parallel, a timed coroutine jolts the panel a few pixels, hides the caret, fades the text out
 * and calls the stored callback. Message and caret start fully transparent in the console colour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System;

public class ConsolaFake : MonoBehaviour 
{
    /// <summary>
    /// Stored by `Arranca` and invoked once the final fade-out of the message completes.
    /// </summary>
    private Action _callbackOnComplete;

    [SerializeField]
    private RectTransform _rectTranformPadre;

    [SerializeField]
    private Text _consolaMensaje;
    [SerializeField]
    private Text _consolaCaret;

    [SerializeField]
    private Color _colorConsola;

    /// <summary>
    /// Clearing `_caretParpadeando` ends the blink chain. `_caretSentido` says whether the next
    /// blink shows the caret or hides it.
    /// </summary>
    private bool _caretParpadeando;
    private bool _caretSentido = true;

    void Awake()
    {
        Reset();
    }

    private void Reset()
    {
        _consolaMensaje.color = new Color(_colorConsola.r, _colorConsola.g, _colorConsola.b, 0);
        _consolaCaret.color = new Color(_colorConsola.r, _colorConsola.g, _colorConsola.b, 0);

        _caretParpadeando = false;
        _caretSentido = true;
    }

    /// <summary>
    /// Each pass waits 0.6 s and, if blinking is still on, toggles the caret alpha and starts a
    /// fresh copy of itself. Clearing the flag therefore stops the loop at its next pass.
    /// </summary>
    private IEnumerator ParpadeaCaret()
    {
        yield return new WaitForSeconds(.6f);

        if (_caretParpadeando)
        {
            _consolaCaret.color = _caretSentido ? _colorConsola : new Color(_colorConsola.r, _colorConsola.g, _colorConsola.b, 0);
            _caretSentido = !_caretSentido;
            StartCoroutine(ParpadeaCaret());
        }
    }

    /// <summary>
    /// Jolts the panel at 2, 2.5, 2.7 and 3.5 s. The offsets (0,-2), (1,0), (-4,2) and (3,0) sum to
    /// zero, so the panel ends where it started.
    /// </summary>
    private IEnumerator TimmingConsolaFake()
    {
        yield return new WaitForSeconds(2f);

        _rectTranformPadre.anchoredPosition += new Vector2(0, -2);

        yield return new WaitForSeconds(.5f);

        _rectTranformPadre.anchoredPosition += new Vector2(1, 0);

        yield return new WaitForSeconds(.2f);

        _rectTranformPadre.anchoredPosition += new Vector2(-4, 2);

        yield return new WaitForSeconds(.8f);

        _rectTranformPadre.anchoredPosition += new Vector2(3, 0);

        yield return new WaitForSeconds(.8f);

        // A pending blink pass sees the cleared flag and won't show the caret again, so hiding it
        // here is final.
        _caretParpadeando = false;

        _consolaCaret.color = new Color(_colorConsola.r, _colorConsola.g, _colorConsola.b, 0);

        _consolaMensaje.DOColor(new Color(_colorConsola.r, _colorConsola.g, _colorConsola.b, 0), 1)
            .OnComplete(() =>
            {
                if (_callbackOnComplete != null)
                {
                    _callbackOnComplete();
                }
            }
        )
        .Play();
    }

    public void Arranca(Action callback)
    {
        _callbackOnComplete = callback;

        _consolaMensaje.DOColor(_colorConsola, 1)
            .OnComplete(() =>
            {
                _caretParpadeando = true;
                StartCoroutine(ParpadeaCaret());
            }
        )
        .Play();

        // Runs alongside the 1 s fade-in rather than after it, so the timeline is measured from
        // the call.
        StartCoroutine(TimmingConsolaFake());
    }
}
