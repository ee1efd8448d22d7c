// The ghost match scene as its scene file would build it.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Parts;

static class MatchScene
{
    public static void Build()
    {
        // The canvas stays in the scene, and every HUD label and hidden panel below is parented to
        // it. The prefabs are taken out of the scene by Prefab.
        Transform ui = Obj("Canvas").transform;

        // Prefabs (assets: they reference only other prefabs or their own parts).
        GameObject hole = Prefab(Obj("BulletHole")), blood = Prefab(Obj("Blood")), corpse = Prefab(Obj("GhostDeath"));
        // The three enemy prefabs are built by one helper and share one corpse prefab. They differ
        // only in name and health: 3000, 2000 and 7000.
        ZombieAgent zombie = Zombie("Zombie", 3000f, corpse), zombie2 = Zombie("Zombie2", 2000f, corpse), boss = Zombie("Boss", 7000f, corpse);
        // These four lines wire the prefabs into a ring. Zombie's normal link goes to Zombie2, and
        // Zombie2's and Boss's go to Zombie. The mutant link of Zombie and Zombie2 goes to Boss,
        // and Boss's goes back to Zombie. Cloning keeps these links as they are, because the
        // copier only remaps objects inside the cloned tree.
        zombie.NormalGhostPrefab = zombie2.gameObject;
        zombie2.NormalGhostPrefab = boss.NormalGhostPrefab = zombie.gameObject;
        zombie.MutantGhostPrefab = zombie2.MutantGhostPrefab = boss.gameObject;
        boss.MutantGhostPrefab = zombie.gameObject;

        // It is tagged "ren", the same tag that Zombie writes into each enemy's stag field.
        GameObject ally = Obj("killt", null, default(Vector3), "ren");
        Body(ally);
        ally.AddComponent<NavMeshAgent>();
        var k = ally.AddComponent<killt>();
        k.animator = ally.AddComponent<Animator>();
        k.attackSound = ally.AddComponent<AudioSource>();
        k.health = 7000f; k.patrolSpeed = 3.5f; k.attackDelay = 0.5f; k.attackCooldown = 1f; k.attackDamage = 500f;
        Prefab(ally);

        GameObject ghost = Obj("Ghost", null, default(Vector3), "ren");
        Body(ghost);
        ghost.AddComponent<NavMeshAgent>();
        ghost.AddComponent<Animator>();
        var g = ghost.AddComponent<GhostState>();
        // These are ten null entries. The patrol points s0..s9 are created later as scene objects
        // and are not linked here.
        g.waypoints = new GameObject[10];
        // "t" is the tag that Zombie gives every enemy prefab.
        g.targetTag = "t";
        g.tierOnePrefab = zombie.gameObject;
        g.tierTwoPrefab = ally;
        g.stopDistance = 1.5f;
        g.spreadMinX = -0.02f; g.spreadMaxX = 0.02f; g.spreadMinY = -0.02f; g.spreadMaxY = 0.02f;
        g.弹痕 = hole;
        // The flash is a child of the ghost, so it becomes part of the prefab, and each clone's
        // field is remapped to that clone's own flash.
        g.火花 = Hidden("Flash", ghost.transform);
        // GunSound0 becomes the fire sound and GunSound1 the reload sound.
        AudioSource[] gunSounds = Many<AudioSource>("GunSound", 2, ghost.transform);
        g.fireSound = gunSounds[0]; g.reloadSound = gunSounds[1];
        g.开枪间隔 = 0.12f; g.ammo = 30; g.damage = 60f; g.attackRange = 25f;
        Prefab(ghost);

        GameObject notice = Obj("killse");
        var feed = notice.AddComponent<killse>();
        feed.ManImage = Add<Image>("Icon", notice.transform);
        feed.KillerText = Label("Killer", notice.transform);
        feed.VictimText = Label("Victim", notice.transform);
        Prefab(notice);

        // The match controller.
        GameObject moshi = Obj("moshi");
        var rm = moshi.AddComponent<RoundManager>();
        var clock = moshi.AddComponent<jishiq>();
        var stages = moshi.AddComponent<YOULING>();
        rm.sdew = Label("Countdown", ui).gameObject;
        rm.CountdownSeconds = 10;
        rm.LoadingPanel = Obj("LoadingPanel", ui);
        // Ten sources, CountdownSound0..9, as many as CountdownSeconds.
        rm.CountdownSounds = Many<AudioSource>("CountdownSound", 10, moshi.transform);
        rm.ctte = new GameObject[15];
        rm.GhostPrefab = ghost;
        rm.BossPrefab = boss.gameObject;
        // Two scene points, four units to either side of the origin.
        rm.renm1 = Obj("renm1", null, new Vector3(-4f, 0f, 0f));
        rm.renm2 = Obj("renm2", null, new Vector3(4f, 0f, 0f));
        rm.over = Add<AudioSource>("OverSound", moshi.transform);
        rm.StartEffect = Hidden("StartEffect", ui);
        rm.textt = Hidden("LoadingTip", ui);
        // In each of these two lines one Text is shared by two components, so whichever writes
        // last in a frame is what shows. InfectedCountText gets the "Remaining" label and
        // SpawnCountText the "Infected" one.
        rm.InfectedCountText = stages.RemainingText = Label("Remaining", ui);
        rm.SpawnCountText = stages.TotalText = Label("Infected", ui);
        clock.RoundController = rm;
        clock.TimerText = Label("Clock", ui);
        clock.RoundText = Label("Round", ui);
        clock.ResultPanel = Hidden("ResultPanel", ui);
        // The clock starts already running, in round 1 of 2.
        clock.IsMatchRunning = true;
        clock.TotalRounds = 2;
        clock.CurrentRound = 1;
        stages.StageObjects = new GameObject[7];
        // Seven hidden objects, Stage0..Stage6, one per array slot.
        for (int i = 0; i < 7; i++) stages.StageObjects[i] = Hidden("Stage" + i, ui);
        stages.SpecialObject = Hidden("VipHint", ui);

        // Points: the hold, the patrol points s0..s9 and the respawn points m0..m9.
        Obj("Plend", null, new Vector3(0f, 0f, -20f));
        // a = i·π/5 spaces the ten s points 36° apart on a circle of radius 12 about (0, 0, 8): i
        // = 0 gives (12, 0, 8) and i = 5 gives (−12, 0, 8). The m points form a row at z = 32,
        // four apart, from x = −18 (i = 0) to x = 18 (i = 9).
        for (int i = 0; i < 10; i++)
        {
            double a = i * System.Math.PI / 5;
            Obj("s" + i, null, new Vector3(12f * (float)System.Math.Cos(a), 0f, 8f + 12f * (float)System.Math.Sin(a)));
            Obj("m" + i, null, new Vector3(-18f + 4f * i, 0f, 32f));
        }

        // The player, its camera rig and gun.
        GameObject player = Obj("Player", null, new Vector3(0f, 0f, -20f), "Player");
        Body(player);
        player.AddComponent<FP_Input>();
        player.AddComponent<FP_Controller>();
        var ps = player.AddComponent<PlayerState>();
        // Positions under a parent are local, since Obj parents the object before it sets
        // localPosition, so the rig sits 0.6 above the player's origin.
        GameObject rig = Obj("CameraT", player.transform, new Vector3(0f, 0.6f, 0f));
        // It carries the MainCamera tag and a Camera, so Camera.main finds it while the player is
        // active.
        GameObject eye = Obj("Itcame", rig.transform, default(Vector3), "MainCamera");
        eye.AddComponent<Camera>();
        GameObject gun = Obj("M4A1", eye.transform, new Vector3(0.3f, -0.3f, 0.5f));
        var ammo = gun.AddComponent<wusile>();
        // 30 rounds are loaded and 90 are in reserve, and the gun uses the same bullet hole prefab
        // as the ghost.
        ammo.amms = 30; ammo.ammx = 90; ammo.item = 2; ammo.弹痕 = hole; ammo.喷血 = blood;
        gun.AddComponent<Animator>();
        var pw = gun.AddComponent<PlayerWeapon>();
        // Sound0..Sound6 go to the seven sound fields in the order listed.
        AudioSource[] s = Many<AudioSource>("Sound", 7, gun.transform);
        pw.开枪音效 = s[0]; pw.特殊攻击音效 = s[1]; pw.DanHitSound = s[2]; pw.SurfaceSound = s[3];
        pw.ReloadSound1 = s[4]; pw.ReloadSound2 = s[5]; pw.ReloadSound3 = s[6];
        pw.火花 = Hidden("Flash", gun.transform);
        pw.特殊攻击痕 = hole;
        pw.开枪间隔 = 0.1f; pw.Damage = 35f;
        pw.特殊攻击时间1 = 0.4f; pw.特殊攻击时间2 = 0.6f; pw.特殊攻击距离 = 3f;
        pw.ReloadDelay1 = 0.3f; pw.ReloadDelay2 = 0.5f; pw.ReloadDelay3 = 0.5f; pw.ReloadDelay4 = 0.3f;
        pw.hens1 = Hidden("Hole1", gun.transform); pw.hens2 = Hidden("Hole2", gun.transform); pw.hens3 = Hidden("Hole3", gun.transform);
        pw.SpareObject = Hidden("Spare", gun.transform);
        // Both fields hold the same kill notice prefab.
        pw.kilo = pw.killo = notice;
        // A bare sprite object that carries only a name.
        pw.ituis = new Sprite { name = "headshot" };
        ps.Health = 100f;
        // One gun object serves as both the normal and the VIP weapon.
        ps.Weapon1 = ps.VipWeapon = gun;
        // Of these five models and effects, only HumanModel starts active.
        ps.TeamModelA = Hidden("GhostModelA", player.transform);
        ps.TeamModelB = Hidden("GhostModelB", player.transform);
        ps.HumanModel = Obj("HumanModel", player.transform);
        ps.VipModel = Hidden("VipModel", player.transform);
        ps.VipEffect = Hidden("VipEffect", player.transform);
        ps.HumanUi = Obj("HumanUi", ui);
        ps.stes = Label("HP", ui);

        // HUD and the objects the scripts find by name.
        Label("sname", ui);
        Obj("killet", ui);
        Add<AudioSource>("Get");
        Obj("提示模块", ui);
        var mark = Obj("mark", ui).AddComponent<martk>();
        mark.killAnimator = mark.gameObject.AddComponent<Animator>();
        mark.streakAnimator = Add<Animator>("Streak", mark.transform);
        mark.killSounds = Many<AudioSource>("KillSound", 8, mark.transform);
        // A separate root named "Canvass", not placed under the canvas above.
        var os = Obj("Canvass").AddComponent<ObjectiveSequencer>();
        os.ammd2 = 1;
        // Five animators, d1..d5, which no field here keeps.
        for (int i = 1; i <= 5; i++) Add<Animator>("d" + i, os.transform);
        os.Stage1Object = Hidden("jd1", os.transform); os.Stage2Object = Hidden("jd2", os.transform);
        os.Stage3Object = Hidden("jd3", os.transform); os.Stage4Object = Hidden("jd4", os.transform);
        os.Stage5Object = Hidden("jd5", os.transform);
        os.FinaleAnimator = Add<Animator>("Finale", os.transform);
    }

    /// <summary>
    /// Builds one enemy tagged "t" with a 1 x 2 x 1 body, an agent of speed 5, animators for the
    /// body and both claws, and the given health and corpse. It returns the component only after
    /// the object has been taken out of the scene.
    /// </summary>
    static ZombieAgent Zombie(string name, float health, GameObject corpse)
    {
        GameObject go = Obj(name, null, default(Vector3), "t");
        Body(go);
        go.AddComponent<NavMeshAgent>().speed = 5f;
        var z = go.AddComponent<ZombieAgent>();
        z.Animator = go.AddComponent<Animator>();
        z.LeftAnimator = Add<Animator>("LeftClaw", go.transform);
        z.RightAnimator = Add<Animator>("RightClaw", go.transform);
        z.Health = health; z.HealthStage = 1; z.stag = "ren"; z.MaxChaseDistance = 60f;
        // Ten null spawn point entries.
        z.SpawnPoints = new GameObject[10];
        z.overe = corpse;
        Prefab(go);
        return z;
    }
}
