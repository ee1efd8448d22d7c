/*
 * Runs one first-person weapon. Update turns shoot, special-attack and reload input into the ki,
 * Stk and Reload coroutines, which share IsReady and rels as locks so that shots, strikes and
 * reloads don't overlap. Ammunition lives on the wusile component of the same object: fmms is
 * spent per shot, and TryReload moves rounds from ammx into dmms for Reload to load at its end.
 * Each shot first moves the camera rig and camera through a three-phase recoil pattern in
 * FireShot. It then casts one ray from the screen centre, or eight scattered pellets when
 * wsil.item is 2, and applies the hit by tag. Start caches scene objects by name, so it must run
 * before Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerWeapon : MonoBehaviour
{
    private FP_Input playerInput;
    public float StartTime;
    Animator animator;
    public float 特殊攻击时间1;
    public float 特殊攻击时间2;
    public float 特殊攻击距离;
    public AudioSource 特殊攻击音效;
    public GameObject 特殊攻击痕;
    public AudioSource DanHitSound;
    public AudioSource SurfaceSound;
    public AudioSource 开枪音效;
    public float 开枪间隔;
    public GameObject 火花;
    /// <summary>
    /// True from the start to the end of Reload. It blocks firing and TryReload, and while it is
    /// set the name check in Update restarts Reload.
    /// </summary>
    public bool rels = false;
    public AudioSource ReloadSound1;
    public AudioSource ReloadSound2;
    public AudioSource ReloadSound3;
    public float ReloadDelay1;
    public float ReloadDelay2;
    public float ReloadDelay3;
    public float ReloadDelay4;
    /// <summary>
    /// Cleared by ki and Stk for their duration. The name check in Update sets it back when the
    /// weapon is switched in.
    /// </summary>
    public bool IsReady=true;
    public int ammd2 = 1;
    Camera _camera;
    public int ctsil;
    public GameObject hens1;
    public GameObject hens2;
    public GameObject hens3;
    public GameObject SpareObject;
    Animator dm1;
    Animator dm2;
    Animator dm3;
    public float ammd1;
    public float Damage;
    public GameObject sname;
    GameObject canvasObject;
    public GameObject CameraRig;
    public GameObject CameraObject;
    public float RecoilX;
    public float RecoilY;
    /// <summary>
    /// Phase 0 kicks with RecoilX, phase 1 sways with RecoilY falling and phase 2 with RecoilY
    /// rising. ResetRecoil returns the phase to 0.
    /// </summary>
    public int RecoilPhase;
    public float SpreadX;
    public float sbby;
    public GameObject kilo;
    public GameObject killo;
    public Sprite ituis;
    wusile wsil;
    /// <summary>
    /// When true, Update fires or reloads on each ready frame, as if the shoot input were given.
    /// </summary>
    public bool dowe = false;
    public int ScrollCount;
    public martk mark;

    // Start is called before the first frame update
    void Start()
    {
        GameObject mark2 = GameObject.Find("mark");
        mark = mark2.GetComponent<martk>();
        wsil = gameObject.GetComponent<wusile>();
        sname = GameObject.Find("sname");
        // The magazine starts full at amms rounds.
        wsil.fmms = wsil.amms;
        StartTime = Time.time;
        GameObject capsule = GameObject.Find("d1");
        canvasObject = GameObject.Find("Canvass");
        GameObject capsule2 = GameObject.Find("d2");
        GameObject capsule3 = GameObject.Find("d3");
        animator = gameObject.GetComponent<Animator>();
        dm1 = capsule.GetComponent<Animator>();
        dm2 = capsule2.GetComponent<Animator>();
        dm3 = capsule3.GetComponent<Animator>();
        CameraRig = GameObject.Find("CameraT");
        CameraObject = GameObject.Find("Itcame");
        GameObject player = GameObject.Find("Player");
        playerInput = player.GetComponent<FP_Input>();
        _camera = CameraObject.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxis("Mouse ScrollWheel") > 0f) { ScrollCount = ScrollCount + 1; }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f) { ScrollCount = ScrollCount - 1; }
        if (dowe && IsReady && !rels)
        {
            if(wsil.fmms > 0)
            {
                // ki clears IsReady before its first yield. The shoot-input check below can
                // therefore start a second shot in this frame only if the name check in between
                // sets IsReady back.
                StartCoroutine("ki");
            }
            else { TryReload(); }
        }
        else { }
        // A name mismatch means this weapon was just switched in. That clears any stuck fire lock,
        // starts again a reload cut off when it was disabled, then records the new name.
        if (gameObject.active&& sname.GetComponent<Text>().text!=gameObject.name)
        {
            IsReady = true;
            if (rels) { StartCoroutine("Reload"); }
            sname.GetComponent<Text>().text = gameObject.name;
        }
        // Any frame where playerInput.Shoot() is false calls ResetRecoil, so letting go clears the
        // recoil pattern and puts both camera transforms back.
        if (playerInput.Shoot())
        {
            if (IsReady && !rels)
            {
                if (wsil.fmms > 0)
                {
                    StartCoroutine("ki");
                }
                else { TryReload(); }
            }
            else { }
        }
        else { ResetRecoil(); }
        if(playerInput.Tki() && IsReady)
        {
            StartCoroutine("Stk");
        }
        if (playerInput.Reload())
        {
            TryReload();
        }
    }
    /// <summary>
    /// Called by Update on each frame without shoot input, and at the start of Stk and Reload.
    /// </summary>
    void ResetRecoil()
    {
        RecoilPhase = 0;
        RecoilX = 0;
        RecoilY = 0;
        Vector3 lldis = CameraObject.transform.localEulerAngles;
        lldis.y = 0;
        CameraObject.transform.localEulerAngles = lldis;
        Vector3 lldis3 = CameraObject.transform.localEulerAngles;
        lldis3.x = 0;
        CameraObject.transform.localEulerAngles = lldis3;
        // The rig takes the camera's local angles after their x and y are zeroed, so it ends with
        // x and y at 0 and keeps the camera's z.
        Vector3 lldis2 = CameraObject.transform.localEulerAngles;
        lldis2.x = 0;
        CameraRig.transform.localEulerAngles = lldis2;
    }
    IEnumerator ki()
    {
        wsil.fmms--;
        IsReady = false;
        animator.SetTrigger("s1");
        开枪音效.Play();
        FireShot();
        火花.SetActive(true);
        // Shots are spaced at least 开枪间隔 apart, unless a weapon switch resets IsReady sooner.
        yield return new WaitForSeconds(开枪间隔);
        IsReady = true;
    }
    IEnumerator Stk()
    {
        ResetRecoil();
        IsReady = false;
        animator.SetBool("tk", true);
        特殊攻击音效.Play();
        // The strike lands 特殊攻击时间1 seconds in, and the weapon stays busy for the sum of both
        // waits.
        yield return new WaitForSeconds(特殊攻击时间1);
        SpecialStrike();
        yield return new WaitForSeconds(特殊攻击时间2);
        animator.SetBool("tk", false);
        IsReady = true;
    }
    void TryReload()
    {
        // An empty reserve (ammx 0) makes this do nothing, so the empty-magazine branches in
        // Update keep calling it without effect.
        if(!rels && wsil.ammx != 0)
        {
            // When reserve exceeds the rounds the magazine lacks, the magazine refills to full and
            // reserve loses amms - fmms. Example: amms 30, fmms 5, ammx 90 gives a magazine of 30 and
            // reserve 65. Otherwise the whole reserve is loaded.
            if(wsil.ammx > wsil.amms - wsil.fmms)
            {
                // With a full magazine, amms - fmms is 0, so any reserve passes the check. The
                // reserve then stays the same and Reload still plays in full.
                wsil.dmms = wsil.amms;
                wsil.ammx = wsil.ammx - (wsil.amms - wsil.fmms);
                StartCoroutine("Reload");
            }
            else
            {
                // Example: amms 30, fmms 5, ammx 10. Since 10 is not above 25, dmms becomes 15 and
                // the reserve becomes 0.
                wsil.dmms = wsil.fmms + wsil.ammx;
                wsil.ammx = 0;
                StartCoroutine("Reload");
            }
        }
    }
    /// <summary>
    /// rels blocks firing and further reloads for the sum of the four delays. The magazine only
    /// changes at the end; a reload cut off by a weapon switch runs again when it is switched back.
    /// </summary>
    IEnumerator Reload()
    {
        ResetRecoil();
        rels = true;
        animator.SetBool("s2", true);
        yield return new WaitForSeconds(ReloadDelay1);
        ReloadSound1.Play();
        yield return new WaitForSeconds(ReloadDelay2);
        ReloadSound2.Play();
        yield return new WaitForSeconds(ReloadDelay3);
        ReloadSound3.Play();
        yield return new WaitForSeconds(ReloadDelay4);
        animator.SetBool("s2", false);
        // dmms was fixed by TryReload, so a Reload restarted after a weapon switch loads the same
        // count without taking from the reserve again.
        wsil.fmms = wsil.dmms;
        rels = false;
    }
    IEnumerator Reloadd()
    {
        animator.SetTrigger("s2");
        ReloadSound2.Play();
        yield return new WaitForSeconds(0.2f);
        yield return new WaitForSeconds(0.4f);
    }
    void SpecialStrike()
    {
        // The ray aims at the screen centre in pixels and reaches only 特殊攻击距离 units.
        Vector3 Ad = new Vector3(_camera.pixelWidth / 2, _camera.pixelHeight / 2, 100000);
        Ray ray = _camera.ScreenPointToRay(Ad);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 特殊攻击距离))
        {
            GameObject hitObject = hit.collider.gameObject;//获取到碰撞点的物体
            string hitTag = hitObject.tag;
            if (hitTag == "t")
            {
                // A tag t target takes a fixed 35 from EnemyHealth.hp, whatever Damage is, and has
                // pl set.
                hitObject.GetComponent<EnemyHealth>().hp -= 35;
                hitObject.GetComponent<EnemyHealth>().pl = true;
                Animator hitAnimator = hitObject.GetComponent<Animator>();
                hitAnimator.SetTrigger("gut");
            }
            else if (hitTag == "dan")
            {
                DanHitSound.Play();
                // A dan hit adds a fixed 500 to ammd1 on the Canvass object's ObjectiveSequencer.
                canvasObject.GetComponent<ObjectiveSequencer>().ammd1 += 500;
            }
            else
            {
                SurfaceSound.Play();
                GameObject hat = Instantiate(特殊攻击痕, hit.point, Quaternion.identity);
                hat.transform.LookAt(hit.point - hit.normal);
                Destroy(hat, 5.5f);
            }
        }

    }
    void FireShot()
    {
        // The three ifs run in sequence, so the shot that finds a limit passed switches the phase
        // and runs the next phase's block in the same call. From a reset, phase 0 kicks for five
        // shots (RecoilX 0 to -2.75), phase 1 for eleven (RecoilY 0 to -2.75) and phase 2 for ten
        // (RecoilY up to about 1.75). In this class only ResetRecoil clears RecoilX, so later
        // passes through phase 0 hand straight to phase 1 and the sway continues between phases 1
        // and 2.
        if (RecoilPhase == 0)
        {
            if (RecoilX >= -2.5)
            {
                RecoilX = RecoilX - 0.55f;
                float zx = Random.Range(-0.2f, 0.2f);
                // Each shot tilts the rig 0.55 degrees about its x axis. Its yaw is then
                // overwritten with a fresh random value of up to 0.2 degrees either way.
                CameraRig.transform.Rotate(-0.55f, 0, 0);
                Vector3 lldis2 = CameraRig.transform.localEulerAngles;
                lldis2.y = zx;
                CameraRig.transform.localEulerAngles = lldis2;
            }
            else { RecoilPhase = 1; }

        }
        if (RecoilPhase == 1)
        {
            if (RecoilY >= -2.5)
            {
                RecoilY = RecoilY - 0.25f;
                float zx = Random.Range(-2.3f, -2.7f);
                float kay = Random.Range(0.2f, 1f);
                float kay2 = Random.Range(-1f, -2f);
                // Each step turns the rig 0.25 degrees about y and sets its pitch to a fresh
                // random angle between -2.3 and -2.7. It also gives the camera a random local yaw
                // and pitch, so the view jitters around the drift.
                Vector3 lldis = CameraObject.transform.localEulerAngles;
                lldis.y = kay;
                CameraObject.transform.localEulerAngles = lldis;
                Vector3 lldis3 = CameraObject.transform.localEulerAngles;
                lldis3.x = kay2;
                CameraObject.transform.localEulerAngles = lldis3;
                CameraRig.transform.Rotate(0, -0.25f, 0);
                Vector3 lldis2 = CameraRig.transform.localEulerAngles;
                lldis2.x = zx;
                CameraRig.transform.localEulerAngles = lldis2;
            }
            else { RecoilPhase = 2; }

        }
        if (RecoilPhase == 2)
        {
            if (RecoilY <= 1.5)
            {
                RecoilY = RecoilY + 0.45f;
                float zx = Random.Range(-2.3f, -2.7f);
                CameraRig.transform.Rotate(0, 0.45f, 0);
                Vector3 lldis2 = CameraRig.transform.localEulerAngles;
                lldis2.x = zx;
                CameraRig.transform.localEulerAngles = lldis2;
                float kay = Random.Range(0.2f, 1f);
                float kay2 = Random.Range(-1f, -2f);
                Vector3 lldis = CameraObject.transform.localEulerAngles;
                lldis.y = kay;
                CameraObject.transform.localEulerAngles = lldis;
                Vector3 lldis3 = CameraObject.transform.localEulerAngles;
                lldis3.x = kay2;
                CameraObject.transform.localEulerAngles = lldis3;
            }
            else { RecoilPhase = 0; }
        }
        // When wsil.item is 2, each shot fires eight pellets, each aimed at a random screen point
        // near the centre.
        if (wsil.item == 2)
        {
            for (int pellet = 0; pellet < 8; pellet++)
            {
                // Dividing by 1.9 to 2.1 scatters each pellet around the centre. On a view 1920
                // pixels wide, x falls between about 914 and 1011, with 960 the centre.
                float divisorX = Random.Range(2.1f, 1.9f);
                float divisorY = Random.Range(2.1f, 1.9f);
                Vector3 Ad = new Vector3(_camera.pixelWidth / divisorX, _camera.pixelHeight / divisorY, 100000);
                Ray ray = _camera.ScreenPointToRay(Ad);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 1000f))
                {
                    GameObject hitObject = hit.collider.gameObject;//获取到碰撞点的物体
                    string hitTag = hitObject.tag;
                    if (hitTag == "t")
                    {
                        // A pellet that finds the ghost already dead this blast does nothing more.
                        if (hitObject.GetComponent<ZombieAgent>().Health <= 0) { continue; }
                        GameObject hat = Instantiate(wsil.喷血, hit.point, Quaternion.identity);
                        hat.transform.LookAt(hit.point - hit.normal);
                        Destroy(hat, 2.5f);
                        hitObject.GetComponent<ZombieAgent>().Health -= Damage;
                        hitObject.GetComponent<ZombieAgent>().HealthStage = 1;
                        hitObject.GetComponent<ZombieAgent>().IsMutated = true;
                        // The int cast drops the fraction, so Damage 12.7 adds 12 to ammd1 per
                        // pellet while Health loses the full 12.7.
                        canvasObject.GetComponent<ObjectiveSequencer>().ammd1 += (int)Damage;
                        Animator hitAnimator = hitObject.GetComponent<Animator>();
                        hitAnimator.SetTrigger("gut");
                        // The pellet that takes Health to zero or below posts the one kill feed
                        // entry.
                        if (hitObject.GetComponent<ZombieAgent>().Health <= 0)
                        {
                            GameObject feed = GameObject.Find("killet");
                            GameObject notice = Instantiate(kilo, feed.transform);
                            notice.GetComponent<killse>().KillIconSprite = ituis;
                            notice.GetComponent<killse>().KillerName = "Nova";
                            notice.GetComponent<killse>().VictimName = hitObject.name;
                        }
                    }
                    else if (hitTag == "dan")
                    {
                        canvasObject.GetComponent<ObjectiveSequencer>().ammd1 += (int)Damage;
                    }
                    else if (hitTag == "ct") { continue; }
                    else if (hitTag == "Asdn")
                    {
                        hitObject.GetComponent<Glass>().ShouldBreak = true;
                    }
                    else if (hitObject.tag == "ji")
                    {
                        // The force goes to the struck Rigidbody. The mark is parented to the
                        // struck object, so it moves with it until it is removed after 5.5
                        // seconds.
                        hit.rigidbody.AddExplosionForce(800, hit.point, 1f);
                        GameObject hat2 = Instantiate(wsil.弹痕, hit.point, Quaternion.identity);
                        hat2.transform.LookAt(hit.point - hit.normal);
                        hat2.transform.parent = hitObject.transform;
                        Destroy(hat2, 5.5f);
                    }
                    else
                    {
                        GameObject hat = Instantiate(wsil.弹痕, hit.point, Quaternion.identity);
                        hat.transform.LookAt(hit.point - hit.normal);
                        Destroy(hat, 5.5f);
                    }
                }
            }
        }
        else
        {
            Vector3 Ad = new Vector3(_camera.pixelWidth / 2, _camera.pixelHeight / 2, 100000);
            Ray ray = _camera.ScreenPointToRay(Ad);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000f))
            {
                GameObject hitObject = hit.collider.gameObject;//获取到碰撞点的物体
                string hitTag = hitObject.tag;
                if (hitTag == "t")
                {
                    // Unlike the pellets, a single shot on tag t uses EnemyHealth and a fixed 35,
                    // rather than ZombieAgent and Damage.
                    hitObject.GetComponent<EnemyHealth>().hp -= 35;
                    hitObject.GetComponent<EnemyHealth>().pl = true;
                    Animator hitAnimator = hitObject.GetComponent<Animator>();
                    hitAnimator.SetTrigger("gut");
                }
                else if (hitTag == "dan")
                {
                    canvasObject.GetComponent<ObjectiveSequencer>().ammd1 += (int)Damage;
                }
                else if (hitTag == "ct") { }
                else if (hitTag == "Asdn")
                {
                    hitObject.GetComponent<Glass>().ShouldBreak = true;
                }
                else if (hitObject.tag == "ji")
                {
                    hit.rigidbody.AddExplosionForce(800, hit.point, 1f);
                    GameObject hat = Instantiate(wsil.弹痕, hit.point, Quaternion.identity);
                    hat.transform.LookAt(hit.point - hit.normal);
                    hat.transform.parent = hitObject.transform;
                    Destroy(hat, 5.5f);
                }
                else
                {
                    GameObject hat = Instantiate(wsil.弹痕, hit.point, Quaternion.identity);
                    hat.transform.LookAt(hit.point - hit.normal);
                    Destroy(hat, 5.5f);
                }
            }
        }

    }
}
