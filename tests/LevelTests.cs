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

    // Brings in enemies of the first wave far from the player and kills them.
    static void KillMore(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Object.Instantiate(Play.Find<Spawner>().waves[0].enemy, new Vector3(6, 0, 6), Quaternion.identity);
        }
        Play.Do("wait 0.02");
        foreach (Enemy enemy in Enemies().Where(e => e.transform.position.x > 5))
        {
            Kill(enemy);
        }
        Play.Do("wait 0.02");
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

    [Fact]
    public void EnemiesChaseLungeBleedDieAndLeaveTheRadar()
    {
        OpenLevel(1);
        Enemy enemy = WaitForEnemy(3);
        float far = Vector3.Distance(enemy.transform.position, Player().transform.position);
        Play.Do("wait 0.5");
        Assert.True(Vector3.Distance(enemy.transform.position, Player().transform.position) < far);
        Transform radar = Play.Named("Radar").transform;
        Assert.Equal(1, radar.childCount);
        Play.Do("wait 1.5");
        Assert.True(Player().health < 3);
        enemy.TakeHit(1, enemy.transform.position, Vector3.forward);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Blood Effect(Clone)" && p.transform.GetChild(0).GetComponent<ParticleSystem>().main.startColor == Color.red);
        enemy.TakeHit(1, enemy.transform.position, Vector3.forward);
        Animator animator = enemy.GetComponent<Animator>();
        Assert.Contains(new[] { "Death1", "Death2", "Death3", "Death4" }, n => animator.GetBool(Animator.StringToHash(n)));
        Assert.False(enemy.GetComponent<CapsuleCollider>().enabled);
        Play.Do("wait 0.04");
        Assert.Equal(0, radar.childCount);
        Play.Do("wait 2");
        Assert.True(enemy == null);
    }

    [Fact]
    public void PlayerHurtDropsHeartsAndDeathEndsTheGame()
    {
        Level(1);
        Play.Do("wait 0.1");
        Player player = Player();
        Animator heart3 = Play.Named("Heart3").GetComponent<Animator>();
        player.TakeHit(1, Vector3.zero, Vector3.forward);
        Assert.Contains(Animator.StringToHash("ReceiveDamage"), heart3.triggers);
        Assert.Contains("Android: getSystemService.vibrate(200)", Engine.LogLines);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Blood Effect(Clone)");
        player.TakeHit(1, Vector3.zero, Vector3.forward);
        player.TakeHit(1, Vector3.zero, Vector3.forward);
        Assert.Equal(1, PlayerPrefs.GetInt("playerDeath", 0));
        Play.Do("wait 1.6");
        Assert.Contains("Ads: interstitial requested (interstitial-unit)", Engine.LogLines);
        Assert.Null(Play.Named("Player"));
        Play.Do("wait 1.5");
        Assert.Equal(0.9f, Play.Named("Fade").GetComponent<Image>().color.a, 2);
        Assert.Contains("text Game Over Score: 0000000", Play.Show());
        Assert.Contains("button RestartWave", Play.Show());
    }

    [Fact]
    public void KillsScoreWithTheStreakAndEveryTenthHitGivesADiamond()
    {
        Level(1);
        Play.Do("wait 0.1");
        KillMore(3);
        // 20 + 30 + 40
        Assert.Equal(90, ScoreKeeper.Score);
        string shown = Play.Show();
        Assert.Contains("text Score UI: 0000090", shown);
        Assert.Contains("text Hits Text: 3", shown);
        Assert.Matches("slider Streak = (0.9[0-9]|1)\n", shown);
        KillMore(7);
        Play.Do("click PauseGame");
        Play.Do("click ReturnToMainMenu");
        Play.Do("wait 0.5");
        Assert.Equal(1, SaveAndLoadManager.Instance.Diamonds);
    }
}
