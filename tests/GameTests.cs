/*
 * Drives the game through Host, which starts a scene against a save file and runs console
 * commands, and through the static Engine, whose object list the helpers search by name, keeping
 * only objects active in the hierarchy. Every test first calls Start, which opens the test's own
 * PlayerPrefs file, seeds the save keys, launches the scene and clears the log of played sounds,
 * so later asserts see only what the test itself caused. Commands go through Run, and the asserts
 * then read the grid rows, the shown objects, the camera, PlayerPrefs and the sound log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the scenes of example/ and the console's commands, then checks the rules
/// that play rests on. Each test has a save file of its own.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for every test, so each test gets a fresh temp file
    /// as its save.
    /// </summary>
    readonly string save = Path.GetTempFileName();

    /// <summary>
    /// The keys are written before Host.Start so the scene reads them on launch. With highest left
    /// at 0, neither GAME_SAVE nor the highest level is written, which gives the first-launch
    /// state; with level at 0, Current_Level stays as it is. The sound log is cleared after the
    /// launch, so sounds played while loading are never counted.
    /// </summary>
    void Start(string scene, int highest = 0, int level = 0)
    {
        PlayerPrefs.Open(save);
        if (highest > 0)
        {
            PlayerPrefs.SetInt("GAME_SAVE", 1);
            PlayerPrefs.SetInt("Current_Highest_Level", highest);
        }
        if (level > 0) PlayerPrefs.SetInt("Current_Level", level);
        Host.Start(save, scene);
        AudioSource.played.Clear();
    }

    static void Run(params string[] commands)
    {
        // Host.Command gives null when a command succeeds and error text otherwise, such as
        // "error: Level2 is locked", so any failing command fails the test here.
        foreach (string command in commands) Assert.Null(Host.Command(command));
    }

    /// <summary>
    /// Hidden objects are skipped, so Shown is false for an inactive panel, and Find gives null
    /// when no active object has that name.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    static bool Shown(string name) => Find(name) != null;
    /// <summary>
    /// The button must be shown, because Find gives null for an inactive one.
    /// </summary>
    static bool Open(string button) => Find(button).GetComponent<Button>().interactable;
    static string Scene => SceneManager.GetActiveScene().name;
    static List<string> Grid => Host.Grid();
    /// <summary>
    /// Looked up again on each use, so it always reads the Player that is active now.
    /// </summary>
    static Player Player => Find("Player").GetComponent<Player>();

    [Fact]
    public void FirstLaunchSavesAndLaterLaunchShowsAllButtons()
    {
        Start("MainMenu");
        Assert.True(PlayerPrefs.HasKey("GAME_SAVE"));
        Assert.Contains("texts: New Game\nbuttons: Play\n", Host.View());
        // The second launch reads the save that the first launch wrote, so the menu now shows its
        // full set of buttons.
        Host.Start(save, "MainMenu");
        Assert.Contains("texts: Play\nbuttons: Play, LevelSelect, Options\n", Host.View());
    }

    [Fact]
    public void PlayLoadsTheHighestLevelShowingLoading()
    {
        // Current_Level is 1 but the highest is 3, so Play has to load level 3.
        Start("MainMenu", highest: 3, level: 1);
        Find("Play").GetComponent<Button>().onClick.Invoke();
        // Loading is already shown before the frame ends; the scene changes only at the
        // Engine.Frame call below.
        Assert.True(Shown("Loading"));
        Engine.Frame();
        Assert.Equal("InGame", Scene);
        Assert.Equal(3, GridManager.currentLevel.levelNumber);
    }

    [Fact]
    public void LevelSelectOpensOnlyLevel1AfterAFreshSaveAndGoesBack()
    {
        Start("MainMenu");
        // A second launch on the fresh save, so Level Select is offered and only level 1 is open.
        Host.Start(save, "MainMenu");
        Run("click LevelSelect");
        Assert.True(Open("Level1"));
        Assert.False(Open("Level2"));
        // A locked button is reported as an error rather than clicked, which is why this command
        // is not sent through Run.
        Assert.Equal("error: Level2 is locked", Host.Command("click Level2"));
        Run("click Back");
        Assert.True(Shown("Play"));
        Assert.False(Shown("LevelSelectPanel"));
    }

    [Fact]
    public void LevelButtonLoadsThatLevel()
    {
        Start("MainMenu", highest: 5);
        Run("click LevelSelect", "click Level4");
        Assert.Equal("InGame", Scene);
        Assert.Equal(4, GridManager.currentLevel.levelNumber);
    }

    [Fact]
    public void MoreAndLessSwitchThePages()
    {
        // With a highest of 100 the first page ends at Level70, and More shows a page from Level71
        // to Level101.
        Start("MainMenu", highest: 100);
        Run("click LevelSelect", "click More");
        Assert.False(Shown("Level70") || Shown("More"));
        Assert.True(Shown("Level71") && Shown("Level101") && Shown("Less"));
        Run("click Less");
        Assert.True(Shown("Level70") && Shown("More"));
        Assert.False(Shown("Level71") || Shown("Less"));
    }

    [Fact]
    public void OptionsOpensAndComesBack()
    {
        Start("MainMenu", highest: 1);
        Run("click Options");
        Assert.True(Shown("Erase"));
        Assert.False(Shown("Play"));
        Run("click Back");
        Assert.True(Shown("Play"));
        Assert.False(Shown("OptionsPanel"));
    }

    [Fact]
    public void EraseAsksThenDeniesLeavesOrDeletesTheSave()
    {
        Start("MainMenu", highest: 5);
        Run("click Options", "click Erase");
        Assert.True(Shown("Confirm"));
        Assert.False(Shown("Quit"));
        Run("click Deny");
        Assert.True(Shown("Quit"));
        Assert.False(Shown("Confirm"));
        Run("click Erase");
        // Found by name whether or not it is active, so the menu component is reached while its
        // panel is hidden.
        MainMenuManager menu = Engine.objects.First(o => o.name == "Menu").GetComponent<MainMenuManager>();
        // Two direct calls leave Options and come back to it, which must drop the pending
        // confirmation and show Quit again.
        menu.Options();
        menu.Options();
        Assert.True(Shown("Quit"));
        Assert.False(Shown("Confirm"));
        Run("click Erase", "click Confirm");
        // After the save is erased, the highest level is back to 1 and Level Select is hidden, as
        // on a first launch.
        Assert.Equal(1, PlayerPrefs.GetInt("Current_Highest_Level"));
        Assert.False(Shown("LevelSelect"));
    }

    [Fact]
    public void QuitQuits()
    {
        Start("MainMenu", highest: 1);
        Run("click Options", "click Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void EveryLevelIsBuiltFromItsData()
    {
        // Keyed by the level's Size attribute; every Size found in Levels.xml must have an entry
        // here, or the lookup throws.
        Dictionary<int, float> cameraSizes = new Dictionary<int, float> { [36] = 5f, [48] = 4.8f, [64] = 6.16f, [80] = 6.26f, [100] = 7.53f, [160] = 8.44f };
        foreach (XElement level in XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Levels.xml")).Root.Elements("Level"))
        {
            // Each level is launched again on the same save file, with Current_Level set to its
            // Id.
            Start("InGame", level: (int)level.Attribute("Id"));
            // Each digit d in the level data stands for the d-th character of the string: '0'
            // gives 'o' and '1' gives '#'. The grid rows, joined together, must match the mapped
            // data.
            Assert.Equal(string.Concat(level.Value.Select(code => "o#T!123-PC"[code - '0'])), string.Concat(Grid));
            Assert.Equal(cameraSizes[(int)level.Attribute("Size")], Camera.main.orthographicSize);
        }
    }

    [Fact]
    public void LevelNumberShowsForTwoSeconds()
    {
        Start("InGame", level: 7);
        // After 1.9 seconds the label still shows the number, and after 2.1 seconds it is hidden.
        Run("wait 1.9");
        Assert.Equal("LEVEL 7", Find("LevelCount").GetComponent<Text>().text);
        Run("wait 0.2");
        Assert.False(Shown("LevelCount"));
    }

    [Fact]
    public void TapOrTouchInLineWalksThereAndDiagonalDoesNothing()
    {
        Start("InGame", level: 1);
        // Commands take a row and then a column. The player starts at row 1, column 1, so this
        // cell differs in both and nothing happens.
        Run("tap 2 4");
        Assert.False(Player.moving);
        // A move to the right along row 1 starts the walk animation and flips the sprite.
        Run("tap 1 3");
        Assert.True(Player.moving && Player.playerGO.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal("playerWalk", Player.playerGO.GetComponent<Animator>().state);
        // Taps and touches both move the player: right to column 4, down to row 3, then left to
        // column 3, after which flipX is off again and the animation is back to idle.
        Run("wait 1", "touch 1 4", "wait 1", "tap 3 4", "wait 1", "touch 3 3", "wait 1");
        Assert.False(Player.playerGO.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal("playerIdle", Player.playerGO.GetComponent<Animator>().state);
        Assert.Equal("#CoP.#", Grid[3]);
    }

    [Fact]
    public void EachCellEnteredIsFilled()
    {
        Start("InGame", level: 1);
        Run("tap 1 4", "wait 1");
        // Columns 1 to 3 of row 1 are marked as walked and the player stands on column 4, so the
        // four cells from 1 to 4 count as filled.
        Assert.Equal("#...P#", Grid[1]);
        Assert.Equal(4, GridManager.currentLevel.cm.currentFilled);
    }

    [Fact]
    public void MovesAreBlockedByAStickARockAndAWalkedCell()
    {
        Start("InGame", level: 2);
        // The player stays at row 0, column 0, so this move is blocked.
        Run("tap 2 0", "wait 1");
        Assert.Equal("Pooooo", Grid[0]);
        Run("tap 0 3", "wait 1", "tap 2 3", "wait 1");
        // The tap on row 2, column 3 does not move the player away from row 0, column 3.
        Assert.Equal("...Poo", Grid[0]);
        Run("tap 0 1", "wait 1");
        // Row 0 is unchanged, so the way back over the walked cells is refused too.
        Assert.Equal("...Poo", Grid[0]);
    }

    [Fact]
    public void PlungerBlowsUpItsSticksCountedAsFilled()
    {
        Start("InGame", level: 2);
        Run("tap 0 5", "wait 1.5", "tap 2 5", "wait 1");
        // The count before the blast, so the assert below checks only what the blast adds.
        int filled = GridManager.currentLevel.cm.currentFilled;
        Run("tap 2 3", "wait 0.4");
        Assert.Equal("xx###.", Grid[1]);
        Assert.Equal(filled + 4, GridManager.currentLevel.cm.currentFilled);
        Assert.Contains("tnt", AudioSource.played);
        Assert.True(Camera.main.GetComponent<CameraShake>().shaking);
        // Two explosion copies are active at the same time, one for each stick that was blown up.
        Assert.Equal(2, Engine.objects.Count(o => o.name == "tntExplosion(Clone)" && o.activeInHierarchy));
    }

    [Fact]
    public void OnLevel94APlungerBlowsUpOnlyItsOwnSticks()
    {
        Start("InGame", level: 94);
        Run("tap 2 12", "wait 1", "tap 0 12", "wait 1");
        string cells = string.Concat(Grid);
        // These are indices into all 160 cells with the rows joined together. Only these eight
        // cells blow up, and 18 sticks are left.
        Assert.Equal(new[] { 62, 63, 76, 77, 78, 79, 94, 95 }, Enumerable.Range(0, 160).Where(i => cells[i] == 'x'));
        Assert.Equal(18, cells.Count(c => c == '!'));
    }

    [Fact]
    public void EachCrystalTeleportsOnceToItsPartner()
    {
        Start("InGame", level: 3);
        Run("tap 0 2", "wait 1");
        // Tapping row 0, column 2 ends with the player at row 2, column 0, so the crystal moved
        // the player to its partner.
        Assert.Equal('P', Grid[2][0]);
        Assert.Equal(2, Engine.objects.Count(o => o.name == "crystalPortal(Clone)"));
        // The log holds only the portal sound, so the sounds of the launch and the walk are not
        // recorded.
        Assert.Equal(new[] { "portal" }, AudioSource.played);
        Run("tap 2 2", "wait 1", "tap 4 2", "wait 1");
        // The later walk ends on row 5 with no second teleport.
        Assert.Equal("CoooP#", Grid[5]);
    }

    [Fact]
    public void FinishingALevelFromAFreshSaveSavesAndLoadsTheNext()
    {
        Start("MainMenu");
        // A fresh save makes Play start level 1.
        Run("click Play", "tap 1 4", "wait 1", "tap 3 4", "wait 1", "tap 3 1", "wait 1");
        Assert.Equal("#CooP#", Grid[3]);
        Run("tap 3 2", "wait 1");
        Assert.Equal("#OP..#", Grid[3]);
        Assert.Contains("chest_open", AudioSource.played);
        Run("tap 3 1", "wait 0.5");
        Assert.True(Shown("blueFireworks") && Shown("greenFireworks"));
        Assert.Contains("you_win", AudioSource.played);
        // The highest level is saved as soon as the level is won, before the next level loads.
        Assert.Equal(2, PlayerPrefs.GetInt("Current_Highest_Level"));
        Run("wait 2");
        // Two seconds later the next level is loaded.
        Assert.Equal(2, GridManager.currentLevel.levelNumber);
    }

    [Fact]
    public void FinishingLevel100GoesToTheMainMenu()
    {
        Start("InGame", highest: 100, level: 100);
        Run("tap 0 15", "wait 4", "tap 9 15", "wait 3", "tap 9 1", "wait 4", "tap 9 0", "wait 3");
        Assert.Equal("MainMenu", Scene);
        // Level 100 is the last one, so winning it returns to the menu and the highest level stays
        // at 100 instead of rising to 101.
        Assert.Equal(100, PlayerPrefs.GetInt("Current_Highest_Level"));
    }

    [Fact]
    public void ResetReloadsTheLevelAndMenuReturnsToTheMainMenu()
    {
        Start("InGame", level: 1);
        Run("tap 1 4", "wait 1", "click Reset");
        // The reload puts level 1 back in its starting state, with the walked cells cleared.
        Assert.Equal("#Pooo#", Grid[1]);
        Run("click Menu");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void ReleasingAnArrowKeyRestoresItsKey()
    {
        Start("InGame", level: 1);
        GameObject left = Find("LEFT");
        // The LEFT key is given a pressed look by hand, so the test can see whether it is put
        // back.
        left.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        left.GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.3f);
        Run("key right");
        // The right arrow leaves the LEFT key as it was.
        Assert.Equal(0.8f, left.transform.localScale.x);
        Run("key left");
        Assert.Equal(1f, left.transform.localScale.x);
        // The left key's own command puts back its full scale and the white colour.
        Assert.Equal(new Color(1f, 1f, 1f), left.GetComponent<Image>().color);
    }

    [Fact]
    public void CameraShakesAndSettles()
    {
        Start("InGame", level: 1);
        Camera.main.GetComponent<CameraShake>().Shake();
        Run("wait 0.1");
        Assert.NotEqual(new Vector3(0f, 0f, -10f), Camera.main.transform.position);
        Run("wait 1");
        Assert.False(Camera.main.GetComponent<CameraShake>().shaking);
        // The camera must come back exactly to its rest position at z = -10, not just near it.
        Assert.Equal(new Vector3(0f, 0f, -10f), Camera.main.transform.position);
    }

    [Fact]
    public void BackgroundFillsTheCameraView()
    {
        Start("InGame", level: 100);
        Vector3 scale = Find("Background").transform.localScale;
        // The view height is twice the orthographic size, 16.88, and its width is that times
        // 1920/1080, about 30.009; each is divided by a fixed number and compared to 4 decimals.
        Assert.Equal(8.44f * 2f * 1920f / 1080f / 19.2f, scale.x, 4);
        Assert.Equal(8.44f * 2f / 10.8f, scale.y, 4);
    }

    [Fact]
    public void EffectRemovesItselfAndLeavesItsAfterEffect()
    {
        Start("Effects");
        // The effect is still shown at 1.2 seconds and gone by 1.3 seconds, when its after-effect
        // has appeared.
        Run("click black_hole", "wait 1.2");
        Assert.True(Shown("black_hole(Clone)"));
        Run("wait 0.1");
        Assert.False(Shown("black_hole(Clone)"));
        Assert.True(Shown("black_hole_after(Clone)"));
        Run("wait 2");
        Assert.False(Shown("black_hole_after(Clone)"));
    }

    [Fact]
    public void GeneratorSpawnsAboveAndWavesRise()
    {
        Start("Effects");
        Run("click nova");
        // The nova copy appears 4 units above the object that made it.
        Assert.Equal(Find("nova").transform.position.y + 4f, Find("nova(Clone)").transform.position.y);
        Run("click Waves", "wait 1");
        List<GameObject> waves = Engine.objects.Where(o => o.name == "wave(Clone)").ToList();
        // One second after Waves, 7 copies exist, and each has risen above y = -3.
        Assert.Equal(7, waves.Count);
        Assert.All(waves, w => Assert.True(w.transform.position.y > -3f));
    }

    [Fact]
    public void DudesWalkAndGetBored()
    {
        Start("Effects");
        Run("click Walk", "wait 0.2");
        // After 0.2 seconds every active dude shows frame 1 of its walk; a second click on Walk
        // stops them on idle frame 0, and Bored switches them to frame 0 of the bored animation.
        Assert.All(Host.Active<AnimationSprites>(), d => Assert.EndsWith("_walk_1", d.GetComponent<SpriteRenderer>().sprite.name));
        Run("click Walk");
        Assert.All(Host.Active<AnimationSprites>(), d => Assert.EndsWith("_idle_0", d.GetComponent<SpriteRenderer>().sprite.name));
        Run("click Bored");
        Assert.All(Host.Active<AnimationSprites>(), d => Assert.EndsWith("_bored_0", d.GetComponent<SpriteRenderer>().sprite.name));
    }
}
