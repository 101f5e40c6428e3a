/*
 * Enemy subtype that adds nothing: both overrides only call the base.
 */
using UnityEngine;

public class EnemyMelee : Enemy
{
	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}
}
