using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one global scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test begins on an empty scene and runs it with fixed frames of 1/60 s.
/// </summary>
public abstract class PruebaDeEscena
{
    protected const float Dt = 1 / 60f;
    protected float _ahora;

    protected PruebaDeEscena()
    {
        Engine.NewScene();
    }

    /// <summary>Runs frames for the given seconds; false once Application.Quit has ended them.</summary>
    protected bool Corre(float segundos, Action cadaFotograma = null)
    {
        for (int n = (int)Math.Round(segundos / Dt); n > 0; n--)
        {
            _ahora += Dt;
            bool sigue = Engine.Frame(Dt);
            cadaFotograma?.Invoke();
            if (!sigue)
                return false;
        }
        return true;
    }

    protected static void Cerca(Vector3 esperado, Vector3 real, float margen = 1e-3f)
    {
        Assert.True(Math.Abs(esperado.x - real.x) <= margen && Math.Abs(esperado.y - real.y) <= margen && Math.Abs(esperado.z - real.z) <= margen,
            $"expected {esperado}, got {real}");
    }
}
