/*
 * Applies the same movement, jump, mouse look and enemy respawn as PlayerController, without seed
 * targeting, and gives the inspector fields defaults. A Checkpoint trigger writes the checkpoint
 * field when the Player-tagged object enters it, and an Enemy trigger teleports the player back to
 * it.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerMovement : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField]
    private float walkSpeed = 15;
    [SerializeField]
    private float rotateSpeed = 1.1f;
    [SerializeField]
    private float maxSpeed = 10;
    [SerializeField]
    private float damping = 0.1f;

    [SerializeField]
    private GameObject cameraMain;

    private Rigidbody rb;
    private Vector3 direction;

    private bool isGrounded = true;

    private float sizeY;

    [SerializeField]
    private float jumpForce = 5;

    public Transform checkpoint;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();

        Cursor.visible = false;

        sizeY = transform.localScale.y;
    }

    private void Update()
    {
        Move();

        Rotate();
    }

    private void Move()
    {
        float horizontalInput = Input.GetAxisRaw("Horizontal");
        float forwardInput = Input.GetAxisRaw("Vertical");

        // The clamp runs before force is added; a maxSpeed of 10 caps the whole carried-over
        // velocity, vertical included, so falls are capped too.
        rb.velocity = Vector3.ClampMagnitude(rb.velocity, maxSpeed);

        Vector3 dir = horizontalInput * transform.right + forwardInput * transform.forward;
        direction = dir.normalized;

        // Velocity in air
        if (isGrounded)
        {
            rb.AddForce(direction * walkSpeed * Time.deltaTime, ForceMode.VelocityChange);
        }
        else
        {
            // With damping 0.1 and walkSpeed 15, air steering adds 1.5 × deltaTime, about 0.025
            // units/s per frame at 60 fps.
            rb.AddForce(direction * walkSpeed * damping * Time.deltaTime, ForceMode.VelocityChange);
        }
        
        // Jump
        if (Input.GetKeyDown(KeyCode.Space) && isGrounded)
        {
            Jump();
        }
    }

    private void Jump()
    {
        // Jump is only called while grounded, so this always sets isGrounded false until a Ground
        // collision.
        isGrounded = !isGrounded;
        rb.AddForce(new Vector3(0, jumpForce, 0), ForceMode.VelocityChange);
    }

    private void Rotate()
    {
        float rotateX = Input.GetAxisRaw("Mouse X") * rotateSpeed;
        float rotateY = Input.GetAxisRaw("Mouse Y") * rotateSpeed;

        transform.Rotate(0, rotateX, 0);
        // Moving Mouse Y up gives a negative angle, which tilts the camera up; pitch is not
        // clamped.
        cameraMain.transform.Rotate(-rotateY, 0, 0);
    }

    private void OnCollisionEnter(Collision other)
    {
        // Check for ground
        if (!isGrounded)
        {
            // Hit Ground
            if (other.gameObject.CompareTag("Ground"))
            {
                isGrounded = true;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {

            // Velocity is kept; only the position moves to the checkpoint.
            this.transform.position = checkpoint.transform.position;

        }
    }
    
}
