/*
 * Applies the player's movement in physics steps. Player calls Move each frame to store a
 * direction and speed, and FixedUpdate moves the Rigidbody by them: in the player's frame for
 * Level5, the follower's frame for Level6, and world axes otherwise. Movement stops for good once
 * a spawner reports the next level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Rigidbody))]
public class PlayerController : MonoBehaviour {

    Rigidbody myRigidbody;

    Vector3 moveDir;
    float speed;

    bool isScene5, isScene6;

    Transform playerFollower;
    bool levelCompleted;
    void Awake()
    {
        if (FindObjectOfType<Spawner>() != null)
        {
            Spawner spawner = FindObjectOfType<Spawner>();
            spawner.OnNextLevel += OnNextLevel;
        }
        if (FindObjectOfType<SpawnerLittlePlanet>() != null)
        {
            SpawnerLittlePlanet spawner = FindObjectOfType<SpawnerLittlePlanet>();
            spawner.OnNextLevel += OnNextLevel;
        }
        if (FindObjectOfType<PlayerFollower>() != null)
        {
            playerFollower = FindObjectOfType<PlayerFollower>().gameObject.transform;
        }

        myRigidbody = GetComponent<Rigidbody>();

        string sceneName = SceneManager.GetActiveScene().name;
        isScene5 = sceneName.Equals("Level5");
        isScene6 = sceneName.Equals("Level6");
    }

    /// <summary>
    /// Only stores the values. FixedUpdate keeps applying the last stored pair until Move is called
    /// again.
    /// </summary>
    public void Move(Vector3 moveDir, float speed)
    {
        this.moveDir = moveDir;
        this.speed = speed;
    }

    public void LookAt(Vector3 lookPoint)
    {
        // Using the player's own height limits the turn to the vertical axis.
        Vector3 heightCorrectedPoint = new Vector3(lookPoint.x, transform.position.y, lookPoint.z);
        transform.LookAt(heightCorrectedPoint);
    }

    void OnNextLevel(string s)
    {
        levelCompleted = true;
    }
    void FixedUpdate()
    {
       
        if(!levelCompleted && !Pause.IsPaused)
        {
            if(isScene5)
            {
                // Each step moves speed times fixedDeltaTime, for example 5 × 0.02 = 0.1 units.
                myRigidbody.MovePosition(myRigidbody.position + transform.TransformDirection(moveDir) * speed * Time.fixedDeltaTime);
            }
            else if(isScene6)
            {
                myRigidbody.MovePosition(myRigidbody.position + playerFollower.transform.TransformDirection(moveDir) * speed * Time.fixedDeltaTime);                
            }
            else
            {
                myRigidbody.MovePosition(myRigidbody.position + moveDir * speed * Time.fixedDeltaTime);
            }
        }        
    }
}
