// Jobs 15–32, 34 and 35: the levels, through the host's scenes and commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    static void Level(int number)
    {
        UnityEngine.Random.InitState(number);
        Play.Start("Level" + number);
    }

    // A level with no obstacles in the way.
    static void OpenLevel(int number)
    {
        Level(number);
        Play.Find<MapGenerator>().obstaclePercent = 0;
    }

    // The living enemies.
    static Enemy[] Enemies() { return Object.FindObjectsOfType<Enemy>().Where(e => e.health > 0).ToArray(); }

    static Player Player() { return Play.Find<Player>(); }

    // Runs until an enemy is out, at most the given seconds.
    static Enemy WaitForEnemy(float seconds)
    {
        for (float t = 0; t < seconds && Enemies().Length == 0; t += 0.1f)
        {
            Play.Do("wait 0.1");
        }
        return Enemies().FirstOrDefault();
    }

    // The Turn joystick's screen point for a flat aiming direction.
    static string TurnPoint(Vector3 direction)
    {
        Vector3 d = new Vector3(direction.x, 0, direction.z).normalized;
        return (980 + (d.x - 1) * 100).ToString("0") + " " + (20 + (d.z + 1) * 100).ToString("0");
    }

    static void Kill(Enemy enemy)
    {
        enemy.TakeHit(10, enemy.transform.position, Vector3.forward);
    }

    // Makes the waves short: one enemy each, spawned at once.
    static void OneEnemyWaves()
    {
        foreach (Spawner.Wave wave in Play.Find<Spawner>().waves)
        {
            wave.enemyCount = 1;
            wave.timeBetweenSpawns = 0.1f;
        }
    }

    [Fact]
    public void MapIsGeneratedAndPortalsStandOnOpenTilesApart()
    {
        Level(2);
        Play.Do("wait 0.04");
        Assert.Equal(225, Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name == "Tile(Clone)"));
        Obstacle[] obstacles = Object.FindObjectsOfType<Obstacle>();
        Assert.Equal(22, obstacles.Length);
        Assert.DoesNotContain(obstacles, o => Mathf.Abs(o.transform.position.x) < 0.1f && Mathf.Abs(o.transform.position.z) < 0.1f);
        Transform portalIn = Play.Find<StepTroughPortalIn>().transform;
        Transform portalOut = Play.Find<StepTroughPortalOut>().transform;
        Assert.True(Vector3.Distance(portalIn.position, portalOut.position) >= 10);
        Assert.Equal(2f, portalIn.position.y, 3);
        Assert.DoesNotContain(obstacles, o => Mathf.Abs(o.transform.position.x - portalIn.position.x) < 0.1f && Mathf.Abs(o.transform.position.z - portalIn.position.z) < 0.1f);
    }

    [Fact]
    public void WavesAnnounceSpawnOnFlashingTilesAndFollowEachOther()
    {
        Level(1);
        Play.Do("wait 0.1");
        string shown = Play.Show();
        Assert.Contains("text Wave Title: - Wave 1 / 4 -", shown);
        Assert.Contains("text Wave Enemy Count: Enemies: 3", shown);
        Assert.Contains("text Level Number: Level: 3", shown);
        Play.Do("wait 1.5");
        Assert.Contains(Object.FindObjectsOfType<MeshRenderer>(), r => r.name == "Tile(Clone)" && r.material.color != Color.white);
        Enemy first = WaitForEnemy(2);
        Assert.NotNull(first);
        Kill(first);
        Play.Do("wait 0.04");
        Assert.Contains("text Enemies Remaining: 2", Play.Show());
        // The player has not moved: the next enemy comes on his tile.
        Enemy second = null;
        for (int i = 0; i < 100 && second == null; i++)
        {
            Play.Do("wait 0.02");
            second = Enemies().FirstOrDefault(e => e != first);
        }
        Assert.True(new Vector2(second.transform.position.x, second.transform.position.z).magnitude < 0.5f);
        foreach (Enemy e in Enemies())
        {
            Kill(e);
        }
        Enemy third = WaitForEnemy(4);
        Kill(third);
        Play.Do("wait 0.04");
        Assert.Contains("text Wave Title: - Wave 2 / 4 -", Play.Show());
    }

    [Fact]
    public void ClearingTheLastWaveSavesAndLoadsTheNextLevel()
    {
        Level(1);
        OneEnemyWaves();
        Play.Do("key Tab");
        Play.Do("key Tab");
        Play.Do("key Tab");
        Assert.Contains("text Wave Title: - Wave 4 / 4 -", Play.Show());
        Kill(WaitForEnemy(3));
        Play.Do("wait 0.02");
        Assert.True(SaveAndLoadManager.Instance.Level1);
        Assert.Equal(20, SaveAndLoadManager.Instance.ScoreLevel3);
        Assert.Contains("Analytics: level3CompletedEvent level3Completed=1", Engine.LogLines);
        Assert.Null(Play.Named("Pads"));
        Play.Do("wait 0.06");
        Assert.Matches("text LoadingText: Loading: [1-9][0-9]? %", Play.Show());
        Vector3 stopped = Player().transform.position;
        Play.Do("axis Horizontal 1");
        Play.Do("wait 0.06");
        Assert.Equal(stopped.x, Player().transform.position.x, 3);
        Play.Do("wait 0.3");
        Assert.StartsWith("scene Level4", Play.Show());
    }

    [Fact]
    public void KeyboardAndJoysticksMoveAndAimThePlayer()
    {
        OpenLevel(1);
        Play.Do("axis Horizontal 1");
        Play.Do("wait 0.5");
        Play.Do("axis Horizontal 0");
        Assert.InRange(Player().transform.position.x, 2.2f, 2.6f);
        Play.Do("down Move 120 220");
        Play.Do("wait 0.5");
        Play.Do("up Move");
        Assert.InRange(Player().transform.position.z, 2.2f, 2.6f);
        Play.Do("down Turn 880 20");
        Play.Do("wait 0.04");
        Assert.Equal(180f, Player().transform.eulerAngles.y, 1);
        Play.Do("up Turn");
        Play.Do("axis HorizontalTurn -1");
        Play.Do("wait 0.04");
        Assert.Equal(270f, Player().transform.eulerAngles.y, 1);
    }

    [Fact]
    public void SideOnLevelMovesAndAimsSidewaysOnly()
    {
        OpenLevel(3);
        Play.Do("down Move 220 220");
        Play.Do("wait 0.5");
        Play.Do("up Move");
        Assert.InRange(Player().transform.position.x, 2.2f, 2.6f);
        Assert.Equal(0f, Player().transform.position.z, 2);
        Play.Do("down Turn 780 120");
        Play.Do("wait 0.04");
        Assert.Equal(270f, Player().transform.eulerAngles.y, 1);
    }

    [Fact]
    public void TouchPadLevelsTurnByPadAndTurnButton()
    {
        OpenLevel(4);
        Play.Do("wait 0.04");
        Assert.Null(Play.Named("Turn"));
        Assert.NotNull(Play.Named("Crosshair"));
        Play.Do("down TurnButton 800 280");
        Play.Do("up TurnButton");
        Assert.Equal(180f, Player().transform.eulerAngles.y, 1);
        // Forward on the stick is where the player faces.
        Play.Do("axis Vertical 1");
        Play.Do("wait 0.5");
        Assert.InRange(Player().transform.position.z, -2.6f, -2.2f);
    }

    [Fact]
    public void PlanetLevelMovesThePlayerAroundThePlanet()
    {
        Level(6);
        Play.Do("wait 2");
        Vector3 start = Player().transform.position;
        Assert.Equal(10f, start.magnitude, 0);
        Play.Do("axis Horizontal 1");
        Play.Do("wait 1");
        Vector3 moved = Player().transform.position;
        Assert.Equal(10f, moved.magnitude, 0);
        Assert.True(Vector3.Distance(start, moved) > 2);
    }

    [Fact]
    public void HoldingTurnFiresPooledProjectilesAndShells()
    {
        Level(1);
        Play.Do("wait 0.1");
        Play.Do("down Turn 980 120");
        Play.Do("wait 0.5");
        int flying = Object.FindObjectsOfType<Projectile>().Length;
        Assert.InRange(flying, 2, 4);
        Assert.NotEmpty(Object.FindObjectsOfType<Shell>());
        Assert.Contains(Object.FindObjectsOfType<Projectile>(), p => p.transform.position.x > 3);
        Play.Do("up Turn");
        Play.Do("wait 1.5");
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        Assert.Equal("Gun1(Clone)", Play.Find<Gun>().name);
        Play.Do("key Tab");
        Assert.Equal("Gun2(Clone)", Play.Find<Gun>().name);
    }
}
