/*
 * Contract for objects that take plain damage, or a hit or explosion at a point with a direction.
 */
using UnityEngine;

public interface IDamageable {

	void TakeHit(float damage, Vector3 hitPoint, Vector3 hitDirection);
	void TakeDamage(float damage);
	void Explosion (float damage, Vector3 hitPoint, Vector3 hitDirection);

}
