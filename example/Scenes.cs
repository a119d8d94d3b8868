using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes as the Unity editor would hold them: MainMenu, InGame and Effects, with each
/// script's fields set and each button calling what its name says.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Columns and rows of the six grids, in the order that Level.SetGrid picks them by size.
    /// </summary>
    static readonly (int columns, int rows)[] grids = { (6, 6), (6, 8), (8, 8), (8, 10), (10, 10), (16, 10) };

    public static void Register()
    {
        Engine.Register("MainMenu", MainMenu);
        Engine.Register("InGame", InGame);
        Engine.Register("Effects", Effects);
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject o = new GameObject(name, components);
        o.transform.SetParent(parent?.transform);
        o.transform.localPosition = new Vector3(0f, 0f, 0f);
        return o;
    }

    static GameObject Hidden(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    static GameObject MakeButton(string name, GameObject parent, Action onClick)
    {
        GameObject o = Make(name, parent, typeof(Button));
        o.GetComponent<Button>().onClick.AddListener(onClick);
        return o;
    }

    static GameObject MakeCamera()
    {
        GameObject camera = Make("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        return camera;
    }

    static AudioSource MakeAudio(string name) => Make(name, null, typeof(AudioSource)).GetComponent<AudioSource>();

    static void MainMenu()
    {
        MakeCamera();
        GameObject canvas = Make("Canvas", null, typeof(LevelSelectManager));
        GameObject menu = Make("Menu", canvas, typeof(MainMenuManager));
        GameObject title = Make("TitlePanel", menu);
        GameObject levelPanel = Hidden(Make("LevelSelectPanel", canvas));
        GameObject optionsPanel = Hidden(Make("OptionsPanel", canvas, typeof(OptionsMenuManager)));
        GameObject loading = Hidden(Make("Loading", canvas, typeof(Text)));
        loading.GetComponent<Text>().text = "Loading...";

        MainMenuManager mm = menu.GetComponent<MainMenuManager>();
        GameObject play = MakeButton("Play", title, mm.PlayGame);
        mm.PlayBtnText = Make("Text", play, typeof(Text)).GetComponent<Text>();
        mm.PlayBtnText.text = "New Game";
        mm.LevelSelectBtn = Hidden(MakeButton("LevelSelect", title, mm.LevelSelect));
        mm.options = Hidden(MakeButton("Options", title, mm.Options));
        mm.TitlePanel = title;
        mm.LevelSelectPanel = levelPanel;
        mm.loading = loading;
        mm.optionsPanel = optionsPanel;

        LevelSelectManager ls = canvas.GetComponent<LevelSelectManager>();
        ls.LevelSelectPanel = levelPanel;
        ls.TitleScreenPanel = title;
        ls.loading = loading;
        ls.LevelParent = Make("LevelParent", levelPanel);
        for (int i = 0; i < 101; i++)
        {
            int level = i + 1;
            MakeButton("Level" + level, ls.LevelParent, () => ls.SelectLevel(level)).SetActive(i < 70);
        }
        ls.more_btn = MakeButton("More", levelPanel, ls.MoreLevels);
        ls.less_btn = Hidden(MakeButton("Less", levelPanel, ls.LessLevels));
        MakeButton("Back", levelPanel, ls.BackFromLSPanel);

        OptionsMenuManager om = optionsPanel.GetComponent<OptionsMenuManager>();
        om.optionsButtons = Make("OptionsButtons", optionsPanel);
        MakeButton("Erase", om.optionsButtons, om.EraseGameSave);
        MakeButton("Quit", om.optionsButtons, om.QuitGame);
        MakeButton("Back", om.optionsButtons, mm.Options);
        om.eraseAYS = Hidden(Make("EraseAreYouSure", optionsPanel));
        MakeButton("Confirm", om.eraseAYS, om.ConfirmEraseSave);
        MakeButton("Deny", om.eraseAYS, om.DenyEraseSave);
    }

    static void InGame()
    {
        MakeCamera().AddComponent<CameraShake>();
        GameObject background = Make("Background", null, typeof(SpriteRenderer), typeof(BackgroundSpriteFill));
        background.GetComponent<SpriteRenderer>().sprite = new Sprite("background", 19.2f, 10.8f);
        GridManager gm = Make("GridManager", null, typeof(GridManager)).GetComponent<GridManager>();
        gm.PuzzleCaveDATA = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels.xml")));

        GameObject effects = Make("Effects", null);
        GameObject tntExplosion = Hidden(Make("tntExplosion", effects, typeof(explosion_destroy)));
        GameObject portal1 = Hidden(Make("crystalPortal", effects, typeof(nova_destroy)));
        GameObject portal2 = Hidden(Make("crystalPortal_2", effects, typeof(power_blast_destroy)));
        GameObject portal3 = Hidden(Make("crystalPortal_3", effects, typeof(electric_blast_destroy)));
        AudioSource tntAS = MakeAudio("TntAudio"), portalAS = MakeAudio("PortalAudio"), chestAS = MakeAudio("ChestAudio");
        AudioClip tntAC = new AudioClip("tnt", 1f), portalAC = new AudioClip("portal", 1f), chestAC = new AudioClip("chest_open", 1f);
        Sprite rock = new Sprite("rock"), chest = new Sprite("chest"), plunger = new Sprite("tnt_plunger"), stick = new Sprite("tnt_stick");
        Sprite crystal1 = new Sprite("crystal_1"), crystal2 = new Sprite("crystal_2"), crystal3 = new Sprite("crystal_3");
        Sprite plungerUsed = new Sprite("tnt_plunger_used"), chestOpen = new Sprite("chest_complete"), usedTile = new Sprite("used_tile");

        GameObject grid = Make("Grid", null);
        grid.tag = "Grid";
        List<CellManager> managers = new List<CellManager>();
        foreach ((int columns, int rows) in grids)
        {
            GameObject g = Make((columns * rows).ToString(), grid, typeof(CellManager));
            for (int r = 0; r < rows; r++)
            {
                GameObject row = Make("Row" + r, g);
                row.transform.position = new Vector3(0f, (rows - 1) / 2f - r, 0f);
                for (int c = 0; c < columns; c++)
                {
                    GameObject cell = Make("Cell", row, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Cell));
                    cell.tag = "Tile";
                    cell.layer = 9;
                    cell.GetComponent<BoxCollider2D>().isTrigger = true;
                    cell.transform.position = new Vector3(c - (columns - 1) / 2f, (rows - 1) / 2f - r, 0f);
                    Make("Tile", cell, typeof(SpriteRenderer));
                }
            }
            managers.Add(Hidden(g).GetComponent<CellManager>());
        }

        GameObject player = Make("Player", null, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Player));
        player.tag = "Player";
        player.layer = 10;
        player.transform.position = new Vector3(0f, 20f, 0f);
        player.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        Player p = player.GetComponent<Player>();
        p.playerGO = Make("playerGO", player, typeof(SpriteRenderer), typeof(Animator));
        p.clickMask = 1 << 9;
        p.tapMask = (1 << 8) | (1 << 10);
        p.YouWinAS = MakeAudio("YouWinAudio");
        p.YouWinAC = new AudioClip("you_win", 2f);
        p.LEFT_KEY = Make("LEFT", null, typeof(RectTransform), typeof(Image));
        p.RIGHT_KEY = Make("RIGHT", null, typeof(RectTransform), typeof(Image));
        p.UP_KEY = Make("UP", null, typeof(RectTransform), typeof(Image));
        p.DOWN_KEY = Make("DOWN", null, typeof(RectTransform), typeof(Image));

        foreach (CellManager cm in managers)
        {
            cm.rock = rock;
            cm.chest = chest;
            cm.tntplunger = plunger;
            cm.tntstick = stick;
            cm.crystal_1 = crystal1;
            cm.crystal_2 = crystal2;
            cm.crystal_3 = crystal3;
            cm.tntPlungerUsed = plungerUsed;
            cm.tntExplosion = tntExplosion;
            cm.crystalPortal = portal1;
            cm.crystalPortal_2 = portal2;
            cm.crystalPortal_3 = portal3;
            cm.chestOpen = chestOpen;
            cm.usedTile = usedTile;
            cm.TntAS = tntAS;
            cm.TntAC = tntAC;
            cm.PortalAS = portalAS;
            cm.PortalAC = portalAC;
            cm.ChestAS = chestAS;
            cm.ChestAC = chestAC;
            cm.player = player;
        }

        FireWorkManager fwm = Make("FireWorkManager", null, typeof(FireWorkManager)).GetComponent<FireWorkManager>();
        fwm.blueFireworks = Hidden(Make("blueFireworks", fwm.gameObject));
        fwm.yellowFireworks = Hidden(Make("yellowFireworks", fwm.gameObject));
        fwm.greenFireworks = Hidden(Make("greenFireworks", fwm.gameObject));
        fwm.FireWorksAS = MakeAudio("FireWorksAudio");
        fwm.FireWorksAC = new AudioClip("fireworks", 1f);
        p.fwm = fwm;

        Make("LevelCount", null, typeof(Text), typeof(LevelCountDisplay));
        GameMenuManager menu = Make("GameMenu", null, typeof(GameMenuManager)).GetComponent<GameMenuManager>();
        MakeButton("Reset", menu.gameObject, menu.ResetLevel);
        MakeButton("Menu", menu.gameObject, menu.QuitGame);
    }

    static void Effects()
    {
        MakeCamera();
        GameObject prefabs = Hidden(Make("Prefabs", null));
        GameObject explosion = Make("explosion", prefabs, typeof(explosion_destroy), typeof(flash_fade_destroy));
        explosion.GetComponent<flash_fade_destroy>().flash = Make("flash_fade", prefabs);
        GameObject electric = Make("electric_blast", prefabs, typeof(electric_blast_destroy), typeof(forcefield_bump_destroy));
        electric.GetComponent<forcefield_bump_destroy>().fb = Make("forcefield_bump", prefabs);
        GameObject blackHole = Make("black_hole", prefabs, typeof(black_hole_destroy));
        blackHole.GetComponent<black_hole_destroy>().bh = Make("black_hole_after", prefabs);
        GameObject forcefield = Make("forcefield", prefabs, typeof(forcefield_destroy));
        forcefield.GetComponent<forcefield_destroy>().ff = Make("forcefield_after", prefabs);
        GameObject timeDistort = Make("time_distort", prefabs, typeof(time_distort_destroy));
        timeDistort.GetComponent<time_distort_destroy>().td = Make("time_distort_after", prefabs);
        GameObject[] effects =
        {
            Make("acid_burst", prefabs, typeof(acid_burst_destry)), blackHole, electric, explosion, forcefield,
            Make("nova", prefabs, typeof(nova_destroy)), Make("power_blast", prefabs, typeof(power_blast_destroy)), timeDistort,
        };
        for (int i = 0; i < effects.Length; i++)
        {
            GameObject generator = Make(effects[i].name, null, typeof(BoxCollider2D), typeof(random_explosion_generator));
            generator.transform.position = new Vector3(2f * i - 7f, -3f, 0f);
            generator.GetComponent<random_explosion_generator>().explosion = effects[i];
        }
        GameObject waves = Make("Waves", null, typeof(BoxCollider2D), typeof(explosion_wave_start));
        waves.transform.position = new Vector3(9f, -3f, 0f);
        waves.GetComponent<explosion_wave_start>().exw = Make("wave", prefabs, typeof(explosion_wave_movement));

        DudeControlUnit unit = Make("Dudes", null, typeof(DudeControlUnit)).GetComponent<DudeControlUnit>();
        unit.dudes = new List<AnimationSprites>();
        for (int i = 1; i <= 3; i++)
        {
            AnimationSprites dude = Make("Dude" + i, unit.gameObject, typeof(SpriteRenderer), typeof(AnimationSprites)).GetComponent<AnimationSprites>();
            dude.idle = Frames("dude" + i + "_idle");
            dude.walk = Frames("dude" + i + "_walk");
            dude.bored = Frames("dude" + i + "_bored");
            unit.dudes.Add(dude);
        }
        MakeButton("Walk", unit.gameObject, unit.WalkAll);
        MakeButton("Bored", unit.gameObject, unit.BoredAll);
    }

    static Sprite[] Frames(string name) => new[] { new Sprite(name + "_0"), new Sprite(name + "_1") };
}
