/*
 * Drives the game's combat scripts through the host. Each test builds a small scene of named and
 * tagged objects, then feeds input or sets fields directly. It then advances time by single steps
 * or by seconds, and checks ammo, health, points, animator flags, playing sounds and which objects
 * exist or are active. CombatTest holds the shared builders: Box makes a tagged target on the z
 * axis, Soldier and Zombie put health scripts on such boxes, and Hold, Tap and Press switch input
 * on, advance the host and switch it off again. Each test class creates the named and tagged
 * objects that stand beside the script it tests, and most call Step once before giving input.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public abstract class CombatTest : SceneTest
{
    /// <summary>
    /// The collider is a cube of side size on an object at (0,0,z), so the defaults span z 4.5 to
    /// 5.5; the wall tests expect hits on the near face at 4.5.
    /// </summary>
    protected static GameObject Box(string name, string tag, float z = 5, float size = 1)
    {
        var go = Make(name, tag);
        go.transform.position = new Vector3(0, 0, z);
        go.AddComponent<BoxCollider>().size = Vector3.one * size;
        go.AddComponent<Animator>();
        return go;
    }

    /// <summary>
    /// Every soldier starts at 100 hp, so an assertion of 65 or 60 reads directly as 35 or 40
    /// damage taken.
    /// </summary>
    protected static EnemyHealth Soldier(float z = 5, string tag = "t")
    {
        var h = Box("soldier", tag, z).AddComponent<EnemyHealth>();
        h.hp = 100;
        return h;
    }

    /// <summary>A ghost the guns hit; its chase is off as it needs the round objects.</summary>
    protected static ZombieAgent Zombie(float health)
    {
        // Side 2 makes the ghost twice as wide as Box's default at the same z of 5.
        var z = Box("ghost", "t", 5, 2).AddComponent<ZombieAgent>();
        z.enabled = false;
        z.Health = health;
        return z;
    }

    protected static AudioSource Snd() { return Add<AudioSource>("sound"); }
    /// <summary>
    /// Scripts that instantiate these give objects named name + "(Clone)", which is what the tests
    /// later find with GameObject.Find.
    /// </summary>
    protected static GameObject Prefab(string name) { return EngineHost.MakePrefab(new GameObject(name)); }
    protected static GameObject Hidden(string name) { var g = Make(name); g.SetActive(false); return g; }

    /// <summary>
    /// The notice is used in two ways: stepped on its own in W8, and turned into the kilo prefab in
    /// the pellet test.
    /// </summary>
    protected static killse Notice()
    {
        var n = Add<killse>("notice");
        n.ManImage = Child<Image>(n, "icon");
        n.KillerText = Child<Text>(n, "killer");
        n.VictimText = Child<Text>(n, "victim");
        return n;
    }

    /// <summary>
    /// Parenting puts the text and image under the notice's object.
    /// </summary>
    static T Child<T>(Component parent, string name) where T : Component, new()
    {
        var c = Add<T>(name);
        c.transform.parent = parent.transform;
        return c;
    }

    protected static void Step() { EngineHost.Step(); }
    protected static void Run(float seconds) { EngineHost.Run(seconds); }

    /// <summary>
    /// The button stays set for the whole run and is cleared only afterwards, so the recoil test
    /// needs one more Step to see the release.
    /// </summary>
    protected static void Hold(string button, float seconds)
    {
        EngineHost.SetButton(button, true);
        Run(seconds);
        EngineHost.SetButton(button, false);
    }

    /// <summary>
    /// The single-shot tests expect exactly one round from this, for example 30 to 29 in W1.
    /// </summary>
    protected static void Tap(string button) { Hold(button, 1 / 60f); }

    /// <summary>
    /// The key is set for exactly one Step, and only the Run calls that follow advance time
    /// further.
    /// </summary>
    protected static void Press(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        Step();
        EngineHost.SetKey(key, false);
    }
}

public class PlayerWeaponTests : CombatTest
{
    PlayerWeapon gun;
    wusile ammo;
    ObjectiveSequencer score;

    /// <summary>
    /// mag and reserve seed amms and ammx on wusile. The item default is 1, and the pellet test
    /// passes 2. The closing Step runs the scene once before any input is given.
    /// </summary>
    void Build(int item = 1, int mag = 30, int reserve = 90)
    {
        foreach (var d in new[] { "d1", "d2", "d3" }) Add<Animator>(d);
        Add<martk>("mark");
        Label("sname");
        Make("CameraT");
        Add<Camera>("Itcame");
        Add<FP_Input>("Player", "Player");
        score = Add<ObjectiveSequencer>("Canvass");
        // Disabled, so ammd1 stays a plain tally that the assertions read.
        score.enabled = false;
        var go = Make("AK");
        go.AddComponent<Animator>();
        ammo = go.AddComponent<wusile>();
        ammo.amms = mag;
        ammo.ammx = reserve;
        ammo.item = item;
        ammo.弹痕 = Prefab("hole");
        ammo.喷血 = Prefab("blood");
        gun = go.AddComponent<PlayerWeapon>();
        // One AudioSource is shared by five sound fields. DanHitSound and ReloadSound3 get their
        // own sources because the tests check that they play.
        gun.开枪音效 = gun.特殊攻击音效 = gun.SurfaceSound = gun.ReloadSound1 = gun.ReloadSound2 = Snd();
        gun.DanHitSound = Snd();
        gun.ReloadSound3 = Snd();
        // Four delays of 0.2 s add up to 0.8 s, which W2 and the other reload tests bracket with
        // 0.7 s and 0.9 s.
        gun.ReloadDelay1 = gun.ReloadDelay2 = gun.ReloadDelay3 = gun.ReloadDelay4 = 0.2f;
        gun.特殊攻击时间1 = gun.特殊攻击时间2 = 0.5f;
        gun.特殊攻击距离 = 10;
        gun.特殊攻击痕 = Prefab("scar");
        gun.火花 = Make("flash");
        gun.Damage = 40;
        Step();
    }

    [Fact]
    public void W1_ShotSpendsMagazineAndHurtsTarget()
    {
        Build();
        var t = Soldier();
        Tap("Fire1");
        // One tap spends one round. The soldier drops from 100 to 65, a 35 hp loss, although
        // Damage is set to 40.
        Assert.Equal(29, ammo.fmms);
        Assert.Equal(65, t.hp);
        // pl is expected true after the player's shot; W11 expects it false after a bot's shot.
        Assert.True(t.pl);
    }

    [Fact]
    public void RecoilClimbsFiveShotsThenSwingsAndResetsOnRelease()
    {
        Build();
        // 11/60 s of holding is expected to spend 6 rounds (30 to 24) and leave RecoilPhase 1 with
        // RecoilY -0.25. One Step after the release clears the phase and RecoilX.
        Hold("Fire1", 11 / 60f);
        Assert.Equal(24, ammo.fmms);
        Assert.Equal(1, gun.RecoilPhase);
        Assert.Equal(-0.25f, gun.RecoilY);
        Step();
        Assert.Equal(0, gun.RecoilPhase);
        Assert.Equal(0, gun.RecoilX);
    }

    [Fact]
    public void PelletsHitZombieAndPostOneKillNotice()
    {
        Build(item: 2);
        gun.kilo = EngineHost.MakePrefab(Notice().gameObject);
        var feed = Make("killet");
        var z = Zombie(100);
        Tap("Fire1");
        // With item 2, three hits of 40 are expected on one zombie. That gives Health 100 - 120 =
        // -20 and ammd1 120, so damage past zero still counts as points.
        Assert.Equal(100 - 3 * 40, z.Health);
        Assert.Equal(120, score.ammd1);
        Assert.NotNull(GameObject.Find("blood(Clone)"));
        // Assert.Single fails on zero or on several notices, so the kill must be posted once under
        // "killet" even though three pellets hit.
        var notice = Assert.Single(feed.GetComponentsInChildren<killse>());
        Assert.Equal("Nova", notice.KillerName);
        Assert.Equal("ghost", notice.VictimName);
    }

    [Fact]
    public void ShotAtDanAddsDamageToObjectivePoints()
    {
        Build();
        Box("goal", "dan");
        Tap("Fire1");
        // A "dan" target adds the full Damage of 40 to ammd1, not the 35 a soldier loses.
        Assert.Equal(40, score.ammd1);
    }

    [Fact]
    public void ShotBreaksGlass()
    {
        Build();
        var pane = Box("pane", "Asdn");
        pane.AddComponent<Glass>().BreakSound = Snd();
        Tap("Fire1");
        // The pane is checked only after one more Step, so the break may land in the frame after
        // the shot.
        Step();
        Assert.False(pane.activeSelf);
    }

    [Fact]
    public void ShotPushesJiAwayAndLeavesHoleOnIt()
    {
        Build();
        var crate = Box("crate", "ji");
        // Gravity is off, so any positive z velocity comes from the shot pushing the crate away;
        // the targets lie toward +z.
        crate.AddComponent<Rigidbody>().useGravity = false;
        Tap("Fire1");
        Assert.True(crate.GetComponent<Rigidbody>().velocity.z > 0);
        // The bullet hole is expected to be parented to the crate's transform.
        Assert.Same(crate.transform, GameObject.Find("hole(Clone)").transform.parent);
    }

    [Fact]
    public void ShotAtWallLeavesBulletHoleAtHitPoint()
    {
        Build();
        Box("wall", null);
        Tap("Fire1");
        // The box is centred on z 5 with side 1, so its near face, where the hole must sit, is at
        // z 4.5.
        Assert.Equal(new Vector3(0, 0, 4.5f), GameObject.Find("hole(Clone)").transform.position);
    }

    [Fact]
    public void W2_ReloadFillsMagazineFromReserveAfterTheFourDelays()
    {
        Build();
        // Starting at 26, after 0.7 s nothing is loaded yet and rels is still true. By 0.9 s all
        // four delays (0.8 s) have passed: 4 rounds move from the reserve, giving 30 in the
        // magazine and 90 - 4 = 86 in reserve.
        ammo.fmms = 26;
        Press(KeyCode.R);
        Run(0.7f);
        Assert.Equal(26, ammo.fmms);
        Assert.True(gun.rels);
        Run(0.2f);
        Assert.Equal(30, ammo.fmms);
        Assert.Equal(86, ammo.ammx);
        Assert.False(gun.rels);
        Assert.True(gun.ReloadSound3.isPlaying);
    }

    [Fact]
    public void ReloadCutOffByAWeaponSwitchEndsWhenSwitchedBack()
    {
        Build();
        ammo.fmms = 26;
        Press(KeyCode.R);
        Run(0.3f);
        // Deactivating the object and renaming the "sname" label mid-reload stands for switching
        // away and back. The reload must still finish with the same 26 + 4 arithmetic.
        gun.gameObject.SetActive(false);
        GameObject.Find("sname").GetComponent<Text>().text = "M4";
        gun.gameObject.SetActive(true);
        Run(1f);
        Assert.Equal(30, ammo.fmms);
        Assert.Equal(86, ammo.ammx);
    }

    [Fact]
    public void FireOnEmptyMagazineReloads()
    {
        Build(mag: 2, reserve: 10);
        // With 2 rounds in the magazine, 0.1 s of fire empties it and starts a reload. After 0.9 s
        // the 2 missing rounds come from the 10 in reserve, leaving 8.
        Hold("Fire1", 0.1f);
        Assert.Equal(0, ammo.fmms);
        Assert.True(gun.rels);
        Run(0.9f);
        Assert.Equal(2, ammo.fmms);
        Assert.Equal(8, ammo.ammx);
    }

    [Fact]
    public void ReserveNotAboveWhatTheMagazineLacksIsLoadedWhole()
    {
        Build(reserve: 10);
        // The magazine lacks 15 but only 10 remain in reserve. All 10 are loaded, 15 + 10 = 25,
        // and the reserve ends at 0.
        ammo.fmms = 15;
        Press(KeyCode.R);
        Run(0.9f);
        Assert.Equal(25, ammo.fmms);
        Assert.Equal(0, ammo.ammx);
    }

    [Fact]
    public void W3_SpecialAttackLandsAfterItsDelay()
    {
        Build();
        var t = Soldier();
        Press(KeyCode.T);
        // Both 特殊攻击时间 values are 0.5 s. The hit must land after 0.4 s but before 0.6 s, with the
        // same 35 hp loss as a shot.
        Run(0.4f);
        Assert.Equal(100, t.hp);
        Run(0.2f);
        Assert.Equal(65, t.hp);
    }

    [Fact]
    public void SpecialAttackOnDanAdds500()
    {
        Build();
        Box("goal", "dan");
        Press(KeyCode.T);
        Run(0.6f);
        // A special attack on "dan" adds 500 regardless of Damage.
        Assert.Equal(500, score.ammd1);
        Assert.True(gun.DanHitSound.isPlaying);
    }
}

public class RifleTests : CombatTest
{
    ObjectiveSequencer score;

    /// <summary>
    /// Shared scene for both rifles: a disabled ObjectiveSequencer on "Canvass", the "sname" label,
    /// a camera tagged MainCamera, the player, and a disabled RoundManager on "moshi". The weapon
    /// goes on an object named M4.
    /// </summary>
    T Build<T>() where T : MonoBehaviour, new()
    {
        score = Add<ObjectiveSequencer>("Canvass");
        score.enabled = false;
        Label("sname");
        Add<Camera>("Main Camera", "MainCamera");
        Add<FP_Input>("Player", "Player");
        Add<RoundManager>("moshi").enabled = false;
        var go = Make("M4");
        go.AddComponent<Animator>();
        return go.AddComponent<T>();
    }

    Rifle MakeRifle()
    {
        var r = Build<Rifle>();
        r.range = 100;
        r.fireDelay = 0.3f;
        r.damage = 100;
        r.reloadSound = r.secondReloadSound = r.stabSound = Snd();
        r.hitMark1 = Prefab("mark1");
        r.hitMark2 = Prefab("mark2");
        return r;
    }

    TripleShotRifle MakeTriple()
    {
        var r = Build<TripleShotRifle>();
        r.range = 100;
        r.shotDelay1 = 0.1f;
        r.shotDelay2 = 0.15f;
        r.shotDelay3 = 0.3f;
        r.damage = 100;
        r.reloadSound = r.secondReloadSound = r.stabSound = Snd();
        return r;
    }

    [Fact]
    public void W4_HeldFireShootsThenChainsSecondShotAt200()
    {
        MakeRifle();
        var z = Zombie(1000);
        // Holding for 0.9 s with a fireDelay of 0.3 s gives one hit of 100 and a chained shot of
        // 200. Health becomes 1000 - 300 = 700, and ammd1 mirrors this at 300.
        Hold("Fire1", 0.9f);
        Assert.Equal(1000 - 100 - 200, z.Health);
        Assert.Equal(300, score.ammd1);
    }

    [Fact]
    public void ReleasedFireShootsOnceAndReadiesNextShot()
    {
        var r = MakeRifle();
        var z = Zombie(1000);
        // After a tap and 1 s, only one 100 hit has landed and canShoot is true again.
        Tap("Fire1");
        Run(1f);
        Assert.Equal(900, z.Health);
        Assert.True(r.canShoot);
    }

    [Fact]
    public void StabHitsFor800AfterItsWindup()
    {
        MakeRifle();
        var z = Zombie(1000);
        Press(KeyCode.T);
        // The stab lands between 0.7 and 0.9 s for 800 (1000 to 200). A tap afterwards still does
        // the ordinary 100.
        Run(0.7f);
        Assert.Equal(1000, z.Health);
        Run(0.2f);
        Assert.Equal(200, z.Health);
        Tap("Fire1");
        Run(0.5f);
        Assert.Equal(100, z.Health);
    }

    [Fact]
    public void ShotsAtSurfaceLeaveFirstAndSecondHitMarks()
    {
        MakeRifle();
        Box("wall", null);
        // Two shots within 0.9 s must leave one of each mark prefab.
        Hold("Fire1", 0.9f);
        Assert.NotNull(GameObject.Find("mark1(Clone)"));
        Assert.NotNull(GameObject.Find("mark2(Clone)"));
    }

    [Fact]
    public void W5_AutoFireShootsTwoRaysPerCycle()
    {
        var r = MakeTriple();
        var z = Zombie(1000);
        // The first Step runs the rifle before autoFire is set. Over the next 0.4 s, two hits of
        // 100 are expected (1000 to 800), with shot delays of 0.1, 0.15 and 0.3 s.
        Step();
        r.autoFire = true;
        Run(0.4f);
        Assert.Equal(800, z.Health);
    }

    [Fact]
    public void AutoStabHitsFor800WithoutInput()
    {
        var r = MakeTriple();
        r.autoStab = true;
        var z = Zombie(1000);
        // The auto stab lands between 0.5 and 0.7 s for 800 with no input. Once autoStab is off
        // and Health is reset, a single tap is expected to take 200, twice the damage field.
        Run(0.5f);
        Assert.Equal(1000, z.Health);
        Run(0.2f);
        Assert.Equal(200, z.Health);
        r.autoStab = false;
        z.Health = 1000;
        Tap("Fire1");
        Run(0.5f);
        Assert.Equal(800, z.Health);
    }
}

public class WeaponExampleTests : CombatTest
{
    WeaponExample gun;
    AudioSource[] reloads;

    /// <summary>
    /// All three muzzle and shell slots point at the gun's own transform. All four animator fields
    /// share one Animator, so a state played through 武器动画 or a bool set on Anim2 is the same
    /// animator. The two CanvasGroups carry the tags Asdn and Asdn2.
    /// </summary>
    void Build()
    {
        Add<CanvasGroup>("aim", "Asdn");
        Add<CanvasGroup>("aim2", "Asdn2");
        gun = Add<WeaponExample>("gun");
        gun._camera = Add<Camera>("Main Camera", "MainCamera");
        gun.playerInput = Add<FP_Input>("Player", "Player");
        gun.Anim = gun.机瞄动画 = gun.Anim2 = gun.武器动画 = gun.gameObject.AddComponent<Animator>();
        gun.枪口 = gun.BulletStart1 = gun.子弹壳位置 = gun.transform;
        gun.Bullet = Prefab("bullet");
        gun.弹痕 = Prefab("decal");
        var shell = Make("shell");
        shell.AddComponent<Rigidbody>();
        gun.子弹壳 = EngineHost.MakePrefab(shell);
        gun.muzzleFlash = Hidden("flash");
        gun.slider = Add<Slider>("ammo");
        gun.开火音效 = Snd();
        reloads = new[] { Snd(), Snd(), Snd() };
        gun.reloadSound1 = reloads[0];
        gun.reloadSound2 = reloads[1];
        gun.reloadSound3 = reloads[2];
        gun.reloadSoundDelay1 = gun.reloadSoundDelay2 = gun.reloadSoundDelay3 = 0.2f;
        gun.reloadTime = 1f;
    }

    [Fact]
    public void W6_ShotSpendsRoundHurtsZombieAndEjectsShell()
    {
        Build();
        var z = Zombie(1000);
        // 0.1 s of fire spends one round. The zombie loses 30 even though the test sets no damage
        // value, and the slider holds ammoCount as a float.
        Hold("Fire1", 0.1f);
        Assert.Equal(29, gun.ammoCount);
        Assert.Equal(970, z.Health);
        Assert.Equal(29, gun.slider.value);
        Assert.NotNull(GameObject.Find("shell(Clone)"));
    }

    [Fact]
    public void HeldFireIsLimitedToShootRate()
    {
        Build();
        // 0.25 s of held fire spends exactly 2 rounds, 30 to 28.
        Hold("Fire1", 0.25f);
        Assert.Equal(28, gun.ammoCount);
    }

    [Theory]
    [InlineData("as1")]
    [InlineData("as3")]
    public void FireIsIgnoredInBlockingStates(string state)
    {
        Build();
        // While the weapon Animator plays as1 or as3, no round may be spent.
        gun.武器动画.Play(state);
        Hold("Fire1", 0.25f);
        Assert.Equal(30, gun.ammoCount);
    }

    [Fact]
    public void ReloadRefillsAfterReloadTimeWithThreeSounds()
    {
        Build();
        // After one shot and a reload, the count is still 29 at 0.9 s and back to 30 by 1.1 s,
        // with reloadTime at 1 s. All three reload sounds, each delayed 0.2 s, must be playing by
        // then.
        Tap("Fire1");
        Press(KeyCode.R);
        Run(0.9f);
        Assert.Equal(29, gun.ammoCount);
        Run(0.2f);
        Assert.Equal(30, gun.ammoCount);
        Assert.All(reloads, s => Assert.True(s.isPlaying));
    }

    [Fact]
    public void Fire2TogglesAim()
    {
        Build();
        Tap("Fire2");
        Assert.True(gun.isAiming);
        Assert.True(gun.Anim2.GetBool("m1"));
        Tap("Fire2");
        Assert.False(gun.isAiming);
        Assert.False(gun.Anim2.GetBool("m1"));
    }

    [Fact]
    public void ShotAtWallLeavesDecalForOneSecond()
    {
        Build();
        Box("wall", null);
        // The decal appears on the hit and must be gone after 1.1 s.
        Tap("Fire1");
        Assert.NotNull(GameObject.Find("decal(Clone)"));
        Run(1.1f);
        Assert.Null(GameObject.Find("decal(Clone)"));
    }
}

public class ScoreTests : CombatTest
{
    martk Announcer()
    {
        var m = Add<martk>("mark");
        m.killAnimator = Add<Animator>("kills");
        m.streakAnimator = Add<Animator>("streak");
        // Eight kill sounds, so index 7 is the last one the announcer can reach.
        m.killSounds = new AudioSource[8];
        for (int i = 0; i < 8; i++) m.killSounds[i] = Snd();
        Step();
        return m;
    }

    /// <summary>
    /// The kill flag is set and one Step follows; martk must count it within that frame.
    /// </summary>
    static void Kill(martk m) { m.kill = true; Step(); }

    [Fact]
    public void W7_KillAnnouncesFirstKillAndKill1TriggersStreak()
    {
        var m = Announcer();
        Kill(m);
        // First kill: the count is 1, trigger k1 is set and only sound 0 plays. Setting kill1
        // separately then sets the streak trigger s1.
        Assert.Equal(1, m.killCount);
        Assert.True(m.killAnimator.GetBool("k1"));
        Assert.True(m.killSounds[0].isPlaying);
        Assert.False(m.killSounds[1].isPlaying);
        m.kill1 = true;
        Step();
        Assert.True(m.streakAnimator.GetBool("s1"));
    }

    [Fact]
    public void AnnouncerCapsAtK6AndSoundSeven()
    {
        var m = Announcer();
        for (int i = 0; i < 8; i++) Kill(m);
        // After eight kills, k6 is cleared and every sound stopped. The ninth kill must set k6
        // again, never k7, and play sound 7.
        m.killAnimator.ResetTrigger("k6");
        foreach (var s in m.killSounds) s.isPlaying = false;
        Kill(m);
        Assert.True(m.killAnimator.GetBool("k6"));
        Assert.False(m.killAnimator.GetBool("k7"));
        Assert.True(m.killSounds[7].isPlaying);
    }

    [Fact]
    public void StreakResetsOnlyAfterEightQuietSeconds()
    {
        var m = Announcer();
        Kill(m);
        // Kills 7 s apart keep counting to 2. After 8.1 s of quiet, the next kill counts as 1
        // again.
        Run(7f);
        Kill(m);
        Assert.Equal(2, m.killCount);
        Run(8.1f);
        Kill(m);
        Assert.Equal(1, m.killCount);
    }

    [Fact]
    public void W8_KillNoticeShowsIconKillerVictimThenGoes()
    {
        var n = Notice();
        var icon = new Sprite();
        n.KillIconSprite = icon;
        n.KillerName = "Nova";
        n.VictimName = "ghost";
        // One Step copies the sprite and both names to their UI parts. The notice must still exist
        // at 1.4 s and be destroyed by 1.6 s.
        Step();
        Assert.Same(icon, n.ManImage.sprite);
        Assert.Equal("Nova", n.KillerText.text);
        Assert.Equal("ghost", n.VictimText.text);
        Run(1.4f);
        Assert.True(n != null);
        Run(0.2f);
        Assert.True(n == null);
    }

    ObjectiveSequencer Sequencer(GameObject[] stages)
    {
        // Five d animators, five hidden stage objects and ammd2 starting at 1. The Step lets the
        // sequencer run once before points are set.
        for (int i = 1; i <= 5; i++) Add<Animator>("d" + i);
        for (int i = 0; i < 5; i++) stages[i] = Hidden("stage" + i);
        var s = Add<ObjectiveSequencer>("Canvass");
        s.Stage1Object = stages[0];
        s.Stage2Object = stages[1];
        s.Stage3Object = stages[2];
        s.Stage4Object = stages[3];
        s.Stage5Object = stages[4];
        s.FinaleAnimator = Add<Animator>("finale");
        s.ammd2 = 1;
        Step();
        return s;
    }

    [Fact]
    public void W9_HundredPointsAdvancesStageAndShowsItsObject()
    {
        var stages = new GameObject[5];
        var s = Sequencer(stages);
        // 100 points: d1 gets s1 and ammd2 goes from 1 to 2 at once. Stage 0's object appears only
        // later, within 0.25 s.
        s.ammd1 = 100;
        Step();
        Assert.True(GameObject.Find("d1").GetComponent<Animator>().GetBool("s1"));
        Assert.Equal(2, s.ammd2);
        Assert.False(stages[0].activeSelf);
        Run(0.25f);
        Assert.True(stages[0].activeSelf);
    }

    [Fact]
    public void FinaleAt500HidesStagesAndRestarts()
    {
        var stages = new GameObject[5];
        var s = Sequencer(stages);
        // 500 points at once: within 0.5 s the finale and d5 are triggered, TotalProgress returns
        // to 0, ammd2 to 1, and every stage object is hidden.
        s.ammd1 = 500;
        Run(0.5f);
        Assert.True(s.FinaleAnimator.GetBool("s1"));
        Assert.True(GameObject.Find("d5").GetComponent<Animator>().GetBool("s1"));
        Assert.Equal(0, s.TotalProgress);
        Assert.Equal(1, s.ammd2);
        Assert.All(stages, g => Assert.False(g.activeSelf));
    }
}

public class GlassTests : CombatTest
{
    [Fact]
    public void W10_GlassBreaksWithItsSound()
    {
        var g = Add<Glass>("pane");
        g.BreakSound = Snd();
        Step();
        Assert.True(g.gameObject.activeSelf);
        // ShouldBreak is set from outside; the next Step must deactivate the pane and play
        // BreakSound.
        g.ShouldBreak = true;
        Step();
        Assert.False(g.gameObject.activeSelf);
        Assert.True(g.BreakSound.isPlaying);
    }

    [Fact]
    public void BoliposuiSwapsIntactForBrokenForTenSeconds()
    {
        var b = Add<boliposui>("window");
        // The window's collider is a trigger. A plain collider named "stone" leaves Bullet in
        // place, but one named "Capsule1(Clone)" destroys Bullet and shows Bullet2, which is
        // itself destroyed between 9.9 and 10.1 s.
        b.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        b.Bullet = Make("intact");
        b.Bullet2 = Hidden("broken");
        Step();
        Make("stone").AddComponent<BoxCollider>();
        Step();
        Assert.True(b.Bullet != null);
        Make("Capsule1(Clone)").AddComponent<BoxCollider>();
        Step();
        Assert.True(b.Bullet == null);
        Assert.True(b.Bullet2.activeSelf);
        Run(9.9f);
        Assert.True(b.Bullet2 != null);
        Run(0.2f);
        Assert.True(b.Bullet2 == null);
    }
}

public class EnemyBotTests : CombatTest
{
    GameObject player;

    EnemyBot Bot(string tag, string targetTag, bool ecl = true)
    {
        // ecl lives on a GameController on "FE". Thirteen points, named from the target tag (s0 to
        // s12 for "t", else m0 to m12), sit along x at 0, 4, ..., 48. The player starts at z -30,
        // behind the bot at the origin.
        Add<GameController>("FE").ecl = ecl;
        string p = targetTag == "t" ? "s" : "m";
        for (int i = 0; i < 13; i++) Make(p + i).transform.position = new Vector3(4 * i, 0, 0);
        player = Make("Player", "Player");
        player.transform.position = new Vector3(0, 0, -30);
        var go = Make("bot", tag);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        var b = go.AddComponent<EnemyBot>();
        b.TargetTag = targetTag;
        b.SpawnPoints = new GameObject[13];
        b.CanShoot = true;
        b.Ammo = 30;
        b.Damage = 40;
        b.开枪间隔 = 0.5f;
        // All four spread bounds are 0.
        b.SpreadXMin = b.SpreadXMax = b.SpreadYMin = b.SpreadYMax = 0;
        b.ShotSound = b.ReloadSound = Snd();
        b.弹痕 = Prefab("hole");
        b.火花 = Hidden("flash");
        return b;
    }

    [Fact]
    public void W11_BotShootsVisibleTarget()
    {
        var b = Bot("ct", "t");
        var foe = Soldier(10);
        // One Step: the bot targets the soldier at z 10 and hits it for 40 (100 to 60). pl stays
        // false, unlike after the player's shot in W1.
        Step();
        Assert.Same(foe.gameObject, b.Target);
        Assert.Equal(60, foe.hp);
        Assert.False(foe.pl);
    }

    [Fact]
    public void BotPicksNearestTarget()
    {
        Bot("ct", "t");
        var far = Soldier(20);
        var near = Soldier(0);
        // near is 10 units from the bot at (10,0,0) and far is 20 units away on z, so only near
        // loses 40.
        near.transform.position = new Vector3(10, 0, 0);
        Step();
        Assert.Equal(60, near.hp);
        Assert.Equal(100, far.hp);
    }

    [Fact]
    public void BotHoldsFireWithoutLineOfSight()
    {
        Bot("ct", "t");
        var foe = Soldier(10);
        // A wall 200 wide at z 5 stands between the bot and the soldier at z 10, so no shot lands
        // in 1 s.
        Box("wall", null).GetComponent<BoxCollider>().size = new Vector3(200, 1, 1);
        Run(1f);
        Assert.Equal(100, foe.hp);
    }

    [Fact]
    public void BotTaggedTShootsPlayerWhenCloser()
    {
        Bot("t", "ct");
        var foe = Soldier(20, "ct");
        // For a bot tagged "t" aiming at "ct", the player at z 10 is nearer than the soldier at z
        // 20. Over two Steps the player ends at 60 HealthPoints with HitSound playing, and the
        // soldier is untouched.
        player.transform.position = new Vector3(0, 0, 10);
        player.AddComponent<BoxCollider>();
        var health = player.AddComponent<PlayerHealth>();
        health.play = Make("body");
        health.HitSound = Snd();
        Step();
        Step();
        Assert.Equal(60, health.HealthPoints);
        Assert.True(health.HitSound.isPlaying);
        Assert.Equal(100, foe.hp);
    }

    [Fact]
    public void BotStandsStillWhileEclIsFalse()
    {
        // With ecl false, over 1 s the bot neither takes a target, nor shoots, nor leaves the
        // origin.
        var b = Bot("ct", "t", ecl: false);
        var foe = Soldier(10);
        Run(1f);
        Assert.Equal(100, foe.hp);
        Assert.Equal(Vector3.zero, b.transform.position);
        Assert.Null(b.Target);
    }

    [Fact]
    public void BotPatrolsToPointWaitsThenMovesOn()
    {
        var b = Bot("ct", "t");
        Soldier(10);
        // The wall blocks sight, so the bot patrols instead. The loop runs until IsBusy, at most
        // 2000 Steps. The bot must stop within 2 units of waypoint 1 to 12, stay put for 5 s, have
        // moved by 6 s, and still head for the same waypoint 0.5 s later.
        Box("wall", null).GetComponent<BoxCollider>().size = new Vector3(200, 1, 1);
        for (int i = 0; i < 2000 && !b.IsBusy; i++) Step();
        Assert.InRange(b.WaypointIndex, 1, 12);
        Vector3 stop = b.transform.position;
        Assert.True(Vector3.Distance(stop, b.CurrentWaypoint.transform.position) < 2);
        Run(5f);
        Assert.Equal(stop, b.transform.position);
        Run(1f);
        Assert.NotEqual(stop, b.transform.position);
        var next = b.CurrentWaypoint;
        Run(0.5f);
        Assert.Same(next, b.CurrentWaypoint);
    }

    [Fact]
    public void BotReloadsToThirtyAfterMagazineRunsOut()
    {
        var b = Bot("ct", "t");
        // Even with Ammo 0 the first Step hits (1000 to 960). Nothing more lands through 2.7 s. By
        // 3.0 s the reload has refilled, one round is spent leaving 29, and another 40 hit has
        // landed.
        b.Ammo = 0;
        var foe = Soldier(10);
        foe.hp = 1000;
        Step();
        Assert.Equal(960, foe.hp);
        Run(2.7f);
        Assert.Equal(960, foe.hp);
        Run(0.3f);
        Assert.Equal(29, b.Ammo);
        Assert.Equal(920, foe.hp);
    }

    [Fact]
    public void W12_SoldierAtZeroHpIsRemoved()
    {
        var h = Soldier();
        // A soldier whose hp is set to 0 must be destroyed on the next Step.
        Step();
        Assert.True(h != null);
        h.hp = 0;
        Step();
        Assert.True(h == null);
    }
}

public class PlayerHealthTests : CombatTest
{
    PlayerHealth health;
    HealthOverlay overlay;

    void Build()
    {
        // The body and the player both start at (1,0,1), the spot W13 expects the player back at
        // after death. The door panel and dann start hidden.
        var start = new Vector3(1, 0, 1);
        var body = Make("body");
        body.transform.position = start;
        var p = Make("Player", "Player");
        p.transform.position = start;
        p.AddComponent<BoxCollider>();
        p.AddComponent<FP_Controller>();
        health = p.AddComponent<PlayerHealth>();
        health.play = body;
        health.idde = p.transform;
        health.over = Prefab("death");
        overlay = Add<HealthOverlay>("overlay");
        overlay.overlay = Hidden("dead");
        health.OverlayController = overlay.gameObject;
        health.HitSound = Snd();
        health.DoorPanel = Hidden("door panel");
        health.DoorLabel = Label("door label").gameObject;
        health.DoorControl = Add<teshu>("door button").gameObject;
        health.dann = Hidden("dann");
        Step();
    }

    /// <summary>
    /// Puts a trigger collider on the player's position and steps once, so the trigger has been
    /// seen before the caller checks.
    /// </summary>
    GameObject Touch(string name, string tag)
    {
        var g = Make(name, tag);
        g.transform.position = health.transform.position;
        g.AddComponent<BoxCollider>().isTrigger = true;
        Step();
        return g;
    }

    [Fact]
    public void W13_DeathShowsOverlayAndRespawnsAtStartAfterThreeSeconds()
    {
        Build();
        // Death at (5,0,5): one Step shows the overlay, spawns death(Clone), hides the body and
        // already moves the player back to (1,0,1). HealthPoints is zeroed again before 3.1 s
        // pass. Afterwards the body is back, the overlay hidden, the clone gone and HealthPoints
        // is 100.
        health.transform.position = new Vector3(5, 0, 5);
        health.HealthPoints = 0;
        Step();
        Assert.True(overlay.overlay.activeSelf);
        Assert.NotNull(GameObject.Find("death(Clone)"));
        Assert.False(health.play.activeSelf);
        Assert.Equal(new Vector3(1, 0, 1), health.transform.position);
        health.HealthPoints = 0;
        Step();
        Run(3.1f);
        Assert.True(health.play.activeSelf);
        Assert.False(overlay.overlay.activeSelf);
        Assert.Null(GameObject.Find("death(Clone)"));
        Assert.Equal(100, health.HealthPoints);
    }

    [Fact]
    public void TouchingOverKills()
    {
        Build();
        Touch("pit", "over");
        // The overlay is checked only after a second Step following the touch.
        Step();
        Assert.True(overlay.overlay.activeSelf);
    }

    [Fact]
    public void TouchingJumpSetsJumpForce20()
    {
        Build();
        Touch("pad", "jump");
        Assert.Equal(20, health.GetComponent<FP_Controller>().jumpForce);
    }

    [Fact]
    public void DoorColliderOpensPromptAndTeshuOpensThatDoor()
    {
        Build();
        // An untagged collider named 门 shows the panel, and the label reads 开门. Calling kai on the
        // teshu then deactivates that same touched object.
        var door = Touch("门", null);
        Assert.True(health.DoorPanel.activeSelf);
        Assert.Equal("开门", health.DoorLabel.GetComponent<Text>().text);
        health.DoorControl.GetComponent<teshu>().kai();
        Assert.False(door.activeSelf);
    }

    [Fact]
    public void TouchingDanShowsDann()
    {
        Build();
        Touch("bomb", "dan");
        Assert.True(health.dann.activeSelf);
    }
}

public class AbilityTests : CombatTest
{
    SprintAbility Sprint()
    {
        Add<FP_Controller>("Player");
        var s = Add<SprintAbility>("sprint");
        s.SprintEffect = Hidden("effect");
        s.SprintTrail = Hidden("trail");
        s.SprintAnimator = Add<Animator>("anim");
        Step();
        return s;
    }

    [Fact]
    public void W14_SprintRunsAt14ForFiveSecondsTrailOff15SecondsLater()
    {
        var s = Sprint();
        // TrySprint sets walkSpeed to 14 at once, and it stays 14 through 4.9 s. By 5.1 s it is
        // 10, the effect is off and the trail still on. The trail goes off within the next 15 s.
        s.TrySprint();
        Assert.Equal(14, s.temp.walkSpeed);
        Run(4.9f);
        Assert.Equal(14, s.temp.walkSpeed);
        Run(0.2f);
        Assert.Equal(10, s.temp.walkSpeed);
        Assert.False(s.SprintEffect.activeSelf);
        Assert.True(s.SprintTrail.activeSelf);
        Run(15f);
        Assert.False(s.SprintTrail.activeSelf);
    }

    [Fact]
    public void SecondSprintDoesNothing()
    {
        var s = Sprint();
        s.TrySprint();
        Run(5.1f);
        // A second TrySprint after the first has ended changes nothing: walkSpeed stays 10 and the
        // effect stays hidden.
        s.TrySprint();
        Assert.Equal(10, s.temp.walkSpeed);
        Assert.False(s.SprintEffect.activeSelf);
    }

    [Fact]
    public void W15_FlameHidesTimenSecondsAfterItShows()
    {
        var t = Add<TimedDeactivator>("torch");
        // The flame is active when made, so timen's 2 s are counted from the first run. It is
        // still visible at 1.9 s and hidden by 2.1 s.
        t.FlameObject = Make("flame");
        t.timen = 2;
        Run(1.9f);
        Assert.True(t.FlameObject.activeSelf);
        Run(0.2f);
        Assert.False(t.FlameObject.activeSelf);
    }
}
