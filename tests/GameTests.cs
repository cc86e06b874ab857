// One test for each job of the game, then the rules they rest on: through the level as Program builds it,
// with input as a player sets it.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a fresh level and drives it through text commands. Time.timeScale and Input are
/// static and shared, so the assembly turns off parallel test runs.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new GameTests for every test, so no state carries over through this field.
    /// </summary>
    readonly Level level = new Level();

    /// <summary>
    /// Each line goes through Program.Command in the order given, just as a player's typed commands
    /// would.
    /// </summary>
    void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Command(level, line);
        }
    }

    Vector3 PlayerPosition => level.player.transform.position;
    Vector2 PlayerVelocity => level.player.GetComponent<Rigidbody2D>().velocity;
    /// <summary>
    /// Null while the result screen is hidden, so a missing result and an empty text are told
    /// apart.
    /// </summary>
    string Result => level.gameManager.resultScreen.activeSelf ? level.gameManager.resultText.text : null;

    [Fact]
    public void MovesWithTheAxes()
    {
        Play("move 1 0", "wait 1");
        // One second at full axis moves the player between 2.5 and 3 units.
        Assert.InRange(PlayerPosition.x, 2.5f, 3f);
        Assert.Equal(0f, PlayerPosition.y);
    }

    [Fact]
    public void AimsAtTheMouseAndTheCameraFollows()
    {
        Play("aim 0 5", "wait 0.1");
        Assert.InRange(level.gun.projectileSpawn.up.y, 0.99f, 1f);
        Play("move 1 0", "wait 1");
        // The camera has moved right, but not past the player.
        Assert.InRange(level.mainCamera.transform.position.x, 1f, PlayerPosition.x);
    }

    [Fact]
    public void ChargesAndFiresTheMainShot()
    {
        // Aiming left and charging for 1 s leaves the meter near 80, giving a shot of scale 2 to
        // 2.5 and mass 13 to 15.
        Play("aim -10 0", "press 0", "wait 1");
        GameObject shot = GameObject.FindWithTag("projectile");
        Assert.InRange(shot.transform.localScale.x, 2f, 2.5f);
        Assert.InRange(shot.GetComponent<Rigidbody2D>().mass, 13f, 15f);
        Assert.True(level.gun.GetComponent<LineRenderer>().enabled);
        Assert.InRange(level.gun.bulletMeter, 79f, 81f);
        Assert.InRange(GameObject.Find("BulletMeter").GetComponent<Image>().fillAmount, 0.79f, 0.81f);
        Play("release 0", "wait 0.1");
        // The shot flies left and the recoil pushes the player right.
        Assert.True(shot.GetComponent<Rigidbody2D>().velocity.x < -7f);
        Assert.True(PlayerVelocity.x > 1.5f);
        // The text rounds the speed to one decimal, for example 2.34 becomes "2.3m/s".
        Assert.Equal(Mathf.Round(PlayerVelocity.magnitude * 10f) / 10f + "m/s", level.gun.speedcounter.text);
        Assert.False(level.gun.GetComponent<LineRenderer>().enabled);
        Play("wait 3");
        // Unity's == reports a destroyed object as null, so the shot is gone after 3 s.
        Assert.True(shot == null);
        Assert.InRange(level.gun.bulletMeter, 99.9f, 100f);
    }

    [Fact]
    public void PicksUpEachPowerup()
    {
        // Walking down meets a pickup about every 1.4 s, at y = -4, -8, -12 and -16.
        Play("move 0 -1", "wait 1.3");
        Assert.True(level.gun.hydraMode && level.hydraHeads[0].activeSelf && !level.hydraHeads[1].activeSelf);
        Play("wait 1.4");
        // The head guns take on the mode as well.
        Assert.True(level.gun.reverseRecoilMode && level.hydraHeads[0].GetComponentInChildren<ChargeBlast>().reverseRecoilMode);
        Play("wait 1.4");
        // Taking the black hole clears reverse recoil.
        Assert.True(level.gun.blackHoleMode && !level.gun.reverseRecoilMode);
        Play("wait 1.4");
        Assert.True(level.gun.giantMode && level.gun.altFireUnlocked);
        Assert.Equal(1.5f, level.player.transform.localScale.x);
        Assert.Equal(2f, level.player.GetComponent<Rigidbody2D>().mass);
        // A head's gun fires together with the main one.
        Play("move 0 0", "press 0", "wait 0.5");
        Assert.True(level.hydraHeads[0].GetComponentInChildren<ChargeBlast>().isProjectileSpawned);
    }

    [Fact]
    public void AltFiresInReverseRecoilMode()
    {
        // 2.6 s collects hydra and recoil. The player turns green while the alt shot charges.
        Play("move 0 -1", "wait 2.6", "move 0 0", "wait 1", "aim 0 20", "press 1", "wait 1");
        Assert.Equal(Color.green, level.player.GetComponent<SpriteRenderer>().color);
        Play("release 1", "wait 0.02");
        // Reverse recoil aimed up pushes the player down faster than 6 while the shot drifts
        // slowly up.
        Assert.True(PlayerVelocity.y < -6f);
        Assert.InRange(GameObject.FindWithTag("projectile").GetComponent<Rigidbody2D>().velocity.y, 0.5f, 1.5f);
    }

    [Fact]
    public void AltFiresABlackHoleThatPulls()
    {
        Play("move 0 -1", "wait 4", "move 0 0", "wait 1", "aim 20 -13", "press 1", "wait 1");
        // One second of alt charge leaves the meter near 60.
        Assert.InRange(level.gun.bulletMeter, 59f, 61f);
        Play("release 1", "wait 2");
        // The enemy, patrolling at x 8 to 12, is pulled left toward the black hole.
        Assert.True(level.enemy.GetComponent<Rigidbody2D>().velocity.x < -1f);
    }

    [Fact]
    public void FiresTheBeamAfterEnoughKnockOuts()
    {
        // Two calls are not enough to arm BEAMMode; the third one arms it.
        level.gameManager.BeamCharge();
        level.gameManager.BeamCharge();
        Assert.False(level.gun.BEAMMode);
        level.gameManager.BeamCharge();
        Assert.True(level.gun.BEAMMode);
        Play("move 0 1", "wait 2", "move 0 0", "wait 1", "aim 0 20", "press 1", "wait 5.5");
        Assert.Equal(0f, level.gun.bulletMeter);
        Play("release 1", "wait 3.5");
        // The beam pushes the boss above y 20, and afterwards the mode and its instance are
        // cleared.
        Assert.True(level.boss.transform.position.y > 20f);
        Assert.InRange(level.gun.bulletMeter, 99.9f, 100f);
        Assert.False(level.gun.BEAMMode || level.gun.isProjectileSpawned);
        Assert.True(GameObject.Find("BEAM(Clone)") == null);
    }

    [Fact]
    public void TheHudShowsModeAndAugment()
    {
        Play("wait 0.1");
        // The defaults are a blue mode and an augment with alpha 0.
        Assert.Equal(Color.blue, level.hud.modeIndicator.color);
        Assert.Equal(0f, level.hud.augmentIndicator.color.a);
        Play("move 0 -1", "wait 2.6");
        Assert.Equal(Color.green, level.hud.modeIndicator.color);
        Assert.Equal(Color.magenta, level.hud.augmentIndicator.color);
    }

    [Fact]
    public void AnEnemyPatrolsSeesChargesAndFires()
    {
        // From (8, -6) toward (8, -12), the enemy is near y -7 after 1 s.
        Play("wait 1");
        Assert.InRange(level.enemy.transform.position.y, -7.1f, -6.9f);
        Play("move 1 -1", "wait 1.8", "move 0 0", "wait 0.5");
        EnemyChargeBlast blast = level.enemy.GetComponentInChildren<EnemyChargeBlast>();
        Assert.True(level.enemy.GetComponent<EnemyAI>().TrackPlayer);
        Assert.True(blast.GetComponent<LineRenderer>().enabled);
        // The enemy's charging shot stays between mass 3 and 15.
        Assert.InRange(GameObject.Find("EnemyBullet(Clone)").GetComponent<Rigidbody2D>().mass, 3f, 15f);
        Play("wait 4");
        Assert.True(GameObject.Find("EnemyBullet(Clone)").GetComponent<EnemyBullet>().firebulletCheck);
    }

    [Fact]
    public void AKnockedOutEnemyDiesAndTheLevelIsWon()
    {
        // A 2 s shot at the enemy's path knocks it out. With no enemy left, the level is won and
        // time stops.
        Play("aim 8 -8.5", "press 0", "wait 2", "release 0", "wait 2.5");
        Assert.True(level.enemy == null);
        Assert.Equal("You Win!", Result);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ThePlayerFallingOutLoses()
    {
        // About 2.75 units a second carries the player past the arena edge at x 20 within 8 s.
        Play("move 1 0", "wait 8");
        Assert.True(level.player == null);
        Assert.Equal("You Lose!", Result);
    }

    [Fact]
    public void ReachingTheExitWins()
    {
        Play("move -1 0", "wait 3.5");
        Assert.Equal("You Win!", Result);
    }

    [Fact]
    public void TheTowerStartsTheBossFight()
    {
        // Reaching the tower at y 10 swaps the cameras and freezes the player.
        Play("move 0 1", "wait 3", "move 0 0", "wait 1");
        Assert.True(level.cutsceneCamera.enabled && !level.mainCamera.enabled);
        Assert.Equal(0f, PlayerVelocity.magnitude);
        Play("wait 4");
        // The tests expect the boss to stand at scale 2 and to attack during the intro.
        Assert.Equal(2f, level.boss.transform.localScale.x);
        Assert.True(level.boss.GetComponent<BossChargeAttack>().enabled);
        Play("wait 5");
        // About 9 s after the intro starts, the main camera and the boss AI return.
        Assert.True(level.mainCamera.enabled && level.boss.GetComponent<BossAI>().enabled);
        Vector3 start = level.boss.transform.position;
        Play("wait 5");
        Assert.NotEqual(start.x, level.boss.transform.position.x);
        GameObject shot = GameObject.Find("EnemyBullet(Clone)") ?? GameObject.Find("BossBlackHole(Clone)");
        Assert.InRange(shot.GetComponent<Rigidbody2D>().mass, 3f, 15f);
    }

    [Fact]
    public void ShotsThatHitTheBossShrinkItAndRefillTheMeter()
    {
        Play("aim 0 16", "press 0", "wait 2", "release 0", "wait 1.2");
        // One hit shrinks the boss from 1 to 0.95 and refills the meter.
        Assert.Equal(0.95f, level.boss.transform.localScale.x, 3);
        Assert.InRange(level.gun.bulletMeter, 99.9f, 100f);
    }

    [Fact]
    public void TypingNatMakesThePlayerInvincibleForAWhile()
    {
        // Mass 1000000 and the invincible sprite keep the player alive past x 21. About 20 s after
        // the cheat it lapses and the fall counts.
        Play("type nat", "move 1 0", "wait 9");
        Assert.True(level.player.GetComponent<IamINVINCIBLE>().invincibleActive);
        Assert.Equal(1000000f, level.player.GetComponent<Rigidbody2D>().mass);
        Assert.Same(level.hud.natvincible, level.hud.modeIndicator.sprite);
        Assert.True(PlayerPosition.x > 21f && Result == null);
        Play("wait 11.5");
        Assert.Equal("You Lose!", Result);
    }

    [Fact]
    public void TypingNukeBlastsBodiesAway()
    {
        // The priming clip plays while the nuke goes off. The nuke's copy is gone by 7.5 s and the
        // enemy shortly after.
        Play("type nuke", "wait 7.5");
        Assert.True(level.player.GetComponent<AudioSource>().isPlaying);
        Assert.True(GameObject.Find("Nuke(Clone)") == null);
        Play("wait 1");
        Assert.True(level.enemy == null);
        Assert.Equal("You Win!", Result);
    }

    [Fact]
    public void TheSpawnersBringEnemiesPowerupsAndObstacles()
    {
        // With intervals of 8, 12 and 16 s, 16.1 s gives 2 powerups, 1 obstacle and 1 spawned
        // enemy. The placed enemy makes the second Enemy tag.
        Play("wait 16.1");
        Assert.Equal(2, GameObject.Find("Powerups").transform.childCount);
        Assert.Equal(1, GameObject.Find("Obstacles").transform.childCount);
        Assert.Equal(1, GameObject.Find("Enemies").transform.childCount);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
    }

    [Fact]
    public void ATinyShotLastsTwiceAsLongBeforeItsRefund()
    {
        // A 0.4 s charge costs about 7.5 of the meter. It is still out at 3.2 s and refunded by
        // 6.2 s.
        Play("aim -10 0", "press 0", "wait 0.4", "release 0", "wait 3.2");
        Assert.InRange(level.gun.bulletMeter, 92f, 93f);
        Play("wait 3");
        Assert.InRange(level.gun.bulletMeter, 99.9f, 100f);
    }

    [Fact]
    public void AnEmptyMeterFiresAtOnceAndLocksTheGun()
    {
        // Holding for 3.1 s leaves no shot held.
        Play("aim -10 0", "press 0", "wait 3.1");
        Assert.False(level.gun.isProjectileSpawned);
        Play("release 0", "press 0", "wait 2.1");
        Assert.Equal(0f, level.gun.bulletMeter);
        // Pressing again with the meter at 0 locks the gun, and a new press fires nothing.
        Assert.False(level.gun.canFire || level.gun.isProjectileSpawned);
        Play("release 0", "press 0", "wait 0.1");
        Assert.False(level.gun.isProjectileSpawned);
        Play("release 0", "wait 1");
        // One second after release, the meter is back near 60 and the gun can fire.
        Assert.InRange(level.gun.bulletMeter, 60f, 61f);
        Assert.True(level.gun.canFire);
    }

    [Fact]
    public void AnyOtherPowerupLocksAltFire()
    {
        Play("move 0 -1", "wait 2.6", "move 0 0", "wait 1");
        // Any other Interactable trigger at the player is picked up and destroyed, and it locks
        // alt fire on every gun.
        var other = new GameObject("Other") { layer = LayerMask.NameToLayer("Interactable") };
        other.AddComponent<BoxCollider2D>().isTrigger = true;
        other.transform.position = PlayerPosition;
        Play("wait 0.1", "press 1", "wait 0.5");
        Assert.False(level.gun.altFireUnlocked || level.hydraHeads[0].GetComponentInChildren<ChargeBlast>().altFireUnlocked);
        Assert.False(level.gun.isProjectileSpawned);
        Assert.True(other == null);
    }

    [Fact]
    public void InvincibilityEndsThenCoolsDown()
    {
        // After 20 s the effect has ended: mass is back to 1, the normal sprite is restored and
        // death is re-enabled.
        Play("type nat", "wait 1", "type nat", "wait 19");
        IamINVINCIBLE invincible = level.player.GetComponent<IamINVINCIBLE>();
        Assert.False(invincible.invincibleActive);
        Assert.Equal(1f, level.player.GetComponent<Rigidbody2D>().mass);
        Assert.NotSame(invincible.InvincibleSprite, invincible.playerSprite.sprite);
        Assert.True(invincible.death.enabled);
        // A nat typed 4 s later does nothing. One typed a second after that works.
        Play("type nat", "wait 4");
        Assert.False(invincible.invincibleActive);
        Play("wait 1", "type nat");
        Assert.True(invincible.invincibleActive);
    }

    [Fact]
    public void TheBossShrinksNoSmallerThanHalfAndThenGivesNoRefund()
    {
        // From 0.52, a step of 0.05 would give 0.47, so the scale stops at 0.5 and the meter is
        // not refunded.
        level.boss.transform.localScale = new Vector3(0.52f, 0.52f, 0.52f);
        Play("aim 0 16", "press 0", "wait 2", "release 0", "wait 1.2");
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), level.boss.transform.localScale);
        Assert.InRange(level.gun.bulletMeter, 60f, 61f);
    }

    [Fact]
    public void NoWinWhileAnEnemyIsLeft()
    {
        // CheckWin shows nothing while the placed enemy remains, and shows "You Win!" once it is
        // destroyed.
        level.gameManager.StartCoroutine(level.gameManager.CheckWin());
        Play("wait 0.1");
        Assert.Null(Result);
        Object.Destroy(level.enemy);
        Play("wait 0.02");
        level.gameManager.StartCoroutine(level.gameManager.CheckWin());
        Play("wait 0.1");
        Assert.Equal("You Win!", Result);
    }
}
