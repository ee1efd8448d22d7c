/*
 * Lowers this character's health by 10 whenever a trigger collider named Capsule1(Clone) enters,
 * refreshes healthString with the new value and fires the hit animation trigger. Start sets health
 * to 10000, replacing the field's initial 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPC_Attacked : MonoBehaviour {

    //animator
    public Animator Anim;



    public string healthString = null;

    // Use this for initialization
    void Start () {
        heathnum = 10000;
        healthString = " ";

    }


    public int heathnum = 0;//人物的生命值
    //在这里我做了简单的碰撞，如果子弹和人物的模型发生碰撞，那么告诉人物血量减少，其实，准确来说，应该从枪里发射出一个射线，那样精度才好
    void OnTriggerEnter(Collider GetObj)
    {
        //当物体的名字和发射物的名字相同，则开始执行掉血函数

        if (GetObj.name == "Capsule1(Clone)")
        {
            TakeDamage(heathnum, 10);
            PlayHitAnimation();

        }

    }
    void TakeDamage(int health, int numDecrease)//血量减少函数
    {
        //如果血量大于0，那么每次会减少numDecrease的血量
        if (health > 0)
        {
            heathnum -= numDecrease;
            healthString = "当前生命值 ：" + heathnum.ToString();
        }
        // The check uses the updated value, so the hit that takes health from 10 to 0 shows the
        // death text and schedules destruction two seconds later.
        if (heathnum <= 0)
        {
            healthString = "嗨，哥们，你挂了";
            Destroy(this.gameObject, 2);//当血量为0时，销毁游戏物体
        }
    }

    public void PlayHitAnimation()
    {
        Anim.SetTrigger("tt");
    }

    // Update is called once per frame

    void Update()
    {

    }

}
