using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The ghost match: guards are tagged "ren", the infected "t".
public class MatchTests : SceneTest, IDisposable
{
    /// <summary>
    /// Captured once, when the class loads. Log redirects the shared Console, and xUnit disposes
    /// every test's instance, so Dispose restores it after each test.
    /// </summary>
    static readonly TextWriter Out = Console.Out;
    RoundManager rm;
    jishiq clock;
    PlayerState ps;
    GameObject player, zombiePrefab, killtPrefab;

    public void Dispose() { Console.SetOut(Out); }

    /// <summary>
    /// Captures console output so tests can search it for round results and exception text.
    /// </summary>
    static StringWriter Log()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    /// <summary>
    /// Only GameObject, Text, AudioSource and Animator are created, each on a new object named
    /// after the field. Any other type gives null.
    /// </summary>
    static object New(Type t, string name)
    {
        if (t == typeof(GameObject)) return Make(name);
        if (t != typeof(Text) && t != typeof(AudioSource) && t != typeof(Animator)) return null;
        // Calls AddComponent<T> by reflection, because the type is known only at run time.
        return typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(Make(name), null);
    }

    // Gives each unset GameObject, Text, AudioSource, Animator field (arrays: 15) an object of its own.
    static T Fill<T>(T c) where T : Component
    {
        // GetFields with no flags lists public fields only, so non-public state keeps its
        // defaults.
        foreach (var f in typeof(T).GetFields())
        {
            // GetElementType is null for a field that is not an array.
            Type e = f.FieldType.GetElementType();
            if (f.GetValue(c) != null) continue;
            if (e == null) { f.SetValue(c, New(f.FieldType, f.Name)); continue; }
            // 15 entries, the same as the slots in rm.ctte.
            var a = Array.CreateInstance(e, 15);
            for (int i = 0; i < 15; i++) a.SetValue(New(e, f.Name + i), i);
            f.SetValue(c, a);
        }
        return c;
    }

    static GameObject Body(string name, string tag, Vector3 at)
    {
        var go = Make(name, tag);
        go.transform.position = at;
        go.AddComponent<BoxCollider>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        return go;
    }

    /// <summary>
    /// Infected agents are tagged t and hunt "ren". Health 1000 makes any damage show as a drop
    /// from 1000.
    /// </summary>
    static ZombieAgent Zombie(Vector3 at, string name = "zombie")
    {
        var z = Fill(Body(name, "t", at).AddComponent<ZombieAgent>());
        z.stag = "ren";
        z.Health = 1000;
        return z;
    }

    GhostState Ghost(Vector3 at)
    {
        var g = Fill(Body("ghost", "ren", at).AddComponent<GhostState>());
        g.targetTag = "t";
        // attackRange 20 with zero spread: anything within 20 is shot straight.
        g.attackRange = 20;
        g.damage = 100;
        g.开枪间隔 = 0.1f;
        g.ammo = 30;
        g.stopDistance = 1;
        g.spreadMinX = g.spreadMaxX = g.spreadMinY = g.spreadMaxY = 0;
        // Match makes both prefabs before its own Ghost call, so the ghost prefab carries them.
        g.tierOnePrefab = zombiePrefab;
        g.tierTwoPrefab = killtPrefab;
        return g;
    }

    static killt Killt(Vector3 at)
    {
        var k = Fill(Body("killt", "ren", at).AddComponent<killt>());
        k.health = 7000;
        k.attackDamage = 500;
        k.attackDelay = 0.5f;
        k.attackCooldown = 1;
        return k;
    }

    static EnemyController Bot(Vector3 at)
    {
        var b = Fill(Body("bot", null, at).AddComponent<EnemyController>());
        b.stag = "t";
        b.Sdee = 10;
        b.SpreadMinX = b.SpreadMaxX = b.shmy = b.shny = 0;
        b.开枪间隔 = 0.1f;
        b.amme = 30;
        b.Damage = 10;
        return b;
    }

    // RoundManager runs only when asked; else it just holds the counts.
    void Match(bool round = false)
    {
        var moshi = Make("moshi");
        rm = moshi.AddComponent<RoundManager>();
        rm.enabled = round;
        clock = Fill(moshi.AddComponent<jishiq>());
        clock.RoundController = rm;
        // Hidden so a test sees it appear only when a round ends.
        clock.ResultPanel.SetActive(false);
        player = Make("Player", "Player");
        player.AddComponent<BoxCollider>();
        player.AddComponent<FP_Controller>();
        ps = Fill(player.AddComponent<PlayerState>());
        // Plend at (0, 0, -50) is where loading puts the player.
        Make("Plend").transform.position = new Vector3(0, 0, -50);
        Make("提示模块");
        Label("sname");
        Add<AudioSource>("Get");
        Fill(Add<martk>("mark"));
        // s0–s9 lie along z 10, and m0–m9 sit at x 100 to 109. Infected respawns land on the m
        // row, for example m4 at (104, 0, 0).
        for (int i = 0; i < 10; i++)
        {
            Make("s" + i).transform.position = new Vector3(2 * i, 0, 10);
            Make("m" + i).transform.position = new Vector3(100 + i, 0, 0);
        }
        zombiePrefab = EngineHost.MakePrefab(Zombie(Vector3.zero).gameObject);
        killtPrefab = EngineHost.MakePrefab(Killt(Vector3.zero).gameObject);
        var kp = killtPrefab.GetComponent<killt>();
        // The killt prefab drops to 1 health and 1 damage. A converted killt that shows 7000 and
        // 500 therefore gets them at conversion, not from the prefab.
        kp.health = kp.attackDamage = 1;
        rm.GhostPrefab = EngineHost.MakePrefab(Ghost(Vector3.zero).gameObject);
        // The boss is a zombie named "boss", so M3 can tell it from the infected ghost by name.
        rm.BossPrefab = EngineHost.MakePrefab(Zombie(Vector3.zero, "boss").gameObject);
        rm.ctte = new GameObject[15];
        rm.CountdownSeconds = 1;
        // sdew gets a Text for the countdown to write into.
        Fill(rm).sdew.AddComponent<Text>();
    }

    static void Press(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        EngineHost.Step();
        EngineHost.SetKey(key, false);
    }

    // M1–M3 RoundManager

    [Fact]
    public void M1_LoadingSpawnsOneGhostAFrameOnAlternatingSides()
    {
        Match(true);
        // A 30 s countdown keeps the round loading for the whole test.
        rm.CountdownSeconds = 30;
        rm.renm1.transform.position = new Vector3(10, 0, 0);
        rm.renm2.transform.position = new Vector3(-10, 0, 5);
        rm.LoadingPanel.SetActive(false);
        // After one frame: one ghost, the loading panel shown, and the player at Plend.
        EngineHost.Step();
        Assert.Equal(1, rm.transform.childCount);
        Assert.True(rm.LoadingPanel.activeSelf);
        Assert.Equal(new Vector3(0, 0, -50), player.transform.position);
        EngineHost.Run(1);
        // After a second all 15 ghosts are children. ctsil counts them plus the player: 16.
        Assert.Equal(16, rm.ctsil);
        Assert.Equal(15, rm.transform.childCount);
        for (int i = 0; i < 15; i++)
        {
            Assert.Same(rm.transform, rm.ctte[i].transform.parent);
            // Even slots come from renm1 and odd from renm2, each pair 1.5 further along z. Slots
            // 0 and 1 are at +1.5, 2 and 3 at +3, and slot 14 at +12.
            Vector3 side = (i % 2 == 0 ? rm.renm1 : rm.renm2).transform.position;
            Assert.Equal(side + new Vector3(0, 0, 1.5f * (i / 2 + 1)), rm.ctte[i].transform.position);
        }
    }

    [Fact]
    public void M2_CountdownTicksEachSecondWithSoundsForTheLastTen()
    {
        Match(true);
        rm.CountdownSeconds = 12;
        for (int n = 11; n >= 0; n--)
        {
            // One second in quarter steps per tick. Sound n - 1 plays only once n is 10 or less.
            EngineHost.Run(1, 0.25f);
            Assert.Equal("" + n, rm.sdew.GetComponent<Text>().text);
            if (n > 0) Assert.Equal(n <= 10, rm.CountdownSounds[n - 1].isPlaying);
        }
        Assert.True(rm.LoadingPanel.activeSelf);
        Assert.False(rm.CountdownFinished);
        // After 0 the panel stays up until one more quarter step.
        EngineHost.Step(0.25f);
        Assert.False(rm.LoadingPanel.activeSelf);
        Assert.True(rm.CountdownFinished);
    }

    [Fact]
    public void M3_FirstPickInfectsAGhostSecondSwapsOneForTheBoss()
    {
        Match(true);
        // Guards do no damage, so the infected keep their starting health.
        rm.GhostPrefab.GetComponent<GhostState>().damage = 0;
        EngineHost.Run(1.5f);
        // Two of 15 are picked, leaving 13 ghosts. The infected ghost has 6000 and the boss 7000,
        // and the counts read 14 and 1.
        Assert.Equal(13, rm.ctte.Count(g => g != null));
        var t = GameObject.FindGameObjectsWithTag("t");
        Assert.Equal(6000, t.Single(g => g.name == "zombie(Clone)").GetComponent<ZombieAgent>().Health);
        Assert.Equal(7000, t.Single(g => g.name == "boss(Clone)").GetComponent<ZombieAgent>().Health);
        Assert.Equal("14", rm.InfectedCountText.text);
        Assert.Equal("1", rm.SpawnCountText.text);
    }

    [Fact]
    public void RoundManager_SeededPicksAlwaysLandOnSpawnedGhosts()
    {
        var log = Log();
        // Each of 30 seeds yields exactly two infected and no stack line through RoundManager.
        for (int seed = 1; seed <= 30; seed++)
        {
            EngineHost.Clear();
            Random.InitState(seed);
            Match(true);
            EngineHost.Run(1.5f);
            Assert.Equal(2, GameObject.FindGameObjectsWithTag("t").Length);
        }
        Assert.DoesNotContain("at RoundManager", log.ToString());
    }

    // M4 jishiq

    [Fact]
    public void M4_RoundClockEndsRoundStartsNextThenLoadsMenu()
    {
        Match();
        var log = Log();
        EngineHost.AddScene("mian", () => { });
        clock.IsMatchRunning = true;
        clock.TotalRounds = 2;
        clock.CurrentRound = 1;
        // 65.5 s reads "1 : 5", with no zero padding.
        EngineHost.Run(65.5f);
        Assert.Equal("1 : 5", clock.TimerText.text);
        rm.CountdownFinished = true;
        // A dead player after the countdown ends the round as a ghost win.
        ps.IsAlive = false;
        EngineHost.Step();
        Assert.True(clock.ResultPanel.activeSelf);
        Assert.Contains("幽灵胜利", log.ToString());
        // 5.3 s later round 2 begins. The timer and player are reset, the countdown is back to 24,
        // and 提示模块 is destroyed.
        EngineHost.Run(5.3f);
        Assert.Equal("2 / 2", clock.RoundText.text);
        Assert.Equal("0 : 0", clock.TimerText.text);
        Assert.True(clock.IsMatchRunning && ps.IsAlive && !ps.HasCounted && !rm.CountdownFinished);
        Assert.Equal(24, rm.CountdownSeconds);
        Assert.Null(GameObject.Find("提示模块"));
        rm.CountdownFinished = true;
        // Ending the last round loads "mian" about 5 s later.
        EngineHost.Run(5.1f);
        Assert.Equal("mian", Application.loadedLevelName);
    }

    [Fact]
    public void Jishiq_NextRoundLoadsLikeTheFirst()
    {
        Match(true);
        rm.CountdownSeconds = 30;
        clock.IsMatchRunning = true;
        clock.TotalRounds = 2;
        // 2:59.5 is half a second short of three minutes. The next round's loading must spawn 15
        // ghosts again, all at z 1.5 to 12, since Fill's renm objects sit at the origin.
        clock.Minutes = 2;
        clock.ElapsedSeconds = 59.5f;
        EngineHost.Run(6.3f);
        Assert.Equal(16, rm.ctsil);
        Assert.All(rm.ctte, g => Assert.InRange(g.transform.position.z, 1.5f, 12));
    }

    [Theory]
    [InlineData(5, 0, true, 0, "人类胜利")]
    [InlineData(0, 0, false, 180, "幽灵胜利")]
    public void Jishiq_EndsRoundWhenNoInfectedLeftOrAfterThreeMinutes(int ctsil, int tsil, bool counted, int at, string winner)
    {
        Match();
        var log = Log();
        // Row one: no infected and the countdown over, so it ends at once as a human win. Row two:
        // both counts zero and no countdown, so it ends only at 180 s as a ghost win.
        rm.ctsil = ctsil;
        rm.tsil = tsil;
        rm.CountdownFinished = counted;
        clock.IsMatchRunning = true;
        // The panel is still hidden half a second before the end and shown within the next second.
        EngineHost.Run(at - 0.5f);
        Assert.False(clock.ResultPanel.activeSelf);
        EngineHost.Run(1);
        Assert.True(clock.ResultPanel.activeSelf);
        Assert.Contains(winner, log.ToString());
    }

    // M5 YOULING

    [Fact]
    public void M5_StagesLightAsUninfectedFallAndEGrantsVipOnce()
    {
        Match();
        var y = Fill(rm.gameObject.AddComponent<YOULING>());
        // E before the countdown ends grants no VIP.
        Press(KeyCode.E);
        Assert.False(ps.svip);
        Assert.Equal(0, y.StageObjects.Take(7).Count(s => s.activeSelf));
        rm.CountdownFinished = true;
        // Each drop of ctsil from 9 to 3 lights one more of the first seven stages, at index 9 -
        // c. At 3 the special object appears and E grants VIP.
        for (int c = 9; c >= 3; c--)
        {
            rm.ctsil = c;
            EngineHost.Step();
            Assert.Equal(10 - c, y.StageObjects.Take(7).Count(s => s.activeSelf));
            Assert.True(y.StageObjects[9 - c].activeSelf);
        }
        Assert.True(y.SpecialObject.activeSelf);
        Press(KeyCode.E);
        Assert.True(ps.svip);
        // Clearing the countdown hides every stage and the special object.
        rm.CountdownFinished = false;
        EngineHost.Step();
        Assert.Equal(0, y.StageObjects.Take(7).Count(s => s.activeSelf));
        Assert.False(y.SpecialObject.activeSelf);
    }

    // M6 PlayerState

    [Fact]
    public void M6_PlayerTurnsHumanVipThenInfectedMovingCountersOnce()
    {
        Combat();
        EngineHost.Step();
        Assert.Equal("人类", ps.Mode);
        Assert.True(ps.HumanModel.activeSelf && !ps.VipModel.activeSelf);
        ps.svip = true;
        // As VIP: HP 7000, walk speed 8, and the VIP model shown.
        EngineHost.Run(0.1f);
        Assert.Equal("HP:7000", ps.stes.text);
        Assert.Equal(8, ps.temp.walkSpeed);
        Assert.True(ps.VipModel.activeSelf && !ps.HumanModel.activeSelf);
        ps.svip = false;
        ps.IsAlive = false;
        ps.Health = 1;
        // A dead player turns infected with 7000. Over 0.5 s of frames the counters move only
        // once: ctsil 10 to 9, tsil 1 to 2.
        EngineHost.Run(0.5f);
        Assert.Equal("t", ps.Mode);
        Assert.Equal(7000, ps.Health);
        Assert.True(ps.TeamModelA.activeSelf);
        Assert.Equal(9, rm.ctsil);
        Assert.Equal(2, rm.tsil);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void PlayerState_InfectedAtZeroRespawnsAtM4OnHitStateOneElseFreezes(int hit)
    {
        Match();
        ps.IsAlive = false;
        EngineHost.Step();
        ps.Health = 0;
        ps.HitState = hit;
        // After 3 s the player is frozen at walkSpeed 0 with the weapon hidden. By 3.2 s HitState
        // 1 respawns at m4 with 3000 and sname "over". Any other value stays at 0 at the origin.
        EngineHost.Run(3);
        Assert.Equal(0, ps.temp.walkSpeed);
        Assert.False(ps.VipWeapon.activeSelf);
        EngineHost.Run(0.2f);
        Assert.Equal(hit == 1 ? 3000 : 0, ps.Health);
        Assert.Equal(hit == 1 ? new Vector3(104, 0, 0) : Vector3.zero, player.transform.position);
        Assert.Equal(hit == 1, GameObject.Find("sname").GetComponent<Text>().text == "over");
    }

    // M7 GhostState

    void Combat(int ctsil = 10, int tsil = 1)
    {
        Match();
        rm.ctsil = ctsil;
        rm.tsil = tsil;
    }

    [Fact]
    public void M7_GuardInCombatShootsTheNearestInfected()
    {
        Combat();
        // Guard at (20, 0, 0): the near zombie is 5 away, the far one 15.
        Ghost(new Vector3(20, 0, 0));
        var near = Zombie(new Vector3(20, 0, 5));
        var far = Zombie(new Vector3(20, 0, -15));
        EngineHost.Run(0.5f);
        Assert.True(near.Health < 1000);
        Assert.Equal(1000, far.Health);
    }

    [Fact]
    public void GhostState_HoldsFireWithoutTargetAndMarksTheGhostItHits()
    {
        Combat();
        var log = Log();
        var g = Ghost(new Vector3(20, 0, 0));
        // With no target the magazine stays full at 30 and nothing throws.
        EngineHost.Run(0.5f);
        Assert.Equal(30, g.ammo);
        Assert.DoesNotContain("Exception", log.ToString());
        var near = Zombie(new Vector3(20, 0, 5));
        var far = Zombie(new Vector3(20, 0, 9));
        // far's 10-wide box spans z 4 to 14, in front of near's face at 4.5. The shot at near
        // therefore hits far: far drops to stage 1 and loses health, while near keeps stage 2.
        far.GetComponent<BoxCollider>().size = Vector3.one * 10;
        near.HealthStage = far.HealthStage = 2;
        EngineHost.Run(0.05f);
        Assert.Equal(2, near.HealthStage);
        Assert.Equal(1, far.HealthStage);
        Assert.True(far.Health < 1000);
    }

    [Fact]
    public void GhostState_IdleGuardSetsOffForItsWaypointAfterFourSeconds()
    {
        Vector3 spawn = new Vector3(20, 0, -10);
        for (int seed = 1; seed <= 9; seed++)
        {
            EngineHost.Clear();
            // tsil 0 leaves nothing to shoot.
            Combat(10, 0);
            var g = Ghost(spawn);
            Random.InitState(seed);
            // The guard is still at spawn at 3.9 s. By 4.9 s it is running and over 2 closer to
            // its waypoint, for each of nine seeds.
            EngineHost.Run(3.9f);
            Assert.Equal(spawn, g.transform.position);
            EngineHost.Run(1f);
            Assert.True(g.GetComponent<Animator>().GetBool("run"));
            Vector3 to = g.targetWaypoint.transform.position;
            Assert.True(Vector3.Distance(spawn, to) - Vector3.Distance(g.transform.position, to) > 2);
        }
    }

    [Fact]
    public void GhostState_ReloadsAfterThirtyOneShots()
    {
        Combat();
        var g = Ghost(new Vector3(20, 0, 0));
        // Damage 1 every 0.1 s: 31 hits in 6.1 s, then the reload sound. No hit lands for 2.6 s,
        // one more by 3.0 s, leaving 29.
        g.damage = 1;
        var z = Zombie(new Vector3(20, 0, 5));
        EngineHost.Run(6.1f, 0.1f);
        Assert.Equal(1000 - 31, z.Health);
        Assert.True(g.reloadSound.isPlaying);
        EngineHost.Run(2.6f, 0.1f);
        Assert.Equal(1000 - 31, z.Health);
        EngineHost.Run(0.4f, 0.1f);
        Assert.Equal(1000 - 32, z.Health);
        Assert.Equal(29, g.ammo);
    }

    [Fact]
    public void GhostState_ShootsTheInfectedPlayerWhenNearer()
    {
        Combat();
        ps.IsAlive = false;
        // Guard at z -5: the infected player at the origin is 5 away, the zombie 10.
        Ghost(new Vector3(0, 0, -5));
        var z = Zombie(new Vector3(0, 0, -15));
        EngineHost.Run(0.5f);
        Assert.True(ps.Health < 7000);
        Assert.Equal(1000, z.Health);
    }

    [Fact]
    public void GhostState_ShotBreaksGlassInTheWay()
    {
        Combat();
        Ghost(new Vector3(20, 0, 0));
        var z = Zombie(new Vector3(20, 0, 6));
        // The glass at z 3 lies between the guard at 0 and the zombie at 6.
        var glass = Fill(Body("glass", "Asdn", new Vector3(20, 0, 3)).AddComponent<Glass>());
        EngineHost.Run(0.05f);
        Assert.False(glass.gameObject.activeSelf);
        Assert.True(glass.BreakSound.isPlaying);
        Assert.Equal(1000, z.Health);
    }

    [Theory]
    [InlineData(10, 1, 6000)]
    [InlineData(4, 3, 1000)]
    public void GhostState_InfectedGuardTurnsIntoTierOneGhostOnly(int ctsil, int tsil, float health)
    {
        Combat(ctsil, tsil);
        var g = Ghost(new Vector3(20, 0, 0));
        g.isPlayerSafe = false;
        // One frame replaces the guard with a zombie at its spot. It has 6000 with 10 uninfected,
        // or the prefab's 1000 with 4. No killt appears, and each counter moves by one.
        EngineHost.Step();
        Assert.True(g == null);
        var z = GameObject.Find("zombie(Clone)");
        Assert.Equal(new Vector3(20, 0, 0), z.transform.position);
        Assert.Equal(health, z.GetComponent<ZombieAgent>().Health);
        Assert.Null(GameObject.Find("killt(Clone)"));
        Assert.Equal(ctsil - 1, rm.ctsil);
        Assert.Equal(tsil + 1, rm.tsil);
    }

    [Fact]
    public void GhostState_TurnsIntoKilltOnceThreeOrFewerRemain()
    {
        // At 3 uninfected the guard becomes a killt with no isPlayerSafe change, at 7000 and 500
        // despite the prefab's 1 and 1.
        Combat(3);
        var g = Ghost(new Vector3(20, 0, 0));
        EngineHost.Step();
        Assert.True(g == null);
        var k = GameObject.Find("killt(Clone)").GetComponent<killt>();
        Assert.Equal(7000, k.health);
        Assert.Equal(500, k.attackDamage);
    }

    [Fact]
    public void Agents_LeaveWhenTheRoundIsCleared()
    {
        Combat();
        Component[] agents = { Ghost(new Vector3(20, 0, 0)), Zombie(new Vector3(40, 0, 0)), Killt(new Vector3(60, 0, 0)) };
        EngineHost.Step();
        // qing removes all three kinds within one frame.
        clock.qing = true;
        EngineHost.Step();
        Assert.All(agents, a => Assert.True(a == null));
    }

    // M8 ZombieAgent

    [Fact]
    public void M8_ZombieChasesTheNearestGuardAndInfectsIt()
    {
        Combat(10, 0);
        clock.IsMatchRunning = true;
        // Zombie at x 30, with the near guard 6 away and the far one 20. After 3 s the near guard
        // is infected and the zombie is within 3.5 of it.
        var z = Zombie(new Vector3(30, 0, 0));
        var near = Ghost(new Vector3(30, 0, 6));
        var far = Ghost(new Vector3(30, 0, -20));
        EngineHost.Run(3);
        Assert.False(near.isPlayerSafe);
        Assert.True(far.isPlayerSafe);
        Assert.True(Vector3.Distance(z.transform.position, near.transform.position) < 3.5f);
    }

    killt ZombieBesideKillt()
    {
        Combat(10, 0);
        clock.IsMatchRunning = true;
        Zombie(new Vector3(30, 0, 0));
        var k = Killt(new Vector3(30, 0, 1.5f));
        // Disabled so it neither moves nor strikes back. It sits 1.5 from the zombie.
        k.enabled = false;
        return k;
    }

    [Fact]
    public void ZombieAgent_StrikesKilltFor1500()
    {
        var k = ZombieBesideKillt();
        // The first strike takes 1500 by 0.5 s, and another lands by 1.0 s.
        EngineHost.Run(0.5f);
        Assert.Equal(5500, k.health);
        EngineHost.Run(0.5f);
        Assert.True(k.health < 5500);
    }

    [Fact]
    public void ZombieAgent_StrikeAtADestroyedKilltMissesAndReArms()
    {
        var k = ZombieBesideKillt();
        // The killt is destroyed 0.15 s into the strike, leaving ctsil 1 for the player. The
        // zombie must later infect the player placed 1 away.
        EngineHost.Run(0.15f);
        rm.ctsil = 1;
        Object.Destroy(k.gameObject);
        EngineHost.Run(0.5f);
        var z = Object.FindObjectOfType<ZombieAgent>();
        player.transform.position = z.transform.position + new Vector3(1, 0, 0);
        EngineHost.Run(1.5f);
        Assert.False(ps.IsAlive);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ZombieAgent_InfectsThePlayerOnceNoGuardsRemainButOnlyWoundsAVip(bool vip)
    {
        // The player is the only uninfected. Without VIP it becomes infected and ctsil falls to 0.
        // With VIP, 7000 less 500 leaves 6500, the player lives and ctee is set.
        Combat(1, 1);
        clock.IsMatchRunning = true;
        ps.svip = vip;
        Zombie(new Vector3(0, 0, 4)).Animator.Play("run");
        EngineHost.Run(2);
        Assert.Equal(vip, ps.IsAlive);
        Assert.Equal(vip, rm.ctee);
        Assert.Equal(vip ? 1 : 0, rm.ctsil);
        if (vip) Assert.Equal(6500, ps.Health);
    }

    [Theory]
    [InlineData(1, false, 2000)]
    [InlineData(1, true, 6000)]
    [InlineData(2, false, 0)]
    public void ZombieAgent_DeathRespawnsAtStageOneAndCountsDownAtStageTwo(int stage, bool final, float health)
    {
        Combat(10, 5);
        clock.IsMatchRunning = true;
        var z = Zombie(new Vector3(30, 0, 0));
        // Both respawn prefabs are the zombie prefab, so any respawn is tagged t.
        z.NormalGhostPrefab = z.MutantGhostPrefab = zombiePrefab;
        // One frame before the death state, so the zombie has started.
        EngineHost.Step();
        z.HealthStage = stage;
        z.终结 = final;
        z.IsMutated = true;
        z.Health = 0;
        // Two frames: one for the death, one for the respawn.
        EngineHost.Step();
        EngineHost.Step();
        Assert.True(z == null);
        var t = GameObject.FindGameObjectsWithTag("t");
        // Stage 1 respawns once on the m row, with 2000 or 6000 when 终结 is set, and tsil stays 5.
        // Stage 2 does not respawn and tsil drops to 4. Both play Get and add one kill on mark.
        Assert.Equal(stage == 1 ? 1 : 0, t.Length);
        Assert.Equal(stage == 1 ? 5 : 4, rm.tsil);
        if (stage == 1)
        {
            Assert.Equal(health, t[0].GetComponent<ZombieAgent>().Health);
            Assert.InRange(t[0].transform.position.x, 101, 109);
        }
        Assert.True(GameObject.Find("Get").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, GameObject.Find("mark").GetComponent<martk>().killCount);
    }

    // M9 killt

    [Fact]
    public void M9_KilltChasesAndStrikesTheNearestInfected()
    {
        Match();
        // Killt at z 20: near is 10 away, far 25. After 3 s near has gone from 1000 to 500, at
        // stage 2.
        Killt(new Vector3(0, 0, 20));
        var near = Zombie(new Vector3(0, 0, 30));
        var far = Zombie(new Vector3(0, 0, 45));
        EngineHost.Run(3);
        Assert.Equal(500, near.Health);
        Assert.Equal(2, near.HealthStage);
        Assert.Equal(1000, far.Health);
    }

    [Fact]
    public void Killt_StrikesTheInfectedPlayer()
    {
        Match();
        ps.IsAlive = false;
        Killt(new Vector3(0, 0, 8));
        // 7000 to 6500, with HitState 2.
        EngineHost.Run(2.5f);
        Assert.Equal(6500, ps.Health);
        Assert.Equal(2, ps.HitState);
    }

    [Fact]
    public void Killt_LeavesTheLivingPlayerForTheInfected()
    {
        Match();
        ps.Health = 100;
        // The player is 2 from the killt and the zombie 2.5. The killt still strikes the zombie
        // and leaves the living player at 100.
        Killt(new Vector3(0, 0, 2));
        var z = Zombie(new Vector3(0, 0, 4.5f));
        EngineHost.Run(1);
        Assert.Equal(500, z.Health);
        Assert.Equal(100, ps.Health);
    }

    [Fact]
    public void Killt_AtZeroHealthCountsOnceAndLeavesAfterThreeSeconds()
    {
        Combat(5);
        var k = Killt(new Vector3(0, 0, 8));
        // Lowers ctsil once, 5 to 4, sets over and turns the collider off. It is destroyed between
        // 2.9 and 3.1 s.
        k.health = 0;
        EngineHost.Run(2.9f);
        Assert.Equal(4, rm.ctsil);
        Assert.True(k.animator.GetBool("over"));
        Assert.False(k.GetComponent<Collider>().enabled);
        EngineHost.Run(0.2f);
        Assert.True(k == null);
    }

    // M10 EnemyController

    [Fact]
    public void M10_BotHoldsAPointThenShootsTheNearestInfectedWithin30()
    {
        Match();
        var b = Bot(Vector3.zero);
        // With an empty magazine, 10 s brings the bot within 2 of its point.
        b.amme = 0;
        EngineHost.Run(10);
        Vector3 at = b.transform.position;
        Assert.True(Vector3.Distance(at, b.CurrentPoint.transform.position) < 2);
        // A zombie 40 away is ignored. One 25 away takes 10 from the first shot and a reload
        // starts. 3 s later there are further hits and the ammo is back.
        var far = Zombie(at + new Vector3(0, 0, 40));
        rm.tsil = 1;
        EngineHost.Run(1);
        Assert.Equal(1000, far.Health);
        var near = Zombie(at + new Vector3(25, 0, 0));
        EngineHost.Run(1);
        Assert.Equal(990, near.Health);
        Assert.True(b.ReloadSound.isPlaying);
        EngineHost.Run(3);
        Assert.True(near.Health < 990);
        Assert.True(b.amme > 0);
        Assert.Equal(1000, far.Health);
    }

    [Fact]
    public void EnemyController_EngagesOnlyWithin30AndWalksOnOnceTheTargetIsGone()
    {
        Combat();
        var log = Log();
        var b = Bot(Vector3.zero);
        // Ignored at 40 and hit at 20. Once the zombie is destroyed, the bot moves on within 3 s
        // with nothing thrown.
        var z = Zombie(new Vector3(0, 0, 40));
        EngineHost.Run(0.5f);
        Assert.Equal(1000, z.Health);
        z.transform.position = new Vector3(0, 0, 20);
        EngineHost.Run(0.5f);
        Assert.True(z.Health < 1000);
        Object.Destroy(z.gameObject);
        EngineHost.Run(3);
        Assert.NotEqual(Vector3.zero, b.transform.position);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void EnemyController_ShotIntoAWallLeavesABulletHole()
    {
        Combat();
        Bot(new Vector3(50, 0, 0));
        var z = Zombie(new Vector3(50, 0, 10));
        // Wall at z 5, hole at its near face 4.5 to three decimals. The zombie behind it at z 10
        // is unhurt.
        Body("wall", null, new Vector3(50, 0, 5));
        EngineHost.Run(0.05f);
        Assert.Equal(4.5f, GameObject.Find("弹痕(Clone)").transform.position.z, 3);
        Assert.Equal(1000, z.Health);
    }

    // M11–M14

    [Fact]
    public void M11_ChaserRunsAtThePlayerInRangeAndStopsWhenClose()
    {
        Match();
        var c = Fill(Body("chaser", null, new Vector3(0, 0, 20)).AddComponent<EnemyChaser>());
        var agent = c.GetComponent<NavMeshAgent>();
        // With chaseRange 10 the chaser stays put at 20. At 9 it starts at speed 0.5 with run set,
        // and 4.5 once the run state plays. It stops between z 1 and 1.5 with the agent off.
        c.chaseRange = 10;
        c.stopWhenClose = true;
        EngineHost.Run(1);
        Assert.Equal(20, c.transform.position.z);
        c.transform.position = new Vector3(0, 0, 9);
        EngineHost.Run(1);
        Assert.Equal(0.5f, agent.speed);
        Assert.True(c.animator.GetBool("run"));
        c.animator.Play("run");
        EngineHost.Run(2);
        Assert.Equal(4.5f, agent.speed);
        Assert.InRange(c.transform.position.z, 1, 1.5f);
        Assert.False(agent.enabled || c.animator.GetBool("run"));
    }

    [Fact]
    public void M12_SpawnerSendsFiveAfterTwoSecondsThenCoolsDownThirty()
    {
        var s = Add<MonsterSpawner>("spawner");
        // Five appear between 1.9 and 2.2 s, and the next five between 33.7 and 34.3 s.
        s.怪物 = EngineHost.MakePrefab(Make("monster", "Enemy"));
        EngineHost.Run(1.9f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        EngineHost.Run(0.3f);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Enemy").Length);
        EngineHost.Run(31.5f);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Enemy").Length);
        EngineHost.Run(0.6f);
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("Enemy").Length);
    }

    [Fact]
    public void M13_NpcLosesTenPerCapsuleHitAndGoesTwoSecondsAfterZero()
    {
        var npc = Fill(Add<NPC_Attacked>("npc"));
        npc.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // The plain Capsule1 does nothing on the first frame. Only an instantiated copy, which
        // Unity names "Capsule1(Clone)", takes 10.
        var capsule = Make("Capsule1");
        capsule.AddComponent<BoxCollider>();
        EngineHost.Step();
        Assert.Equal(10000, npc.heathnum);
        Assert.False(npc.Anim.GetBool("tt"));
        EngineHost.MakePrefab(capsule);
        Object.Instantiate(capsule);
        EngineHost.Step();
        Assert.Equal(9990, npc.heathnum);
        Assert.Equal("当前生命值 ：9990", npc.healthString);
        Assert.True(npc.Anim.GetBool("tt"));
        // A hit at zero shows the message by 1.9 s, and the NPC is destroyed about 2 s after.
        npc.heathnum = 0;
        Object.Instantiate(capsule);
        EngineHost.Run(1.9f);
        Assert.Equal("嗨，哥们，你挂了", npc.healthString);
        Assert.True(npc != null);
        EngineHost.Run(0.2f);
        Assert.True(npc == null);
    }

    static Target Marker(params Vector3[] enemies)
    {
        // Cleared so a marker left by an earlier test is not taken as the single instance.
        Target.Instance = null;
        var t = Add<Target>("marker");
        t.source = Make("eye").transform;
        t.source.position = new Vector3(0, 0, -100);
        t.transform.position = new Vector3(0, 0, -95);
        foreach (Vector3 e in enemies) Make("enemy", "Enemy").transform.position = e;
        return t;
    }

    [Fact]
    public void M14_MarkerMovesTowardTheNearestEnemyInTheConeAndStaysSingle()
    {
        // Eye at z -100. (2, 0, -80) is the nearest in the cone at 20 away, (-4, 0, -60) is
        // farther, and (50, 0, -50) is off to the side. In one frame the marker moves from x 0 to
        // 0.5, toward x 2.
        var t = Marker(new Vector3(-4, 0, -60), new Vector3(2, 0, -80), new Vector3(50, 0, -50));
        EngineHost.Step();
        Assert.Equal(new Vector3(0.5f, 0, -95), t.transform.position);
        // A second Target destroys itself, and Instance stays the first.
        var copy = Add<Target>("copy");
        EngineHost.Step();
        Assert.True(copy == null);
        Assert.Same(t, Target.Instance);
    }

}
