// The start: does Unity's part for the intro and no more. It builds the scene's objects on the engine stand-in
// (stubs/) with every serialized field set, runs frames in real time until Application.Quit, and prints once a
// second what a viewer would see and hear. A line on standard input that names a KeyCode presses that key.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using MagicalFX;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main always returns 0, and only once Engine.Frame has returned false after Application.Quit; the
/// loop has no other ending.
/// </summary>
public static class Escena
{
    public static int Main()
    {
        Construye();
        // Keys cross threads through this queue: the reader thread only enqueues, and Engine.Press
        // is called only from the frame loop, between frames, so one thread alone touches the
        // engine's key set.
        var teclas = new ConcurrentQueue<KeyCode>();
        // Enum.TryParse ignores case, so "escape" presses KeyCode.Escape, and lines it cannot
        // parse are dropped. The thread is a background one, so a ReadLine still waiting does not
        // keep the process alive after Main returns.
        new Thread(() =>
        {
            string linea;
            while ((linea = Console.ReadLine()) != null)
                if (Enum.TryParse(linea.Trim(), true, out KeyCode tecla))
                    teclas.Enqueue(tecla);
        }) { IsBackground = true }.Start();

        // Each frame's delta is the real time since the previous frame, measured rather than
        // assumed from the sleep, so a slow frame advances the scene by more.
        var reloj = Stopwatch.StartNew();
        double antes = 0, siguienteInforme = 0;
        for (bool sigue = true; sigue;)
        {
            Thread.Sleep(16);
            while (teclas.TryDequeue(out var tecla))
                Engine.Press(tecla);
            double ahora = reloj.Elapsed.TotalSeconds;
            sigue = Engine.Frame((float)(ahora - antes));
            antes = ahora;
            // The report time steps by exactly one second instead of restarting from now, so
            // reports fall on the first frame at or after 0, 1, 2 … s. A stall of several seconds
            // leaves it behind, and it then prints on each following frame until it catches up.
            if (ahora >= siguienteInforme)
            {
                Describe(ahora);
                siguienteInforme += 1;
            }
        }
        // antes holds the time of the last frame, the one in which quitting was seen.
        Console.WriteLine($"[{antes,5:F1} s] Application.Quit: the intro is over");
        return 0;
    }

    /// <summary>
    /// The intro's scene on a new, empty scene. Texts are blank placeholders; the caption writes its own.
    /// </summary>
    public static void Construye()
    {
        // Starts from an empty scene, so a second call drops the previous objects. Pon fills
        // fields right after AddComponent, which is in time because the stub sends Awake and Start
        // only in the next Engine.Frame.
        Engine.NewScene();
        var escenario = Objeto("Escenario");
        Pon<GiroEscenario>(escenario);
        var camara = Objeto("Camara");
        Pon<CameraEffect>(camara);
        var pared = Objeto("Pared", escenario);
        Pon<ParticleSystem>(pared).Play();
        var cubo = Objeto("Cubo", escenario);
        var suelo = Objeto("Suelo", escenario);
        Pon<BoxCollider>(suelo);
        // Suelo's box is sized from its transform: centre y -0.5 and scale 40 × 1 × 40 put its top
        // face at y 0 and its edges at ±20 while Escenario stays at the origin unturned.
        suelo.transform.localPosition = new Vector3(0, -0.5f, 0);
        suelo.transform.localScale = new Vector3(40, 1, 40);
        var miniCubo = Objeto("MiniCubo");
        // Inactive objects get no frames and are left out of Engine.Objects, so MiniCubo,
        // PiezaMuro and MuroMagico serve only as originals; Instantiate makes active copies.
        miniCubo.SetActive(false);
        // Each pair names a field of AnimacionCubo and its value; nested Pon calls create the
        // referenced objects on the spot, so Luz, ParticulasSalida and the rest exist only through
        // this list.
        var animacion = Pon<AnimacionCubo>(Objeto("AnimacionCubo"),
            ("_transformPared", pared.transform), ("_luzPuntual", Pon<Light>(Objeto("Luz", escenario), ("color", new Color(1, 0.5f, 0.2f, 1)))),
            ("_transformCubo", cubo.transform), ("_particulasSalida", Pon<ParticleSystem>(Objeto("ParticulasSalida"))),
            ("_transformSuelo", suelo.transform), ("_shakeCamara", Pon<ShakeCamara>(camara)), ("_transformCamara", camara.transform),
            ("_particulasFondo", Pon<ParticleSystem>(Objeto("ParticulasFondo"))), ("_prefabMiniCubo", Pon<MiniCubo>(miniCubo)),
            ("_emitiendo", false));

        // The stub's AddComponent swaps this RectTransform in for PanelConsola's plain Transform.
        var consola = Pon<ConsolaFake>(Objeto("ConsolaFake"),
            ("_rectTranformPadre", Pon<RectTransform>(Objeto("PanelConsola"), ("anchoredPosition", new Vector2(0, 40)))),
            ("_consolaMensaje", Pon<Text>(Objeto("MensajeConsola"))), ("_consolaCaret", Pon<Text>(Objeto("CaretConsola"))),
            ("_colorConsola", new Color(0.2f, 1, 0.2f, 1)));

        var rotulo = Objeto("Linea5");
        var presentacion = Pon<Presentacion>(Objeto("Presentacion"),
            ("_linea1", Pon<Text>(Objeto("Linea1"))), ("_linea2", Pon<Text>(Objeto("Linea2"))),
            ("_linea3", Pon<Text>(Objeto("Linea3"))), ("_linea4", Pon<Text>(Objeto("Linea4"))),
            ("_linea5", Pon<MaquinaEscribir>(rotulo, ("_texto", Pon<Text>(rotulo)), ("_retaso", 0.1f))));

        var errorFinal = Pon<ErrorFinal>(Objeto("ErrorFinal"),
            ("_textoError", Pon<Text>(Objeto("TextoError"))), ("_textoNextYear", Pon<Text>(Objeto("TextoNextYear"))),
            ("_fondoError", Pon<Image>(Objeto("FondoError"))), ("_fondoTextoError", Pon<Image>(Objeto("FondoTextoError"))));

        Pon<Principal>(Objeto("Principal"),
            ("_consolaFake", consola), ("_presentacion", presentacion), ("_animacionCubo", animacion), ("_errorFinal", errorFinal),
            ("_pistaPrincipal", Pon<AudioSource>(Objeto("PistaPrincipal"))), ("_pitidoFinal", Pon<AudioSource>(Objeto("PitidoFinal"))),
            ("_terremoto", Pon<AudioSource>(Objeto("Terremoto"))));

        Pon<CirculoAparicion>(Objeto("CirculoAparicion", escenario));
        var efecto = Objeto("EfectoMagico", escenario);
        efecto.transform.localPosition = new Vector3(3, 2, 3);
        Pon<FX_Position>(efecto, ("Normal", true));
        Pon<FX_RandomRotation>(efecto, ("Rotation", new Vector3(0, 0, 180)));
        Pon<FX_RandomScale>(efecto, ("ScaleMin", 0.5f));
        Pon<FX_Rotation>(efecto);
        Pon<FX_ShakeCamera>(efecto, ("Power", new Vector3(0.2f, 0.2f, 0.2f)));
        var pieza = Objeto("PiezaMuro");
        pieza.SetActive(false);
        var muro = Objeto("MuroMagico");
        muro.SetActive(false);
        // Because MuroMagico is inactive, its FX_SpawnDirection runs only in active copies, each
        // laying five PiezaMuro copies one unit apart along its forward axis.
        Pon<FX_SpawnDirection>(muro, ("Effect", pieza), ("Number", 5));
        var raisingWall = Objeto("RaisingWall", escenario);
        raisingWall.transform.localPosition = new Vector3(-6, 0, 2);
        Pon<RaisingWall>(raisingWall, ("Skill", muro));
    }

    /// <summary>The component T of the active object with that name.</summary>
    public static T Busca<T>(string nombre) => Engine.Objects.First(o => o.name == nombre).GetComponent<T>();

    /// <summary>
    /// A null padre leaves the object at the root; either way the GameObject constructor has
    /// already added it to the scene.
    /// </summary>
    private static GameObject Objeto(string nombre, GameObject padre = null)
    {
        var objeto = new GameObject(nombre);
        objeto.transform.parent = padre?.transform;
        return objeto;
    }

    /// <summary>
    /// Fields are looked up on T itself, so a private field declared in a base class is not found.
    /// A misspelled name makes GetField return null, and SetValue then throws
    /// NullReferenceException; a value of the wrong type throws ArgumentException.
    /// </summary>
    private static T Pon<T>(GameObject objeto, params (string campo, object valor)[] campos) where T : Component, new()
    {
        var componente = objeto.AddComponent<T>();
        foreach (var (campo, valor) in campos)
            typeof(T).GetField(campo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(componente, valor);
        return componente;
    }

    /// <summary>
    /// Busca throws InvalidOperationException if Luz, Cubo, Pared, Suelo, Camara or EfectoMagico is
    /// missing or inactive. Lista skips objects without T and entries whose description is null.
    /// </summary>
    private static void Describe(double segundos)
    {
        var objetos = Engine.Objects.ToList();
        string Lista<T>(Func<T, string> describe) =>
            string.Join(", ", objetos.Select(o => o.GetComponent<T>()).Where(c => c != null).Select(describe).Where(d => d != null));
        string Donde(string nombre) => $"{nombre.ToLower()} {Busca<Transform>(nombre).position}";
        var luz = Busca<Light>("Luz");
        var cubo = Busca<Transform>("Cubo");
        // A text counts as shown only when enabled with alpha above 0. Its line breaks print as
        // \n, so each report stays on three lines.
        Console.WriteLine($"[{segundos,5:F1} s] shown: {Lista<Text>(t => t.enabled && t.color.a > 0 ? $"{t.name} (alpha {t.color.a:F2}) \"{t.text.Replace("\n", "\\n")}\"" : null)}"
            + $"; images: {Lista<Image>(i => i.enabled ? $"{i.name} {i.color}" : null)}");
        // Both counts cover active objects only, so the inactive MiniCubo and PiezaMuro originals
        // are left out; mini cubes are counted by component, wall pieces by name.
        Console.WriteLine($"          light: intensity {luz.intensity:F2}, angle {luz.spotAngle:F1}, {luz.color}; {Donde("Pared")}, cubo {cubo.position} scale {cubo.localScale.x:F2}, "
            + $"{Donde("Suelo")}, {Donde("Camara")}, {Donde("EfectoMagico")}; {objetos.Count(o => o.GetComponent<MiniCubo>() != null)} mini cubes, "
            + $"{objetos.Count(o => o.name == "PiezaMuro")} wall pieces");
        Console.WriteLine($"          particles: {Lista<ParticleSystem>(p => p.isPlaying ? p.name : null)}; sounds: {Lista<AudioSource>(a => a.isPlaying ? a.name : null)}; time scale {Time.timeScale}");
    }
}
