/*
 * Shop entry for one horse skin, picked by id, plus a colour purchase. buyTexture charges
 * textureCount[id] through gm.Buy only the first time and records ownership in PlayerPrefs; later
 * presses just reapply the texture. buyColor charges colorCount only when the picked colour
 * differs from the material's. resetColor copies the material colour back to both pickers.
 */
using UnityEngine;
using UnityEngine.UI;
using uCPf;

public class viewBuy : MonoBehaviour {
	public Sprite[] spArray;
	public Texture[] textureArray;
	public Material horseView;
	public int[] textureCount;
	public bool[] bought;
	public int id;
	public Image colorPicker;
	public int colorCount;
	public GameManager gm;
    public ColorPicker cP;
    public GameObject MyCoin;
	// Use this for initialization
	void Start () {
        // PlayerPrefs key "CustomSkinCoin"+id marks a bought skin, so its price coin stays hidden and
        // it is applied free.
        if(PlayerPrefs.HasKey("CustomSkinCoin"+id)) {
            MyCoin.SetActive(false);
            bought[id] = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void buyTexture () {
		if (bought [id] == false) {
			// Nothing changes if gm.Buy returns false.
			if(gm.Buy(textureCount[id])){
			horseView.mainTexture = textureArray[id];
			bought[id] = true;
            MyCoin.SetActive(false);
            PlayerPrefs.SetInt("CustomSkinCoin" + id, 1);
            // currentSkin on the GameManager's PlayerController is raised by one per skin bought.
            gm.GetComponent<PlayerController>().currentSkin++;
			}
		} else {
			horseView.mainTexture = textureArray[id];
		}
	}
	public void buyColor(){
		if (colorPicker.color != horseView.color) {
			if(gm.Buy(colorCount)){
            horseView.color = colorPicker.color;
                gm.GetComponent<PlayerController>().currentColor++;
            }
		}
	}
    public void resetColor() {
        if (colorPicker.color != horseView.color) {
            colorPicker.color = horseView.color;
            cP.color = horseView.color;
        }
    }
}
