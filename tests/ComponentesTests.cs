using System;
using System.Linq;
using MagicalFX;
using UnityEngine;
using Xunit;

public class ComponentesTests : PruebaDeEscena
{
    /// <summary>
    /// A level unit vector for a heading in degrees from +z toward +x. 0 gives (0, 0, 1) and 90
    /// gives (1, 0, 0), which is where the stub's Quaternion sends the forward axis on a positive
    /// turn about y.
    /// </summary>
    private static Vector3 Rumbo(float grados) =>
        new Vector3((float)Math.Sin(grados * Math.PI / 180), 0, (float)Math.Cos(grados * Math.PI / 180));

    [Fact]
    public void MiniCuboSaleDeLaCaraDeSuDireccionYAvanzaPorElla()
    {
        var cubo = new GameObject("Cubo");
        var mini = new GameObject("Mini").AddComponent<MiniCubo>();
        mini.transform.parent = cubo.transform;

        mini.Lanza(new Vector3(0, -1, 0), 2);
        var inicio = mini.transform.localPosition;
        // -0.45 is -0.5 + 0.1 / 2: a unit parent's bottom face, moved in by half the mini cube's
        // 0.1 scale. The other two axes may fall anywhere within ±0.45, and one second later it
        // has moved 2 units straight down.
        Assert.Equal(-0.45f, inicio.y, 4);
        Assert.InRange(inicio.x, -0.45f, 0.45f);
        Assert.InRange(inicio.z, -0.45f, 0.45f);
        Cerca(new Vector3(0.1f, 0.1f, 0.1f), mini.transform.localScale);
        Corre(1);
        Cerca(inicio + new Vector3(0, -2, 0), mini.transform.localPosition);

        // A zero direction must leave it exactly at the origin, compared without tolerance.
        mini.Lanza(Vector3.zero, 2);
        Corre(1);
        Assert.Equal(Vector3.zero, mini.transform.localPosition);
    }

    [Fact]
    public void ShakeCamaraTiemblaTrasLaEsperaYVuelveADondeEstaba()
    {
        var camara = new GameObject("Camara").AddComponent<ShakeCamara>();
        var reposo = new Vector3(1, 2, 3);
        camara.transform.localPosition = reposo;

        // The checks bracket the 0.5 argument: at rest at 0.45 s, off rest at least once by 0.65
        // s, and exactly at rest again by 1 s.
        camara.Shake(10, 10, 0.5f);
        Corre(0.45f);
        Assert.Equal(reposo, camara.transform.localPosition);
        bool tiembla = false;
        // The lambda ORs in each reading it is given, so a single position off rest is enough.
        Corre(0.2f, () => tiembla |= !camara.transform.localPosition.Equals(reposo));
        Assert.True(tiembla);
        Corre(0.35f);
        Assert.Equal(reposo, camara.transform.localPosition);
    }

    [Fact]
    public void LosGirosSonConstantes()
    {
        var circulo = new GameObject("Circulo").AddComponent<CirculoAparicion>();
        var escenario = new GameObject("Escenario").AddComponent<GiroEscenario>();
        var fx = new GameObject("Fx").AddComponent<FX_Rotation>();

        Corre(1);
        Cerca(Rumbo(30), circulo.transform.forward);
        Cerca(Rumbo(-2), escenario.transform.forward);
        // One degree for each of the 50 physics steps of a second.
        Cerca(Rumbo(50), fx.transform.forward);
    }

    [Fact]
    public void FxPositionSeApoyaEnLaSuperficieDeDebajoOSeQuedaDondeEsta()
    {
        var suelo = new GameObject("Suelo");
        suelo.AddComponent<BoxCollider>();
        suelo.transform.localPosition = new Vector3(0, -0.5f, 0);
        suelo.transform.localScale = new Vector3(10, 1, 10);
        Transform Efecto(Vector3 donde)
        {
            var efecto = new GameObject("Efecto");
            efecto.transform.localPosition = donde;
            efecto.AddComponent<FX_Position>().Normal = true;
            return efecto.transform;
        }
        // The floor's top face is at y 0 and spans -5 to 5 in x and z. The first effect is above
        // it; the second, at x 50, is beside it, so its downward ray hits nothing.
        var sobreElSuelo = Efecto(new Vector3(1, 5, 2));
        var sobreNada = Efecto(new Vector3(50, 5, 0));

        Corre(Dt);
        // The hit effect rests 0.001 above the face with forward along the face's normal, up. The
        // missed one keeps its place but still gains the 0.001.
        Cerca(new Vector3(1, 0.001f, 2), sobreElSuelo.position, 1e-5f);
        Cerca(Vector3.up, sobreElSuelo.forward);
        Cerca(new Vector3(50, 5.001f, 0), sobreNada.position, 1e-5f);
    }

    [Fact]
    public void GiroYTamanoAlAzarDentroDeSusLimites()
    {
        var efectos = Enumerable.Range(0, 20).Select(i =>
        {
            var efecto = new GameObject("Efecto");
            efecto.transform.localScale = new Vector3(2, 2, 2);
            efecto.AddComponent<FX_RandomRotation>().Rotation = new Vector3(0, 40, 0);
            var escala = efecto.AddComponent<FX_RandomScale>();
            escala.ScaleMin = 0.5f;
            escala.ScaleMax = 2;
            return efecto.transform;
        }).ToList();

        // Base scale 2 with limits 0.5 and 2 gives scales from 1 to 4, with x equal to z. Forward
        // must stay level and within 40° of +z, where cos 40° ≈ 0.766.
        Corre(Dt);
        foreach (var efecto in efectos)
        {
            Assert.Equal(0, efecto.forward.y, 4);
            Assert.True(efecto.forward.z >= Math.Cos(40 * Math.PI / 180) - 1e-4, $"turned too far: {efecto.forward}");
            Assert.InRange(efecto.localScale.x, 1, 4);
            Assert.Equal(efecto.localScale.x, efecto.localScale.z);
        }
        // More than one distinct value among the 20 shows the values are drawn, not fixed.
        Assert.True(efectos.Select(e => e.localScale.x).Distinct().Count() > 1);
        Assert.True(efectos.Select(e => e.forward.x).Distinct().Count() > 1);
    }

    [Fact]
    public void FxShakeCameraSacudeLaCamaraYLaDejaEnReposo()
    {
        var camara = new GameObject("Camara");
        camara.AddComponent<CameraEffect>();
        var reposo = new Vector3(0, 1, -10);
        camara.transform.localPosition = reposo;
        new GameObject("Efecto").AddComponent<FX_ShakeCamera>().Power = new Vector3(0.5f, 0.5f, 0.5f);

        bool tiembla = false;
        Corre(0.5f, () => tiembla |= !camara.transform.localPosition.Equals(reposo));
        Assert.True(tiembla);
        // CameraEffect fades within a second and then restores the position saved when the shake
        // began, so after 1.5 s the camera is exactly at rest.
        Corre(1);
        Assert.Equal(reposo, camara.transform.localPosition);
    }

    [Fact]
    public void RaisingWallLevantaUnaFilaCentradaDelanteDeEl()
    {
        var pieza = new GameObject("Pieza");
        pieza.SetActive(false);
        var skill = new GameObject("Skill");
        skill.SetActive(false);
        var spawner = skill.AddComponent<FX_SpawnDirection>();
        spawner.Effect = pieza;
        spawner.Number = 5;
        var muro = new GameObject("Muro").AddComponent<RaisingWall>();
        muro.Skill = skill;
        muro.transform.localPosition = new Vector3(10, 0, 0);
        // Facing +x, so its right axis is -z.
        muro.transform.localEulerAngles = new Vector3(0, 90, 0);

        Corre(3 * Dt);
        // Engine.Objects lists active objects only, so the inactive Pieza original is not counted
        // and all five found are copies. Sorting by z makes the check independent of spawn order.
        var piezas = Engine.Objects.Where(o => o.name == "Pieza").Select(o => o.transform.position).OrderBy(p => p.z).ToList();
        Assert.Equal(5, piezas.Count);
        // The wall at x 10 faces +x, so the row stands 2 units ahead at x 12 and runs along its
        // right axis, from z -2 to 2, one unit apart.
        for (int i = 0; i < 5; i++)
            Cerca(new Vector3(12, 0, i - 2), piezas[i]);
    }
}
