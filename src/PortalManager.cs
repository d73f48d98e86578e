/*
 * Moves the two portals already in the scene. On flat maps, once the map is generated, it picks
 * two open tiles. In Level5 and Level6, each new wave, it picks two points on a sphere or circle
 * around the origin. Each placement redraws both points until they are at least the set distance
 * apart.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PortalManager : MonoBehaviour
{   
    MapGenerator map;
    Transform stepTroughPortalIn;
    Transform stepTroughPortalOut;    
    bool isScene2, isScene5, isScene6;
    Transform spawnPortalIn;
    Transform spawnPortalOut;
    Transform fauxGravityAttractor;
    Vector3 spawnSpacialPortalIn;
    Vector3 spawnSpacialPortalOut;

    public float spacialPortalsOffset = 2f;

    //Minim distance between in and out portal
    public float offsetBetweenPortals = 10;

    public float offsetBetweenSpacialPortals = 7;

    void Awake()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        isScene2 = sceneName.Equals("Level2");
        isScene5 = sceneName.Equals("Level5");
        isScene6 = sceneName.Equals("Level6");

        // Both portals must exist in the scene, since this code only moves them.
        stepTroughPortalIn = FindObjectOfType<StepTroughPortalIn>().transform;
        stepTroughPortalOut = FindObjectOfType<StepTroughPortalOut>().transform;

        if (!isScene5 && !isScene6)
        {
            map = FindObjectOfType<MapGenerator>();
            map.OnGeneratedMap += OnMapGenerated;
        }
        else
        {
            FindObjectOfType<SpawnerLittlePlanet>().OnNewWave += OnNewWave;
            // Its x scale sets the radius used by GetRandomPosition.
            fauxGravityAttractor = FindObjectOfType<FauxGravityAttractor>().transform;
        }                
    }

    private void OnMapGenerated()
    {
        StartCoroutine(SpawnPortals());
    }

    private void OnNewWave(int waveNumber)
    {
        StartCoroutine(SpawnSpacialPortal());
    }

    IEnumerator SpawnPortals()
    {
        do
        {
            spawnPortalIn = map.GetRandomOpenTile();
            spawnPortalOut = map.GetRandomOpenTile();

        } while (Vector3.Distance(spawnPortalIn.position, spawnPortalOut.position) < offsetBetweenPortals);

        // Each portal is raised two units above its tile.
        stepTroughPortalIn.position = spawnPortalIn.position + Vector3.up * 2;
        stepTroughPortalOut.position = spawnPortalOut.position + Vector3.up * 2;
        if (isScene2)
        {
            stepTroughPortalIn.rotation = Quaternion.Euler(90, 0, 0);
            stepTroughPortalOut.rotation = Quaternion.Euler(90, 0, 0);
        }

        yield return null;
    }

    IEnumerator SpawnSpacialPortal()
    {
        do
        {
            spawnSpacialPortalIn = GetRandomPosition();
            spawnSpacialPortalOut = GetRandomPosition();

        } while (Vector3.Distance(spawnSpacialPortalIn, spawnSpacialPortalOut) < offsetBetweenSpacialPortals);

        stepTroughPortalIn.position = spawnSpacialPortalIn;
        // Turns the portal's up to point away from the origin, along its position.
        stepTroughPortalIn.rotation = Quaternion.FromToRotation(Vector3.up, stepTroughPortalIn.position);
        stepTroughPortalOut.position = spawnSpacialPortalOut;
        stepTroughPortalOut.rotation = Quaternion.FromToRotation(Vector3.up, stepTroughPortalOut.position);

        yield return null;    
    }

    Vector3 GetRandomPosition()
    {
        float x, y, z;
        // For example, an attractor scale of 3 plus the offset 2 gives a radius of 5.
        float spawnRadius = fauxGravityAttractor.localScale.x + spacialPortalsOffset;
        if (isScene5)
        {

            x = Random.Range(-0.7f * spawnRadius, 0.7f * spawnRadius);
            y = Random.Range(-0.7f * spawnRadius, 0.7f * spawnRadius);
            // x and y stay within 0.7 of the radius, so x² + y² is at most 0.98 r² and the root
            // stays real. With r 5, x 2 and y 1, z = √20 ≈ 4.47, a point on the sphere.
            // Random.Range(-2, 2) gives -2 to 1 and Mathf.Sign(0) is 1, so each side is equally
            // likely.
            z = Mathf.Sqrt(Mathf.Pow(spawnRadius, 2) - Mathf.Pow(x, 2) - Mathf.Pow(y, 2)) * Mathf.Sign(Random.Range(-2,2));         
        }
        else
        {
            z = 0;
            y = Random.Range(-0.7f * spawnRadius, 0.7f * spawnRadius);
            // Same scheme on a circle in the xy plane: with |y| at most 0.7 r, |x| is at least
            // about 0.71 r.
            x = Mathf.Sqrt(Mathf.Pow(spawnRadius, 2) - Mathf.Pow(y, 2)) * Mathf.Sign(Random.Range(-2, 2));
        }
        return new Vector3(x, y, z);
    }
}
