/*
 * Runs a first-person weapon: each frame it mirrors ammoCount onto a slider and sets run animator
 * flags from two tagged CanvasGroups' alpha. It also reads playerInput to fire, reload or toggle
 * aiming. Shoot spends a round, plays effects, spawns a shell and a bullet, and calls FireRaycast.
 * Reload runs alongside Reloadd, while delay and reloading gate the fire rate and overlapping
 * reloads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WeaponExample : MonoBehaviour

{

    public float shootRate = 0.15f;

    public float reloadTime = 2.0f;

    public int ammoCount = 30;

    

    public float thrust = 20000f;

    public float thrust1 = 20000f;

    public FP_Input playerInput;

    public Animator Anim;

    public Animator 机瞄动画;

    public Animator Anim2;

    public Animator 武器动画;

    public bool isAiming;

    public GameObject spareObject;

	public GameObject Bullet;

	public Transform 枪口;

	public Transform BulletStart1;

	public AudioSource 开火音效;

	public GameObject 弹痕;

    public AudioSource reloadSound1;

    public AudioSource reloadSound2;

    public AudioSource reloadSound3;

    public float reloadSoundDelay1;

    public float reloadSoundDelay2;

    public float reloadSoundDelay3;

    public GameObject 子弹壳;

    public Transform 子弹壳位置;

    public GameObject sder;

    public GameObject 人;

    public Camera _camera;

    public GameObject muzzleFlash;



    private int magazineSize;

	private float delay;

	private bool reloading;

    public Slider slider;





    // Use this for initialization

    void Start()

    {
        // ammoCount is the live round count; magazineSize keeps the starting count as magazine capacity
        // for refills and the slider range.
        magazineSize = ammoCount;

        isAiming = false;

        slider.maxValue = magazineSize;
    }



    // Update is called once per frame

    void Update()

    {

        slider.value = ammoCount;

        AnimatorStateInfo animatorinfo;

        animatorinfo = 武器动画.GetCurrentAnimatorStateInfo(0);

        // Looked up by tag every frame; only an alpha of exactly 1 counts, and Asdn takes priority
        // over Asdn2 in the branches below.
        float aa = GameObject.FindGameObjectWithTag("Asdn").GetComponent<CanvasGroup>().alpha;

        float bb = GameObject.FindGameObjectWithTag("Asdn2").GetComponent<CanvasGroup>().alpha;




        if (aa == 1)

        {

            if(isAiming != true)

            {

                Anim.SetBool("run", false);

            }

                     

        }

        else if (bb == 1)

        {


            if (isAiming != true)

            {

                Anim.SetBool("runn", false);


            }

        }

        else

        {

            Anim.SetBool("run", true);

            Anim.SetBool("runn", true);

        }

        // delay holds the earliest time for the next shot: a shot at 3.00 s with shootRate 0.15
        // blocks fire until after 3.15 s.
        if (playerInput.Shoot() && Time.time > delay)

        {

            // While the weapon animator is in as1 or as3, shoot input is ignored and delay does
            // not advance.
            if (animatorinfo.IsName("Base Layer.as1"))

            {




            }



            else if (animatorinfo.IsName("Base Layer.as3"))



            {



            }



            else

            {





                // An empty magazine starts a reload instead of firing; if a reload is already
                // running, Shoot is called and only logs Empty, while still pushing delay forward.
                if (!reloading && ammoCount == 0)

                {

                    StartCoroutine("Reload");

                }

                else

                {

                    Shoot();

                }

            }

        }



        // A manual reload starts only when a round is missing, and the reloading flag keeps a
        // second coroutine from starting.
        if (playerInput.Reload() && !reloading && ammoCount < magazineSize)

        {

            StartCoroutine("Reload");

        }

        if (playerInput.Miao())
        {
            ToggleAim();

        }

    }
    public void ToggleAim()
    {
        if (isAiming == true)
        {
            isAiming = false;
            机瞄动画.SetBool("uus", true);
            Anim2.SetBool("m1", false);
        }
        else
        {
            isAiming = true;
            机瞄动画.SetBool("uus", false);
            Anim2.SetBool("m1", true);
        }
    }



    void Shoot()

    {

        if (ammoCount > 0)

        {

            muzzleFlash.SetActive(true);

            EjectShell();



            开火音效.Play();



            Debug.Log("Shoot");

            ammoCount--;

            武器动画.SetTrigger("tt");

            FireRaycast();

            GameObject go = Instantiate(Bullet, 枪口.position, BulletStart1.rotation);

            go.transform.parent = 枪口;



        }

        else

        {

            Debug.Log("Empty");

        }



        delay = Time.time + shootRate;

    }



    public void FireRaycast()
    {




        // Aims at the camera's screen centre; ScreenPointToRay ignores the z value, and the cast
        // reaches only 100 units.
        Vector3 point = new Vector3(_camera.pixelWidth / 2, _camera.pixelHeight / 2, 10000);
        Ray ray = _camera.ScreenPointToRay(point);
        RaycastHit rayhit;
        if (Physics.Raycast(ray, out rayhit, 100))
        {

            GameObject rc = rayhit.collider.gameObject;
            string tag = rc.tag;
 
            switch (tag)
            {
                case "t":
                    // Objects tagged t must carry a ZombieAgent, and each hit subtracts 30 from
                    // its Health; anything else gets an impact decal for one second.
                    rc.GetComponent<ZombieAgent>().Health -= 30;
                    break;

                default:
                    GameObject P = Instantiate(弹痕, rayhit.point, Quaternion.identity);
                    // Facing the hit point minus the normal turns the decal's forward into the
                    // surface.
                    P.transform.LookAt(rayhit.point - rayhit.normal);
                    Destroy(P, 1f);
                    break;
            }
            

           

            
        }

      
 
    }

    private void EjectShell()
    {

        GameObject shell = Instantiate(子弹壳, 子弹壳位置.position,子弹壳位置.rotation);

        Rigidbody drop = shell.GetComponent<Rigidbody>();

        drop.AddForce(shell.transform.forward * thrust1);

        Destroy(shell, 2.0F);


    }



    /// <summary>
    /// reloading is set in the same frame the coroutine starts, before the first yield, so Update
    /// sees it at once; rounds refill to magazineSize only after reloadTime.
    /// </summary>
    IEnumerator Reload()

    {
        StartCoroutine("Reloadd");

        武器动画.SetBool("hh",true);


        reloading = true;



        Debug.Log("Reloading");

        yield return new WaitForSeconds(reloadTime);

        ammoCount = magazineSize;



        Debug.Log("Reloading Complete");
        武器动画.SetBool("hh", false);

        reloading = false;

    }


    /// <summary>
    /// Waits add up: delays of 0.3, 0.5 and 0.4 play the sounds 0.3, 0.8 and 1.2 s after the reload
    /// starts, independently of reloadTime.
    /// </summary>
    IEnumerator Reloadd()
    {
        yield return new WaitForSeconds(reloadSoundDelay1);

        reloadSound1.Play();


        yield return new WaitForSeconds(reloadSoundDelay2);

        reloadSound2.Play();

        yield return new WaitForSeconds(reloadSoundDelay3);

        reloadSound3.Play();

    }


}
