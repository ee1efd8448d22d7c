/*
 * Runs a paid prize wheel. StartSpin charges 1000 coins from the PlayerPrefs key "gz" and picks a
 * random winning slot. Update then steps a highlight around twelve slots and calls each
 * WheelSlot's Trigger as it passes. The step interval shrinks, grows slowly, then grows fast, and
 * once it settles at 1.2 seconds the wheel stops on the winner, shows its icon, increments the
 * PlayerPrefs count "item" plus its id and adds an InventoryItem under parentTransForm.
 */
using UnityEngine;
using UnityEngine.UI;

public class Roulette : MonoBehaviour
{
    public GameObject[] slots;
    public float spinInterval;
    public bool isSpinning;
    public int currentSlot;
    public int hour;
    public float timeSpend;
    public int spinPhase;
    public int winningSlot;

    public GameObject resultPanel;
    public Image ManImage;

    public GameObject originObject;
    public int itemId;

    public Transform parentTransForm;

    public AudioSource spinSound;


    public Text coinText;

    /// <summary>
    /// Set to 1 from payment until a result is shown; StartSpin does nothing while it is set.
    /// </summary>
    public int isBusy;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void StartSpin()
    {
        if (isBusy == 0)
        {
            int coins = PlayerPrefs.GetInt("gz");

            if (coins >= 1000)
            {
                isBusy = 1;
                PlayerPrefs.SetInt("gz", coins - 1000);
                int newCoins = PlayerPrefs.GetInt("gz");
                coinText.text = "" + newCoins;
                isSpinning = true;
                // 设置中奖区域
                winningSlot = UnityEngine.Random.Range(0, 12);
                currentSlot = 0;
                spinPhase = 0;
            }

            else
            {
                GameObject obj = GameObject.Find("Canvas (1)");
                obj.GetComponent<manui>().popupText = "GZ币不足";
                obj.GetComponent<manui>().ShowPopup();
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isSpinning)
        {
            timeSpend += Time.deltaTime;
            hour = (int)timeSpend / 3600;
            // Accumulated time is reset to zero after each step, so spinInterval is the pause
            // between highlighting consecutive slots.
            if (timeSpend > spinInterval)
            {

                slots[currentSlot].GetComponent<WheelSlot>().Trigger();

                // 控制加快旋转速度
                if (spinPhase == 0)
                {
                    // Phase 0 speeds up by 0.1 s per step, phase 1 slows by 0.001 s per step until
                    // 0.13 s, and phase 2 slows by 0.1 s per step until past 0.5 s; several phases
                    // can advance within one step because the checks follow each other.
                    spinInterval -= 0.1f;
                    if (spinInterval <= 0.1f)
                    {
                        spinPhase = 1;
                    }
                }
                //短暂减速
                if (spinPhase == 1)
                {
                    spinInterval += 0.001f;
                    if (spinInterval >= 0.13f)
                    {
                        spinPhase = 2;
                    }
                }
                //渐渐减速
                if (spinPhase == 2)
                {
                    spinInterval += 0.1f;
                    if (spinInterval > 0.5f)
                    {
                        spinPhase = 3;
                    }
                }
                if (spinPhase == 3)
                {
                    // From phase 3 each step lasts 1.2 seconds, and only then is the winning slot
                    // checked, so the wheel keeps circling until the highlight reaches it.
                    spinInterval = 1.2f;
                    //判断游戏是否到指定位置向上偏差
                    if (currentSlot == winningSlot)
                    {
                        isSpinning = false;
                        resultPanel.SetActive(true);
                        ManImage.sprite = slots[winningSlot].GetComponent<WheelSlot>().icon.GetComponent<Image>().sprite;
                        itemId = slots[winningSlot].GetComponent<WheelSlot>().ItemId;

                        spinSound.Play();

                        string key = "item" + itemId;

                        int count = PlayerPrefs.GetInt(key);
                        PlayerPrefs.SetInt(key, count + 1);


                        GameObject egg = GameObject.Instantiate(originObject, parentTransForm);
                        egg.GetComponent<InventoryItem>().ItemId = itemId;
                        isBusy = 0;

                    }
                    //判断游戏是否到指定位置向下偏差
                    else if (winningSlot == 0 && currentSlot == 11)
                    {
                        isSpinning = false;
                        resultPanel.SetActive(true);
                        ManImage.sprite = slots[0].GetComponent<WheelSlot>().icon.GetComponent<Image>().sprite;
                        itemId = slots[winningSlot].GetComponent<WheelSlot>().ItemId;

                        spinSound.Play();
                        string key = "item" + itemId;

                        int count = PlayerPrefs.GetInt(key);
                        PlayerPrefs.SetInt(key, count + 1);

                        GameObject egg = GameObject.Instantiate(originObject, parentTransForm);
                        egg.GetComponent<InventoryItem>().ItemId = itemId;
                        isBusy = 0;

                    }

                }
                // Wraps 11 back to 0 so the highlight circles the twelve slots.
                currentSlot++;
                if (currentSlot > 11)
                {
                    currentSlot = 0;
                }

                timeSpend = 0;
            }


        }
    }
}
