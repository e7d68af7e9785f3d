/*
 * Runs the player character each frame. Update reads the joystick position in gm.JoyPos and moves,
 * turns or flies the separate player object found through RealPlayerController.instance. It also
 * ticks and clamps health, energy, oxygen and rage, and draws them as UI bar fills. Eating and
 * drinking are handled through the forward trigger collider PTC, and a numeric animstate is turned
 * into Animator bools once per frame. Level goals are checked against LevelCurrent. Public actions
 * such as PlayerAttack, SpellSwipe, PlayerJump and ToggleJetpack only change fields that the next
 * Update reads. Awake must set instance and gm before Start, and Start calls FindPlayer first
 * because every later step uses player.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using uCPf;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the last PlayerController to wake.
    /// </summary>
    public static PlayerController instance;
    /// <summary>
    /// Makes the death handling in Update run once per death; the death coroutine clears it after
    /// the respawn.
    /// </summary>
    private bool oneDeath;

    /// <summary>
    /// XP and PLEVEL accessors read and write gm.playerInfo directly. UpdateStats compares the two
    /// each frame to decide a level-up.
    /// </summary>
    public int GetXP()
    {
        return gm.playerInfo.XP;
    }

    public void SetXP(int x)
    {
        gm.playerInfo.XP = x;
    }

    public int GetPLEVEL()
    {
        return gm.playerInfo.PLEVEL;
    }

    public void SetPLEVEL(int x)
    {
        gm.playerInfo.PLEVEL = x;
    }

    /// <summary>
    /// Health is not clamped here. A hit that takes healthCurrent to zero or below is caught by the
    /// death check in Update on the next frame.
    /// </summary>
    public void ApplyDamage(int _damage)
    {
        lastDamage = Time.timeSinceLevelLoad;
        // A hit also restarts the 180 s wait before lanridor.ShowNow.
        lastAds = Time.timeSinceLevelLoad;
        healthCurrent -= _damage;
    }

    /// <summary>
    /// Needs 20 rage but only spends 5, plus 10 energy. It doubles speedFocus for 5 s, and Update
    /// counts speedTimer down and then sets speedFocus back to 1. Example: forward at JoyPos.y 0.5
    /// moves twice as far each frame while it lasts.
    /// </summary>
    public void PlayerRun()
    {
        if (energyCurrent >= 10 && rageCurrent >= 20)
        {
            energyCurrent -= 10;
            rageCurrent -= 5;
            speedFocus = 2.0f;
            speedTimer = 5.0f;
        }
    }
    /// <summary>
    /// Heals half of healthMax, spends 80 energy and empties rage. Example: healthMax 100 and
    /// health 70 gives 120, which is clamped to 100.
    /// </summary>
    public void SpellHeal()
    {

        if (energyCurrent >= 80)
        {
            healthCurrent = healthCurrent + (healthMax / 2);
            energyCurrent = energyCurrent - 80;
            rageCurrent = 0;

            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }
            if (healthCurrent > healthMax)
            {
                healthCurrent = healthMax;
            }
        }
    }

    /// <summary>
    /// Allowed only when no eat or front-attack timer is running. attackfBack takes attacktimer
    /// (0.8 from Awake), so the damage step runs at once against whatever tagged object the rear
    /// trigger PTCBack last recorded. It deals 2 × Damage × dmg_multiplier. AnimUpdate then counts
    /// attackfBack down and holds animstate 6 until it reaches 0.
    /// </summary>
    public void SpellBeckAttack()
    {
        if (eatf == 0.0f && attackf == 0.0f && energyCurrent >= 25 && rageCurrent >= 15)
        {
            energyCurrent -= 25;
            rageCurrent -= 15;

            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }
            attackfBack = attacktimer;
            if (attackfBack > 0.2f)
            {
                if (PTCBack.coltag == "Animal")
                {
                    if (PTCBack.colobj != null)
                    {
                        PTCBack.colobj.GetComponent<BotController>().healthCurrent -= Damage*2 * dmg_multiplier;
                    }
                }
            }
            animstate = 6;
           }
    }
    /// <summary>
    /// Costs 45 energy and 40 rage, and deals 3 × Damage × dmg_multiplier to the object the forward
    /// trigger holds. Setting attackf blocks MovePlayer and RotatePlayer's animstate changes for
    /// 0.8 s. The rigidbody is also given a forward velocity of attackSpeed.
    /// </summary>
    public void SpellSwipe()
    {
        if (energyCurrent >= 45 && rageCurrent >= 40 && eatf == 0.0f && attackf == 0.0f)
        {
            rageCurrent -= 40;
            energyCurrent -= 45;

            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }
            attackf = attacktimer;
            if (attackf > 0.2f)
            {
                if (PTC.coltag == "Animal")
                {
                    if (PTC.colobj != null)
                    {
                        PTC.colobj.GetComponent<BotController>().healthCurrent -= Damage * 3 * dmg_multiplier;
                    }
                }
            }
            animstate = 4;
            player.GetComponent<Rigidbody>().velocity = player.transform.forward * attackSpeed;
        }
    }

    /// <summary>
    /// The animstate is chosen only when the stick is nearly centred vertically: a small x gives 0
    /// and a wider x gives 5. The rotation itself is always applied. Example: JoyPos.x 0.5 with
    /// turnSpeed 1 turns 50 degrees per second.
    /// </summary>
    public void RotatePlayer()
    {
        if ((eatf == 0.0f) && (attackf == 0.0f))
        {
            if (Mathf.Abs(gm.JoyPos.y) < 0.1f)
            {
                if (Mathf.Abs(gm.JoyPos.x) < 0.6f)
                {
                    animstate = 0;
                }
                else
                {
                    animstate = 5;
                }
            }
        }
        player.transform.Rotate(new Vector3(0, (gm.JoyPos.x * turnSpeed * 100) * Time.deltaTime, 0));
    }

    /// <summary>
    /// Movement is skipped entirely while eating or attacking.
    /// </summary>
    public void MovePlayer()
    {
        if ((eatf == 0.0f) && (attackf == 0.0f))
        {
            vel = Vector3.zero;
            rbpl.useGravity = true;
            // Above 0.8 the step is 1.5 × runSpeed × y; between 0 and 0.8 it is runSpeed × y /
            // 1.5; backwards it is a third. Example: runSpeed 10, y 1, speedFocus 1 and deltaTime
            // 0.02 moves 0.3 units this frame.
            if (gm.JoyPos.y > 0.8f)
            {
                animstate = 1;
                vel += transform.forward * (runSpeed * (3.0f / 2.0f)) * Time.deltaTime * gm.JoyPos.y * speedFocus;
            }
            else if (gm.JoyPos.y < 0.8f && gm.JoyPos.y > 0f)
            {
                animstate = 2;
                vel += transform.forward * runSpeed * Time.deltaTime * gm.JoyPos.y * speedFocus / 1.5f;
            }
            else if (gm.JoyPos.y < 0f)
            {
                animstate = 5;
                vel += transform.forward * runSpeed * Time.deltaTime * gm.JoyPos.y / 3.0f * speedFocus;
            }

            // Each accumulated second of movement grants 5 XP, and XPforRun then starts again from
            // zero.
            if (vel != Vector3.zero)
            {
                XPforRun += Time.deltaTime;
            }
            if (XPforRun > 1.0f)
            {
                XPforRun = 0.0f;
                gm.playerInfo.XP += 5;
            }
            // While airborne the stick is ignored. The last ground motion, kept in world space, is
            // turned back to local space so the player keeps drifting the same way.
            if (!inair)
            {
                player.transform.Translate(vel);
                lastVelocity = player.transform.TransformDirection(vel);
            }
            else
            {
                player.transform.Translate(player.transform.InverseTransformDirection(lastVelocity));

            }
        }
    }

    /// <summary>
    /// Gravity is turned off while flying. jetpackSpeed eases toward maxJetpackSpeed at a rate of
    /// deltaTime per frame.
    /// </summary>
    public void JetpackMovePlayer()
    {
        player.GetComponent<Rigidbody>().useGravity = false;

        jetpackSpeed = Mathf.Lerp(jetpackSpeed, maxJetpackSpeed, Time.deltaTime);
        
        // Pitch follows the stick's y value: pushing up gives a negative x rotation, which lifts
        // the nose.
        jetpackAngle.y = Mathf.Lerp(jetpackAngle.y, -maxJetpackAngles.y * gm.JoyPos.y, Time.deltaTime * jetpackRotateSpeed);
        // Turning is divided by 4 × speed / maxSpeed, so at full speed the turn is a quarter of
        // maxJetpackAngles.x and turns get larger at lower speed.
        jetpackAngle.x = Mathf.Lerp(jetpackAngle.x, gm.JoyPos.x * maxJetpackAngles.x / (4 * jetpackSpeed/maxJetpackSpeed), Time.deltaTime * jetpackRotateSpeed);
        var v = Vector3.forward * jetpackSpeed * Time.deltaTime;
        player.transform.Translate(v);
        lastVelocity = player.transform.TransformDirection(v);

        var tmpRot = player.transform.localRotation.eulerAngles;
        // jetpackAngle.x is added to yaw on every frame, so holding the stick keeps turning, and
        // the roll is the negative of it.
        var rot = new Vector3(jetpackAngle.y, tmpRot.y + jetpackAngle.x, -jetpackAngle.x);
        player.transform.localRotation = Quaternion.Euler(rot);
    }

    /// <summary>
    /// runSpeed_multiplier is read in UpdateMovement's runSpeed formula. dmg_multiplier scales the
    /// damage of PlayerAttack, SpellSwipe and SpellBeckAttack.
    /// </summary>
    public float runSpeed_multiplier = 1.0f;
    public float dmg_multiplier = 1.0f;

    public void PlayerAttack()
    {
        // Like the spells, an attack only starts when both the eat and attack timers are zero.
        if (eatf == 0.0f && attackf == 0.0f)
        {
            // Above 90 rage the attack animation plays at double speed. Update also halves the
            // button cooldowns at the same rage level.
            if(rageCurrent > 90)
            {
                animator.speed = 2;
            }
            else
            {
                animator.speed = 1;
            }
            punchSound.Play();
            energyCurrent = energyCurrent - 5;
            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }
            attackf = attacktimer;
            if (attackf > 0.2f)
            {
                if (PTC.coltag == "Animal")
                {
                    if (PTC.colobj != null)
                    {
                        var botCtrl = PTC.colobj.GetComponent<BotController>();

                        botCtrl.healthCurrent -= Damage * dmg_multiplier;
                        // The knock-back Punch call is made only for a hit that takes the bot to
                        // zero health or below.
                        if (botCtrl.healthCurrent <= 0)
                        {
                            botCtrl.Punch(player.transform, 20);
                        }
                    }
                }
            }
            animstate = 4;
        }
    }

    /// <summary>
    /// Sets slam so that UpdateMovement switches to the dive branch and FixedUpdate raycasts. The
    /// dive starts at the current jetpack speed. The jetpack button stays hidden until EndSlam.
    /// </summary>
    public void PlayerSlamAttack()
    {
        slam = true;
        slamSpeed = jetpackSpeed;
        gm.jetpackButton.SetActive(false);
    }

    public void EndSlam()
    {
        slam = false;
        gm.jetpackButton.SetActive(true);
    }

    /// <summary>
    /// Turning the jetpack off re-enables both animation components and flattens pitch so the
    /// walker stands upright. Turning it on disables them, so the pose set by JetpackMovePlayer is
    /// not overwritten.
    /// </summary>
    public void ToggleJetpack()
    {
        if(isJetpack)
        {
            anim.enabled = true;
            animator.enabled = true;

            isJetpack = false;
            slamButton.SetActive(false);
            RealPlayerController.instance.Walking();
            var tmpRot = player.transform.rotation.eulerAngles;
            tmpRot.x = 0;
            player.transform.rotation = Quaternion.Euler(tmpRot);
        }
        else
        {
            // The slam button is offered only if the player is already in the air when the jetpack
            // starts.
            if (inair)
            {
                slamButton.SetActive(true);
            }
            anim.enabled = false;
            animator.enabled = false;

            isJetpack = true;
            // Starts flight pitched by 30. JetpackMovePlayer then eases this toward the angle the
            // stick asks for.
            jetpackAngle.y = 30;
            RealPlayerController.instance.InAir();
        }
        // Runs in both directions of the toggle.
        CustomizeController.instance.ToggleJetpack();
    }

    /// <summary>
    /// Works only while AnimalEvents is showing the food or water button. eatf starts at eattimer
    /// (2.0) and AnimUpdate drains it at 16 per second. That leaves roughly 0.11 s in which eatf
    /// stays above the 0.2 that AnimalEvents needs before it applies a bite or sip.
    /// </summary>
    public void PlayerFood()
    {
        if ((btnFood.activeSelf) || btnWater.activeSelf)
        {
            if (eatf == 0.0f && attackf == 0.0f)
            {
                animstate = 3;
                eatf = eattimer;
            }
        }
    }

    public void PlayerJump()
    {
        if (!inair)
        {
            isJump = true;
            // jumpf holds the jump animation state for jumptimer (0.8 s) in AnimUpdate.
            jumpf = jumptimer;
            // The jump velocity points from the player toward trJump, scaled by jumpSpeed, so the
            // jump's direction and height come from where that child transform is placed.
            player.GetComponent<Rigidbody>().velocity = ((trJump.position - player.transform.position) * jumpSpeed);
            if (isJump)
            {
                animstate = 7;
            }
        }
    }

    void Start()
    {
        // Must run first: every later step reads player, stPos and the trigger colliders through
        // it.
        FindPlayer();

        healthCurrent = healthMax;
        energyCurrent = energyMax;
        oxygenCurrent = oxygenMax;
        rageCurrent = 0;

        if (gm.playerInfo.PLEVEL <= 1)
        {
            gm.playerInfo.PLEVEL = 1;
        }
        if (healthCurrent <= 0)
        {
            healthCurrent = healthMax;
            energyCurrent = gm.playerInfo.PENERGY;
            oxygenCurrent = oxygenMax;

            if (gm.playerInfo.PLEVEL <= 1)
            {
                gm.playerInfo.PLEVEL = 1;
            }
        }

        lastDamage = Time.timeSinceLevelLoad;


        // The trigger colliders are picked by child object name. If a name is not found, PTC or
        // PTCBack keeps whatever value it already had.
        var colliders = player.GetComponentsInChildren<PlayerTriggerCollider>();

        foreach (var v in colliders)
        {
            if (v.gameObject.name == "ptcBack")
                PTCBack = v;
            else if (v.gameObject.name == "trforward")
                PTC = v;
        }

        // In mode 0 the goal text follows LevelCurrent and matches the thresholds
        // UpdateMissionCheck tests. Levels outside 1–18 leave the text unchanged, and any other
        // mode shows "SURVIVE".
        if (gm.playerInfo.GameMode == 0)
        {
            if (gm.playerInfo.LevelCurrent == 1)
            {
                TEXTMISS.text = "Take oxygen 2 times";
            }
            else if (gm.playerInfo.LevelCurrent == 2)
            {
                TEXTMISS.text = "Kill 1 alien";
            }
            else if (gm.playerInfo.LevelCurrent == 3)
            {
                TEXTMISS.text = "Get 2x combo";
            }
            else if (gm.playerInfo.LevelCurrent == 4)
            {
                TEXTMISS.text = "Kill 3 aliens";
            }
            else if (gm.playerInfo.LevelCurrent == 5)
            {
                TEXTMISS.text = "Take oxygen 10 times";
            }
            else if (gm.playerInfo.LevelCurrent == 6)
            {
                TEXTMISS.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 7)
            {
                TEXTMISS.text = "Get 4x combo";
            }
            else if (gm.playerInfo.LevelCurrent == 8)
            {
                TEXTMISS.text = "Kill 8 aliens";
            }
            else if (gm.playerInfo.LevelCurrent == 9)
            {
                TEXTMISS.text = "Buy a new hat";
            }
            else if (gm.playerInfo.LevelCurrent == 10)
            {
                TEXTMISS.text = "Take oxygen 20 times";
            }
            else if (gm.playerInfo.LevelCurrent == 11)
            {
                TEXTMISS.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 12)
            {
                TEXTMISS.text = "Kill 15 aliens";
            }
            else if (gm.playerInfo.LevelCurrent == 13)
            {
                TEXTMISS.text = "Change type of rocket trail";
            }
            else if (gm.playerInfo.LevelCurrent == 14)
            {
                TEXTMISS.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 15)
            {
                TEXTMISS.text = "Get SuPeR cOmBo";
            }
            else if (gm.playerInfo.LevelCurrent == 16)
            {
                TEXTMISS.text = "Kill 3 aliens by slam";
            }
            else if (gm.playerInfo.LevelCurrent == 17)
            {
                TEXTMISS.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 18)
            {
                TEXTMISS.text = "Kill 10 aliens by slam";
            }
        }
        else
        {
            TEXTMISS.text = "SURVIVE";
        }

        Camera.main.GetComponent<SmoothFollow>().target = RealPlayerController.instance.followCam;

        // The cooldown components found here are adjusted by Update according to rage.
        attackButtonCoolDown = attackButton.GetComponentInChildren<btnCd>();
        slamButtonCoolDown = slamButton.GetComponentInChildren<btnCd>();
    }


    //Trigger colliders (btnFood/btnWater buttons) update state
    public void AnimalEvents()
    {
        // The food button needs a recorded food object, while the water button only needs
        // colWater. ColliderCheck, EatfCheck and DestroyCheck are set here but not read in this
        // class.
        if (((PTC.coltag == "food" && PTC.colobj != null) || PTC.colWater))
        {
            if (PTC.coltag == "food")
            {
                btnFood.SetActive(true);
                btnWater.SetActive(false);
            } else
            {
                btnWater.SetActive(true);
                btnFood.SetActive(false);
            }
            ColliderCheck = true;

            // Consumption happens only in the short window after PlayerFood, while eatf is still
            // above 0.2.
            if (eatf > 0.2f)
            {
                EatfCheck = true;
                if (PTC.coltag == "food")
                {
                    // Animal changes
                    var botCtrl = PTC.colobj.GetComponent<BotController>();

                    if (botCtrl != null)
                    {
                        botCtrl.eatTimes += 1;
                        // Player changes
                        oxygenCurrent += 3;
                        healthCurrent += 5;
                        energyCurrent += 1;
                        gm.playerInfo.XP += 6;

                        // End eat animation
                        eatf = 0f;
                        // Clear trigger 
                        PTC.colobj = null;
                        PTC.coltag = null;

                        // On the third bite (eatTimes reaches 3) the food object is destroyed. It
                        // also counts toward currentOxygen, which the oxygen missions test.
                        if (botCtrl.eatTimes > 2)
                        {
                            DestroyCheck = true;
                            currentOxygen++;
                            Destroy(botCtrl.gameObject);
                        }
                    }
                }

                // Water adds 5 rage, 1 health and 1 energy on each frame of the window until rage
                // reaches rageMax. After that the sip ends and the trigger record is cleared.
                if (PTC.colWater)
                {
                    if (rageCurrent < rageMax){
                        rageCurrent += 5;
                        healthCurrent += 1;
                        energyCurrent += 1;
                    } else {
                        eatf = 0f;
                        PTC.colobj = null;
                        PTC.coltag = null;
                    }
                }
                PTC.GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            PTC.GetComponent<BoxCollider>().enabled = true;
            btnFood.SetActive(false);
        }

        // The water button is hidden whenever colWater is false, even on paths where it was just
        // shown.
        if (PTC.colWater == false)
        {
            btnWater.SetActive(false);
        }
    }

    /// <summary>
    /// The value is stored for UpdateMovement's runSpeed formula and AnimUpdate's animation speed.
    /// </summary>
    public void InWaterUpdate(float speed)
    {
        inWaterMultiply = speed;
    }

    /// <summary>
    /// Written by AddCombo; UpdateCombo measures the combo timeout from it.
    /// </summary>
    private float lastKilledAlienTime;

    #region Combo

    /// <summary>
    /// The reward uses the combo before AddCombo raises it, and a combo of 0 or 1 counts as 1.
    /// Example: PLEVEL 3 and combo 2 give (10 + 6) × 2 = 32 xpCurrency and 20 rage.
    /// </summary>
    public void KilledAlien()
    {
        currentAlien++;

        float k = 1;
        if (currentCombo > 1)
        {
            k = currentCombo;
        }

        rageCurrent += 20;
        gm.playerInfo.xpCurrency += (10 + 2 * gm.playerInfo.PLEVEL) * (int)k;

        AddCombo();
    }

    /// <summary>
    /// The combo is capped at 6, and the sound plays only when it actually rises. Every kill
    /// restarts the timeout, and a sign appears from combo 3 up.
    /// </summary>
    private void AddCombo()
    {
        if (currentCombo < 6)
        {
            currentCombo++;
            comboSound.Play();
        }
        lastKilledAlienTime = Time.time;

        if (currentCombo > 2)
        {
            ShowComboSign();
        }
    }

    /// <summary>
    /// Below 6 the timeout is 10 s, and at 6 it is 5 s. lastKilledAlienTime is not refreshed here,
    /// so once the timeout has passed the combo drops by one on each following frame until it
    /// reaches 0 or a new kill arrives.
    /// </summary>
    private void UpdateCombo()
    {
        if (currentCombo < 6)
        {
            if (lastKilledAlienTime + 10 < Time.time && currentCombo > 0)
            {
                currentCombo--;

                HideComboSigns();
            }
        }
        else
        {
            print("Super Combo!");
            if (lastKilledAlienTime + 5 < Time.time)
            {
                currentCombo--;

                HideComboSigns();
            }
        }
    }

    /// <summary>
    /// Signs are indexed from combo 2, so combo 3 shows comboSigns[1].
    /// </summary>
    private void ShowComboSign()
    {
        HideComboSigns();

        comboSigns[currentCombo - 2].SetActive(true);
    }

    /// <summary>
    /// After hiding every sign it shows the one for the current combo again. A combo that decays
    /// keeps showing its lower sign until it falls below 2.
    /// </summary>
    private void HideComboSigns()
    {
        foreach (var v in comboSigns)
        {
            v.SetActive(false);
        }
        if (currentCombo >= 2)
            comboSigns[currentCombo - 2].SetActive(true);
    }

    #endregion Combo

    public void AnimUpdate()
    {
        // Eating drains at 16 times real time, so eattimer 2.0 lasts about 0.125 s.
        eatf -= Time.deltaTime * 16;
        if (eatf < 0f)
        {
            eatf = 0f;
        }
        // The attack timers keep animstate on 4 or 6 while they run. Because jump is set later, it
        // wins over both in the same frame.
        attackf -= Time.deltaTime;
        if (attackf < 0f)
        {
            attackf = 0f;
        }
        else
        {
            animstate = 4;
        }
        attackfBack -= Time.deltaTime;
        if (attackfBack < 0f)
        {
            attackfBack = 0f;
        }
        else
        {
            animstate = 6;
        }
        // Each legacy animation state plays at the water speed multiplier, where 1 is normal
        // speed.
        foreach (AnimationState state in anim)
        {
            state.speed = inWaterMultiply;
        }
        if (isJump)
        {
            jumpf -= Time.deltaTime;
            animstate = 7;
            if (jumpf < 0f)
            {
                jumpf = 0f;
                isJump = false;
            }
        }

        // Animator bools are pushed only when animstate changes. Most cases only set bools to
        // true; they are cleared by case 0 through ClearAnimBools, or by EndAttackAnimation for
        // attack.
        if (prevAnimationState != animstate)
        {
            if (healthCurrent > 0)
            {
                switch (animstate)
                {
                    case 0:
                        ClearAnimBools();
                        break;
                    case 1:
                        animator.SetBool("run", true);
                        animator.SetBool("walk", false);
                        break;
                    case 2:
                        animator.SetBool("run", true);
                        animator.SetBool("walk", true);
                        break;
                    case 3:
                        animator.SetBool("eat", true);
                        break;
                    case 4:
                        animator.SetBool("attack", true);
                        StartCoroutine(EndAttackAnimation());
                        break;
                    case 5:
                        animator.SetBool("run", true);
                        animator.SetBool("walk", true);
                        break;
                    case 6:
                        animator.SetBool("attack", true);
                        break;
                    case 7:
                        animator.SetBool("run", true);
                        animator.SetBool("walk", false);
                        break;
                }
            }
            else if (animstate == 12)
            {
                anim.Play("death");
            }
        }

        prevAnimationState = animstate;
    }

    /// <summary>
    /// Keeps the pickup the player is touching so TakeOxygen can destroy it, and shows its button.
    /// </summary>
    public void OxygenTriggerEnter(GameObject _oxygen)
    {
        oxygen = _oxygen;
        oxygenButton.SetActive(true);
    }

    public void OxygenTriggerExit()
    {
        oxygen = null;
        oxygenButton.SetActive(false);
    }

    /// <summary>
    /// Counts the pickup both here (currentOxygen, for missions) and in MissionManager. Oxygen +20
    /// and health +15 are clamped to their maximums by Update.
    /// </summary>
    public void TakeOxygen()
    {
        currentOxygen++;
        GetComponent<MissionManager>().objectCurrent++;
        oxygenCurrent += 20;
        healthCurrent += 15;
        Destroy(oxygen);

        oxygenButton.SetActive(false);
    }

    /// <summary>
    /// Clears the attack bool 0.2 s after case 4 sets it, so the attack clip can be triggered
    /// again.
    /// </summary>
    IEnumerator EndAttackAnimation()
    {
        yield return new WaitForSeconds(0.2f);
        animator.SetBool("attack", false);
        yield return null;
    }

    private void CheckFiniteAnimations()
    {
        if (animator.GetBool("attack"))
        {
            animator.SetBool("attack", false);
        }
    }

    /// <summary>
    /// Holds the animstate pushed last frame, so AnimUpdate only touches the Animator on a change.
    /// </summary>
    private int prevAnimationState = 0;

    /// <summary>
    /// Sets every Animator parameter to false, so only bool parameters get a meaningful value.
    /// </summary>
    public void ClearAnimBools()
    {
        foreach (AnimatorControllerParameter parameter in animator.parameters)
        {
            animator.SetBool(parameter.name, false);
        }
    }

    /// <summary>
    /// Runs one stats tick on demand, using the current frame's deltaTime for its timers.
    /// </summary>
    public void UpdateStatsNow()
    {
        UpdateStats();
    }

    private void UpdateStats()
    {
        trft += Time.deltaTime;
        if (trft > 1f)
        {
            trft = 0f;
        }
        // The threshold rises by 250 per level. Example: PLEVEL 1 levels up above 500 XP and
        // PLEVEL 2 above 750. XP is then set to 0, so any excess is lost.
        if (gm.playerInfo.XP > 250 + (gm.playerInfo.PLEVEL * 250))
        {
            PlayerPrefs.SetInt("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") + 1);
            gm.playerInfo.PLEVEL += 1;

            FindObjectOfType<LANRIDORFlurry>().pSetEventKeyVal("Player reached level ", gm.playerInfo.PLEVEL.ToString());

            // Every third level (3, 6, 9 …) raises childAmount.
            if (gm.playerInfo.PLEVEL % 3 == 0)
            {
                gm.playerInfo.childAmount++;
            }
            // currentLevel counts level-ups in this session; missions 6, 11, 14 and 17 wait for it
            // to reach 1.
            currentLevel++;
            gm.playerInfo.XP = 0;
        }

        t += Time.deltaTime;

        // Every 4 s oxygen drops by 2, so 100 oxygen lasts 200 s. At zero oxygen the player loses
        // 5 health each tick and the red fade starts. Rage also drops by 2 per tick, down to 0.
        if (t > 4f)
        {
            t = 0f;
            oxygenCurrent -= 2;
            if (oxygenCurrent <= 0)
            {
                healthCurrent -= 5;
                inFd.sas = 3;
                GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                oxygenCurrent = 0;
            }

            rageCurrent -= 2;
            if (rageCurrent <= 0)
            {
                rageCurrent = 0;
            }
        }

        counterLEVEL.text = gm.playerInfo.PLEVEL.ToString();
    }

    private void UpdateMovement()
    {


        if (!slam)
        {
            // runSpeed is rebuilt each frame from the inspector base saved in maxspeed. Example:
            // base 5, multiplier 1 and water multiplier 1 give 100 / 20 + 5 = 10.
            runSpeed = 100 * runSpeed_multiplier * inWaterMultiply / 20 + maxspeed;

            // Above maxHeight the player is pushed down by the square of (height − maxHeight − 3)
            // per second. Example: 5 units over gives 2² = 4 units per second, and exactly 3 over
            // gives no push.
            if (player.transform.position.y > maxHeight)
            {
                var v = player.transform.InverseTransformDirection(Vector3.down) * Time.deltaTime;
                v = v * (player.transform.position.y - maxHeight - 3) * (player.transform.position.y - maxHeight - 3);
                player.transform.Translate(v);
            }

            // The joystick backdrop is invisible at rest and faint while the stick is moved.
            if (gm.JoyPos.x == 0 && gm.JoyPos.y == 0)
            {
                GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color = new Color(1, 1, 1, 0);
            }
            else
            {
                GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color = new Color(1, 1, 1, 0.1f);
            }

            // Turning runs only when there is some x input; both branches make the same call.
            if (!isJetpack)
            {
                if (gm.JoyPos.x < 0f)
                {
                    RotatePlayer();
                }
                else if (gm.JoyPos.x > 0f)
                {
                    RotatePlayer();
                }

                MovePlayer();
            }
            else
            {
                JetpackMovePlayer();
            }

            if ((gm.JoyPos.y == 0 && gm.JoyPos.x == 0) && eatf == 0.0f)
            {
                animstate = 0;
            }

            tenergy += Time.deltaTime;

            // At rest energy refills by 2 every 0.15 s. Pushing forward past 0.5 drains 1 per
            // second. Other stick positions let tenergy build up, so the next drain can come
            // sooner.
            if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0)
            {
                if (tenergy > 0.15f)
                {
                    tenergy = 0f;
                    energyCurrent += 2;
                    if (energyCurrent >= energyMax)
                    {
                        energyCurrent = energyMax;
                    }
                }

            }
            else
            {

                if (gm.JoyPos.y > 0.5f && tenergy > 1f)
                {
                    tenergy = 0f;
                    energyCurrent--;
                    if (energyCurrent <= 0)
                    {
                        energyCurrent = 0;
                    }
                }

            }
        }
        else
        {
            // The dive eases pitch toward 80 degrees, nose down. Euler angles come back as 0–360,
            // so a slight upward pitch such as 350 is eased toward 440. It then passes through 360
            // instead of swinging back through 180.
            var tmpRot = player.transform.localRotation.eulerAngles;
            if (tmpRot.x > 80)
                tmpRot.x = Mathf.Lerp(tmpRot.x, 360+80, Time.deltaTime * 3);
            else
                tmpRot.x = Mathf.Lerp(tmpRot.x, 80, Time.deltaTime * 3);
            player.transform.localRotation = Quaternion.Euler(tmpRot);
            // Forward speed scales with pitch divided by 80, and slamSpeed grows by 20 per second
            // for as long as the slam lasts.
            player.transform.Translate(Vector3.forward * slamSpeed * Time.deltaTime * (tmpRot.x / 80f));
            slamSpeed += Time.deltaTime * 20;
        }
    }

    private void UpdateDebug()
    {
    }

    /// <summary>
    /// Sets instance and gm before any Start runs, along with the eat and attack timer lengths that
    /// the actions copy.
    /// </summary>
    void Awake()
    {
        instance = this;

        gm = GetComponent<GameManager>();

        animstate = 0;
        eattimer = 2.0f;
        attacktimer = 0.8f;
    }
    /// <summary>
    /// Timeline: 1.2 s wait, fade, then 0.1 s later a respawn at stPos with half health, energy and
    /// oxygen and no rage. After another 3.5 s the fade image is hidden and oneDeath is cleared.
    /// The level is reported about 4.8 s after the start.
    /// </summary>
    IEnumerator death()
    {
        yield return new WaitForSeconds(1.2f);
        FadeDeath.GetComponent<FadeRed>().StartFade();
        yield return new WaitForSeconds(0.1f);
        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;
        healthCurrent = healthMax / 2;
        energyCurrent = energyMax / 2;
        oxygenCurrent = oxygenMax / 2;
        rageCurrent = 0;
        yield return new WaitForSeconds(3.5f);
        FadeDeath.GetComponent<Image>().enabled = false;
        oneDeath = false;

        FindObjectOfType<LANRIDORFlurry>().pSetEventKeyVal("Player died at level", currentLevel.ToString());
    }

    /// <summary>
    /// Returns the objects tagged Animal at the moment of the call. The animals field holds the
    /// snapshot taken in FindPlayer.
    /// </summary>
    public List<GameObject> GetAnimalsOnScene()
    {
        var list = new List<GameObject>();

        var objs = GameObject.FindGameObjectsWithTag("Animal");

        list.AddRange(objs);

        return list;
    }


    /// <summary>
    /// Needs RealPlayerController.instance and an object named "startPos" to exist. It places the
    /// player at the start.
    /// </summary>
    private void FindPlayer()
    {
        player = RealPlayerController.instance.gameObject;
        punchSound = player.GetComponent<AudioSource>();
        comboSound = Camera.main.GetComponent<AudioSource>();

        stPos = GameObject.Find("startPos").transform;

        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;

        var pcController = player.GetComponent<RealPlayerController>();
        trForward = pcController.trForward;
        trCenter = pcController.trCenter;
        trJump = pcController.trJump;

        jumptimer = 0.8f;
        // Saves the inspector runSpeed as the base that UpdateMovement adds to before it
        // overwrites runSpeed.
        maxspeed = runSpeed;
        animals = GetAnimalsOnScene();
        player.GetComponent<Rigidbody>().useGravity = true;

        // The Animator is taken from the same child that carries the legacy Animation component.
        anim = player.GetComponentInChildren<Animation>();
        animator = anim.GetComponent<Animator>();

        rbpl = player.GetComponent<Rigidbody>();
    }

    public GameObject player;
    public float runSpeed;
    /// <summary>
    /// Multiplies walking distance in MovePlayer. It is 2 during PlayerRun and reset to 1 when
    /// speedTimer runs out.
    /// </summary>
    public float speedFocus;
    public float turnSpeed;
    public float attackSpeed;
    public Transform trForward;
    public Transform trCenter;
    private AudioSource punchSound;
    private AudioSource comboSound;
    public float speedTimer;
    public GameObject[] comboSigns;
    /// <summary>
    /// Each current value is clamped to its maximum every frame in Update, and its bar shows
    /// current / max.
    /// </summary>
    public int healthMax;
    public int healthCurrent;
    public int energyMax;
    public int energyCurrent;
    public int oxygenMax;
    public int oxygenCurrent;
    public int rageMax;
    public int rageCurrent;

    /// <summary>
    /// Health seen last frame. It lets Update fire the low-health flash once per new drop under 25
    /// %.
    /// </summary>
    private int hpCheck;
    public int Damage;

    public Image barHealth;
    public Image barEnergy;
    public Image barFood;
    public Image barWater;

    public Text counterLEVEL;

    /// <summary>
    /// Forward trigger: it records the tag and object that eating, water and front attacks act on.
    /// PTCBack does the same for the back attack.
    /// </summary>
    public PlayerTriggerCollider PTC;
    public PlayerTriggerCollider PTCBack;
    public GameObject btnFood;
    public GameObject btnWater;
    public GameObject[] availableHats;
    public Animation anim;
    public Animator animator;
    /// <summary>
    /// Codes pushed to the Animator in AnimUpdate: 0 clears the bools, 1–7 set run, walk, eat or
    /// attack, and 12 plays death.
    /// </summary>
    public int animstate;
    public Text TEXTMISS;
    public Text TEXTINFO;
    public GameObject oxygenButton;
    private GameObject oxygen;
    public GameObject slamButton;

    public GameObject attackButton;
    private btnCd attackButtonCoolDown;
    private btnCd slamButtonCoolDown;

    private GameManager gm;

    private bool swimbool;
    public bool slam;

    /// <summary>
    /// t times the 4 s stat tick in UpdateStats, and tenergy times energy regen and drain in
    /// UpdateMovement.
    /// </summary>
    private float t;
    private float trft;
    private float oot;
    private float jumpf;
    public float jumptimer;

    /// <summary>
    /// inair is read here but not set in this class.
    /// </summary>
    public bool inair;
    public bool inwater;

    public Transform trJump;
    public float jumpSpeed;

    public bool isJetpack;

    public fadeStats inHp;
    public fadeStats ibEn;
    public fadeStats inFd;
    public fadeStats inWt;

    public List<GameObject> animals;
    public Button btnHeal;
    public Button btnSwipe;
    public Button btnBeckAttack;
    public Transform stPos;
    public GBNHZshow lanridor;

    /// <summary>
    /// These counters are compared with the per-level goals in UpdateMissionCheck.
    /// </summary>
    public int currentCombo;
    public int currentLevel;
    public int currentHat;
    public int currentRocketTrailType;
    public int currentSlamKilledAliens;
    public int currentOxygen;
    public int currentSkin;
    public int currentAlien;
    public int currentColor;

    private float maxspeed;
    private float eattimer;
    /// <summary>
    /// eatf, attackf and attackfBack count down in AnimUpdate. Any of them above zero blocks the
    /// other actions.
    /// </summary>
    private float eatf;
    private float attacktimer;
    private float attackf;
    private float attackfBack;
    private float tenergy;

    private Vector3 vel;
    private bool isJump;

    public Transform jetpack;
    public Vector2 maxJetpackAngles;
    public float maxJetpackSpeed = 10;
    public float jetpackRotateSpeed = 5;
    public float jetpackSpeed;
    private Vector2 jetpackAngle;

    /// <summary>
    /// The height above which UpdateMovement starts pulling the player back down.
    /// </summary>
    [Range(10f, 100f)]
    public float maxHeight = 27f;

    public float inWaterMultiply = 1;

    private float slamSpeed;

    private float lastDamage;
    public float lastAds;

    public string[] stayAnims;
    public GameObject FadeDeath;

    private Vector3 trforlocalscale;

    private Vector3 lastVelocity;

    private int txt;

    private float XPforRun;

    private bool ColliderCheck;
    private bool EatfCheck;
    private bool DestroyCheck;
    private Rigidbody rbpl;

    /// <summary>
    /// The slam ground check runs in the physics step while slam is set.
    /// </summary>
    public void FixedUpdate()
    {
        if (slam)
        {
            RealPlayerController.instance.RaycastSlam();
        }
    }

    private void UpdateMissionCheck()
    {
        // Level goals apply only in game mode 0.
        if (gm.playerInfo.GameMode == 0)
        {
            // In mode 0, health at or below zero is reset to 25 with oxygen and energy before
            // gm.Lose. Update's own death check has already run earlier in the same frame.
            if (healthCurrent <= 0)
            {
                healthCurrent = 25;
                oxygenCurrent = 25;
                energyCurrent = 25;
                gm.Lose();
            }
            if (gm.playerInfo.LevelCurrent == 1)
            {
                if (currentOxygen >= 2)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 2)
            {
                if (currentAlien >= 1)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 3)
            {
                if (currentCombo >= 2)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 4)
            {
                if (currentAlien >= 3)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 5)
            {
                if (currentOxygen >= 10)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 6)
            {
                if (currentLevel >= 1)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 7)
            {
                if (currentCombo >= 4)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 8)
            {
                if (currentAlien >= 8)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 9)
            {
                if (currentHat >= 1)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 10)
            {
                if (currentOxygen >= 20)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 11)
            {
                if (currentLevel >= 1)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 12)
            {
                if (currentAlien >= 15)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 13)
            {
                if (currentRocketTrailType >= 1)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 14)
            {
                if (currentLevel >= 1)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 15)
            {
                if (currentCombo >= 5)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 16)
            {
                if (currentSlamKilledAliens >= 3)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 17)
            {
                if (currentLevel >= 1)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 18)
            {
                if (currentSlamKilledAliens >= 10)
                {
                    WINWIN();
                }
            }

            // The progress line repeats the goal from Start and shows the current count against
            // the target.
            if (gm.playerInfo.LevelCurrent == 1)
            {
                TEXTINFO.text = "Take "+currentOxygen.ToString()+"/2 oxygen";
            }
            else if (gm.playerInfo.LevelCurrent == 2)
            {
                TEXTINFO.text = "Kill "+currentAlien.ToString()+"/1 alien";
            }
            else if (gm.playerInfo.LevelCurrent == 3)
            {
                TEXTINFO.text = "Got "+currentCombo.ToString()+"/2x combo";
            }
            else if (gm.playerInfo.LevelCurrent == 4)
            {
                TEXTINFO.text = "Kill "+currentAlien.ToString()+"/3 aliens";
            }
            else if (gm.playerInfo.LevelCurrent == 5)
            {
                TEXTINFO.text = "Take "+currentOxygen.ToString()+"/10 oxygen";
            }
            else if (gm.playerInfo.LevelCurrent == 6)
            {
                TEXTINFO.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 7)
            {
                TEXTINFO.text = "Get "+currentCombo.ToString()+"/4x combo";
            }
            else if (gm.playerInfo.LevelCurrent == 8)
            {
                TEXTINFO.text = "Kill "+currentAlien.ToString()+"/8 aliens";
            }
            else if (gm.playerInfo.LevelCurrent == 9)
            {
                TEXTINFO.text = "Buy a new hat";
            }
            else if (gm.playerInfo.LevelCurrent == 10)
            {
                TEXTINFO.text = "Take oxygen "+currentOxygen.ToString()+"/20 times";
            }
            else if (gm.playerInfo.LevelCurrent == 11)
            {
                TEXTINFO.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 12)
            {
                TEXTINFO.text = "Kill "+currentAlien.ToString()+"/15 aliens";
            }
            else if (gm.playerInfo.LevelCurrent == 13)
            {
                TEXTINFO.text = "Change type of rocket trail";
            }
            else if (gm.playerInfo.LevelCurrent == 14)
            {
                TEXTINFO.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 15)
            {
                TEXTINFO.text = "Get SuPeR cOmBo";
            }
            else if (gm.playerInfo.LevelCurrent == 16)
            {
                TEXTINFO.text = "Kill "+currentSlamKilledAliens.ToString()+"/3 aliens by slam";
            }
            else if (gm.playerInfo.LevelCurrent == 17)
            {
                TEXTINFO.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 18)
            {
                TEXTINFO.text = "Kill "+currentSlamKilledAliens.ToString()+"/10 aliens by slam";
            }
        }
        else
        {
            TEXTINFO.text = null;
        }
    }

    /// <summary>
    /// GameObject.Find finds only active objects, so "GameMenu" has to be active when this runs.
    /// </summary>
    public void WINWIN()
    {
        gm.playerInfo.XP = GetXP();
        GameObject.Find("GameMenu").SetActive(false);
        gm.playerInfo.XP = GetXP();
        gm.Win();
    }

    /// <summary>
    /// Starts the delayed respawn in death.
    /// </summary>
    public void resurrection()
    {
        StartCoroutine(death());
    }

    void Update()
    {
        if (gm.gameState == GameManager.GameState.Play)
        {            
            // Movement only runs while the game state is Play; bars, clamps and the death check
            // run in every state.
            UpdateMovement();
            // Above 90 rage both button cooldowns run at half their multiplier.
            if (rageCurrent > 90)
            {
                attackButtonCoolDown.CD_multiplier = 0.5f;
                slamButtonCoolDown.CD_multiplier = 0.5f;
            }
            else
            {
                attackButtonCoolDown.CD_multiplier = 1f;
                slamButtonCoolDown.CD_multiplier = 1f;
            }
        }

        // The check uses an integer percentage. Example: healthMax 100 triggers at 25 or below,
        // and each further drop flashes inHp once.
        if (healthCurrent * 100 / healthMax <= 25)
        {
			if (hpCheck > healthCurrent)
			{
			    inHp.sas = 3;
				hpCheck = healthCurrent;
			}
		}
        else
		{
			hpCheck = healthCurrent;
    	}

        // oneDeath stops this from repeating until the death coroutine clears it.
        if (healthCurrent <= 0 && !oneDeath)
        {
            oneDeath = true;
            FadeDeath.GetComponent<Image>().enabled = true;
            animstate = 12;
            gm.Lose();
        }

        if (speedTimer > 0)
        {
            speedTimer -= Time.deltaTime;
        }
        else
        {
            speedFocus = 1f;
            speedTimer = 0;
        }

        // Bars are filled from the current values before this frame's clamping.
        barHealth.fillAmount = (float)healthCurrent / healthMax;
        barEnergy.fillAmount = (float)energyCurrent / energyMax;
        barFood.fillAmount = (float)oxygenCurrent / oxygenMax;
        barWater.fillAmount = (float)rageCurrent / rageMax;

        if (healthCurrent > healthMax)
        {
            healthCurrent = healthMax;
        }
        if (energyCurrent > energyMax)
        {
            energyCurrent = energyMax;
        }
        if (oxygenCurrent > oxygenMax)
        {
            oxygenCurrent = oxygenMax;
        }
        if (rageCurrent > rageMax)
        {
            rageCurrent = rageMax;
        }

        // Per-frame systems run only in Play, in this order.
        if (gm.gameState == GameManager.GameState.Play)
        {
            UpdateStats();
            AnimalEvents();
            AnimUpdate();
            UpdateMissionCheck();
            UpdateDebug();
            LastDamageCheck();
            UpdateCombo();
        }
    }

    private void LastDamageCheck()
    {
        // ApplyDamage resets lastAds, so lanridor.ShowNow waits until 180 s have passed without a
        // hit.
        var canShow = lastAds + 180 < Time.timeSinceLevelLoad;

        if (canShow)
        {
            lastAds = Time.timeSinceLevelLoad;
            lanridor.ShowNow();
        }
    }
}
