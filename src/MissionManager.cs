using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// 0 means no mission, 1 collect, 2 defeat, 3 has no logic.
    /// </summary>
    public int myMisId;     //Id выполняемой миссии

    public int objectMax;   //Число нужных предметов
    public int objectCurrent;   //Число собранных

    public int killMax;     //Нужное число убийств
    public int killCurrent; //Число тех, кому вы на хвост насрали    

    public int misCount;    //Количество получаемых XP и монет
    public Text misText;
    public Text misProgress;
    public Text misCountText;
    bool misComplete;       //Завершает миссию
    public GameObject misWindow;    //Кнопка промотки
    public GameObject misBtn;       //Кнопка взятия новой миссии



    // Use this for initialization
    void Start()
    {
        misText.text = "Mission doesn't exist";
        misProgress.text = "?/?";
        misCountText.text = "0";
        misBtn.GetComponent<Button>().onClick.AddListener(() => { GetMission(0, "aliens"); GetMission(Random.Range(1, 3), "aliens"); });
    }

    // Update is called once per frame
    void Update()
    {
        // The check runs every frame and gives the reward once, the frame the target is reached.
        if (myMisId == 1 && misComplete==false)
        {
            misProgress.text = objectCurrent.ToString() + "/" + objectMax.ToString();

            if (objectCurrent >= objectMax)
            {
                misComplete = true;
                SetMission();
            }
        }

        if (myMisId == 2 && misComplete == false)
        {
            misProgress.text = killCurrent.ToString() + "/" + killMax.ToString();

            if (killCurrent >= killMax)
            {
                misComplete = true;
                SetMission();
            }
        }
    }

    public void SetMission()            //Если миссия выполнена, ставит счётчики собранных предметов и врагов на ноль, выдёт награду,
    {                                   //меняет текст задания и промотки по новой
        if (misComplete)
        {
            if (myMisId == 1)
            {
                objectCurrent = 0;
                objectMax = 0;
            }
            else if (myMisId == 2)
            {
                killCurrent = 0;
                killMax = 0;
            }
            else if (myMisId == 3)
            {
                //Рекорд
            }

            // The reward goes to XP and coins but is not saved here; it persists at the next
            // SavePlayerData.
            GetComponent<GameManager>().playerInfo.XP = GetComponent<GameManager>().playerInfo.XP + misCount;                       //Выдача награды в XP
            GetComponent<GameManager>().playerInfo.xpCurrency = GetComponent<GameManager>().playerInfo.xpCurrency + misCount;       //и в монетках

            misText.text = "No task";
            misProgress.text = "?/?";
            misCountText.text = "0";
            myMisId = 0;
            misComplete = false;
        }
    }

    public void GetMission(int id, string animalName)           //Выдача задания. Выдаёт новое задание взависимости от необходимых предметов,
    {                                                           //количества нужных убийств и количества монет, которые они приносят
        myMisId = id;

        if (myMisId != 0)
        {
            if (myMisId == 1)
            {
                // The upper bound is exclusive, so 5–10 objects worth 500–1000 coins.
                objectMax = Random.Range(5, 11);
                misCount = objectMax * 100;
                misText.text = "Collected " + objectMax + " objects";
                misCountText.text = misCount.ToString();
            }
            else if (myMisId == 2)
            {
                // 1–5 kills at 125 each, giving 125–625 coins.
                killMax = Random.Range(1, 6);
                misCount = killMax * 125;
                misText.text = "Defent " + killMax + " " + animalName;
                misCountText.text = misCount.ToString();
            }
            else if (myMisId == 3)
            {
                //Рекорд
            }
        }
        else
        {
            // An id of 0 clears progress but leaves the maxima and texts unchanged.
            killCurrent = 0;
            objectCurrent = 0;
        }
    }
}
