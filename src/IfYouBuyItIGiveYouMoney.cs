using UnityEngine;

public class IfYouBuyItIGiveYouMoney : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void getMoney()
    {
        // Adds 100000 coins to the GameManager object found by name.
        GameObject.Find("GameManager").GetComponent<GameManager>().playerInfo.xpCurrency = GameObject.Find("GameManager").GetComponent<GameManager>().playerInfo.xpCurrency + 100000;
        // Marks the grant as used so SaveTutor does not give it again.
        PlayerPrefs.SetInt("money", 100);
    }
}
