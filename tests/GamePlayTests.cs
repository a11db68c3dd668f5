/*
 * Plays the game through Launch: each test types command lines such as "UIManager.PlayGame" or
 * "wait 20" and then checks the active scene, PlayerPrefs, the printed output and the objects'
 * state. Launch resets the engine and clears preferences when it is built, so each test starts a
 * fresh game. Disposing it at the end of each using fails the test if any script threw.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class GamePlayTests
{
    /// <summary>
    /// Waiting 0.1 lets the scene load, which happens at the end of a frame, finish before the
    /// scene name is checked; before runs after preferences are cleared and before the first scene
    /// opens.
    /// </summary>
    static Launch Play(System.Action before = null)
    {
        Launch game = new Launch(before: before);
        game.Do("UIManager.PlayGame", "wait 0.1");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        return game;
    }

    /// <summary>
    /// First throws if no object has that name.
    /// </summary>
    static Animal Beast(string name) { return Engine.Objects.First(g => g.name == name).GetComponent<Animal>(); }

    [Fact]
    public void AnimalsWanderThenFleeOrChargeAndEndTheGame()
    {
        using Launch game = Play();
        Vector3 start = Beast("Bear").transform.position;
        Assert.True(Vector3.Distance(start, Beast("Bear").currTarget) <= 15);
        game.Do("wait 20");
        Assert.True(Vector3.Distance(start, Beast("Bear").transform.position) > 0.5f);
        Assert.True(Beast("Bear").GetComponent<Animation>().IsPlaying("walk"));

        game.Do("Animal.Alert true", "wait 1");
        Assert.True(Beast("Deer").GetComponent<Animation>().IsPlaying("run"));
        Assert.InRange(Beast("Rabbit").agent.speed, 0.5f, 1.5f);
        Assert.True(Beast("Rhino").GetComponent<Animation>().IsPlaying("run"));
        game.Do("wait 200");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
        game.Do("wait 3");
        Assert.Contains("Canvas/GameUp/Continue: button", game.Screen());
    }

    [Fact]
    public void CalmAnimalsStopAndIdleNearTheirTarget()
    {
        using Launch game = Play();
        game.Do("wait 240");
        Animal idle = Engine.Objects.Select(g => g.GetComponent<Animal>()).First(a => a != null && a.isStop);
        Assert.True(idle.GetComponent<Animation>().IsPlaying("idle"));
        Assert.Equal(0, idle.agent.speed);
    }

    [Fact]
    public void AnimalWithNoGroundInReachTriesAgainNextFrame()
    {
        using Launch game = new Launch();
        // Subscribed before PlayGame, so it lifts the rabbit 50 units when GamePlay loads; a
        // ground sample that reaches less than 50 then fails and gives infinity, which
        // currTarget.x is expected to hold.
        SceneManager.sceneLoaded += (scene, mode) => Beast("Rabbit").transform.position += Vector3.up * 50;
        game.Do("UIManager.PlayGame", "wait 1");
        Assert.Equal(Mathf.Infinity, Beast("Rabbit").currTarget.x);
    }

    [Fact]
    public void GameOverRunsOnceHoweverOftenStarted()
    {
        using Launch game = Play();
        int loads = 0;
        // Counted only from here, so the GamePlay load done by Play is left out; one load after
        // two starts shows that the second start did nothing.
        SceneManager.sceneLoaded += (scene, mode) => loads++;
        Animal bear = Beast("Bear");
        bear.StartCoroutine(GamePlayController.instance.OnGameOver());
        bear.StartCoroutine(GamePlayController.instance.OnGameOver());
        game.Do("wait 50");
        Assert.Equal(1, loads);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PlayerStartsAtASpawnPoint()
    {
        using Launch game = Play();
        Transform player = game.Find<FPSPlayer>().transform;
        Transform[] spawns = game.Find<PlayerPositionSwitcher>().randomPoints;
        // First throws unless the player stands exactly on a spawn point's position.
        Transform spawn = spawns.First(s => s.position == player.position);
        Assert.Equal(spawn.localEulerAngles, player.localEulerAngles);
    }

    [Fact]
    public void BulletCameraSlowsTimeMovesAndShowsTheHit()
    {
        using Launch game = Play();
        Bullet_Preset_Controller bullet = game.Find<Bullet_Preset_Controller>();
        GameObject cam = bullet.Cam;
        Assert.True(Time.timeScale < 0.1f && bullet.StartCam);
        game.Do("wait 2");
        Assert.True(cam.GetComponent<MotionBlur>().enabled);
        Vector3 before = cam.transform.position - bullet.transform.position;
        game.Do("wait 8");
        Assert.True(bullet.Explosion.activeSelf);
        Assert.Contains("Body", game.Output);
        Assert.True(Vector3.Distance(before, cam.transform.position - bullet.transform.position) > 0.01f);
        // Half speed once the hit is shown, then full speed six seconds later, when the bullet and
        // its camera are expected to be gone.
        Assert.Equal(0.5f, Time.timeScale);
        game.Do("wait 6");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(bullet == null && cam == null);
    }

    [Fact]
    public void EnemyBulletHitsThePlayerOnce()
    {
        using Launch game = Play();
        game.Do("wait 5");
        // Still 95 after five more seconds, so the bullet hit only once and has left the scene.
        Assert.Equal(95f, game.Find<FPSPlayer>().hitPoints);
        Assert.Null(game.Find<bulletNormal>());
        game.Do("wait 5");
        Assert.Equal(95f, game.Find<FPSPlayer>().hitPoints);
    }

    [Fact]
    public void ExplosiveDamagesByDistancePushesAndIsRemoved()
    {
        using Launch game = Play();
        game.Do("chickendeath.ApplyDamage 60");
        game.Do("wait 10");
        // The first 60 damage does not set the explosive off, so the breakable keeps 100.
        Assert.Equal(100f, game.Find<BreakableObject>().hitPoints);
        // A second 60 sets it off at (15, 0, -10): the breakable drops to 0, the character to 50,
        // and the breakable is pushed faster than 1 unit per second.
        game.Do("chickendeath.ApplyDamage 60", "wait 10");
        Assert.Contains("Explosion at (15.00, 0.00, -10.00)", game.Output);
        Assert.Equal(0f, game.Find<BreakableObject>().hitPoints);
        Assert.Equal(50f, game.Find<CharacterDamage>().hitPoints);
        Assert.True(game.Find<BreakableObject>().GetComponent<Rigidbody>().velocity.magnitude > 1);
        game.Do("wait 40");
        Assert.Null(game.Find<chickendeath>());
    }

    [Fact]
    public void WallBetweenShieldsFromTheBlast()
    {
        using Launch game = Play();
        // The wall's box spans z -12.75 to -12.25, just past the explosion at z -10; the character
        // behind it keeps 100, while the breakable still drops to 0.
        GameObject wall = new GameObject("Wall") { layer = 10 };
        wall.transform.position = new Vector3(15, 0, -12.5f);
        wall.AddComponent<BoxCollider>().size = new Vector3(3, 3, 0.5f);
        game.Do("chickendeath.ApplyDamage 100", "wait 10");
        Assert.Equal(0f, game.Find<BreakableObject>().hitPoints);
        Assert.Equal(100f, game.Find<CharacterDamage>().hitPoints);
    }

    [Fact]
    public void PooledExplosiveIsRecycled()
    {
        using Launch game = Play();
        chickendeath blast = game.Find<chickendeath>();
        // With pool index 1, the explosive is expected to be parked inactive under the pool with
        // 100 hit points, not destroyed.
        blast.objectPoolIndex = 1;
        game.Do("chickendeath.ApplyDamage 100", "wait 50");
        Assert.False(blast.gameObject.activeSelf);
        Assert.Equal(AzuObjectPool.instance.transform, blast.transform.parent);
        Assert.Equal(100f, blast.hitPoints);
    }

    [Fact]
    public void WeaponsFollowTheGunStoreAndSwitch()
    {
        using Launch game = Play(() => Launch.Prefs(("Rifle_CurrentGunName", "AK47")));
        PlayerWeapons weapons = game.Find<PlayerWeapons>();
        game.Do("GunSelectionScript.GunSelected", "wait 50");
        Assert.Equal(new[] { "AK47" }, weapons.weaponOrder.Where(w => w.activeSelf).Select(w => w.name));
        Assert.Equal(new[] { false, false, true, false, false, false, false }, weapons.hasWeapon);
        game.Do("InGameController.ChangeWeapon");
        Assert.Equal("Shotgun", weapons.weaponOrder[weapons.currentWeapon].name);
        game.Do("InGameController.changeWeaponToBazoka 0");
        Assert.True(weapons.weaponOrder.Single(w => w.activeSelf).name == "bazooka");
        game.Do("InGameController.SwitchBacktoWeapon", "wait 50");
        Assert.True(weapons.weaponOrder.Single(w => w.activeSelf).name == "Shotgun");
    }

    [Fact]
    public void TestingScenePrintsFromTheSingletonAndANewInstance()
    {
        using Launch game = new Launch();
        game.Do("load Testing", "wait 0.1");
        Assert.Contains("instance\nprintThisCall by instance\nprintThiscall by new instance\nprintThisCall by instance again\nprintThiscall by new instance agian", game.Output);
    }
}
