using UnityEngine;

/// <summary>
/// Needs a Rigidbody. It flies along its own forward axis until Die removes it.
/// </summary>
public class Projectile : MonoBehaviour
{
	[SerializeField]
	private float projectileSpeed;

	[SerializeField]
	private float timeToDestroy;

	private Rigidbody rb;

	// Start is called before the first frame update
	void Start()
	{
		rb = GetComponent<Rigidbody>();
	}
	// Update is called once per frame
	void Update()
	{
		// Velocity is reapplied every frame, so the projectile always moves along its current
		// forward.
		rb.velocity = transform.forward * projectileSpeed;
		Invoke("Die",timeToDestroy);
	} 

	private void Die()
	{
		Destroy(gameObject);
	}
}
