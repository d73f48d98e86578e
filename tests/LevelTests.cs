// The levels, through the host's scenes and commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the game's level scenes through the host and checks map building, waves, input, shooting,
/// enemies, pickups, portals, saving and menus. Each test seeds Random and starts a scene through
/// Level, then drives it with Play.Do commands such as wait, key, axis, down, up and click. It
/// reads the outcome from Play.Show text, Play.Find lookups, Engine.LogLines and PlayerPrefs.
/// Helpers reshape a level before its first wait: OpenLevel drops obstacles, and NoEnemies and
/// OneEnemyWaves retime the spawner's waves. Kill and KillMore end enemies by direct hits instead
/// of shooting, and WaitForEnemy and one flash check poll in loops instead of waiting a fixed time.
/// </summary>
public class LevelTests
{
    static void Level(int number)
    {
        // Seeding with the level number makes every draw from UnityEngine.Random repeat from run
        // to run, so fixed counts such as the 22 obstacles of level 2 can be asserted.
        UnityEngine.Random.InitState(number);
        Play.Start("Level" + number);
    }

    // A level with no obstacles in the way.
    static void OpenLevel(int number)
    {
        Level(number);
        // Set right after the scene starts and before any wait, so the test plays on a map with no
        // obstacles blocking movement or shots.
        Play.Find<MapGenerator>().obstaclePercent = 0;
    }

    // The living enemies.
    static Enemy[] Enemies() { return Object.FindObjectsOfType<Enemy>().Where(e => e.health > 0).ToArray(); }

    static Player Player() { return Play.Find<Player>(); }

    // Runs until an enemy is out, at most the given seconds.
    static Enemy WaitForEnemy(float seconds)
    {
        // Checks before each 0.1-second wait, so a 2-second limit gives about 20 waits; float
        // rounding can add one more. With no enemy by then, the result is null.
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
            // Uses the first wave's enemy prefab, placed at (6,0,6), away from the origin where
            // the player starts.
            Object.Instantiate(Play.Find<Spawner>().waves[0].enemy, new Vector3(6, 0, 6), Quaternion.identity);
        }
        // This short wait lets the new enemies come into play before they are hit.
        Play.Do("wait 0.02");
        // The x > 5 filter picks the enemies placed here, not wave enemies standing at x of 5 or
        // less.
        foreach (Enemy enemy in Enemies().Where(e => e.transform.position.x > 5))
        {
            Kill(enemy);
        }
        Play.Do("wait 0.02");
    }

    static void Kill(Enemy enemy)
    {
        // Ten damage: another test kills an enemy with two hits of 1, so a single call here is
        // enough.
        enemy.TakeHit(10, enemy.transform.position, Vector3.forward);
    }

    // Keeps the enemies away.
    static void NoEnemies()
    {
        foreach (Spawner.Wave wave in Play.Find<Spawner>().waves)
        {
            // A 100-second gap between spawns is longer than any wait in these tests.
            wave.timeBetweenSpawns = 100;
        }
    }

    // Makes the waves short: one enemy each, spawned at once.
    static void OneEnemyWaves()
    {
        foreach (Spawner.Wave wave in Play.Find<Spawner>().waves)
        {
            // One enemy per wave, so a single kill clears a wave.
            wave.enemyCount = 1;
            wave.timeBetweenSpawns = 0.1f;
        }
    }

    [Fact]
    public void MapIsGeneratedAndPortalsStandOnOpenTilesApart()
    {
        Level(2);
        Play.Do("wait 0.04");
        // The 0.04-second wait lets the generator build the map; the tile and obstacle counts hold
        // for the level-2 seed.
        Assert.Equal(225, Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name == "Tile(Clone)"));
        Obstacle[] obstacles = Object.FindObjectsOfType<Obstacle>();
        Assert.Equal(22, obstacles.Length);
        // No obstacle may stand on the centre tile at the origin.
        Assert.DoesNotContain(obstacles, o => Mathf.Abs(o.transform.position.x) < 0.1f && Mathf.Abs(o.transform.position.z) < 0.1f);
        Transform portalIn = Play.Find<StepTroughPortalIn>().transform;
        Transform portalOut = Play.Find<StepTroughPortalOut>().transform;
        Assert.True(Vector3.Distance(portalIn.position, portalOut.position) >= 10);
        // The entry portal floats at height 2, compared to 3 decimals, and no obstacle may share
        // its tile.
        Assert.Equal(2f, portalIn.position.y, 3);
        Assert.DoesNotContain(obstacles, o => Mathf.Abs(o.transform.position.x - portalIn.position.x) < 0.1f && Mathf.Abs(o.transform.position.z - portalIn.position.z) < 0.1f);
    }

    [Fact]
    public void WavesAnnounceSpawnOnFlashingTilesAndFollowEachOther()
    {
        Level(1);
        Play.Do("wait 0.1");
        string shown = Play.Show();
        // The scene named Level1 shows Level: 3; its totals appear as Wave 1 / 4 and Enemies: 3.
        Assert.Contains("text Wave Title: - Wave 1 / 4 -", shown);
        Assert.Contains("text Wave Enemy Count: Enemies: 3", shown);
        Assert.Contains("text Level Number: Level: 3", shown);
        Play.Do("wait 1.5");
        // By 1.5 seconds a spawn tile is flashing, seen as a tile whose colour is not white.
        Assert.Contains(Object.FindObjectsOfType<MeshRenderer>(), r => r.name == "Tile(Clone)" && r.material.color != Color.white);
        Enemy first = WaitForEnemy(2);
        Assert.NotNull(first);
        Kill(first);
        Play.Do("wait 0.04");
        // Killing one of the 3 leaves 2.
        Assert.Contains("text Enemies Remaining: 2", Play.Show());
        // The player has not moved: the next enemy comes on his tile, which flashes first.
        Renderer tile = Play.Find<MapGenerator>().GetTileFromPosition(Player().transform.position).GetComponent<Renderer>();
        bool flashed = false;
        // At most 100 waits of 0.02 seconds, that is 2 seconds, checking the colour after each
        // one.
        for (int i = 0; i < 100 && !flashed; i++)
        {
            Play.Do("wait 0.02");
            flashed = tile.material.color != Color.white;
        }
        Assert.True(flashed);
        // The other two enemies of wave 1; clearing them brings up wave 2.
        Kill(WaitForEnemy(2));
        Kill(WaitForEnemy(4));
        Play.Do("wait 0.04");
        Assert.Contains("text Wave Title: - Wave 2 / 4 -", Play.Show());
    }

    [Fact]
    public void ClearingTheLastWaveSavesAndLoadsTheNextLevel()
    {
        Level(1);
        OneEnemyWaves();
        // Each Tab moves on one wave, so three of them reach Wave 4 / 4.
        Play.Do("key Tab");
        Play.Do("key Tab");
        Play.Do("key Tab");
        Assert.Contains("text Wave Title: - Wave 4 / 4 -", Play.Show());
        Kill(WaitForEnemy(3));
        Play.Do("wait 0.02");
        // Clearing the last wave saves the Level1 flag and a score of 20, the value of one kill
        // without a streak, and logs the completion event.
        Assert.True(SaveAndLoadManager.Instance.Level1);
        Assert.Equal(20, SaveAndLoadManager.Instance.ScoreLevel3);
        Assert.Contains("Analytics: level3CompletedEvent level3Completed=1", Engine.LogLines);
        // The object named Pads is gone as soon as the level is won.
        Assert.Null(Play.Named("Pads"));
        Play.Do("wait 0.06");
        // The loading text shows a whole percentage from 1 to 99.
        Assert.Matches("text LoadingText: Loading: [1-9][0-9]? %", Play.Show());
        Vector3 stopped = Player().transform.position;
        // While the next level loads, movement input no longer moves the player: x stays the same
        // to 3 decimals.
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
        // Half a second at full Horizontal puts x between 2.2 and 2.6, so the speed is about 4.4
        // to 5.2 units a second.
        Assert.InRange(Player().transform.position.x, 2.2f, 2.6f);
        Play.Do("down Move 120 220");
        Play.Do("wait 0.5");
        Play.Do("up Move");
        // Pressing the Move stick at 120 220 for 0.5 seconds moves the player along +z by the same
        // amount.
        Assert.InRange(Player().transform.position.z, 2.2f, 2.6f);
        Play.Do("down Turn 880 20");
        Play.Do("wait 0.04");
        // Pressing Turn at 880 20 makes the player face 180 degrees, along -z, checked to 1
        // decimal.
        Assert.Equal(180f, Player().transform.eulerAngles.y, 1);
        Play.Do("up Turn");
        // The keyboard turn axis alone, at -1, turns the player to 270 degrees.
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
        // Level 3 holds z at 0, so the stick moves the player only along x.
        Assert.Equal(0f, Player().transform.position.z, 2);
        Play.Do("down Turn 780 120");
        Play.Do("wait 0.04");
        // Turn pressed at 780 120 makes the player face 270 degrees, along -x.
        Assert.Equal(270f, Player().transform.eulerAngles.y, 1);
    }

    [Fact]
    public void TouchPadLevelsTurnByPadAndTurnButton()
    {
        OpenLevel(4);
        Play.Do("wait 0.04");
        // Level 4 has no Turn stick but shows a crosshair.
        Assert.Null(Play.Named("Turn"));
        Assert.NotNull(Play.Named("Crosshair"));
        Play.Do("down TurnButton 800 280");
        Play.Do("up TurnButton");
        // A press and release of TurnButton turns the player to 180 degrees.
        Assert.Equal(180f, Player().transform.eulerAngles.y, 1);
        // Forward on the stick is where the player faces.
        Play.Do("axis Vertical 1");
        Play.Do("wait 0.5");
        // Facing 180 degrees, Vertical 1 moves the player toward -z, ending between -2.6 and -2.2
        // after 0.5 seconds.
        Assert.InRange(Player().transform.position.z, -2.6f, -2.2f);
    }

    [Fact]
    public void PlanetLevelMovesThePlayerAroundThePlanet()
    {
        Level(6);
        // Two seconds let the player settle on the planet.
        Play.Do("wait 2");
        Vector3 start = Player().transform.position;
        // Precision 0 rounds both sides, so any radius from 9.5 to 10.5 passes.
        Assert.Equal(10f, start.magnitude, 0);
        Play.Do("axis Horizontal 1");
        Play.Do("wait 1");
        Vector3 moved = Player().transform.position;
        Assert.Equal(10f, moved.magnitude, 0);
        // More than 2 units travelled in a second, while the radius stays about 10, shows movement
        // over the surface.
        Assert.True(Vector3.Distance(start, moved) > 2);
    }

    [Fact]
    public void HoldingTurnFiresPooledProjectilesAndShells()
    {
        OpenLevel(1);
        NoEnemies();
        Play.Do("wait 0.1");
        Enemy target = Object.Instantiate(Play.Find<Spawner>().waves[0].enemy, new Vector3(5, 0, 0), Quaternion.identity);
        // With its NavMeshAgent off, the enemy at (5,0,0) stays still in the line of fire.
        target.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        // The press at 980 120 aims toward the target along +x, and holding it keeps firing.
        Play.Do("down Turn 980 120");
        Play.Do("wait 0.7");
        Assert.True(target.health <= 0);
        // One kill scores 20.
        Assert.Equal(20, ScoreKeeper.Score);
        int flying = Object.FindObjectsOfType<Projectile>().Length;
        // After 0.7 seconds of fire, 1 to 4 projectiles are still flying and spent shells have
        // appeared.
        Assert.InRange(flying, 1, 4);
        Assert.NotEmpty(Object.FindObjectsOfType<Shell>());
        Play.Do("up Turn");
        Play.Do("wait 1.5");
        // 1.5 seconds after release, every projectile has ended.
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        // A shot that hit at once and comes round the pool again flies its own whole lifetime.
        Enemy block = Object.Instantiate(Play.Find<Spawner>().waves[0].enemy, new Vector3(-5, 0, 0), Quaternion.identity);
        PoolManager pool = PoolManager.Instance;
        GameObject shot = pool.ReuseObject(pool.prefabGO, block.transform.position, Quaternion.identity);
        shot.GetComponent<Projectile>().StartObject();
        // Fired from inside the enemy called block, the shot hits at once and is deactivated.
        Assert.False(shot.activeSelf);
        Play.Do("wait 0.5");
        for (int i = 0; i < pool.poolSize; i++)
        {
            // These poolSize shots start 5 units up, turned -90 degrees about x so they face
            // straight up and meet nothing.
            pool.ReuseObject(pool.prefabGO, Vector3.up * 5, Quaternion.Euler(-90, 0, 0)).GetComponent<Projectile>().StartObject();
        }
        Play.Do("wait 0.7");
        // Reused by the loop above, the first shot must still be active 0.7 seconds later.
        Assert.True(shot.activeSelf);
        Assert.Equal("Gun1(Clone)", Play.Find<Gun>().name);
        // Tab switches from Gun1 to Gun2.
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
        // The enemy closes in on the player within half a second.
        Assert.True(Vector3.Distance(enemy.transform.position, Player().transform.position) < far);
        Transform radar = Play.Named("Radar").transform;
        // One radar icon for the one living enemy.
        Assert.Equal(1, radar.childCount);
        Play.Do("wait 1.5");
        // Within another 1.5 seconds the enemy has hurt the player, who starts at 3.
        Assert.True(Player().health < 3);
        enemy.TakeHit(1, enemy.transform.position, Vector3.forward);
        // A first hit of 1 leaves the enemy alive and bleeding: a blood effect whose first child
        // starts red.
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Blood Effect(Clone)" && p.transform.GetChild(0).GetComponent<ParticleSystem>().main.startColor == Color.red);
        enemy.TakeHit(1, enemy.transform.position, Vector3.forward);
        Animator animator = enemy.GetComponent<Animator>();
        // The second hit kills: one of the four death bools is set and the collider turns off.
        Assert.Contains(new[] { "Death1", "Death2", "Death3", "Death4" }, n => animator.GetBool(Animator.StringToHash(n)));
        Assert.False(enemy.GetComponent<CapsuleCollider>().enabled);
        Play.Do("wait 0.04");
        // The radar icon goes within 0.04 seconds. The body is destroyed within 2 more seconds,
        // and after that it compares equal to null.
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
        // One hit sets ReceiveDamage on Heart3, logs a 200 ms vibration and spills blood.
        Assert.Contains(Animator.StringToHash("ReceiveDamage"), heart3.triggers);
        Assert.Contains("Android: getSystemService.vibrate(200)", Engine.LogLines);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Blood Effect(Clone)");
        player.TakeHit(1, Vector3.zero, Vector3.forward);
        player.TakeHit(1, Vector3.zero, Vector3.forward);
        // Three hits of 1 from full health kill the player, and the death is counted in
        // PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("playerDeath", 0));
        Play.Do("wait 1.6");
        // About 1.6 seconds after death, an interstitial ad is requested and the player object is
        // gone.
        Assert.Contains("Ads: interstitial requested (interstitial-unit)", Engine.LogLines);
        Assert.Null(Play.Named("Player"));
        Play.Do("wait 1.5");
        // 1.5 seconds more fade the screen to 0.9 alpha and show the game-over panel, with a
        // seven-digit score and a restart button.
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
        // The score is shown with seven digits.
        Assert.Contains("text Score UI: 0000090", shown);
        Assert.Contains("text Hits Text: 3", shown);
        // After three quick kills the streak slider is nearly full, between 0.90 and 1.
        Assert.Matches("slider Streak = (0.9[0-9]|1)\n", shown);
        // Seven more kills make ten in all.
        KillMore(7);
        Play.Do("click PauseGame");
        Play.Do("click ReturnToMainMenu");
        Play.Do("wait 0.5");
        // The diamond earned by the tenth hit shows in the save after the return to the menu.
        Assert.Equal(1, SaveAndLoadManager.Instance.Diamonds);
    }

    [Fact]
    public void ExtraHealthRestoresAHurtPlayerOnlyAndTheHearts()
    {
        OpenLevel(1);
        Play.Do("wait 0.1");
        Player player = Player();
        // The spawner's health pickup, placed 1.5 units up at x 3.
        GameObject pickup = Object.Instantiate(Play.Find<Spawner>().extraHealth, new Vector3(3, 1.5f, 0), Quaternion.identity);
        // At full health the player leaves it.
        player.transform.position = new Vector3(3, 0, 0);
        Play.Do("wait 0.1");
        // It is still there, because a player at full health does not take it.
        Assert.True(pickup != null);
        player.transform.position = Vector3.zero;
        Play.Do("wait 0.1");
        player.TakeHit(1, Vector3.zero, Vector3.forward);
        player.transform.position = new Vector3(3, 0, 0);
        Play.Do("wait 0.1");
        // Hurt down to 2, the player is restored to 3, the pickup is destroyed and Heart1 gets
        // RecoverHealth.
        Assert.Equal(3f, player.health);
        Assert.True(pickup == null);
        Assert.Contains(Animator.StringToHash("RecoverHealth"), Play.Named("Heart1").GetComponent<Animator>().triggers);
    }

    [Fact]
    public void ExplosiveTileHurtsOnceThenBursts()
    {
        OpenLevel(1);
        NoEnemies();
        // With no enemies, an explosive tile has appeared by 5.2 seconds.
        Play.Do("wait 5.2");
        TileAreaExplosion tile = Play.Find<TileAreaExplosion>();
        Assert.NotNull(tile);
        Player player = Player();
        float health = player.health;
        player.transform.position = tile.transform.position;
        Play.Do("wait 0.1");
        // Standing on it costs exactly 1 health, removes the tile and leaves a toxic explosion
        // effect.
        Assert.Equal(health - 1, player.health);
        Assert.True(tile == null);
        Assert.Contains(Object.FindObjectsOfType<ExplosionEffect>(), e => e.name == "Toxic Explosion Effect(Clone)");
    }

    [Fact]
    public void ShotObstaclePulsesExplodesHurtsAndReturnsOnRestart()
    {
        Level(1);
        NoEnemies();
        Play.Do("wait 0.1");
        // The obstacle nearest the origin; the player is then placed one unit beside it and one
        // unit below its centre.
        Obstacle obstacle = Object.FindObjectsOfType<Obstacle>().OrderBy(o => o.transform.position.magnitude).First();
        Vector3 scale = obstacle.transform.localScale;
        Player().transform.position = obstacle.transform.position + new Vector3(1, -1, 0);
        for (int i = 0; i < 3; i++)
        {
            // Three hits of 1, matching the full health of 3 that the restart restores.
            obstacle.TakeHit(1, obstacle.transform.position, Vector3.forward);
        }
        Play.Do("wait 0.5");
        // Half a second later the obstacle is pulsing, so its scale differs.
        Assert.NotEqual(scale, obstacle.transform.localScale);
        Play.Do("wait 2.6");
        // By 3.1 seconds it has blown up and hidden itself, taken 1 health from the nearby player
        // and shown the 2D explosion.
        Assert.False(obstacle.gameObject.activeSelf);
        Assert.Equal(2f, Player().health);
        Assert.Contains("Explosion 2D 1", Play.Show());
        // restartWave brings it back, active and at health 3.
        Play.Find<Spawner>().restartWave();
        Assert.True(obstacle.gameObject.activeSelf);
        Assert.Equal(3f, obstacle.health);
    }

    [Fact]
    public void PortalsCarryThePlayerAndSwapWhenTheOutPortalIsShot()
    {
        OpenLevel(2);
        Play.Do("wait 0.1");
        Transform portalIn = Play.Find<StepTroughPortalIn>().transform;
        Transform portalOut = Play.Find<StepTroughPortalOut>().transform;
        Vector3 exit = portalOut.position;
        Vector3 entry = portalIn.position;
        Player().transform.position = new Vector3(entry.x, 0, entry.z);
        Play.Do("wait 0.06");
        // Stepping onto the entry portal's tile puts the player at the exit within 0.06 seconds,
        // compared in x and z to 2 decimals.
        Assert.Equal(exit.x, Player().transform.position.x, 2);
        Assert.Equal(exit.z, Player().transform.position.z, 2);
        // The entry portal then moves elsewhere, still at least 10 units from the exit.
        Assert.NotEqual(entry, portalIn.position);
        Assert.True(Vector3.Distance(portalIn.position, portalOut.position) >= 10);
        Vector3 newEntry = portalIn.position;
        Player().transform.position = Vector3.zero;
        Play.Do("wait 0.06");
        // A pooled shot 1.5 units on the -z side of the exit portal, with identity rotation, is
        // expected to hit it.
        GameObject shot = PoolManager.Instance.ReuseObject(PoolManager.Instance.prefabGO, portalOut.position + new Vector3(0, 0, -1.5f), Quaternion.identity);
        shot.GetComponent<Projectile>().StartObject();
        Play.Do("wait 0.2");
        // Shooting the exit portal swaps the two portals' places.
        Assert.Equal(newEntry, portalOut.position);
        Assert.Equal(exit, portalIn.position);
        // On the planet the swapped portals stand upright where they now are.
        Level(6);
        Play.Do("wait 0.1");
        portalIn = Play.Find<StepTroughPortalIn>().transform;
        portalOut = Play.Find<StepTroughPortalOut>().transform;
        // A direct hit on the exit portal; afterwards each portal's up must match its direction
        // from the planet's centre, with a dot product of 1 to 3 decimals.
        portalOut.GetComponent<StepTroughPortalOut>().TakeHit(1, portalOut.position, Vector3.forward);
        Assert.Equal(1f, Vector3.Dot(portalIn.up, portalIn.position.normalized), 3);
        Assert.Equal(1f, Vector3.Dot(portalOut.up, portalOut.position.normalized), 3);
    }

    [Fact]
    public void RadarPlacesIconsAroundItFromThePlayersView()
    {
        OpenLevel(1);
        Enemy enemy = WaitForEnemy(3);
        enemy.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        // With its agent off, the enemy stays 3 units along +z while the radar updates.
        enemy.transform.position = new Vector3(0, 0, 3);
        Play.Do("wait 0.3");
        Transform radar = Play.Named("Radar").transform;
        Transform icon = radar.GetChild(0);
        // 3 units ahead, drawn twice as far, straight above the radar's centre.
        Assert.Equal(radar.position.x, icon.position.x, 1);
        Assert.Equal(radar.position.y + 6, icon.position.y, 1);
    }

    [Fact]
    public void PauseStopsTimeAndMusicButNotAfterGameOver()
    {
        Level(1);
        Play.Do("wait 0.1");
        // The start does not pause the level.
        Assert.False(Pause.IsPaused);
        Assert.Equal(1f, Time.timeScale);
        // The music is started by hand so that its pause and resume can be seen.
        AudioManager.Instance.musicSources[0].Play();
        Play.Do("key Escape");
        // Escape sets timeScale to 0 and pauses the music, and Time.time does not move over a
        // 1-second wait.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Pause.IsPaused);
        Assert.True(AudioManager.Instance.musicSources[0].isPaused);
        float time = Time.time;
        Play.Do("wait 1");
        Assert.Equal(time, Time.time);
        Play.Do("key Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(AudioManager.Instance.musicSources[0].isPlaying);
        // Three damage kills the player; 3.5 seconds later Escape neither pauses nor opens the
        // Pause Panel.
        Player().TakeHit(3, Vector3.zero, Vector3.forward);
        Play.Do("wait 3.5");
        Play.Do("key Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Named("Pause Panel"));
        // Back from the background after game over, the music plays on.
        Engine.ApplicationPause(true);
        Assert.True(AudioManager.Instance.musicSources[0].isPaused);
        Engine.ApplicationPause(false);
        Assert.True(AudioManager.Instance.musicSources[0].isPlaying);
    }

    [Fact]
    public void RestartAfterGameOverReplaysTheSameWave()
    {
        Level(1);
        // Tab moves to wave 2, and two streak kills score 20 + 30 = 50.
        Play.Do("key Tab");
        KillMore(2);
        Assert.Equal(50, ScoreKeeper.Score);
        Player().TakeHit(3, Vector3.zero, Vector3.forward);
        Play.Do("wait 3.5");
        Play.Do("click RestartWave");
        Play.Do("wait 0.04");
        string shown = Play.Show();
        // The same wave 2 starts over with the score at zero and the player back at the origin
        // with full health.
        Assert.Contains("text Wave Title: - Wave 2 / 4 -", shown);
        Assert.Contains("text Score UI: 0000000", shown);
        Assert.Contains("entity Player at (0.0, 0.", shown);
        Assert.Equal(3f, Player().health);
        // The stored wave is 1 for wave 2, so the index counts from 0.
        Assert.Equal(1, PlayerPrefs.GetInt("lastWaveActive", 0));
        Assert.Contains("Analytics: restart32Event restart32=1", Engine.LogLines);
    }

    [Fact]
    public void LevelOptionsOpenAndCloseAndTheMenuLoadsBack()
    {
        Level(1);
        Play.Do("wait 0.1");
        Play.Do("click PauseGame");
        Play.Do("click ShowOptionsMenu");
        Assert.Contains("slider Active3DSound", Play.Show());
        // Escape with the options open leaves the game paused.
        Play.Do("key Escape");
        Assert.True(Pause.IsPaused);
        Play.Do("click TurnOffOptionsMenu");
        Assert.DoesNotContain("slider Active3DSound", Play.Show());
        Play.Do("click ReturnToMainMenu");
        // Leaving for the menu restores timeScale to 1 at once.
        Assert.Equal(1f, Time.timeScale);
        Play.Do("wait 0.06");
        Assert.Matches("text LoadingText: Loading: [1-9][0-9]? %", Play.Show());
        Play.Do("wait 0.3");
        Assert.StartsWith("scene Menu", Play.Show());
    }

    [Fact]
    public void SmallPlanetSizesHoldsAndThrowsOffBodies()
    {
        Level(5);
        Play.Do("wait 0.04");
        Transform planet = Play.Find<FauxGravityAttractor>().transform;
        // Level 5's planet starts at scale 10 with the Planet1 material, and the player begins
        // 10.8 to 11.1 units up.
        Assert.Equal(10f, planet.localScale.x);
        Assert.Equal("Planet1", planet.GetComponent<Renderer>().sharedMaterial.name);
        Assert.InRange(Player().transform.position.y, 10.8f, 11.1f);
        Enemy enemy = WaitForEnemy(3);
        // Enemies appear at the same height, and within 0.5 seconds both bodies are held between
        // 9.5 and 11 from the centre.
        Assert.InRange(enemy.transform.position.magnitude, 10.8f, 11.1f);
        Play.Do("wait 0.5");
        Assert.InRange(Player().transform.position.magnitude, 9.5f, 11f);
        Assert.InRange(enemy.transform.position.magnitude, 9.5f, 11f);
        Kill(enemy);
        Quaternion turned = enemy.transform.rotation;
        Play.Do("wait 0.5");
        // A killed enemy is thrown out past 11 units and turns.
        Assert.True(enemy.transform.position.magnitude > 11);
        Assert.NotEqual(turned, enemy.transform.rotation);
        Play.Do("key Tab");
        // Wave 2 of 5 grows the planet to scale 11.
        Assert.Equal(11f, planet.localScale.x);
        Assert.Contains("text Wave Title: - Wave 2 / 5 -", Play.Show());
    }

    [Fact]
    public void CrosshairTurnsRedOnTargetsAndMainCrossHairHidesItself()
    {
        Level(4);
        Crosshair crosshair = Play.Find<Crosshair>();
        crosshair.DetectTargets(true);
        // With targets seen, the dot's red channel is at least 1, since Clamp01 caps anything
        // above it, and the crosshair loses its green.
        Assert.Equal(1f, Mathf.Clamp01(crosshair.dot.color.r));
        Assert.Equal(0f, crosshair.crosshair.color.g);
        crosshair.DetectTargets(false);
        // With no target, the dot goes back to white.
        Assert.Equal(Color.white, crosshair.dot.color);
        MainCrossHair main = new GameObject("Main Cross Hair").AddComponent<MainCrossHair>();
        Play.Do("wait 0.04");
        // A new MainCrossHair object deactivates itself within 0.04 seconds.
        Assert.False(main.gameObject.activeSelf);
    }

    [Fact]
    public void TutorialPlayerEquipsTheFirstGun()
    {
        Level(1);
        GameObject tutorial = new GameObject("Tutorial Player");
        GunController guns = tutorial.AddComponent<GunController>();
        guns.weaponHold = tutorial.transform;
        // A bare tutorial object gets a GunController with the player's gun list. PlayerTutorial1
        // must then equip Gun1 under weaponHold within 0.04 seconds.
        guns.allGuns = Player().GetComponent<GunController>().allGuns;
        tutorial.AddComponent<PlayerTutorial1>();
        Play.Do("wait 0.04");
        Assert.Equal("Gun1(Clone)", guns.weaponHold.GetChild(0).name);
    }

    [Fact]
    public void ReloadKeyStopsFiringForTheReloadTime()
    {
        OpenLevel(1);
        NoEnemies();
        Play.Do("wait 0.1");
        Play.Do("down Turn 980 120");
        Play.Do("up Turn");
        // A tap fires; 1.2 seconds let its projectiles end.
        Play.Do("wait 1.2");
        Play.Do("key R");
        Play.Do("down Turn 980 120");
        Play.Do("wait 0.5");
        // After R, holding fire gives no projectile for 0.5 seconds but does by 1.1 seconds, so
        // the reload time lies between the two.
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        Play.Do("wait 0.6");
        Assert.NotEmpty(Object.FindObjectsOfType<Projectile>());
    }

    [Fact]
    public void PlanetBulletsBendAroundThePlanet()
    {
        Level(5);
        Play.Do("wait 1");
        // On the planet level, the TouchPadButton press fires.
        Play.Do("down TouchPadButton 900 100");
        Play.Do("wait 0.5");
        Projectile[] flying = Object.FindObjectsOfType<Projectile>();
        Assert.NotEmpty(flying);
        // A straight shot from the surface would be some 15 units out by now.
        Assert.All(flying, p => Assert.InRange(p.transform.position.magnitude, 9f, 12.5f));
    }

    [Fact]
    public void SideOnLevelMovesTheOutPortalASecondAfterThePlayerComesThrough()
    {
        OpenLevel(3);
        NoEnemies();
        Play.Do("wait 0.1");
        Transform portalIn = Play.Find<StepTroughPortalIn>().transform;
        Transform portalOut = Play.Find<StepTroughPortalOut>().transform;
        Vector3 exit = portalOut.position;
        Player().transform.position = new Vector3(portalIn.position.x, 0, portalIn.position.z);
        Play.Do("wait 0.5");
        // The exit portal stays put 0.5 seconds after the player enters, and has moved by 1.1
        // seconds.
        Assert.Equal(exit, portalOut.position);
        Play.Do("wait 0.6");
        Assert.NotEqual(exit, portalOut.position);
        // Its new place is still at least 10 units from the entry portal.
        Assert.True(Vector3.Distance(portalIn.position, portalOut.position) >= 10);
    }
}
