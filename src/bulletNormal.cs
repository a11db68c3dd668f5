/*
 * Enemy projectile: it launches along its forward axis at MuzzleVelocity with no drag and is
 * destroyed after LifeTime. On its first collision it damages a Player-tagged FPSPlayer by Damage,
 * then deactivates.
 */
using UnityEngine;


public class bulletNormal : MonoBehaviour
{

    private Vector3 initialVelocity;
    public Rigidbody rig;
    public float MuzzleVelocity = 200;
    public float LifeTime = 2;
    public float Damage = 5;
    

    // Use this for initialization
    void Start()
    {

        initialVelocity = transform.forward * MuzzleVelocity;

        if (rig == null)
            rig = GetComponent<Rigidbody>();

        rig.mass = 1;
        rig.drag = 0;
        rig.angularDrag = 0;

        Destroy(gameObject, LifeTime);

        rig.velocity = initialVelocity;

        transform.forward = initialVelocity.normalized;

    }

    void OnCollisionEnter( Collision other)
    { 
        
        if (other.gameObject.tag == "Player" && other.gameObject.GetComponent<FPSPlayer> ())
        {
            other.gameObject.GetComponent<FPSPlayer>().ApplyDamage(Damage, null, false);
        }

        // Deactivated rather than destroyed; the timed Destroy from Start still removes it later.
        gameObject.SetActive(false);
    }
}
