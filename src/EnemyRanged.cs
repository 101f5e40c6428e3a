using UnityEngine;

public class EnemyRanged : Enemy

{
	/// <summary>
	/// This is the serialized first-shot time. No shot fires until Time.time reaches it.
	/// </summary>
	[SerializeField]
	private float timeWhenAllowedNextShoot;

	[SerializeField]
	private GameObject projectilePrefab;
	[SerializeField]
	private Transform pivotShoot;

	[SerializeField]
	private float timeBetweenShoot;
    [SerializeField]
    private SoundEffect soundEffect;
    [SerializeField]
    private AudioClip shootSound;

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		// Within 15 units the base patrol and chase are skipped. The enemy stops, faces the player
		// and fires. Farther away it gets its speed back.
		if (Vector3.Distance(transform.position, player.transform.position) <= 15)
		{
			Shoot();
			transform.LookAt(player);
			agent.speed = 0;
		}
		else
		{
			agent.speed = speed;
			base.Update();
		}
		
	}

	public void Shoot()
	{
		if (timeWhenAllowedNextShoot <= Time.time)
		{
            soundEffect.SetClip(shootSound);
			Instantiate(projectilePrefab, pivotShoot.position, pivotShoot.rotation);
			// This is the cooldown. For example, a shot at 10 s with timeBetweenShoot 2 allows the
			// next shot at 12 s.
			timeWhenAllowedNextShoot = Time.time + timeBetweenShoot;
		}
	}
}
