/*
 * Checks the player scripts: walking and jumping under input axes and keys, camera look,
 * checkpoints and the return to them on enemy contact, and seed aiming with root growth. Contacts
 * arrive through SendMessage with a Collision or a Collider, the way the host reports them.
 * MainCamera and Sphere build the camera and the tagged colliders that the tests place around the
 * player.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    private static GameObject MainCamera(float z)
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, z);
        camera.AddComponent<Camera>();
        return camera;
    }

    private static GameObject Sphere(string name, float x, float y, float z, string tag = "Untagged")
    {
        var sphere = new GameObject(name) { tag = tag };
        sphere.transform.position = new Vector3(x, y, z);
        sphere.AddComponent<SphereCollider>();
        return sphere;
    }

    [Fact]
    public void PlayerMovementAndPlayerControllerWalkJumpAndLook()
    {
        // Both scripts are held to the same expectations, one after the other, within one test.
        WalkJumpAndLook<PlayerMovement>();
        WalkJumpAndLook<PlayerController>();
    }

    private static void WalkJumpAndLook<T>() where T : MonoBehaviour, new()
    {
        // The constructor resets the world only once per test, so each run resets it again before
        // building its own scene.
        Host.Reset();
        var camera = MainCamera(0);
        var player = new GameObject("Player");
        var body = player.AddComponent<Rigidbody>();
        player.AddComponent<T>().Set("walkSpeed", 20f).Set("rotateSpeed", 2f).Set("maxSpeed", 5f).Set("damping", 0.1f)
            .Set("jumpForce", 5f).Set("cameraMain", camera);
        var ground = new GameObject("Ground") { tag = "Ground" };

        // Each frame pushes walkSpeed * 0.1 along forward, after clamping to maxSpeed.
        Host.Axis("Vertical", 1);
        Run(0.1f);
        Near(new Vector3(0, 0, 2), body.velocity);
        // The first frame gives 20 × 0.1 = 2; each of the ten further frames clamps the velocity
        // to maxSpeed 5 and adds 2, which ends at 7.
        Run(1);
        Near(new Vector3(0, 0, 7), body.velocity);

        Host.Press(KeyCode.Space);
        Run(0.1f);
        // jumpForce 5 should set the upward speed to 5.
        Assert.Equal(5, body.velocity.y, 3);
        body.velocity = Vector3.zero;
        // A second press before any ground contact gives no jump, and the test expects only 0.2 of
        // forward speed after the frame.
        Host.Press(KeyCode.Space);
        Run(0.1f);
        Near(new Vector3(0, 0, 0.2f), body.velocity);

        // Only a collision with an object tagged Ground restores the jump; contact with the
        // untagged wall does not.
        player.SendMessage("OnCollisionEnter", new Collision(new GameObject("Wall")));
        Host.Press(KeyCode.Space);
        Run(0.1f);
        Assert.Equal(0, body.velocity.y);
        player.SendMessage("OnCollisionEnter", new Collision(ground));
        Host.Press(KeyCode.Space);
        Run(0.1f);
        Assert.Equal(5, body.velocity.y, 3);

        Host.Axis("Vertical", 0);
        Host.Axis("Mouse X", 45);
        Host.Axis("Mouse Y", 10);
        // Mouse X 45 times rotateSpeed 2 turns the body 90 degrees to face +x; Mouse Y 10 times 2
        // tilts the camera up 20 degrees, so its forward has y = sin 20°.
        Run(0.1f);
        Near(new Vector3(1, 0, 0), player.transform.forward);
        Assert.Equal(Math.Sin(20 * Math.PI / 180), camera.transform.forward.y, 3);
    }

    [Fact]
    public void CheckpointTakesOnlyThePlayerAndAnEnemySendsItBack()
    {
        var checkpoint = new GameObject("Checkpoint");
        checkpoint.transform.position = new Vector3(0, 0, 10);
        checkpoint.AddComponent<Checkpoint>().Set("checkPointTransform", checkpoint.transform);
        var player = Sphere("Player", 0, 0, 0, "Player");
        var movement = player.AddComponent<PlayerMovement>();
        var stranger = Sphere("Stranger", 0, 0, 0);
        var strangerMovement = stranger.AddComponent<PlayerMovement>();

        // An untagged collider entering the checkpoint should not be recorded; only the object
        // tagged Player takes the checkpoint.
        checkpoint.SendMessage("OnTriggerEnter", stranger.GetComponent<Collider>());
        Assert.Null(strangerMovement.checkpoint);
        checkpoint.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.Same(checkpoint.transform, movement.checkpoint);

        player.transform.position = new Vector3(0, 0, 20);
        // An Enemy-tagged collider touching the player should move it back to the checkpoint's
        // position at z 10.
        player.SendMessage("OnTriggerEnter", Sphere("Enemy", 0, 0, 20, "Enemy").GetComponent<Collider>());
        Near(new Vector3(0, 0, 10), player.transform.position);
    }

    [Fact]
    public void PlayerControllerTintsTheAimedSeedAndClickGrowsItsRoot()
    {
        var camera = MainCamera(0);
        var first = Sphere("First seed", 0, 0, 5);
        var firstColor = new Color(0.2f, 0.6f, 0.2f, 1);
        first.AddComponent<MeshRenderer>().material.color = firstColor;
        var animator = first.AddComponent<Animator>();
        first.AddComponent<Root>().Set("seed", first.AddComponent<Seed>()).Set("animator", animator).Set("time", 1f);
        var second = Sphere("Second seed", 2, 0, 5);
        var secondColor = new Color(0.3f, 0.3f, 0.3f, 1);
        second.AddComponent<MeshRenderer>().material.color = secondColor;
        second.AddComponent<Seed>();
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody>();
        // mageMaxDistance 30 easily covers the 5 units to each seed.
        var controller = player.AddComponent<PlayerController>().Set("cameraMain", camera).Set("mageMaxDistance", 30f);

        // With the camera at the origin facing +z, the first seed at z 5 is the one aimed at, so
        // it is tinted red.
        Run(0.1f);
        Assert.Equal(Color.red, first.GetComponent<MeshRenderer>().material.color);
        camera.transform.LookAt(second.transform);
        Run(0.1f);
        Assert.Equal(firstColor, first.GetComponent<MeshRenderer>().material.color);
        Assert.Equal(Color.red, second.GetComponent<MeshRenderer>().material.color);
        // Turned to face -z, the camera aims at no seed, so the second seed gets its colour back.
        camera.transform.eulerAngles = new Vector3(0, 180, 0);
        Run(0.1f);
        Assert.Equal(secondColor, second.GetComponent<MeshRenderer>().material.color);

        camera.transform.eulerAngles = Vector3.zero;
        // Clicking on the aimed seed should set Grow, and after Root's time of 1 s the flag should
        // be cleared again.
        Host.Press(KeyCode.Mouse0);
        Run(0.1f);
        Assert.True(animator.GetBool("Grow"));
        Run(1.1f);
        Assert.False(animator.GetBool("Grow"));

        controller.checkpoint = new GameObject("Checkpoint").transform;
        controller.checkpoint.position = new Vector3(0, 0, -3);
        // The enemy contact moves the player to the checkpoint set directly on the controller.
        player.SendMessage("OnTriggerEnter", Sphere("Enemy", 0, 0, 0, "Enemy").GetComponent<Collider>());
        Near(new Vector3(0, 0, -3), player.transform.position);
    }
}
