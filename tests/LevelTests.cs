/*
 * Drives the level gameplay components through scripted frames and asserts their visible state.
 * The behaviours covered are battery pickups with checkpoint and death rollback, key-and-door
 * completion that saves progress, the completed menu's next-level and ad rules, and keeping the
 * best battery count. It also covers camera damping and shake, patrolling and chasing heads,
 * turret fire, saws, chains, ropes and the older battery counter. Each test builds its objects,
 * runs Engine.Frame so components start, then acts through Touch, Hit or EventAggregator
 * publishes. Tuple assertions check several values at once.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void J8_BatteriesCount_ACheckpointSecuresThem_ADeathRollsBack()
    {
        Add<Manager>();
        GameObject hero = Hero();
        var batteries = new BatteryController[3];
        var icons = new Image[3];
        var full = new Sprite();
        for (int i = 0; i < 3; i++)
        {
            // Each battery gets a collider, renderer and audio source because the test later reads
            // the renderer and collider enabled flags after a pickup.
            batteries[i] = Obj("Battery", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioSource)).AddComponent<BatteryController>();
            var icon = Add<HUDBatteryController>(typeof(Image));
            // HUD icon indexes run from 1 while the arrays are 0-based, so icons[0] belongs to
            // Index 1 and batteries[0].
            icon.Index = i + 1;
            icon.BatteryComleted = full;
            icons[i] = icon.GetComponent<Image>();
        }
        // One frame lets every component initialise before any touch is simulated.
        Engine.Frame();
        BatteryController a = batteries[0], c = batteries[2];
        // A touch by a non-hero object must not collect the battery; the count of 1 after the hero
        // touch shows that only the hero counted.
        Touch(a, Obj("Rock", typeof(BoxCollider2D)));
        Touch(a, hero);
        Assert.Equal((false, false, true, 1, full), (a.GetComponent<SpriteRenderer>().enabled, a.GetComponent<BoxCollider2D>().enabled,
            Playing(a), Manager.BatteryCount, icons[0].sprite));
        Touch(batteries[1], hero);
        // The checkpoint arrives after two pickups and secures them, so c, collected afterwards,
        // is the only unsecured battery.
        EventAggregator.CheckpointCollided.Publish(null);
        Touch(c, hero);
        Assert.Equal((3, full), (Manager.BatteryCount, icons[2].sprite));

        // Death rolls the count back from 3 to the 2 secured at the checkpoint.
        EventAggregator.CharacterDied.Publish(hero);
        Assert.Equal(2, Manager.BatteryCount);
        EventAggregator.CharacterRespawned.Publish(hero);
        // After respawn only c reappears and becomes collidable again, while a stays hidden; only
        // the third icon loses its full sprite.
        Assert.Equal((false, true, true), (a.GetComponent<SpriteRenderer>().enabled, c.GetComponent<SpriteRenderer>().enabled, c.GetComponent<BoxCollider2D>().enabled));
        Assert.Equal((full, full, null), (icons[0].sprite, icons[1].sprite, icons[2].sprite));
    }

    [Fact]
    public void J10_TheKeyUnlocksTheDoorWhichEndsTheLevel()
    {
        Data();
        // Picking the first of two level panels makes level 1 current, so completing it should
        // open level 2 in the save.
        Levels(2)[0].onClick();
        Engine.Frame();
        Core();
        Add<Manager>();
        var key = Add<KeyController>();
        DoorController door = key.door = Add<DoorController>();
        Add<ManagerController>().key = key;
        var menu = Add<CompletedMenu>();
        menu.DieCount = Add<Text>();
        menu.textComponent = Add<Text>();
        GameObject[] controls = { menu.PauseBtn = Obj("Pause"), menu.leftBtn = Obj("Left"), menu.rightBtn = Obj("Right"), menu.jumpBtn = Obj("Jump"), menu.respawnBtn = Obj("Respawn") };
        GameObject hero = Hero();
        Engine.Frame();
        int ended = 0;
        EventAggregator.GameEnded.Subscribe(g => ended++);
        // Touching the door before the key must not end the game.
        Touch(door, hero);
        Assert.False(DoorController.GameEnd);
        Touch(key, hero);
        Assert.Equal((false, true), (key.gameObject.activeSelf, door.KeyCollected));
        // Restore reactivates the key and clears KeyCollected, undoing a pickup made since the
        // last save.
        ManagerController.Instance.Restore();
        Assert.Equal((true, false), (key.gameObject.activeSelf, door.KeyCollected));

        Touch(key, hero);
        // One battery collected before reaching the door becomes the saved Batteries value of 1.
        EventAggregator.BatteryCollided.Publish(null);
        Touch(door, hero);
        // The door is touched twice, yet GameEnded is counted once.
        Touch(door, hero);
        // Completion stops time, shows the completed menu with a die count of "0" and hides every
        // control.
        Assert.Equal((1, 0f, true, "0"), (ended, Time.timeScale, menu.gameObject.activeSelf, menu.DieCount.text));
        Assert.DoesNotContain(controls, c => c.activeSelf);
        GameData saved = Data();
        Assert.Equal((1, true), (saved.FindLevelByID(1).Batteries, saved.FindLevelByID(2).Opened));
    }

    [Fact]
    public void J10_NextGoesOnOrToTheMenu_AnAdOnlyPastLevelTwoWhenReady()
    {
        Data();
        Levels(3)[0].onClick();
        Engine.Frame();
        // The ad is ready and time is stopped so the test can see Next restore timeScale to 1.
        Advertisement.Ready = true;
        Time.timeScale = 0;
        (string, int) Next()
        {
            // Each call uses a fresh CompletedMenu and one frame, then reports the loaded scene
            // and the running ad count.
            Add<CompletedMenu>().onNextClick();
            Engine.Frame();
            return (Scene, Advertisement.Shown);
        }
        // With three levels, Next goes Level2 with no ad, then Level3 with the first ad, then Menu
        // with the second; once the ad is not ready the count stays at 2.
        Assert.Equal(("Level2", 0), Next());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(("Level3", 1), Next());
        Assert.Equal(("Menu", 2), Next());
        Advertisement.Ready = false;
        Assert.Equal(("Menu", 2), Next());
    }

    [Fact]
    public void J10_ALevelKeepsItsBestBatteryCount()
    {
        Data();
        Levels(1)[0].onClick();
        // Level 1 is played twice, collecting 2 and then 1 battery; the saved value stays 2, so a
        // worse run does not overwrite the best.
        for (int batteries = 2; batteries > 0; batteries--)
        {
            Engine.Open("Level1");
            Add<Manager>();
            Engine.Frame();
            for (int i = 0; i < batteries; i++) EventAggregator.BatteryCollided.Publish(null);
            EventAggregator.GameEnded.Publish(null);
        }
        Assert.Equal(2, Data().FindLevelByID(1).Batteries);
    }

    [Fact]
    public void J14_CameraFollowsDampedShakesAndTakesANewTarget()
    {
        var camera = Add<CameraController>();
        camera.dampTime = 0.5f;
        camera.transform.position = new Vector3(0, 0, -10);
        camera.player = Obj("Hero").transform;
        camera.player.position = new Vector3(10, 0);
        Engine.Frame();
        Vector3 at = camera.transform.position;
        // With dampTime 0.5, a camera at x 0 and a target at x 10, one frame moves it to x 6 and y
        // 0.3 while z stays -10.
        Assert.Equal(6f, at.x, 4);
        Assert.Equal((0.3f, -10f), ((float)System.Math.Round(at.y, 4), at.z));
        // At timeScale 0 the camera does not move at all.
        Time.timeScale = 0;
        Engine.Frame();
        Assert.Equal(at, camera.transform.position);
        Time.timeScale = 1;
        camera.dampTime = 100;
        camera.Shake(1, 0.1f);
        Engine.Frame();
        // Right after Shake the camera is displaced from its resting point; ten frames later it
        // settles at the target x with the 0.5 height offset.
        Assert.NotEqual(new Vector3(10, 0.5f, -10), camera.transform.position);
        Engine.Frame(10);
        Assert.Equal(new Vector3(10, 0.5f, -10), camera.transform.position);
        // setTarget switches to a head at the origin, and the next frame places the camera at (0,
        // 0.5, -10).
        camera.setTarget(Obj("Head").transform);
        Engine.Frame();
        Assert.Equal(new Vector3(0, 0.5f, -10), camera.transform.position);
    }

    /// <summary>
    /// Builds a hero on layer 9 at x 2 and a head whose patrol point is x 4 with a MoveToTime of 1.
    /// The WhatCollide mask 1 &lt;&lt; 8 | 1 &lt;&lt; 9 = 768 covers layer 8, used for walls, and
    /// layer 9, the hero.
    /// </summary>
    private static BadHeadController Head(bool runOnDetection)
    {
        GameObject hero = Hero();
        hero.layer = 9;
        hero.transform.position = new Vector3(2, 0);
        var head = Obj("Head", typeof(SkeletonAnimation), typeof(AudioSource)).AddComponent<BadHeadController>();
        head.MoveTo = Obj("MoveTo").transform;
        head.MoveTo.position = new Vector3(4, 0);
        head.MoveToTime = 1;
        head.RunOnDetection = runOnDetection;
        head.WhatCollide = 1 << 8 | 1 << 9;
        Engine.Frame();
        return head;
    }

    [Fact]
    public void J15_HeadPatrolsToMoveToAndBackTurningAtEachEnd()
    {
        BadHeadController head = Head(false);
        // A head that does not run on detection starts with Sleep on track 2 and Flying on track
        // 1.
        Assert.Equal(("Sleep", "Flying"), (Track(head, 2), Track(head, 1)));
        Engine.Frame(24);
        // The head passes x 2 every 50 frames after the first 24, with its x scale flipping 1, -1,
        // 1 as it turns at each end.
        foreach (float facing in new[] { 1f, -1f, 1f })
        {
            Assert.Equal((2f, facing), ((float)System.Math.Round(head.transform.position.x, 2), head.transform.localScale.x));
            Engine.Frame(50);
        }
    }

    [Theory]
    [InlineData(false, "Detected", "FastFlying")]
    [InlineData(true, "Loosed", "Flying")]
    public void J15_WatchfulHeadChasesTheHeroUnlessSightIsBlocked(bool wall, string mood, string flight)
    {
        // A wall at x 1 on layer 8 sits between the head and the hero at x 2.
        if (wall)
        {
            GameObject block = Obj("Wall", typeof(BoxCollider2D));
            block.layer = 8;
            block.transform.position = new Vector3(1, 0);
        }
        BadHeadController head = Head(true);
        Engine.Frame(12);
        // With clear sight the head is Detected, flies fast, plays its sound and passes x 1.5
        // within 12 frames; behind the wall it is Loosed, flies normally and stays silent.
        Assert.Equal((mood, flight, !wall), (Track(head, 2), Track(head, 1), Playing(head)));
        Assert.Equal(!wall, head.transform.position.x > 1.5f);
    }

    /// <summary>
    /// Places the hero at (5, -0.5) and a gravity-free shot prefab moving at speed 10. The turret
    /// has three audio sources, which Playing indexes 1 and 2 address, and ground on layer 8.
    /// </summary>
    private static TurretController Turret(out GameObject hero)
    {
        Add<CameraController>().player = Obj("Target").transform;
        hero = Hero();
        hero.transform.position = new Vector3(5, -0.5f);
        GameObject shot = Prefab("Shot", typeof(Rigidbody2D), typeof(BoxCollider2D));
        shot.GetComponent<Rigidbody2D>().gravityScale = 0;
        shot.AddComponent<ShotMover>().speed = 10;
        var turret = Obj("Turret", typeof(SkeletonAnimation), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource)).AddComponent<TurretController>();
        turret.Shot = shot;
        turret.TimeBetweenShots = 0.5f;
        turret.WhatIsGround = 1 << 8;
        turret.Dump = 5;
        Engine.Frame();
        return turret;
    }

    [Fact]
    public void J16_TurretOpensAndFiresAlongItsAimAtAHeroInSight()
    {
        TurretController turret = Turret(out GameObject hero);
        Engine.Frame(70);
        // After 70 frames the turret is open and has detected the hero with its second sound
        // playing, but no shot exists yet.
        Assert.Equal(("Open", "Detected", true, null), (Track(turret, 0), Track(turret, 1), Playing(turret, 1), GameObject.Find("Shot(Clone)")));
        Engine.Frame(10);
        GameObject shot = GameObject.Find("Shot(Clone)");
        // Ten frames later a shot exists at height 0 and has moved past x 0.5 along the aim.
        Assert.Equal(("Fire", true, 0f), (Track(turret, 1), Playing(turret), shot.transform.position.y));
        Assert.True(shot.transform.position.x > 0.5f);
        Hit(shot.GetComponent<ShotMover>(), hero);
        Engine.Frame();
        // A hit on the hero removes the shot by the next frame; Unity's equality operator reports
        // a destroyed object as null.
        Assert.True(shot == null);
    }

    [Fact]
    public void J16_TurretHoldsFireWhileTheHeroIsDeadAndClosesWhenSightIsLost()
    {
        TurretController turret = Turret(out GameObject hero);
        // While the hero is dead the turret stays unopened and Loosed for 100 frames and fires
        // nothing.
        EventAggregator.CharacterDied.Publish(hero);
        Engine.Frame(100);
        Assert.Equal((null, "Loosed", null), (Track(turret, 0), Track(turret, 1), GameObject.Find("Shot(Clone)")));
        EventAggregator.CharacterRespawned.Publish(hero);
        Engine.Frame(30);
        Assert.Equal("Open", Track(turret, 0));
        // A wall on the ground layer at x 2 blocks sight to the hero at x 5, so the turret closes
        // and plays its third sound.
        GameObject wall = Obj("Wall", typeof(BoxCollider2D));
        wall.layer = 8;
        wall.transform.position = new Vector3(2, 0);
        Engine.Frame(30);
        Assert.Equal(("Close", "Loosed", true), (Track(turret, 0), Track(turret, 1), Playing(turret, 2)));
    }

    [Fact]
    public void J17_SawSpinsMovesAndSoundsOnThePlayer()
    {
        var saw = Obj("Saw", typeof(AudioSource)).AddComponent<SawController>();
        saw.NeedInMoving = true;
        saw.MoveTo = Obj("To").transform;
        saw.MoveTo.position = new Vector3(10, 0);
        saw.MoveToTime = 1;
        // After 6 frames toward x 10 with a MoveToTime of 1 the saw is at x 1.2, and it has
        // rotated into the 180–359 degree range.
        Engine.Frame(6);
        Assert.Equal(1.2f, saw.transform.position.x, 3);
        Assert.InRange(saw.transform.eulerAngles.z, 180, 359);
        // A rock hit stays silent, while a hit by the hero plays the sound.
        Hit(saw, Obj("Rock"));
        Assert.False(Playing(saw));
        Hit(saw, Hero());
        Assert.True(Playing(saw));
    }

    [Fact]
    public void J17_ChainTakesTheHerosSpeed_APartSoundsOnAnyCollision()
    {
        var chain = Obj("Chain", typeof(Rigidbody2D)).AddComponent<ChainController>();
        GameObject hero = Hero(typeof(Rigidbody2D));
        var part = Obj("Part", typeof(AudioSource)).AddComponent<PartSoundController>();
        Engine.Frame();
        chain.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -2);
        hero.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 0);
        Touch(chain, hero);
        // The chain takes the hero's x speed scaled by 1.1, so 4 becomes 4.4, and keeps its own y
        // speed of -2.
        Assert.Equal(new Vector2(4 * 1.1f, -2), chain.GetComponent<Rigidbody2D>().velocity);
        Hit(part, Obj("Rock"));
        Assert.True(Playing(part));
    }

    [Fact]
    public void J17_RopeRunsThroughItsLinksFollowsThemGrowsAndGoesWithThem()
    {
        var rope = Add<UseLineRenderer>();
        var links = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            links[i] = Obj("Link", typeof(SpriteRenderer));
            links[i].transform.parent = rope.transform;
            // Links are children at local y 0, -1 and -2; the first link's x scale of 0.3 becomes
            // the line width.
            links[i].transform.localPosition = new Vector3(0, -i);
        }
        links[0].transform.localScale = new Vector3(0.3f, 1, 1);
        Engine.Frame();
        var line = rope.GetComponent<LineRenderer>();
        Assert.Equal((3, 0.3f), (line.positionCount, line.startWidth));
        links[2].transform.position = new Vector3(1, -2);
        Engine.Frame();
        // Moving a link is reflected in its line point on the next frame.
        Assert.Equal(new Vector3(1, -2), line.GetPosition(2));
        rope.AddChain(Obj("Extra").transform);
        // AddChain adds a point at once, without waiting for a frame.
        Assert.Equal(4, line.positionCount);
        foreach (GameObject link in links) Object.Destroy(link);
        // Once every link is destroyed the rope removes itself within two frames.
        Engine.Frame(2);
        Assert.True(rope == null);
    }

    [Fact]
    public void J20_OldBatteryCounterIsSavedAndRestoredByTheManager()
    {
        var manager = Add<ManagerController>();
        manager.key = Add<KeyController>();
        manager.key.door = Add<DoorController>();
        var batteries = new[] { Add<BatteryFlyer>(), Add<BatteryFlyer>() };
        // Both flyers are registered with the manager as the batteries it saves and restores.
        manager.buttery1 = batteries[0].gameObject;
        manager.buttery2 = batteries[1].gameObject;
        var icons = new BatteryShower[2];
        for (int i = 0; i < 2; i++)
        {
            icons[i] = Add<BatteryShower>(typeof(Image));
            icons[i].GetComponent<Image>().sprite = new Sprite();
            icons[i].full = new Sprite();
            icons[i].num = i + 1;
        }
        GameObject hero = Hero();
        Engine.Frame();
        Touch(batteries[0], hero);
        Engine.Frame();
        // Collecting the first flyer counts it, hides it and fills icon 1, while icon 2 keeps its
        // nope sprite.
        Assert.Equal((1, false, icons[0].full, icons[1].nope), (manager.BatteryCount, batteries[0].gameObject.activeSelf, icons[0].shower.sprite, icons[1].shower.sprite));
        // Save destroys the collected flyer and clears the manager's reference to it.
        manager.Save();
        Engine.Frame();
        Assert.True(batteries[0] == null && manager.buttery1 == null);
        Touch(batteries[1], hero);
        // A pickup made after the save is undone by Restore: the count returns to 1 and the second
        // flyer is shown again.
        manager.Restore();
        Assert.Equal((1, true), (manager.BatteryCount, batteries[1].gameObject.activeSelf));
    }
}
