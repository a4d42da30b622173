/*
 * Plays an intro sequence once `_animando` is true. A wall rises and slides away, a spotlight
 * brightens and widens, and a cube rises and grows while spinning. Three step counters act as
 * separate state machines, advanced each frame in Update. The wall reaching the top starts both
 * the light and cube stages. Coroutines add the delays: mini-cube emission starts 5.5 s after the
 * wall finishes, and the camera approaches 8 s after the cube arrives. The sequence ends by
 * freezing time and calling `_callbackOnComplete`.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;

public class AnimacionCubo : MonoBehaviour 
{
	/// <summary>
	/// Invoked when the camera tween ends, right after `Time.timeScale` has been set to 0.
	/// </summary>
	public Action _callbackOnComplete;
    /// <summary>
    /// Invoked once, in the same frame the wall reaches the top and the camera shake starts.
    /// </summary>
    public Action _callbackTerremoto;

    [SerializeField]
    private Transform _transformPared;
    [SerializeField]
    private Light _luzPuntual;
    [SerializeField]
    private Transform _transformCubo;
    [SerializeField]
    private ParticleSystem _particulasSalida;
    [SerializeField]
    private Transform _transformSuelo;
    [SerializeField]
    private ShakeCamara _shakeCamara;
    [SerializeField]
    private Transform _transformCamara;
    [SerializeField]
    private ParticleSystem _particulasFondo;

    [SerializeField]
    private MiniCubo _prefabMiniCubo;

    /// <summary>
    /// Serialized so it can be toggled in the inspector; `DelayParticulas` sets it to true.
    /// </summary>
    [SerializeField]
    private bool _emitiendo;
    /// <summary>
    /// Seconds between mini-cube launches, so 0.03 gives about 33 launches per second.
    /// </summary>
    private float _ritmoEmision = 0.03f;
    private float _tiempoEmision;
    private float _velocidadMiniCubos = 1;

    /// <summary>
    /// Pool of launched mini-cubes; once it holds `_miniCubosMaximos` entries,
    /// `_miniCubosUltimoReutilizado` is the next index to reuse.
    /// </summary>
    private List<MiniCubo> _miniCubos;
    private int _miniCubosUltimoReutilizado;
    private int _miniCubosMaximos = 300;

    /// <summary>
    /// Wall steps are 0 rising, 1 sliding back, 2 stopping particles and 3 done. Light steps are 1
    /// growing, 2 colour tween started and 3 full intensity. Cube steps are 1 rising, 2 scheduling
    /// the camera and 3 done.
    /// </summary>
    private int _pasoPared;
    private int _pasoLuz;
    private int _pasoCubo;

    /// <summary>
    /// Nothing in Update advances until this is true, and this class never sets it.
    /// </summary>
    [Space]
    public bool _animando;

    /// <summary>
    /// Starts with the light off, the cube hidden at zero scale below its final spot, and the
    /// camera back at its far position.
    /// </summary>
    void Awake()
    {
        _luzPuntual.intensity = 0;
        _luzPuntual.spotAngle = 0;
        _transformCubo.localPosition = new Vector3(0, -2, 0);
        _transformCubo.localScale = Vector3.zero;
        _transformCamara.localPosition = new Vector3(0, 6, 5);

        _miniCubos = new List<MiniCubo>();
    }

	void Update () 
	{
        if (_animando)
        {
            if (_pasoPared == 0)
            {
                // Rises at 2 units per second until local y reaches 5.
                if (_transformPared.localPosition.y < 5)
                {
                    _transformPared.localPosition += new Vector3(0, 1, 0) * Time.deltaTime * 2;
                }
                else
                {
                    if (_pasoPared == 0)
                    {
                        // Entering wall step 1 also starts the light and cube stages, so the three
                        // stages begin together.
                        _pasoPared = 1;
                        _pasoLuz = 1;
                        _pasoCubo = 1;

                        _particulasSalida.Play();
                        _shakeCamara.Shake(60, 60, 1.5f);

                        if (_callbackTerremoto != null)
                        {
                            _callbackTerremoto();
                        }
                    }
                }
            }
            else if (_pasoPared == 1)
            {
                // Slides toward negative z at 2 units per second until z reaches -16.
                if (_transformPared.localPosition.z > -16)
                {
                    _transformPared.localPosition += new Vector3(0, 0, -1) * Time.deltaTime * 2;
                }
                else
                {
                    if (_pasoPared == 1)
                    {
                        _pasoPared = 2;
                    }
                }
            }
            else if (_pasoPared == 2)
            {
                // Runs in a single frame, because step 3 has no branch, so the coroutine starts
                // only once.
                _transformPared.GetComponent<ParticleSystem>().Stop();
                StartCoroutine(DelayParticulas());
                _pasoPared = 3;
            }

            // Step 2 keeps growing too, so intensity continues rising after the colour tween
            // starts. Intensity grows by 1 per second and needs about 8 s, while the angle grows
            // by 14 degrees per second and reaches 35 in 2.5 s.
            if (_pasoLuz == 1 || _pasoLuz == 2)
            {
                if (_luzPuntual.intensity < 8)
                {
                    _luzPuntual.intensity += 1 * Time.deltaTime;
                }
                else
                {
                    _pasoLuz = 3;
                }

                if (_luzPuntual.spotAngle < 35)
                {
                    _luzPuntual.spotAngle += 14 * Time.deltaTime;
                }
                else
                {
                    // The angle stays at or above 35 on later frames, so this step check makes the
                    // floor move and the colour tween start only once.
                    if (_pasoLuz == 1)
                    {
                        StartCoroutine(AlejarSuelo());
                        _luzPuntual.DOColor(Color.white, 2f)
                         .Play();
                        _pasoLuz = 2;
                    }
                }
            }

            if (_pasoCubo == 1)
            {
                // Rising 1 unit per second from y = -2 to 3 takes about 5 s. The scale grows by 1
                // per second and reaches 1.5 after about 1.5 s, well before the rise ends.
                if (_transformCubo.localPosition.y < 3)
                {
                    _transformCubo.localPosition += new Vector3(0, 1, 0) * Time.deltaTime;
                }
                else
                {
                    _pasoCubo = 2;
                }

                if (_transformCubo.localScale.x < 1.5f)
                {
                    _transformCubo.localScale += new Vector3(1, 1, 1) * Time.deltaTime;
                }
            }
            else if (_pasoCubo == 2)
            {
                // The camera tween starts 8 s after the cube arrives and lasts 10 s, so the
                // sequence ends about 18 s after the cube stops.
                this.StartCoroutine(AcercarCamara(8));
                _pasoCubo = 3;
            }
            // Spins on every animating frame, whatever the current step.
            _transformCubo.Rotate(new Vector3(15, 0, 10) * Time.deltaTime);

            if (_emitiendo)
            {
                // Accumulates elapsed time and launches one cube per full interval, carrying the
                // remainder. For example, a 0.1 s frame launches 3 cubes and carries 0.01 s.
                _tiempoEmision += Time.deltaTime;
                while (_tiempoEmision >= _ritmoEmision)
                {
                    _tiempoEmision -= _ritmoEmision;
                    // The integer Range excludes its upper bound, so this picks 1 to 6, one value
                    // per face direction.
                    LanzaCubo(UnityEngine.Random.Range(1, 7));
                }
            }
        }
	}

    /// <summary>
    /// `WaitForSeconds` uses scaled time, so the delay stretches or shrinks with `Time.timeScale`.
    /// </summary>
    private IEnumerator AcercarCamara(float espera)
    {
        yield return new WaitForSeconds(espera);

        _transformCamara.DOLocalMove(new Vector3(0, 3, 9), 10)
            .OnComplete(() =>
                {
                    // Freezing time makes `Time.deltaTime` 0, which halts Update's motion and
                    // emission. Anything the callback animates must run on unscaled time.
                    Time.timeScale = 0;

                    if (_callbackOnComplete != null)
                    {
                        _callbackOnComplete();
                    }
                }
            )
            .Play();
    }

    /// <summary>
    /// Starts 5.5 s after the wall's slide ends.
    /// </summary>
    private IEnumerator DelayParticulas()
    {
        yield return new WaitForSeconds(5.5f);
        _particulasFondo.Play();
        _emitiendo = true;
    }
    
    /// <summary>
    /// Creates new instances until 300 exist, then reuses them round-robin at index 0, 1 … 299, 0.
    /// Values 1 to 6 of `cara` map to +x, -x, +y, -y, +z and -z.
    /// </summary>
    private void LanzaCubo(int cara)
    {
        MiniCubo mini;

        if (_miniCubos.Count < _miniCubosMaximos)
        {
            mini = Instantiate(_prefabMiniCubo) as MiniCubo;
            // Parented to the spinning cube.
            mini.transform.parent = _transformCubo;
            _miniCubos.Add(mini);
        }
        else
        {
            mini = _miniCubos[_miniCubosUltimoReutilizado];
            _miniCubosUltimoReutilizado++;

            if (_miniCubosUltimoReutilizado >= _miniCubosMaximos)
            {
                _miniCubosUltimoReutilizado = 0;
            }
        }

        switch (cara)
        {
            case 1:
                mini.Lanza(new Vector3(1, 0, 0), _velocidadMiniCubos, 1, .1f);
                break;

            case 2:
                mini.Lanza(new Vector3(-1, 0, 0), _velocidadMiniCubos, 1, .1f);
                break;

            case 3:
                mini.Lanza(new Vector3(0, 1, 0), _velocidadMiniCubos, 1, .1f);
                break;

            case 4:
                mini.Lanza(new Vector3(0, -1, 0), _velocidadMiniCubos, 1, .1f);
                break;

            case 5:
                mini.Lanza(new Vector3(0, 0, 1), _velocidadMiniCubos, 1, .1f);
                break;

            case 6:
                mini.Lanza(new Vector3(0, 0, -1), _velocidadMiniCubos, 1, .1f);
                break;
        }
    }

    /// <summary>
    /// One second after the spotlight reaches its full angle, moves the floor to world y = -100
    /// over 12 s.
    /// </summary>
    private IEnumerator AlejarSuelo()
	{
		yield return new WaitForSeconds(1);
		_transformSuelo.DOMove(new Vector3(0, -100, 0), 12).Play();
	}
}
