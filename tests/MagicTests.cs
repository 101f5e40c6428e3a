/*
 * Exercises the seed-aiming and spell-drawing scripts with a main camera at z -10 that faces the
 * seed at z 5 until a test turns it. Record has SpellSave capture a mouse drag into a
 * SpellReferenceSO. Caster wires PlayerMagicDraw to a sign image, a LineGenerator and the two
 * references. Drag feeds screen points to the host, one frame each. The tests then read tints,
 * canvas opacity, animator flags and the Debug.Log lines captured in log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using Xunit;

public class MagicTests : SceneTest
{
    private readonly GameObject seed;
    private readonly Transform camera;
    private readonly Color seedColor = new Color(0.2f, 0.6f, 0.2f, 1);

    /// <summary>
    /// A main camera at z -10 looking along z at a seed; the drawing plane is z 0.
    /// </summary>
    public MagicTests()
    {
        var mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>();
        camera = mainCamera.transform;
        camera.position = new Vector3(0, 0, -10);
        seed = new GameObject("Seed");
        seed.transform.position = new Vector3(0, 0, 5);
        seed.AddComponent<SphereCollider>();
        seed.AddComponent<MeshRenderer>().material.color = seedColor;
        seed.AddComponent<Seed>().seedType = Seed.Type.CAGE;
    }

    /// <summary>
    /// Aims from the seed straight at another one, which takes the tint while the seed gets its colour
    /// back, then aims at the seed again.
    /// </summary>
    private void AimAtAnotherSeedAndBack(Color tint)
    {
        var other = new GameObject("Other seed");
        other.transform.position = new Vector3(3, 0, 5);
        other.AddComponent<SphereCollider>();
        other.AddComponent<MeshRenderer>();
        other.AddComponent<Seed>();
        // LookAt turns the camera away from the first seed, which should hand the tint to the
        // other seed; the identity rotation then faces the first seed again.
        camera.LookAt(other.transform);
        Run(0.1f);
        Assert.Equal(seedColor, seed.GetComponent<MeshRenderer>().material.color);
        Assert.Equal(tint, other.GetComponent<MeshRenderer>().material.color);
        camera.rotation = Quaternion.identity;
        Run(0.1f);
        Assert.Equal(tint, seed.GetComponent<MeshRenderer>().material.color);
    }

    private static GameObject LinePrefab()
    {
        var line = Host.Prefab(new GameObject("Line"));
        line.AddComponent<Line>().lineRenderer = line.AddComponent<LineRenderer>();
        return line;
    }

    /// <summary>
    /// Presses the mouse button at the first screen point, moves through the others a frame each, and
    /// releases.
    /// </summary>
    private static void Drag(IEnumerable<Vector3> screenPoints)
    {
        Host.Press(KeyCode.Mouse0);
        foreach (var point in screenPoints)
        {
            Host.Mouse(point);
            Run(0.1f);
        }
        Host.Release(KeyCode.Mouse0);
        // One more frame after the release lets the scripts see the button go up before the caller
        // checks anything.
        Run(0.1f);
    }

    private static IEnumerable<Vector3> Stroke(float dx, float dy)
    {
        // Twenty screen points start at (960, 540), each dx and dy pixels past the last, so
        // Stroke(0, 20) runs 380 pixels along y and Stroke(20, 0) runs 380 pixels along x.
        return Enumerable.Range(0, 20).Select(i => new Vector3(960 + dx * i, 540 + dy * i, 0));
    }

    private static SpellReferenceSO Record(IEnumerable<Vector3> screenPoints)
    {
        var reference = new SpellReferenceSO { sprite = new Sprite() };
        var recorder = new GameObject("SpellSave");
        var spellSave = recorder.AddComponent<SpellSave>();
        spellSave.spellToSave = reference;
        spellSave.linePrefab = LinePrefab();
        Drag(screenPoints);
        // The recorder is destroyed so that its SpellSave takes no part in the drags that come
        // later in the same test.
        Object.Destroy(recorder);
        return reference;
    }

    private static PlayerMagicDraw Caster(SpellReferenceSO bridge, SpellReferenceSO cage)
    {
        var sign = new GameObject("Sign");
        sign.AddComponent<CanvasGroup>();
        var generator = new GameObject("LineGenerator").AddComponent<LineGenerator>();
        generator.linePrefab = LinePrefab();
        var caster = new GameObject("Player").AddComponent<PlayerMagicDraw>();
        caster.image = sign.AddComponent<Image>();
        caster.lineGenerator = generator;
        caster.bridgeReference = bridge;
        caster.cageReference = cage;
        // One frame runs before returning, and the tests expect the sign to be hidden (alpha 0)
        // after it.
        Run(0.1f);
        return caster;
    }

    [Fact]
    public void HoldingOnASeedForSpellTimeGrowsItsRootWithCameraShake()
    {
        var animator = seed.AddComponent<Animator>();
        seed.AddComponent<Root>().Set("seed", seed.GetComponent<Seed>()).Set("animator", animator).Set("time", 1f);
        var virtualCamera = new GameObject("Virtual Camera").AddComponent<CinemachineVirtualCamera>();
        var player = new GameObject("Player");
        var magic = player.AddComponent<PlayerMagic>();
        magic.spellTime = 1;
        player.AddComponent<ActivateSpell>().Set("magic", magic).virtualCamera = virtualCamera;
        Run(0.1f);
        // The shake camera starts off and should come on only while the button is held on a seed.
        Assert.False(virtualCamera.enabled);
        AimAtAnotherSeedAndBack(Color.yellow);

        // As the hold begins, the shake camera turns on at once, but Grow waits until spellTime 1
        // has passed.
        Host.Press(KeyCode.Mouse0);
        Run(0.1f);
        Assert.True(virtualCamera.enabled);
        Assert.False(animator.GetBool("Grow"));
        Run(1);
        Assert.True(animator.GetBool("Grow"));
        Assert.False(virtualCamera.enabled);
        Host.Release(KeyCode.Mouse0);
        Run(1.1f);

        // A hold of 0.5 s, half of spellTime, must neither grow the root nor leave the camera
        // shake on.
        Host.Press(KeyCode.Mouse0);
        Run(0.5f);
        Host.Release(KeyCode.Mouse0);
        Run(1);
        Assert.False(animator.GetBool("Grow"));
        Assert.False(virtualCamera.enabled);
    }

    [Fact]
    public void COnASeedShowsItsSignAndATraceOnTheReferenceSucceeds()
    {
        // The bridge reference is a stroke along y and the cage reference a stroke of the same
        // length along x, so their shapes differ.
        var bridge = Record(Stroke(0, 20));
        var cage = Record(Stroke(20, 0));
        var caster = Caster(bridge, cage);
        Assert.Equal(0, caster.image.GetComponent<CanvasGroup>().alpha);
        AimAtAnotherSeedAndBack(Color.red);

        // The seed is a CAGE seed, so C should show the cage sprite at half opacity.
        Host.Press(KeyCode.C);
        Run(0.1f);
        Assert.Equal(0.5f, caster.image.GetComponent<CanvasGroup>().alpha);
        Assert.Same(cage.sprite, caster.image.sprite);
        // Redrawing the cage stroke 100 pixels off in both directions is expected to succeed, so
        // the match must not depend on where on the screen the stroke is drawn.
        Drag(Stroke(20, 0).Select(point => point + new Vector3(100, 100, 0)));
        Assert.Contains("Spell succeded!!", log.ToString());
        // A finished spell should switch the line generator off.
        Assert.False(caster.lineGenerator.enabled);
    }

    [Fact]
    public void MatchLinesGradesByAverageDistanceWithinThePointTolerance()
    {
        // The reference is 20 points spaced 0.2 apart along x, from 0 to 3.8; Trace uses the same
        // x spacing and keeps its first point at height 0.
        var reference = new SpellReferenceSO { linePoints = Enumerable.Range(0, 20).Select(i => new Vector2(0.2f * i, 0)).ToList() };
        var caster = new GameObject("Player").AddComponent<PlayerMagicDraw>();
        caster.bridgeReference = reference;
        List<Vector2> Trace(int count, float height) => Enumerable.Range(0, count).Select(i => new Vector2(0.2f * i, i == 0 ? 0 : height)).ToList();

        // At height 0.5, 19 of the 20 points are 0.5 off, an average of 0.475, which passes; at
        // 1.05 the average is 0.9975, which fails. 9 or 31 points fail even at height 0, so the
        // point count is checked on its own, apart from distance.
        Assert.Equal(0, caster.matchLines(Trace(20, 0.5f)));
        Assert.Equal(-1, caster.matchLines(Trace(20, 1.05f)));
        Assert.Equal(-1, caster.matchLines(Trace(9, 0)));
        Assert.Equal(-1, caster.matchLines(Trace(31, 0)));
    }

    [Fact]
    public void ReleasingWithNoLineOrTheTimeoutFailsTheSpell()
    {
        var reference = new SpellReferenceSO { sprite = new Sprite() };
        var caster = Caster(reference, reference);
        Host.Press(KeyCode.C);
        Run(0.1f);
        // Releasing with nothing drawn should fail the spell and write both log lines.
        Host.Release(KeyCode.Mouse0);
        Run(0.1f);
        Assert.Contains("No line drawn", log.ToString());
        Assert.Contains("Spell failed.", log.ToString());

        Host.Press(KeyCode.C);
        Run(0.1f);
        Assert.True(caster.lineGenerator.enabled);
        // Waiting past spellTime without a release should end the spell by timeout and switch the
        // line generator off.
        Run(caster.spellTime + 0.2f);
        Assert.Contains("EndSpell for timeout", log.ToString());
        Assert.False(caster.lineGenerator.enabled);
    }

    [Fact]
    public void SpellSaveStoresTheDragAndDropsPointsWithinTheThreshold()
    {
        // One pixel is about 0.0107 units on the drawing plane, so 5 pixels fall within minDistThreshold.
        var reference = Record(new[] { 960f, 980f, 985f, 1005f }.Select(x => new Vector3(x, 540, 0)));
        // 985 lies only 5 pixels from 980, so it is dropped. The third stored point comes from
        // 1005, 45 pixels right of the first, which gives about 45 × 0.0107 ≈ 0.481 units.
        Assert.Equal(3, reference.linePoints.Count);
        Assert.Equal(0.4810f, reference.linePoints[2].x, 3);
    }

    [Fact]
    public void SpellDisplayHidesTheSignAtStart()
    {
        var sign = new GameObject("Sign");
        var opacity = sign.AddComponent<CanvasGroup>();
        new GameObject("SpellDisplay").AddComponent<SpellDisplay>().image = sign.AddComponent<Image>();
        Run(0.1f);
        Assert.Equal(0, opacity.alpha);
    }
}
