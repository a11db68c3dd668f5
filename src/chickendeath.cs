/*
 * Explosive object that takes damage. ApplyDamage lowers hitPoints, and the first time they reach
 * zero Detonate waits damageDelay. Detonate then plays the effect and sound, hides the mesh, and
 * damages and pushes everything on blastMask within radius that obstructionMask doesn't shield.
 * DetectDestroyed then checks every 0.2 s until the sound ends. A non-pooled object
 * (objectPoolIndex 0) releases its decals and arrows and is destroyed; a pooled one is reset and
 * recycled.
 */
using UnityEngine;
using System.Collections;

public class chickendeath : MonoBehaviour 
{
	private WeaponEffects WeaponEffectsComponent;
	private float explosionDamageAmt;

	// Layers that will be hit by explosion;
	[Tooltip("Layers that will be hit by explosion.")]
	public LayerMask blastMask;
	// Layers that will block explosion blast;
	[Tooltip("Layers that will block explosion blast.")]
	public LayerMask obstructionMask;

	private Transform myTransform;
	private bool detonated;
	private bool audioPlayed;

	public int objectPoolIndex;
	private ParticleEmitter childParticleEmitter;

	private AudioSource aSource;
	private Collider hitCollider;
	private Rigidbody hitRigidbody;

	// When hit points of object are depleted, object will explode;
	[Tooltip("When hit points of object are depleted, object will explode.")]
	public float hitPoints = 100;
	/// <summary>
	/// Saved in Start so ResetExplosiveObject can restore the starting value when the object is
	/// reused from the pool.
	/// </summary>
	private float initialHitPoints = 100;
	// Maximum damage dealt at center of explosion (damage decreases from center);
	[Tooltip("Maximum damage dealt at center of explosion (damage decreases from center).")]
	public float explosionDamage = 200;
	// Delay before this object applies explosion force and damage to other objects;
	[Tooltip("Delay before this object applies explosion force and damage to other objects;.")]
	public float damageDelay = 0.2f;
	// Explosive physics force applied to objects in blast radius;
	[Tooltip("Explosive physics force applied to objects in blast radius.")]
	public float blastForce = 15;
	// Radius of explosion;
	[Tooltip("Radius of explosion.")]
	public float radius = 7.0f;

	void Start () 
	{
		// Requires the main camera to have CameraControl and its playerObj to have FPSPlayer.
		WeaponEffectsComponent = Camera.main.GetComponent<CameraControl>().playerObj.GetComponent<FPSPlayer>().WeaponEffectsComponent;
		
		myTransform = transform;
		initialHitPoints = hitPoints;
		aSource = GetComponent<AudioSource>();
	}

	IEnumerator DetectDestroyed () 
	{
		while(true)
		{
			if(audioPlayed && !aSource.isPlaying)
			{
				if(objectPoolIndex == 0)
				{
					FadeOutDecals[] decals = gameObject.GetComponentsInChildren<FadeOutDecals>(true);
					foreach(FadeOutDecals d in decals)
					{
						// Decals go back under the pool root and are deactivated, and arrows are
						// detached and dropped as usable objects, so neither is destroyed with
						// this object.
						d.parentObjTransform.parent = AzuObjectPool.instance.transform;
						d.parentObj.SetActive(false);
						d.gameObject.SetActive(false);
					}
					ArrowObject[] arrowObjects = gameObject.GetComponentsInChildren<ArrowObject>(true);
					foreach(ArrowObject a in arrowObjects)
					{
						a.transform.parent = null;
						a.myRigidbody.isKinematic = false;
						a.myBoxCol.isTrigger = false;
						a.gameObject.tag = "Usable";
						a.falling = true;
					}	
					Destroy(myTransform.gameObject);
				}
				else
				{
					// Only the mesh renderer needs re-enabling; the MeshCollider is only disabled
					// on non-pooled objects.
					ResetExplosiveObject();
					AzuObjectPool.instance.RecyclePooledObj(objectPoolIndex, myTransform.gameObject);
				}
				yield break;
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

	void ResetExplosiveObject()
	{
		detonated = false;
		audioPlayed = false;
		hitPoints = initialHitPoints;
		myTransform.GetComponent<MeshRenderer>().enabled = true;
	}

	IEnumerator Detonate () 
	{		
		yield return new WaitForSeconds(damageDelay);
			
		WeaponEffectsComponent.ExplosionEffect(myTransform.position);

		myTransform.GetComponent<MeshRenderer>().enabled = false;
		
		// Pitch scales with timeScale, so at 0.5 it falls between 0.375 and 0.5.
		aSource.pitch = Random.Range(0.75f * Time.timeScale, 1.0f * Time.timeScale);
		aSource.Play();
		audioPlayed = true;
			
		Collider[] hitColliders;
		int j;
		hitColliders = Physics.OverlapSphere (myTransform.position, radius, blastMask, QueryTriggerInteraction.Ignore);
		for (j = 0; j < hitColliders.Length; j++) 
		{
			RaycastHit hit;
			// Skips this object itself, and any collider whose line back to the centre hits
			// obstructionMask.
			if (hitColliders[j].transform != myTransform && !Physics.Linecast(hitColliders[j].transform.position, myTransform.position, out hit, obstructionMask, QueryTriggerInteraction.Ignore)) 
			{
				// Store information about hit collider;
				hitCollider = hitColliders[j].GetComponent<Collider>();
				
				// Calculate damage amount to distribute to collider based on distance;
				explosionDamageAmt = explosionDamage * Mathf.Clamp01(1.0f - (myTransform.position - hitColliders[j].transform.position).magnitude / radius);
				// Apply damage amount to collider if any exists;
				if(explosionDamageAmt >= 1.0f)
				{
					// With explosionDamage 200 and radius 7, a collider 3.5 away takes 100; at 7
					// or beyond the factor clamps to 0, and anything under 1 is skipped.
					switch(hitCollider.gameObject.layer)
					{
						case 13: // EnemyColliders layer;
							if(hitCollider.gameObject.GetComponent<CharacterDamage>())
								hitCollider.gameObject.GetComponent<CharacterDamage>().ApplyDamage(explosionDamageAmt, Vector3.zero, myTransform.position, myTransform, false, true, null, 0f);
							if(hitCollider.gameObject.GetComponent<LocationDamage>())
								hitCollider.gameObject.GetComponent<LocationDamage>().ApplyDamage(explosionDamageAmt, Vector3.zero, myTransform.position, myTransform, false, true);
							break;
						case 0: // breakable objects on Default layer;
							if(hitCollider.gameObject.GetComponent<BreakableObject>())
								hitCollider.gameObject.GetComponent<BreakableObject>().ApplyDamage(explosionDamageAmt);
							else if(hitCollider.gameObject.GetComponent<ExplosiveObject>())
								hitCollider.gameObject.GetComponent<ExplosiveObject>().ApplyDamage(explosionDamageAmt);
							else if(hitCollider.gameObject.GetComponent<MineExplosion>())
								hitCollider.gameObject.GetComponent<MineExplosion>().ApplyDamage(explosionDamageAmt);
							else if(hitCollider.gameObject.GetComponent<AppleFall>())
								hitCollider.gameObject.GetComponent<AppleFall>().ApplyDamage(explosionDamageAmt);
							break;
						case 11: // other damageable objects using layer 11;
							if(hitCollider.gameObject.GetComponent<FPSPlayer>())
								hitCollider.gameObject.GetComponent<FPSPlayer>().ApplyDamage(explosionDamageAmt, null, false);
							break;
						case 22: // other damageable objects using layer 22;
							if(hitCollider.gameObject.GetComponent<RFPS_DamageManager>())
								hitCollider.gameObject.GetComponent<RFPS_DamageManager>().ApplyDamage(explosionDamageAmt, Vector3.zero, myTransform.position, myTransform, false, true);
							break;
					}
				}
				
				// If the hit object has a rigidbody then apply physics force to it;
				if (hitColliders[j].transform.GetComponent<Rigidbody>())
				{
					// Force is multiplied by mass, so with Impulse mode every body gets the same
					// change in velocity whatever its weight.
					hitRigidbody = hitColliders[j].transform.GetComponent<Rigidbody>();
					hitRigidbody.AddExplosionForce(blastForce * hitRigidbody.mass, myTransform.position, radius, 3.0f, ForceMode.Impulse);
				}
			}
			// Checked inside the loop, so when no colliders are found, the MeshCollider stays
			// enabled.
			if(j == hitColliders.Length-1)
			{
				if (objectPoolIndex == 0)
					myTransform.GetComponent<MeshCollider>().enabled = false;
			}
		}
			
		// Polling starts only after all damage and force have been applied.
		StartCoroutine(DetectDestroyed());
	}

	public void ApplyDamage (float damage)
	{
		hitPoints -= damage;
		
		// detonated keeps further damage from starting Detonate again, while hitPoints keep
		// dropping below zero.
		if(!detonated && hitPoints <= 0)
		{
			detonated = true;
			StartCoroutine(Detonate());
		}
	}

	void OnDrawGizmosSelected()
	{
		// Display the explosion radius when selected;
		Gizmos.color = Color.red;
		// Draws the blast radius in the editor.
		Gizmos.DrawWireSphere (transform.position, radius);
	}
}
