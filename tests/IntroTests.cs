/*
 * Tests that build the intro scene and drive it frame by frame through the base class's Corre,
 * noting in _cuando the first scene time at which each watched condition holds, then asserting on
 * those times. One test lets Principal run the whole intro. The others switch Principal off and
 * start a single piece by hand, so only that piece runs. All times come from _ahora, which grows
 * by Dt each frame, so every recorded time is a multiple of 1/60 s.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The intro's jobs, on the start's own scene. A test that calls a job itself leaves the scene's Principal out.
/// </summary>
public class IntroTests : PruebaDeEscena
{
    /// <summary>
    /// Maps an event name to the _ahora of its first true frame; an event that never happened has
    /// no key, so reading it later throws and fails the test.
    /// </summary>
    private readonly Dictionary<string, float> _cuando = new Dictionary<string, float>();

    public IntroTests()
    {
        // Runs after the base constructor has opened a new empty scene, so each test builds the
        // intro on its own scene.
        Escena.Construye();
    }

    private static T Busca<T>(string nombre) => Escena.Busca<T>(nombre);

    // Keeps the first time that the event is seen.
    private void Marca(string suceso, bool ocurre)
    {
        // Later true frames don't overwrite the entry, so a flag that flickers keeps its earliest
        // time.
        if (ocurre && !_cuando.ContainsKey(suceso))
            _cuando[suceso] = _ahora;
    }

    // Runs the first frame, so every Awake has run, without Principal.
    private void SinPrincipal()
    {
        // Switched off before any frame runs, so Principal never starts the intro sequence.
        Busca<Principal>("Principal").gameObject.SetActive(false);
        // This frame moves _ahora to Dt, which is why the tests below take their own start time in
        // desde afterwards.
        Corre(Dt);
    }

    [Fact]
    public void LaIntroVaDeLaConsolaALaPantallaDeErrorYTermina()
    {
        var pista = Busca<AudioSource>("PistaPrincipal");
        var terremoto = Busca<AudioSource>("Terremoto");
        var salida = Busca<ParticleSystem>("ParticulasSalida");
        var animacion = Busca<AnimacionCubo>("AnimacionCubo");
        var fondoError = Busca<Image>("FondoError");
        float escalaAlError = -1;

        // Corre returns false only if Application.Quit stops the frames, so the full intro must
        // quit within 60 s.
        Assert.False(Corre(60, () =>
        {
            Marca("pista", pista.isPlaying);
            Marca("animacion", animacion._animando);
            // The quake callback starts the exit particles in the same frame.
            Marca("terremoto", salida.isPlaying);
            Marca("sonido del terremoto", terremoto.isPlaying);
            // escalaAlError stays -1 until the first frame with the error background shown, then
            // keeps that frame's time scale.
            if (fondoError.enabled && escalaAlError < 0)
                escalaAlError = Time.timeScale;
        }));
        // These times count from the test's start; 5.3 s matches the console callback delay
        // checked in the console test.
        Assert.Equal(5.3, _cuando["pista"], 0.05);
        Assert.Equal(18.05, _cuando["animacion"], 0.1);
        Assert.Equal(20.55, _cuando["terremoto"], 0.1);
        // The quake sound starts 1.5 s after the exit particles.
        Assert.Equal(1.5, _cuando["sonido del terremoto"] - _cuando["terremoto"], 0.05);
        Assert.Equal(0, escalaAlError);
        Assert.Equal(52.55, _ahora, 0.2);
        Assert.False(pista.isPlaying);
        Assert.True(Busca<AudioSource>("PitidoFinal").isPlaying);
    }

    [Fact]
    public void EscapeTerminaEnCualquierMomento()
    {
        // The intro is still running after one second, so the false below comes from the key
        // press.
        Assert.True(Corre(1));
        Engine.Press(KeyCode.Escape);
        Assert.False(Corre(Dt));
    }

    [Fact]
    public void LaConsolaFalsaApareceParpadeaTiemblaYSeVa()
    {
        SinPrincipal();
        var panel = Busca<RectTransform>("PanelConsola");
        var mensaje = Busca<Text>("MensajeConsola");
        var caret = Busca<Text>("CaretConsola");
        var inicio = panel.anchoredPosition;
        var llamadas = new List<float>();
        var parpadeos = new List<float>();
        // desde makes callback and shake times relative to Arranca; caretAntes holds the last
        // alpha so that each change counts as one blink.
        float desde = _ahora, caretAntes = caret.color.a, mensajeMaximo = 0;

        Busca<ConsolaFake>("ConsolaFake").Arranca(() => llamadas.Add(_ahora - desde));
        Corre(7, () =>
        {
            Marca("tiembla", !panel.anchoredPosition.Equals(inicio));
            if (caret.color.a != caretAntes)
                parpadeos.Add(_ahora);
            caretAntes = caret.color.a;
            mensajeMaximo = Math.Max(mensajeMaximo, mensaje.color.a);
        });
        // Assert.Single also requires that the callback ran exactly once.
        Assert.Equal(5.3, Assert.Single(llamadas), 0.05);
        Assert.Equal(1, mensajeMaximo);
        Assert.True(parpadeos.Count >= 4);
        // The first two caret changes are 0.6 s apart.
        Assert.Equal(0.6, parpadeos[1] - parpadeos[0], 0.02);
        Assert.Equal(2, _cuando["tiembla"] - desde, 0.05);
        // After 7 s the panel is back where it started and both texts are hidden.
        Assert.Equal(inicio, panel.anchoredPosition);
        Assert.Equal(0, caret.color.a);
        Assert.Equal(0, mensaje.color.a);
    }

    [Fact]
    public void LaPresentacionMuestraLasLineasEnOrdenYLasDesvanece()
    {
        SinPrincipal();
        var lineas = new[] { "Linea1", "Linea2", "Linea3", "Linea4" }.Select(Busca<Text>).ToList();
        var rotulo = Busca<Text>("Linea5");
        var llamadas = new List<float>();
        float desde = _ahora;

        Busca<Presentacion>("Presentacion").Muestra(() => llamadas.Add(_ahora - desde));
        Corre(13.5f, () =>
        {
            for (int i = 0; i < lineas.Count; i++)
            {
                Marca("aparece" + i, lineas[i].color.a > 0);
                Marca("entera" + i, lineas[i].color.a == 1);
            }
            Marca("rotulo", rotulo.text != "");
        });
        var aparecen = Enumerable.Range(0, lineas.Count).Select(i => _cuando["aparece" + i]).ToList();
        // Equal to its own deduplicated, sorted copy only when the times strictly increase, so no
        // two lines appear in the same frame.
        Assert.Equal(aparecen.Distinct().OrderBy(t => t), aparecen);
        Assert.All(Enumerable.Range(0, lineas.Count), i => Assert.True(_cuando.ContainsKey("entera" + i)));
        Assert.Equal(4.35, _cuando["rotulo"] - desde, 0.05);
        // The end callback fires once, at 12.75 s.
        Assert.Equal(12.75, Assert.Single(llamadas), 0.05);
        Assert.All(lineas.Append(rotulo), linea => Assert.Equal(0, linea.color.a));
    }

    [Fact]
    public void LaMaquinaDeEscribirEscribeBorraYReescribe()
    {
        SinPrincipal();
        var texto = Busca<Text>("Linea5");
        var vistos = new List<(float t, string texto)>();

        Busca<MaquinaEscribir>("Linea5").escribe = true;
        Corre(7, () =>
        {
            // Records only the frames where the text changed, with the time of that change.
            if (vistos.Count == 0 || vistos[^1].texto != texto.text)
                vistos.Add((_ahora, texto.text));
        });
        int segunda = vistos.FindIndex(v => v.texto.StartsWith("Our first\nOPEN DEMO"));
        Assert.True(segunda > 0);
        Assert.Contains(vistos, v => v.texto == "Our first\nOPEN DEMO COMPO");
        // Some frame after segunda shows only "Our first\n" again, so the second line was erased
        // before its last rewrite.
        Assert.True(vistos.FindIndex(segunda, v => v.texto == "Our first\n") > segunda);
        Assert.Equal("Our first\nFAST OPEN DEMO COMPO", vistos[^1].texto);
        // Pairs each change from the third on with the one before it: changes at 1.0, 1.1 and 1.2
        // give steps of 0.1 each. The gap from the initial text is left out.
        Assert.All(vistos.Skip(2).Zip(vistos.Skip(1), (despues, antes) => despues.t - antes.t), paso => Assert.Equal(0.1, paso, 0.02));
    }

    [Fact]
    public void LaAnimacionDelCuboLlegaAlFinalYCongelaElTiempo()
    {
        SinPrincipal();
        var animacion = Busca<AnimacionCubo>("AnimacionCubo");
        var cubo = Busca<Transform>("Cubo");
        var luz = Busca<Light>("Luz");
        int terremotos = 0, finales = 0;
        // With Principal off, counters stand in for the callbacks to show that each fires exactly
        // once.
        animacion._callbackTerremoto = () => terremotos++;
        animacion._callbackOnComplete = () => finales++;

        animacion._animando = true;
        Corre(27);
        Assert.Equal(1, terremotos);
        Assert.Equal(1, finales);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(-16, Busca<Transform>("Pared").localPosition.z, 0.05);
        Assert.Equal(-100, Busca<Transform>("Suelo").position.y, 0.001);
        Assert.Equal(new Vector3(0, 3, 9), Busca<Transform>("Camara").localPosition);
        Assert.True(cubo.localPosition.y >= 3 && cubo.localScale.x >= 1.5f);
        Assert.Equal(Color.white, luz.color);
        Assert.True(luz.intensity >= 8);
        Assert.Equal(300, Engine.Objects.Count(o => o.GetComponent<MiniCubo>() != null));
    }

    [Fact]
    public void LaPantallaDeErrorSeMuestraConElTiempoCongeladoYTermina()
    {
        // Principal is switched off without running a frame, so _ahora starts at zero here.
        Busca<Principal>("Principal").gameObject.SetActive(false);
        var fondo = Busca<Image>("FondoError");
        var texto = Busca<Text>("TextoError");
        var nextYear = Busca<Text>("TextoNextYear");
        // Time is frozen the way the cube animation leaves it, yet the screen must still advance
        // and quit about 9 s later.
        Time.timeScale = 0;

        Busca<ErrorFinal>("ErrorFinal").muestra = true;
        Assert.False(Corre(10, () =>
        {
            Marca("fondo", fondo.enabled);
            Marca("texto", texto.enabled);
            Marca("next year", nextYear.color.a == 1);
        }));
        Assert.True(_cuando["fondo"] < _cuando["texto"] && _cuando["texto"] < _cuando["next year"]);
        Assert.Equal(9, _ahora, 0.1);
        Assert.Equal(new Color(0, 0, 0, 1), fondo.color);
        Assert.Equal(0, texto.color.a);
        Assert.Equal(0, nextYear.color.a);
    }
}
