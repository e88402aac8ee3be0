using System.IO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Xunit;

public class HeroTests : GameTest
{
    private Checker ground;
    private Checker wall;

    private CharacterController Character()
    {
        GameObject hero = Hero(typeof(Rigidbody2D));
        hero.GetComponent<Rigidbody2D>().gravityScale = 0;
        var c = hero.AddComponent<CharacterController>();
        c.VelocityRun = 5;
        c.VelocityJump = 8;
        c.VelocityWallJumpX = 10;
        c.VelocityWallJumpY = 7;
        c.VelocitySlice = 1;
        c.GroundParticle = Add<ParticleSystem>();
        c.WallParticle = Add<ParticleSystem>();
        ground = Sensor(hero, c.OnGround);
        wall = Sensor(hero, c.OnWall);
        return c;
    }

    private static Checker Sensor(GameObject hero, UnityAction<bool> set)
    {
        var sensor = Add<Checker>();
        sensor.transform.parent = hero.transform;
        sensor.OnEnter.AddListener(() => set(true));
        sensor.OnExit.AddListener(() => set(false));
        return sensor;
    }

    private static void Enter(Checker sensor) { sensor.gameObject.SendMessage("OnTriggerEnter2D", null); }

    private static RaycastTarget Button(string eventName, int value)
    {
        var button = Add<RaycastTarget>(typeof(MessageInvoker));
        var invoker = button.GetComponent<MessageInvoker>();
        invoker.EventName = eventName;
        button.OnDown.AddListener(e => invoker.Invoke(value));
        return button;
    }

    [Fact]
    public void J6_ButtonsRunAndJumpTheHero()
    {
        CharacterController c = Character();
        var body = c.GetComponent<Rigidbody2D>();
        RaycastTarget right = Button("OnMove", 1), stop = Button("OnMove", 0), jump = Button("OnJump", 0);
        Engine.Frame();
        Enter(ground);
        right.OnPointerDown(new PointerEventData());
        Engine.Frame(5);
        Assert.Equal((1, 1f), (c.Direction, c.transform.localScale.x));
        Assert.Equal(3.2f, c.Velocity.x, 4);
        Engine.Frame(20);
        Assert.Equal(5f, c.Velocity.x);
        stop.OnPointerDown(new PointerEventData());
        Engine.Frame(3);
        Assert.Equal(5 * 0.92f * 0.92f, c.Velocity.x, 4);
        jump.OnPointerDown(new PointerEventData());
        Assert.Equal(8f, body.velocity.y);
    }

    [Fact]
    public void J6_WallJumpGoesAwayFromTheWallAndTheWallSlowsTheFall()
    {
        CharacterController c = Character();
        var body = c.GetComponent<Rigidbody2D>();
        Engine.Frame();
        Enter(wall);
        body.velocity = new Vector2(0, -6);
        Engine.Frame();
        Assert.Equal(-1f, c.Velocity.y);
        Messenger.Invoke("OnJump");
        Assert.Equal((-5f, 7f, -1f, true), (body.velocity.x, body.velocity.y, c.transform.localScale.x, c.WallParticle.isPlaying));
    }

    [Fact]
    public void J6_PausedInputIsDropped_DustOnlyOnLandingOnGround()
    {
        CharacterController c = Character();
        Engine.Frame();
        Time.timeScale = 0;
        Messenger.Invoke("OnMove", -1);
        Assert.Equal(0, c.Direction);
        Time.timeScale = 1;
        c.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -3);
        Engine.Frame();
        GameObject floor = Obj("Floor");
        Hit(c, floor);
        Assert.False(c.GroundParticle.isPlaying);
        floor.layer = 8;
        Hit(c, floor, -1);
        Assert.False(c.GroundParticle.isPlaying);
        Hit(c, floor);
        Assert.True(c.GroundParticle.isPlaying);
    }

    private Sounds sounds;

    private Spine.AnimationState Animated(out CharacterController c)
    {
        c = Character();
        var animation = c.gameObject.AddComponent<AnimationController>();
        sounds = animation.PlayerSounds = Add<Sounds>();
        sounds.StepSound = Add<AudioSource>();
        sounds.JumpSound = Add<AudioSource>();
        sounds.SlideSound = Add<AudioSource>();
        Engine.Frame();
        return c.GetComponent<SkeletonAnimation>().state;
    }

    [Fact]
    public void J7_HeroAnimationsAndSounds()
    {
        Spine.AnimationState state = Animated(out CharacterController c);
        Enter(ground);
        Messenger.Invoke("OnMove", 1);
        Engine.Frame();
        Assert.Equal("Run", Track(c, 0));
        Messenger.Invoke("OnJump");
        Engine.Frame();
        Assert.Equal(("Jump", true), (Track(c, 0), sounds.JumpSound.isPlaying));
        state.Raise(0, "Step");
        Assert.True(sounds.StepSound.isPlaying);
    }

    [Fact]
    public void J7_SlideSoundLastsTheSlide_DeathSilencesAndRespawnStands()
    {
        Spine.AnimationState state = Animated(out CharacterController c);
        var body = c.GetComponent<Rigidbody2D>();
        Enter(wall);
        body.velocity = new Vector2(0, -3);
        Engine.Frame();
        Assert.Equal(("Slide", true), (Track(c, 0), sounds.SlideSound.isPlaying));
        EventAggregator.CharacterDied.Publish(c.gameObject);
        state.Raise(0, "Step");
        Assert.False(sounds.SlideSound.isPlaying || sounds.StepSound.isPlaying);
        EventAggregator.CharacterRespawned.Publish(c.gameObject);
        Assert.Equal("Stand", Track(c, 0));
        Engine.Frame();
        Assert.True(sounds.SlideSound.isPlaying);
        Enter(ground);
        Engine.Frame();
        Assert.Equal(("StopRun", false), (Track(c, 0), sounds.SlideSound.isPlaying));
    }

    private static PlayerController Runner()
    {
        var camera = Add<CameraController>();
        var key = Add<KeyController>();
        key.door = Add<DoorController>();
        Add<ManagerController>().key = key;
        Add<Manager>();
        GameObject head = Prefab("Head", typeof(Rigidbody2D));
        head.tag = "Head";
        GameObject hero = Hero(typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ParticleSystem), typeof(MeshRenderer), typeof(SkeletonAnimation),
            typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
        hero.GetComponent<Rigidbody2D>().gravityScale = 0;
        var p = hero.AddComponent<PlayerController>();
        p.groundCheck = Check(hero, 0, -0.5f);
        p.rightCheck = Check(hero, 0.3f, 0);
        p.leftCheck = Check(hero, -0.3f, 0);
        p.parts = new[] { head };
        p.RespawnPosition = Add<Respawn>().transform;
        p.CamController = camera;
        camera.player = hero.transform;
        p.speedForce = 3;
        p.jumpForce = 6;
        p.whatIsGround = 1 << 8;
        p.side = 1;
        Engine.Frame();
        return p;
    }

    private static Transform Check(GameObject hero, float x, float y)
    {
        Transform check = Obj("Check").transform;
        check.parent = hero.transform;
        check.localPosition = new Vector3(x, y);
        return check;
    }

    private static void Block(float x, float y, float width, float height)
    {
        var block = Obj("Block", typeof(BoxCollider2D));
        block.layer = 8;
        block.transform.position = new Vector3(x, y);
        block.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    [Fact]
    public void J9_FirstPressRunsThenPressesJumpAndWallJump()
    {
        PlayerController p = Runner();
        var body = p.GetComponent<Rigidbody2D>();
        Block(0, -1, 100, 1);
        p.onPointerDown();
        Engine.Frame();
        Assert.Equal(("Run", 3f), (Track(p, 0), body.velocity.x));
        p.onPointerDown();
        Assert.Equal(("Jump", 6f, true), (Track(p, 0), body.velocity.y, Playing(p, 4)));

        p.transform.position = new Vector3(50, 10);
        Block(50.8f, 10, 1, 3);
        Engine.Frame();
        p.onPointerDown();
        Assert.Equal(("WallJump", -6f, 6f, -1), (Track(p, 0), body.velocity.x, body.velocity.y, p.side));
    }

    [Fact]
    public void J9_SawKillsAndAPressRespawnsAtTheRespawnPoint()
    {
        PlayerController p = Runner();
        Screenshot.shoted = false;
        p.onPointerDown();
        Engine.Frame();
        p.RespawnPosition.position = new Vector3(-5, 2);
        p.RespawnPosition.localScale = new Vector3(-1, 1, 1);
        GameObject saw = Obj("Saw", typeof(AudioSource));
        saw.tag = "Saw";
        Hit(p, saw);
        Hit(p, saw);
        GameObject head = p.parts[0];
        Assert.True(PlayerController.Dead);
        Assert.Equal((1, true, true, true, false), (Manager.DieCount, Playing(saw.transform),
            Playing(p), p.GetComponent<ParticleSystem>().isPlaying, p.GetComponent<MeshRenderer>().enabled));
        Assert.Equal((true, p.transform.position, head.transform), (head.activeSelf, head.transform.position, p.CamController.player));
        Assert.True(Screenshot.shoted && File.Exists(Path.Combine(Dir, "shot.png")));

        p.onPointerDown();
        Assert.Equal((false, new Vector3(-5, 2), -1f, false, p.transform), (PlayerController.Dead, p.transform.position, p.transform.localScale.x, head.activeSelf, p.CamController.player));
    }

    [Fact]
    public void J9_EnemyKillsOnce_ASlowDeathTakesNoScreenshot()
    {
        PlayerController p = Runner();
        Screenshot.shoted = false;
        GameObject enemy = Obj("Enemy");
        enemy.tag = "Enemy";
        Hit(p, enemy);
        Hit(p, enemy);
        Assert.Equal((true, 1, false), (PlayerController.Dead, Manager.DieCount, Screenshot.shoted));
    }

    [Fact]
    public void J9_CheckpointMovesTheRespawnPointAndSavesOnce()
    {
        PlayerController p = Runner();
        var checkpoint = Obj("Checkpoint", typeof(AudioSource), typeof(SkeletonAnimation)).AddComponent<CheckPointController>();
        checkpoint.respawnPoint = p.RespawnPosition;
        checkpoint.Side = -1;
        checkpoint.transform.position = new Vector3(7, 1);
        int published = 0;
        EventAggregator.CheckpointCollided.Subscribe(g => published++);
        ManagerController.Instance.BatteryCount = 2;
        Engine.Frame();
        Touch(checkpoint, p.gameObject);
        Assert.Equal((new Vector3(7, 1), -1, 2, 1), (p.RespawnPosition.position, PlayerController.Side, ManagerController.Instance.BatterySaved, published));
        p.RespawnPosition.position = Vector3.zero;
        Touch(checkpoint, p.gameObject);
        Assert.Equal((Vector3.zero, 1), (p.RespawnPosition.position, published));
    }
}
