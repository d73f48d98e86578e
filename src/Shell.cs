using UnityEngine;

public class Shell : PoolObject
{
    private Rigidbody myRigidbody;
    public float forceMin;
    public float forceMax;

    private void Awake()
    {
        myRigidbody = GetComponent<Rigidbody>();
    }

    public void OnUseShell()
    {
        // Reused shells keep their old velocity and spin, so clear both before applying the new
        // fling.
        myRigidbody.velocity = Vector3.zero;
        myRigidbody.angularVelocity = Vector3.zero;
        float force = Random.Range(forceMin, forceMax);
        myRigidbody.AddForce(transform.right * force);
        myRigidbody.AddTorque(Random.insideUnitSphere * force);
        // A shell reused within two seconds still has the timer of its last use; it goes first.
        CancelInvoke("Destroy");
        // Invoke finds Destroy by its name, so renaming the method stops this call.
        Invoke("Destroy", 2f);
    }

    protected override void Destroy()
    {
        gameObject.SetActive(false);
    }
}
