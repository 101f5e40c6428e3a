/*
 * Drives a rigidbody player from keyboard and mouse and lets it target Seed objects. Each frame,
 * Update moves, rotates and refreshes the seed highlight, then on a left click calls Click on any
 * Seed the camera ray hits. Jump clears isGrounded, and only a collision with a Ground-tagged
 * object sets it again. An Enemy trigger returns the player to checkpoint.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerController : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField]
    private float walkSpeed;
    [SerializeField]
    private float rotateSpeed;
    [SerializeField]
    private float maxSpeed;
    [SerializeField]
    private float damping;
    [SerializeField]
    private float mageMaxDistance;
    [SerializeField]
    private GameObject cameraMain;
    public Transform checkpoint;

    private Rigidbody rb;
    private Vector3 direction;

    private bool isGrounded = true;

    private float sizeY;

    [SerializeField]
    private float jumpForce;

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

        HighLight();
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            Magic();
        }
    }

    private void Move()
    {
        float horizontalInput = Input.GetAxisRaw("Horizontal");
        float forwardInput = Input.GetAxisRaw("Vertical");

        // The clamp runs before this frame's push, so speed can exceed maxSpeed by one frame's
        // added velocity until the next clamp.
        rb.velocity = Vector3.ClampMagnitude(rb.velocity, maxSpeed);

        Vector3 dir = horizontalInput * transform.right + forwardInput * transform.forward;
        // Normalizing stops diagonal input (1,1), whose length is about 1.41, from moving faster
        // than straight input; no input stays the zero vector.
        direction = dir.normalized;

        // Velocity in air
        if (isGrounded)
        {
            // VelocityChange ignores mass, and the deltaTime factor makes this an acceleration: a
            // walkSpeed of 15 at 60 fps adds 0.25 units/s per frame.
            rb.AddForce(direction * walkSpeed * Time.deltaTime, ForceMode.VelocityChange);
        }
        else
        {
            // In the air, damping scales control, so a damping of 0.1 gives a tenth of the ground
            // acceleration.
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
        isGrounded = !isGrounded;
        rb.AddForce(new Vector3(0, jumpForce, 0), ForceMode.VelocityChange);
    }

    private void Rotate()
    {
        float rotateX = Input.GetAxisRaw("Mouse X") * rotateSpeed;
        float rotateY = Input.GetAxisRaw("Mouse Y") * rotateSpeed;

        transform.Rotate(0, rotateX, 0);
        // Pitch turns only cameraMain and yaw turns only the body; neither angle is clamped.
        cameraMain.transform.Rotate(-rotateY, 0, 0);
    }

    private void OnCollisionEnter(Collision other)
    {
        // Check for ground
        if (!isGrounded)
        {
            // Hit Ground
            if (other.gameObject.tag.CompareTo("Ground") == 0)
            {
                // Only Ground-tagged contacts restore jumping; landing on anything else leaves the
                // player unable to jump.
                isGrounded = true;
            }
        }
    }

    private void Magic()
    {
        Transform cameraTr = Camera.main.transform;
        RaycastHit hit;
        if (Physics.Raycast(cameraTr.position, cameraTr.forward, out hit, mageMaxDistance))
        {
            Seed magicObj = hit.collider.GetComponent<Seed>();
            if (magicObj != null)
            {
                magicObj.Click();
            }
        }
    }

    /// <summary>
    /// Kept between frames: the seed now tinted red and the colour it had before, restored when the
    /// aim leaves it.
    /// </summary>
    private GameObject currentSeed;
    private Color oldColor;

    private void HighLight()
    {
        Transform cameraTr = Camera.main.transform;
        RaycastHit hit;
        if (Physics.Raycast(cameraTr.position, cameraTr.forward, out hit, mageMaxDistance))
        {
            Seed magicObj = hit.collider.GetComponent<Seed>();

            // Aiming at a new seed while one is tinted restores the old one's colour first.
            if (magicObj != null && magicObj.gameObject != currentSeed)
            {
                Debug.Log(hit.collider.name);
                if (currentSeed != null)
                    currentSeed.GetComponent<MeshRenderer>().material.color = oldColor;

                // Set current object to highlighted object
                oldColor = magicObj.GetComponent<MeshRenderer>().material.color;
                magicObj.GetComponent<MeshRenderer>().material.color = Color.red;
                currentSeed = magicObj.gameObject;
            }
            else if (currentSeed != null && magicObj == null)
            {
                // Reset current object and color of current object
                currentSeed.GetComponent<MeshRenderer>().material.color = oldColor;
                // Aiming at a non-seed collider clears the tint; aiming at the same seed falls
                // through both branches and keeps it.
                currentSeed = null;
            }
        }
        else
        {
            // If nothing is highlighted while one object is highlighted
            if (currentSeed != null)
            {
                // Reset current object and color of current object
                currentSeed.GetComponent<MeshRenderer>().material.color = oldColor;
                currentSeed = null;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            // Only the position jumps and the rigidbody velocity is kept; checkpoint must already
            // be assigned.
            this.transform.position = checkpoint.transform.position;

        }
    }
    
}
