/*
 * A pooled bullet that moves forward each physics step, raycasting ahead to hit IDamageable
 * targets, and is deactivated on impact or when its lifetime runs out. Behaviour depends on the
 * active scene. In Level5 and Level6 it follows the planet's surface by re-aligning to the planet
 * centre and drifting down. Level3 pushes hit points further ahead, and Level6 looks up targets in
 * parents. StartObject must run before movement begins; it also hits anything already overlapping
 * the spawn point.
 */
using UnityEngine;

public class Projectile : PoolObject
{
    public LayerMask collisionMask;
    public Color trailColour;
    private bool isScene3;
    private bool isScene5;
    private bool isScene6;
    private Transform planetTransform;
    private Vector3 distancePlanetToBullet;
    private float factorScale;
    private bool startedObject;

    private float speed = 10;
    private float damage = 1;
    private float lifetime = 1f;
    private float skinWidth = .1f;


    void Awake()
    {
        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        isScene3 = sceneName.Equals("Level3");
        isScene5 = sceneName.Equals("Level5");
        isScene6 = sceneName.Equals("Level6");

        if (FindObjectOfType<FauxGravityAttractor>() != null)
        {
            planetTransform = FindObjectOfType<FauxGravityAttractor>().GetComponent<Transform>();
            // Only the x scale is read. It divides the downward drift, so a larger planet bends
            // the path less.
            factorScale = planetTransform.localScale.x;
        }        
    }

    private void Start()
    {
        StartObject();
    }

    public void StartObject()
    {
        // A pooled projectile can come back before its last lifetime timer ran out; that timer
        // must not end the new flight.
        CancelInvoke("Destroy");

        // Level5 alone gets no lifetime timer, so its projectiles end only on a hit.
        if (!isScene5 && !isScene6)
        {
            Invoke("Destroy", lifetime);
        }
        else
        {
            if (isScene6)
            {
                Invoke("Destroy", lifetime);
            }
             
            // Level5 and Level6 need a FauxGravityAttractor, because planetTransform is set in
            // Awake only when one exists.
            distancePlanetToBullet = transform.position - planetTransform.position;
        }
        

        // A 0.1 sphere catches a target already at the spawn point, which the forward ray starting
        // there could miss.
        Collider[] initialCollisions = Physics.OverlapSphere(transform.position, .1f, collisionMask);

        if (initialCollisions.Length > 0)
        {
            // Only the first overlapping collider is hit.
            OnHitObject(initialCollisions[0], transform.position);
        }

        startedObject = true;
    }

    void FixedUpdate()
    {
        if (startedObject)
        {

            float moveDistance = speed * Time.fixedDeltaTime;

            if (isScene5 || isScene6)
            {

                CheckCollisions(moveDistance);


                // Aligns the projectile's up axis with the planet-to-bullet offset from the
                // previous step, then refreshes that offset.
                transform.rotation = Quaternion.FromToRotation(transform.up, distancePlanetToBullet) * transform.rotation;
                distancePlanetToBullet = transform.position - planetTransform.position;

                // Adds a downward drift of 1.5 in Level5 or 2 in Level6, divided by factorScale.
                // For example, scale 10 in Level6 gives 0.2 down per unit forward.
                transform.Translate((Vector3.forward + Vector3.down * ((isScene5 ? 1.5f : 2f) / factorScale)) * moveDistance);
            }
            else
            {
                CheckCollisions(moveDistance);
                transform.Translate(Vector3.forward * moveDistance);
            }            
        }
    }

    public void SetSpeed(float newSpeed)
    {
        speed = newSpeed;
    }

    void CheckCollisions(float moveDistance)
    {
        Ray ray = new Ray(transform.position, transform.forward);
        RaycastHit hit;

        // The ray covers this step's travel plus skinWidth, so a target just ahead is hit before
        // the projectile passes into it. Trigger colliders count as hits.
        if (Physics.Raycast(ray, out hit, moveDistance + skinWidth, collisionMask, QueryTriggerInteraction.Collide))
        {
            if (isScene3)
            {
                // The reported hit point is moved 1.25 along the flight direction in Level3 and
                // 0.25 elsewhere.
                OnHitObject(hit.collider, hit.point + transform.forward * 1.25f);
            } else
            {
                OnHitObject(hit.collider, hit.point + transform.forward * 0.25f);
            }
        }
    }

    void OnHitObject(Collider c, Vector3 hitPoint)
    {
        if (isScene6)
        {
            // In Level6 the damageable component may sit on a parent, and the Portal tag is not
            // checked.
            IDamageable damageableObject = c.transform.GetComponentInParent<IDamageable>();
            if (damageableObject != null)
            {
                damageableObject.TakeHit(damage, hitPoint, transform.forward);
            }
        }
        else if (!c.CompareTag("Portal"))
        {
            IDamageable damageableObject = c.GetComponent<IDamageable>();
            if (damageableObject != null)
            {
                damageableObject.TakeHit(damage, hitPoint, transform.forward);
            }
        } else
        {
            IDamageable damageableObject = c.GetComponent<IDamageable>();
            if (damageableObject != null)
            {
                // For a LivingEntity, zero damage leaves health unchanged and only runs the death
                // check.
                damageableObject.TakeDamage(0);
            }
        }

        // Every hit ends the flight, even when nothing damageable was found.
        Destroy();
    }

    protected override void Destroy()
    {
        // Clearing startedObject stops FixedUpdate from moving the inactive projectile until
        // StartObject runs again.
        startedObject = false;
        gameObject.SetActive(false);
    }
}
