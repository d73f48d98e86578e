using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays a grid of tiles centred on the origin, puts obstacles on a share of them (never on the
/// centre tile, where Spawner puts the player) and hands out the open tiles in turn.
/// </summary>
public class MapGenerator : MonoBehaviour
{
    public event System.Action OnGeneratedMap;

    public Transform tilePrefab;
    public Transform obstaclePrefab;

    public int mapSizeX = 15;
    public int mapSizeY = 15;
    public float tileSize = 1;

    [Range(0, 1)]
    public float obstaclePercent = 0.1f;

    Transform[,] tileMap;
    Queue<Transform> shuffledOpenTiles;

    // Made in Start, so listeners that subscribe in Awake hear the event.
    void Start()
    {
        GenerateMap();
        if (OnGeneratedMap != null)
        {
            OnGeneratedMap();
        }
    }

    public void GenerateMap()
    {
        tileMap = new Transform[mapSizeX, mapSizeY];
        Transform mapHolder = new GameObject("Generated Map").transform;
        mapHolder.parent = transform;

        List<Transform> coordsToFill = new List<Transform>();
        for (int x = 0; x < mapSizeX; x++)
        {
            for (int y = 0; y < mapSizeY; y++)
            {
                Transform newTile = Instantiate(tilePrefab, CoordToPosition(x, y), Quaternion.identity);
                newTile.parent = mapHolder;
                tileMap[x, y] = newTile;
                coordsToFill.Add(newTile);
            }
        }

        // The centre tile stays open for the player.
        coordsToFill.Remove(tileMap[mapSizeX / 2, mapSizeY / 2]);
        Shuffle(coordsToFill);

        int obstacleCount = (int)(mapSizeX * mapSizeY * obstaclePercent);
        List<Transform> openTiles = new List<Transform>(coordsToFill);
        openTiles.Add(tileMap[mapSizeX / 2, mapSizeY / 2]);
        for (int i = 0; i < obstacleCount && i < coordsToFill.Count; i++)
        {
            Transform tile = coordsToFill[i];
            Transform newObstacle = Instantiate(obstaclePrefab, tile.position + Vector3.up * obstaclePrefab.localScale.y / 2, Quaternion.identity);
            newObstacle.parent = mapHolder;
            openTiles.Remove(tile);
        }

        Shuffle(openTiles);
        shuffledOpenTiles = new Queue<Transform>(openTiles);
    }

    void Shuffle(List<Transform> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            Transform temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    Vector3 CoordToPosition(int x, int y)
    {
        return new Vector3(-mapSizeX / 2f + 0.5f + x, 0, -mapSizeY / 2f + 0.5f + y) * tileSize;
    }

    // Each open tile in turn; the one handed out goes to the back of the queue.
    public Transform GetRandomOpenTile()
    {
        Transform randomTile = shuffledOpenTiles.Dequeue();
        shuffledOpenTiles.Enqueue(randomTile);
        return randomTile;
    }

    // The tile under a position, clamped to the map.
    public Transform GetTileFromPosition(Vector3 position)
    {
        int x = Mathf.RoundToInt(position.x / tileSize + (mapSizeX - 1) / 2f);
        int y = Mathf.RoundToInt(position.z / tileSize + (mapSizeY - 1) / 2f);
        x = Mathf.Clamp(x, 0, tileMap.GetLength(0) - 1);
        y = Mathf.Clamp(y, 0, tileMap.GetLength(1) - 1);
        return tileMap[x, y];
    }
}
