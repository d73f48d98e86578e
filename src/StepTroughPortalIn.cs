/*
 * Teleports the player and enemies that enter this trigger to the out portal. After the player
 * passes, it moves this portal to a new random spot at least a set distance from the out portal.
 * Level5 and Level6 place portals on a sphere around the attractor and turn their up axis along
 * their position from the world origin, while other levels use open map tiles. On Level3 and
 * Level6 the out portal also moves one second later. Start finds the map or the attractor and the
 * out portal, and registers this portal with the radar.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StepTroughPortalIn : MonoBehaviour
{
    GameObject outPortal;
    MapGenerator map;
    public Image icon;
    /// <summary>
    /// Minimum gap between the portals after a move, on tile levels and on sphere levels
    /// respectively. The placement loops retry until the gap is met, so it must be reachable.
    /// </summary>
    public float offsetBetweenPortals = 10f;
    public float offsetBetweenSpacialPortals = 7f;
    private bool isScene3;
    private bool isScene5;
    private bool isScene6;
    private Transform fauxGravityAttractor;
    /// <summary>
    /// Added to the attractor's x scale to give the radius that portals are placed on.
    /// </summary>
    public float SpacialPortalsOffset = 2f;


    void Start()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        isScene3 = sceneName.Equals("Level3");
        isScene5 = sceneName.Equals("Level5");
        isScene6 = sceneName.Equals("Level6");
        if (!isScene5 && !isScene6)
        {
            map = FindObjectOfType<MapGenerator>();
        }
        else
        {
            fauxGravityAttractor = FindObjectOfType<FauxGravityAttractor>().transform;
        }
        Radar.Instance.RegisterRadarObject(gameObject, icon);
        outPortal = FindObjectOfType<StepTroughPortalOut>().gameObject;
    }

    /// <summary>
    /// Unity runs an OnTriggerEnter that returns IEnumerator as a coroutine, and all the work here
    /// happens before its only yield.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            if (!isScene5 && !isScene6)
            {
                // Only x and z come from the out portal, so the entrant keeps its own height.
                collider.transform.position = new Vector3(outPortal.transform.position.x, collider.transform.position.y, outPortal.transform.position.z);
            }
            else
            {
                collider.transform.position = outPortal.transform.position;
            }
            if (!isScene5 && !isScene6)
            {
                do
                {
                    // Each try takes a random open tile raised by 2 and repeats while it lies
                    // within offsetBetweenPortals of the out portal, all within one frame.
                    transform.position = map.GetRandomOpenTile().position + Vector3.up * 2;
                }
                while (Vector3.Distance(outPortal.transform.position, transform.position) < offsetBetweenPortals);
            }
            else
            {
                do
                {
                    transform.position = GetRandomPosition();
                }
                while (Vector3.Distance(outPortal.transform.position, transform.position) < offsetBetweenSpacialPortals);
                // Turns the portal's up axis to point along its position vector from the world
                // origin.
                transform.rotation = Quaternion.FromToRotation(Vector3.up, transform.position);
            }
            if (isScene3)
            {
                StartCoroutine(MoveStaticPortal());
            }
            if (isScene6)
            {
                StartCoroutine(MoveSpacialStaticPortal());
            }
        }
        // Enemies are teleported too, but they never make either portal move.
        if (collider.CompareTag("Enemy"))
        {
            if (!isScene5 && !isScene6)
            {
                collider.transform.position = new Vector3(outPortal.transform.position.x, collider.transform.position.y, outPortal.transform.position.z);
            }
            else
            {
                collider.transform.position = outPortal.transform.position;
            }
        }
        yield return null;
    }

    /// <summary>
    /// After one second, moves the out portal to a random open tile at least offsetBetweenPortals
    /// from this portal, retrying within one frame.
    /// </summary>
    IEnumerator MoveStaticPortal()
    {
        yield return new WaitForSeconds(1);
        do
        {
            outPortal.transform.position = map.GetRandomOpenTile().position + Vector3.up * 2;
        }
        while (Vector3.Distance(outPortal.transform.position, transform.position) < offsetBetweenPortals);
    }

    /// <summary>
    /// Sphere version of MoveStaticPortal, which also turns the out portal's up axis along its new
    /// position from the origin.
    /// </summary>
    IEnumerator MoveSpacialStaticPortal()
    {
        yield return new WaitForSeconds(1);
        do
        {
            outPortal.transform.position = GetRandomPosition();
        }
        while (Vector3.Distance(outPortal.transform.position, transform.position) < offsetBetweenSpacialPortals);
        outPortal.transform.rotation = Quaternion.FromToRotation(Vector3.up, outPortal.transform.position);
    }

    private Vector3 GetRandomPosition()
    {
        float x, y, z;
        // Radius r is the attractor's x scale plus SpacialPortalsOffset. With a scale of 10 and an
        // offset of 2, r = 12 and x and y fall within ±8.4.
        float distanceToGo = fauxGravityAttractor.localScale.x + SpacialPortalsOffset;
        if (isScene5)
        {
            // Level5 picks a point on the whole sphere. With r = 12, x = 6 and y = 6, z = ±√(144 −
            // 36 − 36) ≈ ±8.49.
            x = Random.Range(-0.7f * distanceToGo, 0.7f * distanceToGo);
            y = Random.Range(-0.7f * distanceToGo, 0.7f * distanceToGo);
            // Keeping x and y within 0.7 of the radius keeps x²+y² ≤ 0.98·r², so the square root
            // stays real. Random.Range(-2, 2) returns -2..1, and Sign maps 0 to +1, so each
            // side comes up two times in four.
            z = Mathf.Sqrt(Mathf.Pow(distanceToGo, 2) - Mathf.Pow(x, 2) - Mathf.Pow(y, 2)) * Mathf.Sign(Random.Range(-2, 2));
        }
        else
        {
            // Level6 keeps points on the z = 0 circle. With r = 12 and y = 6, x = ±√(144 − 36) ≈
            // ±10.39.
            z = 0;
            y = Random.Range(-0.7f * distanceToGo, 0.7f * distanceToGo);
            // With |y| ≤ 0.7r the square root stays real; the sign pick gives each side of x even
            // odds, as above.
            x = Mathf.Sqrt(Mathf.Pow(distanceToGo, 2) - Mathf.Pow(y, 2)) * Mathf.Sign(Random.Range(-2, 2));
        }
        return new Vector3(x, y, z);
    }
}
