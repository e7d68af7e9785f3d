/*
 * Drives the skill-point upgrade screen for damage, speed, dash and herd, keeping all levels and
 * the point balance in PlayerPrefs under Skill_<index>_lvl and AvailableSkillPoints. UpdateWindow
 * re-reads those keys to refresh labels, fill bars and button states, then saves player data.
 * UpdateStatsInOtherScripts turns the levels into multipliers on the player controller and
 * cooldown buttons. The upgrade and exchange actions change the stored values first, then call the
 * refreshes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class SP_upgradeMenu: MonoBehaviour {
	const  int EXCHANGE_MONEY = 150;
	const int EXCHANGE_EXP = 200;
	const float MAXUPGRADE = 10f;
	PlayerController playerController;
	GameManager gameManager;
	public Text   	Text_AvailableSkillPoints, Text_SpNeedDamage, Text_SpNeedSpeed, Text_SpNeedDash, Text_SpNeedHerd, HerdMaxAmount;
	public Button   Button_UpgradeDamage,Button_UpgradeSpeed,Button_UpgradeDash, Button_UpgradeHerd;
	public Image    Bar_Damage, Bar_Speed, Bar_Dash, Bar_Herd;


	int AvailableSP;
	int UpgradeLevel_Damage;
	int UpgradeLevel_Speed;
	int UpgradeLevel_Dash;
	int UpgradeLevel_Herd;

	void Start() {
		UpdateWindow();
	}

	void Update(){
	}

	/// <summary>
	/// The references must be found before UpdateWindow, which saves through gameManager. Running
	/// here applies the multipliers before any Start.
	/// </summary>
	void Awake(){
		playerController = FindObjectOfType<PlayerController> ();
		gameManager = FindObjectOfType<GameManager> ();
		UpdateWindow ();
		UpdateStatsInOtherScripts ();
	}


	public GameObject btnReward;
	public void LvlUP() {
		PlayerPrefs.SetInt ("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") + 1);
		
	}


	public void UpdateWindow(){
		btnReward.SetActive( true);
			
		AvailableSP = PlayerPrefs.GetInt("AvailableSkillPoints");
		UpgradeLevel_Damage = PlayerPrefs.GetInt("Skill_0_lvl");
		UpgradeLevel_Speed = PlayerPrefs.GetInt("Skill_1_lvl");
		UpgradeLevel_Dash = PlayerPrefs.GetInt("Skill_2_lvl");
		UpgradeLevel_Herd = PlayerPrefs.GetInt("Skill_3_lvl");
		Text_AvailableSkillPoints.text = "Available Skill Points (SP): " + AvailableSP;
		
		// Each time you upgrade a skill for the Nest upgrade level, you need to pay 1 more SP
		Text_SpNeedDamage.text = (UpgradeLevel_Damage + 1) + " SP";
		Text_SpNeedSpeed.text = (UpgradeLevel_Speed + 1) + " SP";
		Text_SpNeedDash.text = (UpgradeLevel_Dash  + 1)+ " SP";
		Text_SpNeedHerd.text = (UpgradeLevel_Herd + 1)+ " SP";
		HerdMaxAmount.text = UpgradeLevel_Herd.ToString();
		
		// Image visuals to show the upgrade levels
		Bar_Damage.fillAmount = UpgradeLevel_Damage / MAXUPGRADE;
		Bar_Speed.fillAmount = UpgradeLevel_Speed / MAXUPGRADE;
		Bar_Dash.fillAmount = UpgradeLevel_Dash / MAXUPGRADE;
		Bar_Herd.fillAmount = UpgradeLevel_Herd / MAXUPGRADE;
		
		// Level n costs n+1 points, so "greater than level" means the player can afford it. For
		// example, level 3 needs 4 SP, so the button is enabled with 4 or more, until level 10 is
		// reached.
		if(AvailableSP > UpgradeLevel_Damage && UpgradeLevel_Damage < MAXUPGRADE) {
			Button_UpgradeDamage.interactable = true;
		} else {
			Button_UpgradeDamage.interactable = false;
		}
		
		if(AvailableSP > UpgradeLevel_Speed && UpgradeLevel_Speed < MAXUPGRADE) {
			Button_UpgradeSpeed.interactable = true;
		} else {
			Button_UpgradeSpeed.interactable = false;
		}
		
		if(AvailableSP > UpgradeLevel_Dash && UpgradeLevel_Dash < MAXUPGRADE) {
			Button_UpgradeDash.interactable = true;
		} else {
			Button_UpgradeDash.interactable = false;
		}
		
		if(AvailableSP > UpgradeLevel_Herd && UpgradeLevel_Herd < MAXUPGRADE) {
			Button_UpgradeHerd.interactable = true;
		} else {
			Button_UpgradeHerd.interactable = false;
		}		
		gameManager.SavePlayerData ();

	}

	void UpdateStatsInOtherScripts() {
		// Damage rises 10% per level and is then multiplied by 1 + Horn, e.g. level 4 with Horn 1
		// gives 1.4 * 2 = 2.8.
		playerController.dmg_multiplier = (1+PlayerPrefs.GetInt("Skill_0_lvl")/MAXUPGRADE) * (1 + PlayerPrefs.GetInt("horn",0));
		
		// Speed gains 10% per level, so level 5 gives 1.5.
		playerController.runSpeed_multiplier = 1 + PlayerPrefs.GetInt("Skill_1_lvl")/MAXUPGRADE;
		
		btnCd[] btnCds = FindObjectsOfType<btnCd>();
		foreach(btnCd d in btnCds) {
			// Dash cooldown drops 10% per level, so level 2 gives 0.8. Only btnCd objects that
			// exist at this moment get the value.
			d.CD_multiplier = 1 - PlayerPrefs.GetInt("Skill_2_lvl")/MAXUPGRADE;
		}
		
	}

	public void BTN_UpgradeSkill(int index){
		string key = "Skill_" + index + "_lvl";
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
		// Subtracts the new level, so raising a skill from 2 to 3 costs 3 points, matching the
		// label shown before the upgrade. This method does not check the balance itself; the
		// button states set in UpdateWindow decide when it can be pressed.
		PlayerPrefs.SetInt("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") - PlayerPrefs.GetInt(key));
		if(index == 3) {
			gameManager.playerInfo.allyAmount ++;
		}
		UpdateWindow();
		UpdateStatsInOtherScripts();
		
		FindObjectOfType<LANRIDORFlurry> ().pSetEventKeyVal("Player upgraded skill",""+index);

	}

	public void BTN_BuyExp() {
		// Trades 150 xp currency for 200 experience. When the balance is short nothing changes,
		// but the window still refreshes and the event is still logged.
		if(gameManager.playerInfo.xpCurrency >= EXCHANGE_MONEY) {
			playerController.SetXP(playerController.GetXP() + EXCHANGE_EXP);
			gameManager.playerInfo.xpCurrency -= EXCHANGE_MONEY;
		playerController.UpdateStatsNow();
		}
		UpdateWindow();
		FindObjectOfType<LANRIDORFlurry> ().pSetEventStr("Buy Exp for money");
	}
}
