/*
 * Checks the world scripts through triggers sent by SendMessage and through frames of 0.1 s. They
 * cover the falling tree and its sound, the seed pickup's particles, and the effect helpers that
 * stop, destroy, deactivate, move, rotate and orbit objects. Effect builds a particle object that
 * stops looping after one second, moves along +z at speed 1, and is then either destroyed or
 * deactivated.
 */
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void PlayerTopplesTheTreeAndAnyEntryPlaysTheFallSound()
    {
        var tree = new GameObject("Tree");
        // A yaw of 90 makes the tree face +x, so its right side points along -z.
        tree.transform.eulerAngles = new Vector3(0, 90, 0);
        var body = tree.AddComponent<Rigidbody>();
        body.isKinematic = true;
        var trigger = new GameObject("TreeFallTrigger");
        trigger.AddComponent<TreeFallTrigger>().Set("tree", tree.AddComponent<TreeFall>().Set("rb", body).Set("force", 100f));
        var stranger = new GameObject("Stranger").AddComponent<SphereCollider>();
        var player = new GameObject("Player") { tag = "Player" }.AddComponent<SphereCollider>();

        // Only the Player-tagged collider frees the tree; after that, the test expects a speed of
        // 2 along -z, the tree's right.
        trigger.SendMessage("OnTriggerEnter", stranger);
        Assert.True(body.isKinematic);
        trigger.SendMessage("OnTriggerEnter", player);
        Assert.False(body.isKinematic);
        Near(new Vector3(0, 0, -2), body.velocity);

        var sound = new GameObject("TreeTrigger");
        var source = sound.AddComponent<AudioSource>();
        var fall = new AudioClip();
        sound.AddComponent<TreeTrigger>().Set("fallAudioClip", fall).Set("soundEffect", sound.AddComponent<SoundEffect>().Set("source", source));
        // The sound trigger plays the fall clip for any collider that enters, even the untagged
        // one.
        sound.SendMessage("OnTriggerEnter", stranger);
        Assert.Same(fall, source.clip);
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void SeedPickupIsPausedUntilPicked()
    {
        var pickup = new GameObject("Seed pickup");
        var particles = pickup.AddComponent<ParticleSystem>();
        var script = pickup.AddComponent<SeedPickUpble>().Set("particleSystem", particles);
        Run(0.1f);
        // The particles start paused and play only once isPick is set.
        Assert.True(particles.isPaused);
        script.Set("isPick", true);
        Run(0.1f);
        Assert.True(particles.isPlaying);
    }

    private static GameObject Effect(bool onlyDeactivate)
    {
        var effect = new GameObject("Effect");
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<CFX_AutoStopLoopedEffect>().effectDuration = 1;
        effect.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = onlyDeactivate;
        var translate = effect.AddComponent<CFX_Demo_Translate>();
        translate.speed = 1;
        translate.rotation = Vector3.zero;
        return effect;
    }

    [Fact]
    public void LoopedEffectStopsAfterItsDurationThenIsDestroyedOrDeactivated()
    {
        var destroyed = Effect(false);
        var deactivated = Effect(true);
        // Half a second in, the effect is still playing and has moved 0.5 along +z at speed 1.
        Run(0.5f);
        Assert.True(destroyed.GetComponent<ParticleSystem>().isPlaying);
        Near(new Vector3(0, 0, 0.5f), destroyed.transform.position);

        // By 1.2 s, past effectDuration 1, no particles are left alive and the mover is disabled;
        // by 1.8 s the effect set for destruction has left Host.objects, while the other remains
        // there, inactive.
        Run(0.7f);
        Assert.False(deactivated.GetComponent<ParticleSystem>().IsAlive(true));
        Assert.False(deactivated.GetComponent<CFX_Demo_Translate>().enabled);
        Run(0.6f);
        Assert.DoesNotContain(destroyed, Host.objects);
        Assert.Contains(deactivated, Host.objects);
        Assert.False(deactivated.activeSelf);
    }

    [Fact]
    public void AutoRotateTurnsAndTheDemoCameraOrbitsWhileRotating()
    {
        // rotating is static, so it is set at the start and restored at the end for the tests that
        // follow.
        CFX_Demo_RotateCamera.rotating = true;
        var spinner = new GameObject("Spinner");
        spinner.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 90, 0);
        var camera = new GameObject("Demo Camera");
        camera.transform.position = new Vector3(10, 0, 0);
        var orbit = camera.AddComponent<CFX_Demo_RotateCamera>();
        orbit.speed = 90;
        orbit.rotationCenter = new GameObject("Centre").transform;

        // One second at 90 degrees per second turns the spinner from +z to +x and carries the
        // camera a quarter turn around the centre, from (10, 0, 0) to (0, 0, -10).
        Run(1);
        Near(new Vector3(1, 0, 0), spinner.transform.forward);
        Near(new Vector3(0, 0, -10), camera.transform.position);
        // With rotating off, half a second should pass without the camera moving.
        CFX_Demo_RotateCamera.rotating = false;
        Run(0.5f);
        CFX_Demo_RotateCamera.rotating = true;
        Near(new Vector3(0, 0, -10), camera.transform.position);
    }

    [Fact]
    public void RandomDirectionsStayInTheirRangeAndGravityPullsDown()
    {
        var mover = new GameObject("Mover").AddComponent<CFX_Demo_RandomDirectionTranslate>();
        var faller = new GameObject("Faller").AddComponent<CFX_Demo_RandomDirectionTranslate>();
        faller.gravity = true;
        var turner = new GameObject("Turner").AddComponent<CFX_Demo_RandomDir>();
        turner.min = new Vector3(0, 10, 0);
        turner.max = new Vector3(0, 80, 0);

        Run(1);
        Assert.True(mover.transform.position.z > 0);
        Assert.Equal(0, mover.transform.position.x);
        Assert.Equal(0, mover.transform.position.y);
        // After one second the faller is expected 9.81 below its start, while the mover has
        // drifted only along +z.
        Assert.Equal(-9.81f, faller.transform.position.y, 3);
        Assert.Equal(0, turner.transform.forward.y, 3);
        // A yaw between 10 and 80 degrees gives a forward x of sin(yaw), between sin 10° ≈ 0.174
        // and sin 80° ≈ 0.985, and a positive z.
        Assert.InRange(turner.transform.forward.x, 0.17f, 0.99f);
        Assert.True(turner.transform.forward.z > 0);
    }
}
