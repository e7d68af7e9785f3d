/*
 * Player-side trigger that recruits neutral animals and breeds with female allies. Entering a
 * neutral stores it and shows the button when allyAmount allows; otherwise it spawns a notice
 * canvas. Entering a female ally that has not bred stores her when childAmount allows. The button
 * calls GetOverHere, which acts on the stored target, and then switches this sphere trigger off
 * for 0.3 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class neutralToAlly : MonoBehaviour {
    public GameObject btnGetAlly;
    public GameObject btnGetChild;
    
    GameObject ally;
    GameObject allyLover;
	float timer;
	GameObject misObj;
    public GameObject plGm;
    public GameObject hChild;
    public FadeRed fadeToSex;
    public GameObject textLvl;
    public GameObject allyConvas;
	// Use this for initialization
	void Start () {
        plGm = GameObject.Find("GameManager");
        btnGetAlly = plGm.GetComponent<GameManager>().btnGetAlly;
        // btnGetChild refers to the same object as btnGetAlly, so a single button, wired to
        // GetOverHere, is shown and hidden for both recruiting and breeding.
        btnGetChild = btnGetAlly;
        btnGetAlly.GetComponent<Button>().onClick.AddListener( () => { GetOverHere(); } );
	}
	
	// Update is called once per frame
	void Update () {
		// During the 0.3 s set by GetOverHere, this object's SphereCollider stays off; once timer
		// reaches zero it is switched back on.
		if(timer > 0){
			
			timer -= Time.deltaTime;
			GetComponent<SphereCollider>().enabled = false;
		}else{
			if(!GetComponent<SphereCollider>().enabled)
			GetComponent<SphereCollider>().enabled = true;
		}
	}
    void OnTriggerEnter(Collider coll) {
        if (coll.CompareTag("neutral")) {
            // Only one target is stored at a time, so storing a neutral clears any stored lover
            // and misObj.
            if (plGm.GetComponent<GameManager>().playerInfo.allyAmount >= 1) {
                misObj = null;
                allyLover = null;
                ally = coll.gameObject;
                btnGetAlly.SetActive(true);
            } else {
            // With no ally charges, the notice text depends on the PLEVEL band, and allyConvas is
            // then instantiated on every such entry.
            if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL<5) {
                       textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new two-headed cow";
                }
            if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 15 && plGm.GetComponent<GameManager>().playerInfo.PLEVEL > 5) {
                       textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new two-headed cow";
                }
            if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 25 && plGm.GetComponent<GameManager>().playerInfo.PLEVEL > 15) {
                       textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new two-headed cow";
                }
            if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 30 && plGm.GetComponent<GameManager>().playerInfo.PLEVEL > 25) {
                       textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new two-headed cow";
                }
            if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 35 && plGm.GetComponent<GameManager>().playerInfo.PLEVEL > 30) {
                       textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new two-headed cow";
                }
            if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 50 && plGm.GetComponent<GameManager>().playerInfo.PLEVEL > 35) {
                       textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new two-headed cow";
                }

                Instantiate(allyConvas);
            }
        }
        if (coll.CompareTag("ally")) {
            // Breeding needs a childAmount charge and a female ally whose breeding flag is still
            // unset.
            if(plGm.GetComponent<GameManager>().playerInfo.childAmount >= 1){
                ally = null;
                misObj = null;
                if (!coll.gameObject.GetComponent<allyScript>().iFuckedWithYou&&coll.gameObject.GetComponent<allyScript>().isWoman ) {
                    allyLover = coll.gameObject;
                    btnGetChild.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Leaving either kind of target clears all stored targets and hides the button, so GetOverHere
    /// then does nothing.
    /// </summary>
    void OnTriggerExit(Collider coll) {
        if (coll.CompareTag("neutral")) {
            
            ally = null;
            misObj = null;
            allyLover = null;
            btnGetAlly.SetActive(false);
            btnGetChild.SetActive(false);
        }
        if (coll.CompareTag("ally")) {

            ally = null;
            misObj = null;
            allyLover = null;
            btnGetAlly.SetActive(false);
            btnGetChild.SetActive(false);
        }
    }

    /// <summary>
    /// Converts the stored neutral: retags it ally, enables its SphereCollider, and moves one
    /// charge from allyAmount to MyAlly. With a female ally stored instead, makes a calf beside her.
    /// </summary>
    public void GetOverHere(){
			// Recruiting needs a stored neutral and at least one allyAmount charge; for example,
			// allyAmount 2 and MyAlly 3 become 1 and 4.
			if(ally != null && plGm.GetComponent<GameManager>().playerInfo.allyAmount >= 1){
			GetComponent<SphereCollider>().enabled = false;
			btnGetAlly.SetActive(false);
            btnGetChild.SetActive(false);
			timer = 0.3f;
			// Switching on the new ally's SphereCollider and setting isAlly lets allyScript pick
			// up Animal enemies, and the new tag routes later contacts to the ally branch.
			ally.GetComponent<SphereCollider>().enabled = true;
			ally.tag = "ally";
			ally.GetComponent<allyScript>().isAlly = true;
			plGm.GetComponent<GameManager>().playerInfo.MyAlly +=1;
			plGm.GetComponent<GameManager>().playerInfo.allyAmount -=1;
            FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player and two-headed cow are good friends now");
			
				print ("New ally!");
			}
            // allyLover is set only in the ally branch, which first nulls ally, and storing a
            // neutral nulls allyLover, so at most one of the two targets is non-null.
            if (allyLover != null) {
                // The calf spawns 2 units to the mother's right, with her rotation.
                Instantiate(hChild, allyLover.transform.position + allyLover.transform.right * 2, allyLover.transform.rotation);
                // Setting the mother's flag keeps her from being chosen again, and one childAmount
                // charge becomes one MyChildren.
                allyLover.GetComponent<allyScript>().iFuckedWithYou = true;
                plGm.GetComponent<GameManager>().playerInfo.childAmount -= 1;
                plGm.GetComponent<GameManager>().playerInfo.MyChildren += 1;
                btnGetAlly.SetActive(false);
                btnGetChild.SetActive(false);
                fadeToSex.GetComponent<Image>().enabled = true;
                // The fade image is shown now, and the fade coroutine hides it after 2 seconds.
                fadeToSex.StartFade();
                StartCoroutine(fade());
            }
        }
	IEnumerator fade(){
		yield return new WaitForSeconds(2);
		fadeToSex.GetComponent<Image>().enabled = false;
	}
}
