using UnityEngine;


public class bulletNormal : MonoBehaviour 
{

    private Vector3 initialVelocity;

    public float MuzzleVelocity = 200.0f;       // Initial velocity of the bullet.
    public float LifeTime = 2.0f;               // Lifetime of the gameObject in seconds.
    public Rigidbody rig;                       // Reference to the object's rigidbody (required)
    public float Damage = 5.0f;                 // The amount of damage this bullet inflicts.
	

	void Start () 
    {
        initialVelocity = transform.forward * MuzzleVelocity;

        // Get the rigidbody if it isn't assigned.
        if (rig == null)
        {
            rig = GetComponent<Rigidbody>();
        }
        // Customize the rigidbody component settings.
        rig.mass = 1;
        // Zero drag keeps the speed constant.
        rig.drag = 0;
        rig.angularDrag = 0;
        // With the defaults the bullet lives 2 seconds, so at 200 units per second it covers at
        // most about 400 units before removal.
        Destroy(gameObject, LifeTime);
        rig.velocity = initialVelocity;
        transform.forward = initialVelocity.normalized;
	}

    void OnCollisionEnter (Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (other.gameObject.GetComponent<FPSPlayer>())
            {
                other.gameObject.GetComponent<FPSPlayer>().ApplyDamage(this.Damage, null, false);
            }
        }
        if (other.gameObject.tag == "HeliPlayer")
        {
            if (other.gameObject.GetComponent<HeliHealthController>())
            {
                other.gameObject.GetComponent<HeliHealthController>().Applydamage(this.Damage);

            }
        }
        // Checked regardless of tag, so one hit can damage both.
        if (other.gameObject.GetComponent<ExplosiveObject>())
        {
            other.gameObject.GetComponent<ExplosiveObject>().ApplyDamage(this.Damage);
        }
        // Deactivating stops further hits, and the Destroy scheduled in Start still removes the
        // object later.
        this.gameObject.SetActive(false);
    }

  
}
