/*
 * Builds the scenes in code and registers them with Host: menu, plus moon and mars, which share
 * one builder and so get the same objects. Menu lays out a canvas with a mode panel and a level
 * panel that its buttons swap, and fills MenuManager's fields. Stage first makes prefabs through
 * Host.Prefab and Host.Resource, including GameManagerPrefab with the whole in-game UI, and then
 * the scene objects that refer to them. Buttons are wired to methods named by strings, and several
 * steps look up objects by names given in earlier steps, so names and method strings must stay in
 * step.
 */
using System.Linq;
using uCPf;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    // The scenes as Unity would load them: menu, and one builder for the stages moon and mars.
    // Art is a blank placeholder: named objects and empty textures.
    public static class Scenes
    {
        public const string GameURL = "https://example.com/more-games";

        public static void Register()
        {
            Host.Scene("menu", Menu);
            Host.Scene("moon", Stage);
            Host.Scene("mars", Stage);
        }

        static void Menu()
        {
            var canvas = Panel("Canvas", null);
            var manager = Make("MenuManager").Add<MenuManager>();
            var modes = Panel("modes", canvas.transform);
            var lvls = Panel("lvls", canvas.transform);
            // Campaign gets two listeners, one hiding modes and one showing lvls. Back, placed on
            // the level panel, does the reverse.
            Button("Campaign", modes.transform, modes, "SetActive", false).Also(lvls, "SetActive", true);
            Button("Survival", modes.transform, manager, "LoadSurvival");
            Button("Back", lvls.transform, lvls, "SetActive", false).Also(modes, "SetActive", true);
            // Holds one overlay per level: index i belongs to the button Level i+1, so the size
            // must match the 18 buttons made below.
            manager.locked = new GameObject[18];
            for (int i = 0; i < 18; i++)
            {
                // Each button passes its own level number, 1 to 18, to LoadLevel, and every button
                // gets a child named locked.
                var level = Button("Level" + (i + 1), lvls.transform, manager, "LoadLevel", i + 1);
                // Level 1 is always open, so its overlay is off in the scene.
                manager.locked[i] = Picture("locked", level.transform, i > 0).gameObject;
            }
            manager.modes = modes;
            manager.lvls = lvls;
            manager.textLoading = Label("textLoading", canvas.transform, "Loading...").gameObject;
            // The object is hidden only after assignment, so MenuManager keeps a reference to it
            // even though GameObject.Find can no longer reach it.
            manager.textLoading.SetActive(false);
            manager.not = Label("not", canvas.transform, "Not available").gameObject;
            manager.not.SetActive(false);
            manager.crossPromo = Button("crossPromo", canvas.transform, manager, "OpenGameURL", GameURL);
            Make("Cow").Add<Animation>().gameObject.Add<panpam>(p => p.nameAnim = new[] { "idle0", "brrrr", "kopito", "idle" });
        }

        static void Stage()
        {
            // This one array goes to both GameManager and CustomizeController, so both see the
            // same three textures.
            var textures = new[] { new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4) };
            var horseView = new Material { name = "horseView" };

            // Prefabs: assets that scripts instantiate.
            var oxygen = Host.Prefab(Oxygen());
            // Six alien prefabs, Alien-1 to Alien-6, are also registered as resources under
            // Prefabs/Alien-k; k scales their stats, as traced in Alien.
            for (int k = 1; k <= 6; k++) Host.Resource("Prefabs/Alien-" + k, Host.Prefab(Alien("Alien-" + k, k)));
            // The slam trigger box, 8 by 4 by 8 with a Shock particle child, becomes the prefab
            // handed to RealPlayerController as slamObjectPrefab.
            var slam = Make("SlamObject").Box(8, 4, 8, true);
            slam.Add<SlamObject>();
            Make("Shock", slam.transform).Add<ParticleSystem>();
            Host.Prefab(slam);
            // Built as a child cow, so it starts tagged ally with its fight trigger on;
            // neutralToAlly gets it as hChild.
            var calf = Host.Prefab(Cow("Calf", false, true));
            var allyCanvas = Panel("AllyCanvas", null);
            allyCanvas.Add<lookatCam>();
            // The same label object is part of the AllyCanvas prefab and is also handed to
            // neutralToAlly as textLvl.
            var textLvl = Label("textLvl", allyCanvas.transform);
            textLvl.gameObject.Add<TutorSc>(t => t.iMustKillMyParent = true);
            Host.Prefab(allyCanvas);
            var fadeRed = Panel("FadeRed", null);
            fadeRed.Add<Image>(i => i.color = new Color(1, 0, 0, 0));
            fadeRed.Add<FadeRed>(f => { f.intensity = 0.5f; f.speed = 2; });
            Host.Prefab(fadeRed);
            // Made after oxygen, textures and horseView exist, since the GameManager prefab takes
            // all three.
            var gameManager = Host.Prefab(GameManagerPrefab(oxygen, textures, horseView));

            // The scene places no GameManager or FadeRed object of its own; Init only receives
            // them as prefabs.
            Make("Init").Add<Init>(i => i.prefs = new[] { gameManager, fadeRed });

            // A centre at y -0.5 with height 1 puts the top face at y 0. On layer 12, the ground
            // is hit by raycasts whose mask includes 1 << 12, which is 4096.
            var ground = Make("Ground").At(0, -0.5f, 0).Box(400, 1, 400);
            ground.tag = "terrain";
            ground.layer = 12;
            // A trigger box 10 by 1 by 10 at x 20, tagged water, on the layer that LayerMask gives
            // for the name Water.
            var water = Make("Water").At(20, -0.5f, 0).Box(10, 1, 10, true);
            water.tag = "water";
            water.layer = LayerMask.NameToLayer("Water");
            Make("startPos");
            // Yaw 180 points the view along -z, back toward the origin, and pitch 10 tilts it
            // down. trailsShopCam turns 20 degrees further.
            Make("hatsShopCam").At(0, 3, 6).transform.rotation = Quaternion.Euler(10, 180, 0);
            Make("trailsShopCam").At(3, 3, 6).transform.rotation = Quaternion.Euler(10, 200, 0);
            Make("BotsContainer");

            var player = Player(slam, calf, allyCanvas, textLvl.gameObject);
            // The player's airChecker child is put in contact with the ground as soon as the
            // player exists.
            Host.Touch(player.transform.Find("airChecker").gameObject, ground);

            var camera = Make("Camera").At(0, 5, -10);
            camera.tag = "MainCamera";
            camera.Add<Camera>();
            camera.Add<AudioSource>();
            var follow = camera.Add<SmoothFollow>();
            // heightDamping and rotationDamping are private, so they are set by reflection. The
            // strings must match the field names exactly, or GetField finds nothing.
            Serialized(follow, "heightDamping", 2f);
            Serialized(follow, "rotationDamping", 3f);
            camera.Add<DayAndNight>();
            camera.Add<Optimizer>(o => { o.on = true; o.sqrDist = 150 * 150; o.steps = 2; o.gtag = "tree"; });
            float[] treeDistances = { 30, 60, 300 };
            // Measured from the camera's start at (0, 5, -10), Tree0 at z 30 and Tree1 at z 60 lie
            // at squared distances 1725 and 5025, within the Optimizer's sqrDist of 22500 (150
            // squared). Tree2 at z 300 lies at 96225, beyond it.
            for (int i = 0; i < 3; i++) Make("Tree" + i).At(10, 0, treeDistances[i]).tag = "tree";

            var radarCam = Make("RadarCamera").At(0, 60, 0);
            radarCam.Add<Camera>();
            radarCam.Add<RadarCamPos>();

            var spawner = Make("SpawnBotInit");
            spawner.Add<SpawnBotInit>(s => s.step = 1);
            spawner.Add<BotSpawner>();
            for (int i = 0; i < 8; i++)
            {
                // Places eight points 45 degrees apart on a circle of radius 60 around the origin:
                // i = 2 gives a = π/2 and, up to float rounding, the point (0, 0, 60).
                var a = i * Mathf.PI / 4;
                var point = Make("SpawnPoint" + i, spawner.transform).At(60 * Mathf.Cos(a), 0, 60 * Mathf.Sin(a));
                point.Add<MeshRenderer>();
                point.Add<MeshFilter>();
                point.Add<SpawnBot>();
            }

            // Placed cows are not children, so they start tagged neutral with the fight trigger
            // off; only Cow2 is a woman.
            Cow("Cow1", false, false).At(6, 0, 6);
            Cow("Cow2", true, false).At(-6, 0, 6);
            Oxygen().At(3, 0, 8);
            Oxygen().At(-3, 0, 8);
            Oxygen().At(0, 0, 12);

            // The preview sits at y -20, below the ground's top face, and parents the hats, trails
            // and body it shows.
            var preview = Make("CustomizePreview").At(0, -20, 0);
            var customize = preview.Add<CustomizeController>();
            // Makes four hats and three trails, matching in count the four hatsPrices and three
            // trailsPrices set in GameManagerPrefab.
            customize.availableHats = Enumerable.Range(0, 4).Select(i => Make("Hat" + i, preview.transform)).ToArray();
            customize.availableTrails = Enumerable.Range(0, 3).Select(i => Make("Trail" + i, preview.transform)).ToArray();
            foreach (var t in customize.availableTrails) t.Add<ParticleSystem>();
            customize.textures = textures;
            customize.skinChangeRenderers = new Renderer[] { Make("Body", preview.transform).Add<MeshRenderer>() };

            var fadeToSex = Panel("FadeToSex", null);
            // The Image starts disabled and transparent. This FadeRed, not the prefab one, goes to
            // the player's herd trigger.
            fadeToSex.Add<Image>(i => { i.enabled = false; i.color = new Color(1, 0.4f, 0.7f, 0); });
            var love = fadeToSex.Add<FadeRed>(f => { f.intensity = 1; f.speed = 0.5f; });
            // includeInactive true finds the neutralToAlly child even if it is inactive.
            player.GetComponentInChildren<neutralToAlly>(true).fadeToSex = love;

            var ragdoll = Make("Ragdoll").At(10, 0, -10);
            ragdoll.Add<Animator>();
            ragdoll.Add<RagdollScript>();
            foreach (var part in new[] { "Head", "Arm", "Leg" })
            {
                var p = Make(part, ragdoll.transform).Box(0.5f, 0.5f, 0.5f);
                p.Add<Rigidbody>();
                p.Add<RagdollPartScript>();
            }
        }

        static GameObject Oxygen()
        {
            var g = Make("Oxygen");
            // A trigger sphere of radius 1; the same builder yields both the prefab and the three
            // placed pickups.
            g.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 1; });
            g.Add<OxygenBehaviour>();
            return g;
        }

        static GameObject Alien(string name, int kind)
        {
            var g = Make(name);
            g.tag = "Animal";
            g.Add<Animator>();
            g.Add<Rigidbody>();
            g.Box(1.5f, 2, 2);
            var head = Make("head", g.transform).At(0, 1, 1);
            g.Add<BotController>(b =>
            {
                b.distToFollow = 40;
                b.distToAttack = 3;
                // Stats grow with kind k: speed 1 + 0.2k, health 20 + 5k and damage 3 + k. So
                // Alien-1 gets 1.2, 25 and 4, and Alien-6 gets 2.2, 50 and 9.
                b.speedAnimal = 1 + kind * 0.2f;
                b.healthMax = 20 + 5 * kind;
                b.damage = 3 + kind;
                b.head = head;
            });
            var bar = Make("HealthBar", g.transform).At(0, 2.5f, 0);
            bar.Add<HealthIndicator>(h =>
            {
                h.ind = Make("ind", bar.transform).transform;
                h.indb = Make("indb", bar.transform).transform;
            });
            Make("WaterExtrusion", g.transform).Box(1, 1, 1, true).Add<WaterExtrusion>();
            return g;
        }

        static GameObject Cow(string name, bool woman, bool child)
        {
            var g = Make(name);
            // Only a child cow, the calf prefab, starts tagged ally; cows placed in the scene
            // start neutral.
            g.tag = child ? "ally" : "neutral";
            // The fight trigger is off until the cow joins the herd; the body collider is second.
            g.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 4; s.enabled = child; });
            g.Box(1.5f, 2, 2.5f);
            g.Add<Rigidbody>();
            Make("model", g.transform).Add<Animation>();
            var plane = Make("plane", g.transform);
            // isAlly and iAmYourChild both follow child, so only the calf starts with them set.
            g.Add<allyScript>(a =>
            {
                a.isWoman = woman;
                a.isAlly = child;
                a.iAmYourChild = child;
                a.turnSpeed = 30;
                a.damage = 10;
                a.stayAnims = new[] { "idle", "eat" };
                a.plane = plane;
            });
            Make("WaterExtrusion", g.transform).Box(1, 1, 1, true).Add<WaterExtrusion>();
            return g;
        }

        static GameObject Player(GameObject slam, GameObject calf, GameObject allyCanvas, GameObject textLvl)
        {
            var g = Make("Player");
            g.tag = "Player";
            g.Add<Rigidbody>();
            g.Add<CapsuleCollider>();
            g.Add<AudioSource>();
            var model = Make("model", g.transform);
            model.Add<Animation>();
            model.Add<Animator>();
            // Two trigger boxes 1.5 across sit 1.5 in front of and behind the player's centre at
            // height 1, each with a PlayerTriggerCollider.
            Make("trforward", g.transform).At(0, 1, 1.5f).Box(1.5f, 1.5f, 1.5f, true).Add<PlayerTriggerCollider>();
            Make("ptcBack", g.transform).At(0, 1, -1.5f).Box(1.5f, 1.5f, 1.5f, true).Add<PlayerTriggerCollider>();
            Make("airChecker", g.transform).Box(1, 0.3f, 1, true).Add<airChecker>();
            Make("WaterExtrusion", g.transform).Box(1, 1, 1, true).Add<WaterExtrusion>();
            var herd = Make("neutralToAlly", g.transform);
            // A trigger sphere of radius 3 around the player. neutralToAlly also gets the calf
            // prefab, the AllyCanvas prefab and the shared textLvl label.
            herd.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 3; });
            herd.Add<neutralToAlly>(n => { n.hChild = calf; n.allyConvas = allyCanvas; n.textLvl = textLvl; });
            Make("marker", g.transform).At(0, 30, 0).Add<iAmYourMarck>();
            g.Add<RealPlayerController>(r =>
            {
                r.slamObjectPrefab = slam;
                r.jetpack = Make("jetpack", g.transform).At(0, 1, -0.5f);
                // Add returns the component, so head holds the Rigidbody on that child rather than
                // the child object; jetpack above holds the object itself.
                r.head = Make("head", g.transform).At(0, 1.5f, 1).Add<Rigidbody>();
                r.followCam = Make("followCam", g.transform).At(0, 1, 0).transform;
                r.trForward = Make("trForward", g.transform).At(0, 0, 2).transform;
                r.trCenter = Make("trCenter", g.transform).At(0, 1, 0).transform;
                r.trJump = Make("trJump", g.transform).At(0, 1, 0.5f).transform;
            });
            return g;
        }

        static GameObject GameManagerPrefab(GameObject oxygen, Texture2D[] textures, Material horseView)
        {
            var root = Make("GameManager");
            var gm = root.Add<GameManager>();
            var pc = root.Add<PlayerController>();
            var um = root.Add<UpgradeManager>();
            var mm = root.Add<MissionManager>();
            // The paid edition's bonus: off in this (unpaid) edition.
            root.Add<IfYouBuyItIGiveYouMoney>().enabled = false;
            var ads = root.Add<GBNHZshow>();
            root.Add<LANRIDORFlurry>();
            var canvas = Panel("Canvas", root.transform).transform;

            gm.gb = ads;
            gm.gameURL = GameURL;
            gm.oxygen = oxygen;
            gm.textures = textures;
            gm.horseView = horseView;
            // Each price list starts at 0 and has one entry per hat, trail or skin built below.
            gm.hatsPrices = new[] { 0, 300, 600, 1200 };
            gm.trailsPrices = new[] { 0, 500, 1000 };
            gm.skinsPrices = new[] { 0, 1000, 2500 };

            pc.lanridor = ads;
            pc.runSpeed = 5;
            pc.speedFocus = 1;
            pc.turnSpeed = 1;
            pc.attackSpeed = 5;
            pc.Damage = 10;
            pc.jumpSpeed = 4;
            pc.maxJetpackAngles = new Vector2(60, 45);
            pc.stayAnims = new[] { "idle", "eat" };

            // In-game screen.
            var game = Panel("ScreenGame", canvas);
            gm.screenGame = game;
            // Field names and object names differ here: barFood shows the OxygenBar and barWater
            // shows the RageBar. The four flash fields follow the same order.
            pc.barHealth = Picture("HealthBar", game.transform);
            pc.barEnergy = Picture("EnergyBar", game.transform);
            pc.barFood = Picture("OxygenBar", game.transform);
            pc.barWater = Picture("RageBar", game.transform);
            // Each flash is an Image whose alpha is set to 0 when fadeStats is added, so it starts
            // invisible.
            fadeStats Flash(string name) => Picture(name, game.transform).gameObject.Add<fadeStats>(f => f.GetComponent<Image>().color = new Color(1, 1, 1, 0));
            pc.inHp = Flash("HealthFlash");
            pc.ibEn = Flash("EnergyFlash");
            pc.inFd = Flash("OxygenFlash");
            pc.inWt = Flash("RageFlash");
            pc.counterLEVEL = Label("PlayerLevel", game.transform);
            pc.TEXTMISS = Label("Goal", game.transform);
            pc.TEXTINFO = Label("GoalProgress", game.transform);
            gm.CurrencyText = Label("Coins", game.transform);
            gm.xpBar = Picture("XPBar", game.transform);
            // Range(2, 5) gives 2 to 6, so the signs are Combo2 to Combo6, all inactive.
            pc.comboSigns = Enumerable.Range(2, 5).Select(i => Picture("Combo" + i, game.transform, false).gameObject).ToArray();

            // Adds a Cooldown image under the button, with btnCd holding the energy and rage
            // costs. It then adds a second listener that calls SetTimer with the seconds, after
            // the button's own action.
            GameObject Cooldown(GameObject button, float seconds, int energy, int rage)
            {
                var cd = Picture("Cooldown", button.transform).gameObject.Add<btnCd>(c => { c.energy = energy; c.water = rage; });
                return button.Also(cd, "SetTimer", seconds);
            }
            pc.attackButton = Cooldown(Button("Attack", game.transform, pc, "PlayerAttack"), 0.8f, 5, 0);
            pc.attackButton.Add<attackCd>();
            pc.slamButton = Cooldown(Button("Slam", game.transform, pc, "PlayerSlamAttack"), 3, 0, 0);
            gm.jetpackButton = Button("Jetpack", game.transform, pc, "ToggleJetpack");
            Button("Jump", game.transform, pc, "PlayerJump");
            pc.btnFood = Button("Food", game.transform, pc, "PlayerFood");
            pc.btnFood.SetActive(false);
            pc.btnWater = Button("Drink", game.transform, pc, "PlayerFood");
            pc.btnWater.SetActive(false);
            pc.oxygenButton = Button("TakeOxygen", game.transform, pc, "TakeOxygen");
            pc.oxygenButton.SetActive(false);
            // Heal starts hidden. UpgradeManager keeps its GameObject and PlayerController keeps
            // its Button, as with Swipe below.
            um.btnGameHeal = Cooldown(Button("Heal", game.transform, pc, "SpellHeal"), 5, 80, 0);
            um.btnGameHeal.SetActive(false);
            pc.btnHeal = um.btnGameHeal.GetComponent<Button>();
            um.btnSwipe = Cooldown(Button("Swipe", game.transform, pc, "SpellSwipe"), 3, 45, 40);
            um.btnSwipe.SetActive(false);
            pc.btnSwipe = um.btnSwipe.GetComponent<Button>();
            um.btnSearch = Plain("Search", game.transform);
            um.btnSearch.SetActive(false);
            pc.btnBeckAttack = Cooldown(Button("BackAttack", game.transform, pc, "SpellBeckAttack"), 2, 25, 15).GetComponent<Button>();
            Cooldown(Button("Run", game.transform, pc, "PlayerRun"), 5, 10, 20);
            gm.btnGetAlly = Plain("GetAlly", game.transform);
            gm.btnGetAlly.SetActive(false);

            var radar = Panel("Radar", game.transform);
            // Sixty dot images are made as children of the radar and given to Radar as gr.
            radar.Add<Radar>(r => r.gr = Enumerable.Range(0, 60).Select(i => Picture("dot", radar.transform).gameObject).ToArray());
            Panel("MapArrow", game.transform).Add<Map_ArrowRotator>();

            var missionWindow = Panel("MissionWindow", game.transform);
            mm.misWindow = missionWindow;
            mm.misText = Label("MissionText", missionWindow.transform);
            mm.misProgress = Label("MissionProgress", missionWindow.transform);
            mm.misCountText = Label("MissionReward", missionWindow.transform);

            // The joy command checks for exactly this name before steering, so the joystick's name
            // must stay Single Joystick.
            var joystick = Panel("Single Joystick", canvas);
            Make("SingleJoyBack", joystick.transform).Add<GUITexture>();
            gm.joystick = joystick;

            // Screens.
            var pause = Panel("ScreenPause", canvas, false);
            var win = Panel("ScreenWin", canvas, false);
            var lose = Panel("ScreenLose", canvas, false);
            gm.screenPause = pause;
            gm.screenWin = win;
            gm.screenLose = lose;
            gm.screenLoseWithAd = Panel("ScreenLoseWithAd", canvas, false);
            gm.adsObjects = new[] { gm.screenLoseWithAd };
            // Pause has three listeners, in order: ChangeState Pause, show the pause screen and
            // hide the game screen. Resume undoes all three.
            Button("Pause", game.transform, gm, "ChangeState", "Pause").Also(pause, "SetActive", true).Also(game, "SetActive", false);
            Button("Resume", pause.transform, gm, "ChangeState", "Play").Also(pause, "SetActive", false).Also(game, "SetActive", true);
            // Each screen gets its own Restart, Menu and Levels buttons under the same names; Menu
            // and Levels pass 0 and 1 to LoadMenu.
            foreach (var screen in new[] { pause, win, lose })
            {
                Button("Restart", screen.transform, gm, "LevelRestart");
                Button("Menu", screen.transform, gm, "LoadMenu", 0);
                Button("Levels", screen.transform, gm, "LoadMenu", 1);
            }
            Button("Next", win.transform, gm, "LevelNext");
            Button("Resurrect", lose.transform, gm, "RecurrectPlayer").Add<iDontNeed>(d => d.gm = gm);

            var tutorial = Panel("Tutorial", canvas, false);
            tutorial.Add<ForcePause>();
            Button("TutorialOK", tutorial.transform, gm, "SaveTutor").Also(tutorial, "SetActive", false).Also(gm, "ChangeState", "Play");
            gm.totObj = tutorial;

            var fadeDeath = Panel("FadeDeath", canvas);
            fadeDeath.Add<Image>(i => { i.enabled = false; i.color = new Color(0, 0, 0, 0); });
            fadeDeath.Add<FadeRed>(f => { f.intensity = 1; f.speed = 0.5f; });
            pc.FadeDeath = fadeDeath;

            // Menu of shops and panels, each opened from here and paused while open.
            var menu = Panel("GameMenu", game.transform);
            // Makes an inactive window plus three things: a name+Button on the game menu that
            // shows it and sets state Shop, a Close+name button inside it that hides it and sets
            // Play, and a coins label. Later steps find these buttons by these names.
            GameObject Window(string name)
            {
                var w = Panel(name, canvas, false);
                Button(name + "Button", menu.transform, w, "SetActive", true).Also(gm, "ChangeState", "Shop");
                Button("Close" + name, w.transform, w, "SetActive", false).Also(gm, "ChangeState", "Play");
                Label(name + "Coins", w.transform).gameObject.Add<CurrencyTextUpdater>();
                return w;
            }
            mm.misBtn = Plain("MissionButton", menu.transform);
            Button("MoreGames", menu.transform, gm, "OpenGameURL", GameURL);

            // A shop of hats or trails: browse, buy the previewed item or select an owned one, close.
            (GameObject buy, GameObject select) Shop(GameObject panel, string item)
            {
                Button("Next" + item, panel.transform, gm, "Next" + item);
                Button("Prev" + item, panel.transform, gm, "Prev" + item);
                var buy = Button("Buy" + item, panel.transform, gm, "Buy" + item, 0);
                buy.SetActive(false);
                panel.transform.Find("Close" + panel.name).gameObject.Also(gm, "Close" + item + "Shop");
                return (buy, Button("Select" + item, panel.transform, gm, "Select" + item));
            }
            var hats = Window("HatsShop");
            hats.Add<HatsShopController>(h => h.price = Label("HatPrice", hats.transform));
            (gm.hatsBuyButton, gm.hatsSelectButton) = Shop(hats, "Hat");
            var trails = Window("TrailsShop");
            trails.Add<TrailsShopController>(t => t.price = Label("TrailPrice", trails.transform));
            (gm.trailsBuyButton, gm.trailsSelectButton) = Shop(trails, "Trail");
            // The lock image sits on the TrailsShopButton that Window made, found under the menu
            // by that name.
            gm.trailsShopLock = Picture("TrailsShopLock", menu.transform.Find("TrailsShopButton")).gameObject;
            gm.btnBuyJetpack = Button("BuyJetpack", menu.transform, gm, "BuyJetpack");

            var skins = Window("Skins");
            gm.skinSelectContainer = Panel("SkinContainer", skins.transform);
            for (int i = 0; i < 3; i++)
            {
                // Each skin button passes its index to SelectSkin and holds a price tag panel with
                // a label.
                var skin = Button("Skin" + i, gm.skinSelectContainer.transform, gm, "SelectSkin", i);
                Label("SkinPrice" + i, Panel("SkinPriceTag" + i, skin.transform).transform);
            }
            var custom = Panel("CustomSkin", skins.transform);
            var view = custom.Add<viewBuy>(v =>
            {
                v.gm = gm;
                v.horseView = horseView;
                // textureArray, textureCount and bought are parallel one-entry arrays: one
                // texture, with 700 in textureCount and false in bought.
                v.textureArray = new Texture[] { new Texture2D(4, 4) };
                v.textureCount = new[] { 700 };
                v.bought = new bool[1];
                v.colorCount = 200;
                v.MyCoin = Picture("CustomSkinCoin", custom.transform).gameObject;
                v.colorPicker = Picture("PickedColor", custom.transform);
                v.colorPicker.color = new Color(0.8f, 0.3f, 0.2f);
                // Made after colorPicker is coloured, so the picker starts with that same colour
                // (0.8, 0.3, 0.2).
                v.cP = Make("ColorPicker", custom.transform).Add<ColorPicker>(c => c.color = v.colorPicker.color);
            });
            Button("BuyTexture", custom.transform, view, "buyTexture");
            Button("BuyColor", custom.transform, view, "buyColor");
            Button("ResetColor", custom.transform, view, "resetColor");

            var upgrades = Window("Upgrades");
            upgrades.Add<UpgradeLauncherOnEnable>();
            // Each upgrade button calls UpgradeButton with its code. It holds a price label,
            // returned through price, and a bar image, returned as the result.
            Image Upgrade(string code, string button, out Text price)
            {
                var b = Button(button, upgrades.transform, um, "UpgradeButton", code);
                price = Label(code + "Price", b.transform);
                return Picture(code + "Bar", b.transform);
            }
            um.barHealthUpgrade = Upgrade("hp", "hpButtonUpgrade", out um.healthCountText);
            um.barWaterUpgrade = Upgrade("wt", "wtButtonUpgrade", out um.waterCountText);
            um.barAgilityUpgrade = Upgrade("ag", "agButtonUpgrade", out um.agilityCountText);
            um.barFoodUpgrade = Upgrade("fd", "fdButtonUpgrade", out um.foodCountText);
            GameObject Mark(string name, bool active = true) => Picture(name, upgrades.transform, active).gameObject;
            foreach (var (code, name) in new[] { ("s1", "HealSkill"), ("s2", "SwipeSkill"), ("s3", "SearchSkill") })
                Button(name, upgrades.transform, um, "UpgradeButton", code);
            // Of the Heal marks, only HealClosed starts active. The closed and open marks of
            // Swipe, Search and Horn all start active.
            um.btnHeal = Mark("HealOwned", false);
            um.btnHealClose = Mark("HealClosed");
            um.btnHealOpen = Mark("HealOpen", false);
            um.btnSwipeClose = Mark("SwipeClosed");
            um.btnSwipeOpen = Mark("SwipeOpen");
            um.btnSearchClose = Mark("SearchClosed");
            um.btnSearchOpen = Mark("SearchOpen");
            um.btnHornClose = Mark("HornClosed");
            um.btnHornOpen = Mark("HornOpen");
            um.PlayerCoinBars = new[] { Mark("CoinBar") };
            // Makes four entries each for cost texts, cost icons and owned icons; the owned icons
            // start inactive.
            um.SkillsCostTexts = Enumerable.Range(0, 4).Select(i => Label("SkillCost" + i, upgrades.transform, "cost").gameObject).ToArray();
            um.SkillsCostIcons = Enumerable.Range(0, 4).Select(i => Mark("SkillCostIcon" + i)).ToArray();
            um.SkillsReleaseIcons = Enumerable.Range(0, 4).Select(i => Mark("SkillOwned" + i, false)).ToArray();

            // The skill menu wakes with the stage, after GameManager has loaded, and applies the saved skills.
            var points = Window("SkillPoints");
            // The menu component sits on the GameManager root, not on its window.
            // SkillPointsButton gets UpdateWindow as a listener after the two that Window added.
            var sp = root.Add<SP_upgradeMenu>();
            menu.transform.Find("SkillPointsButton").gameObject.Also(sp, "UpdateWindow");
            gm.sp = sp;
            sp.Text_AvailableSkillPoints = Label("AvailableSP", points.transform);
            // Each skill button passes an index from 0 to 3 (damage, speed, dash, herd) to
            // BTN_UpgradeSkill, and gives back its cost label, bar and Button component.
            Button Skill(int index, string name, out Text cost, out Image bar)
            {
                var b = Button(name, points.transform, sp, "BTN_UpgradeSkill", index);
                cost = Label(name + "Cost", b.transform);
                bar = Picture(name + "Bar", b.transform);
                return b.GetComponent<Button>();
            }
            sp.Button_UpgradeDamage = Skill(0, "UpgradeDamage", out sp.Text_SpNeedDamage, out sp.Bar_Damage);
            sp.Button_UpgradeSpeed = Skill(1, "UpgradeSpeed", out sp.Text_SpNeedSpeed, out sp.Bar_Speed);
            sp.Button_UpgradeDash = Skill(2, "UpgradeDash", out sp.Text_SpNeedDash, out sp.Bar_Dash);
            sp.Button_UpgradeHerd = Skill(3, "UpgradeHerd", out sp.Text_SpNeedHerd, out sp.Bar_Herd);
            sp.HerdMaxAmount = Label("HerdMax", points.transform);
            sp.btnReward = Button("Reward", points.transform, gm, "Rewarded");
            Button("BuyExp", points.transform, sp, "BTN_BuyExp");
            Button("LevelUp", points.transform, sp, "LvlUP");
            return root;
        }
    }
}
