/*
 * Plays the example through the same typed lines the console host takes, then checks scene names,
 * positions, menu text and component state. xUnit makes a new instance for each test, and its
 * constructor calls Program.Start, which boots Title afresh, so every test begins at the title
 * menu with a zeroed quit count. Load instead boots straight into a named scene and runs one
 * frame, so every component has had Start. Program.Type turns each line into 0.1 s frames, so
 * frame counts below read as tenths of a second at time scale 1.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps its state in static members.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes from a clean start, as a player types them.
public class GameTests : IDisposable
{
    /// <summary>
    /// Counts quitting events. The handler is added once, in the static constructor, because adding
    /// it per instance would stack one more handler with every test.
    /// </summary>
    static int quits;

    static GameTests()
    {
        Application.quitting += () => quits++;
    }

    public GameTests()
    {
        quits = 0;
        Program.Start();
    }

    public void Dispose()
    {
        Time.timeScale = 1;
        // Boot resets the time scale but leaves the platform as it is, so both are put back here.
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    static T Find<T>()
    {
        return Object.FindObjectsOfType<T>()[0];
    }

    // Loads a scene and lets its first frame run.
    static Hero Load(string scene)
    {
        Engine.Boot(scene);
        Program.Type("");
        return Find<Hero>();
    }

    static void Type(params string[] lines)
    {
        Array.ForEach(lines, Program.Type);
    }

    static void At(float x, float y, Transform transform)
    {
        Assert.Equal(x, transform.position.x, 3);
        Assert.Equal(y, transform.position.y, 3);
    }

    static string Scene => SceneManager.GetActiveScene().name;

    static bool IsOpen(string entry)
    {
        // An entry counts as open when its collider is a trigger.
        return Array.Find(Object.FindObjectsOfType<BoxCollider2D>(), b => b.gameObject.name == entry).isTrigger;
    }

    [Fact]
    public void TitleMenuExitQuits()
    {
        Type("");
        Assert.Contains("1) Exit", Engine.screen);
        Type("click 1");
        Assert.Equal(1, quits);
    }

    [Fact]
    public void WebGLMenusLeaveOutExit()
    {
        Application.platform = RuntimePlatform.WebGLPlayer;
        Type("");
        Assert.DoesNotContain("Exit", Engine.screen);
        Load("Tavern");
        Type("Cancel");
        Assert.Contains("Level Menu", Engine.screen);
        Assert.DoesNotContain("Exit", Engine.screen);
        // Three points empty the health, since one stone costs a third of the bar in the stone
        // test.
        Find<Health>().TakeDamage(3);
        Type("");
        Assert.Contains("Game Over", Engine.screen);
        Assert.DoesNotContain("Exit", Engine.screen);
    }

    [Fact]
    public void NewGameTellsTheOpeningAndGoesToTheTavern()
    {
        // click 0 starts a new game, and the load completes at the end of that frame. The empty
        // line then runs Opening's first frame, where the story shows its first sentence.
        Type("click 0", "");
        var dialogue = Find<DialogueManager>();
        Assert.Equal("A hero wakes far from home.", dialogue.textBox.text);
        Type("Submit");
        Assert.Equal("The road starts at the tavern.", dialogue.textBox.text);
        Type("Submit");
        Assert.False(dialogue.dialogueBox.activeSelf);
        Assert.Equal("Tavern", Scene);
    }

    [Fact]
    public void WalkingFollowsTheSceneAndTheCameraFollows()
    {
        var hero = Load("Tavern");
        // Each frame moves the hero 0.1 on every held axis in the Tavern. In the Volcano only x
        // moves, and in the Underworld the Story's isInDialog holds the hero at x 0.
        Type("5 right up");
        At(0.5f, 0.5f, hero.transform);
        At(0.5f, 0.5f, Find<CameraFollow>().transform);
        hero = Load("Volcano");
        Type("5 left up");
        At(-0.5f, 0, hero.transform);
        hero = Load("Underworld");
        Type("5 right");
        Assert.Equal(0f, hero.transform.position.x);
    }

    [Fact]
    public void JumpingNeedsASideViewGroundAndNoDialogue()
    {
        var body = Load("Volcano").GetComponent<Rigidbody2D>();
        // Two presses leave the velocity at 5, the jumpStrength from Level, not 10. With no
        // gravity in the stub, the first jump's velocity simply stays.
        Type("Jump", "Jump");
        Assert.Equal(5f, body.velocity.y);
        body = Load("Tavern").GetComponent<Rigidbody2D>();
        Type("Jump");
        Assert.Equal(0f, body.velocity.y);
        var hero = Load("River");
        hero.transform.position = new Vector3(0, 3, 0);
        Type("Jump");
        Assert.Equal(0f, hero.GetComponent<Rigidbody2D>().velocity.y);
        body = Load("Volcano").GetComponent<Rigidbody2D>();
        // Submit toward the Smith at x -2 opens its dialogue, which then blocks the jump.
        Type("left Submit", "Jump");
        Assert.Equal(0f, body.velocity.y);
    }

    [Fact]
    public void SubmitTowardACharacterStartsItsDialogue()
    {
        Load("Forest");
        var dialogue = Find<DialogueManager>();
        Type("right Submit");
        Assert.False(dialogue.dialogueBox.activeSelf);
        Type("left Submit");
        Assert.Equal("The forest ends at the old road.", dialogue.textBox.text);
        Type("Submit");
        Assert.Equal("Follow it to the mountain.", dialogue.textBox.text);
    }

    [Fact]
    public void StoryDialoguesUnlockTheEntriesInTurn()
    {
        // New game and the story's two sentences lead to the Tavern. Twenty frames right then pass
        // x 1.5 and meet the door, and the Wanderer's two sentences in the Forest end in the
        // Overworld.
        Type("click 0", "", "Submit", "Submit", "20 right", "left Submit", "Submit", "Submit");
        Assert.Equal("Overworld", Scene);
        Assert.True(IsOpen("VulcanoEntry"));
        Assert.False(IsOpen("RiverEntry"));
        Type("25 right");
        Assert.Equal("Volcano", Scene);
        Type("left Submit", "Submit");
        Assert.True(IsOpen("RiverEntry"));
        Assert.False(IsOpen("BasementEntry"));
        Type("25 left", "left Submit", "Submit");
        Assert.True(IsOpen("BasementEntry"));
        Type("25 up");
        Assert.Equal("Underworld", Scene);
    }

    [Fact]
    public void EntriesStaySolidUntilUnlockedAndShutOnNewGame()
    {
        Type("click 0", "");
        // Opening the river early must not open the basement: 25 up in the Overworld still hits a
        // solid BasementEntry.
        EntryManager.Singleton.OpenRiver();
        Type("Submit", "Submit", "20 right", "left Submit", "Submit", "Submit", "25 up");
        Assert.Equal("Overworld", Scene);
        Type("25 down", "25 left");
        Assert.Equal("River", Scene);
        Find<Health>().TakeDamage(3);
        Type("", "click 1");
        Type("", "Submit", "Submit", "20 right", "left Submit", "Submit", "Submit");
        Assert.False(IsOpen("RiverEntry"));
    }

    [Fact]
    public void TriggerWhoseTagNamesNoSceneLoadsNothing()
    {
        Load("Tavern");
        // No builder is registered as Cellar, so touching the door leaves the Tavern loaded.
        GameObject.FindGameObjectsWithTag("Forest")[0].tag = "Cellar";
        Type("20 right");
        Assert.Equal("Tavern", Scene);
    }

    [Fact]
    public void SwordKillsTheBossAndTheCreditsFollow()
    {
        var hero = Load("Underworld");
        var boss = Find<Boss>().animator;
        // After Submit ends the story, 35 frames right pass the sword at x 2 and meet the boss at
        // x 4. The credits then show between 4.0 and 5.0 s later: still hidden after 40 frames,
        // shown after 10 more.
        Type("Submit", "35 right");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Sword"));
        Assert.False(boss.GetBool("IsAlive"));
        Type("40");
        Assert.False(hero.credits.activeSelf);
        Type("10");
        Assert.True(hero.credits.activeSelf);
    }

    [Fact]
    public void BossLivesUntilTheHeroHasTheSword()
    {
        var hero = Load("Underworld");
        var boss = Find<Boss>().animator;
        // The path avoids the sword: at y 1.5 the gap gives 1.5 * 2 = 3, not below 1 + 1, so the
        // boxes never meet. Ten frames down then bring the hero to (4, 0.5), inside the boss's
        // box.
        Type("Submit", "15 up", "40 right", "10 down", "60");
        Assert.True(boss.GetBool("IsAlive"));
        Assert.False(hero.credits.activeSelf);
        hero.foundSword();
        // Contacts reports only new contacts, so the hero has to leave the boss and come back to
        // strike it with the sword.
        Type("10 up", "10 down");
        Assert.False(boss.GetBool("IsAlive"));
    }

    [Fact]
    public void StonesCostOneAndHealStopsAtThree()
    {
        var hero = Load("Volcano");
        var bar = Find<UIHealthBar>().transform;
        // The small stone at (0, 1) starts clear of the hero, since 1 * 2 = 2 is not below 1 +
        // 0.5. It falls into the hero within five frames.
        Object.Instantiate(Find<StoneSpawner>().smallStonePrefab, new Vector2(0, 1), Quaternion.identity);
        Type("5");
        Assert.Equal(2 / 3f, bar.localScale.x, 3);
        hero.GetComponent<Health>().Heal(5);
        hero.GetComponent<Health>().TakeDamage(1);
        // Heal(5) stops at 3. Without that cap, 2 + 5 - 1 = 6 would leave the bar at 2, not 2/3.
        Assert.Equal(2 / 3f, bar.localScale.x, 3);
    }

    [Fact]
    public void WaterKillsAndTheGameOverMenuRestarts()
    {
        var hero = Load("River");
        // The water at x 3 is met once x passes 2, after 21 of the 25 frames.
        Type("25 right");
        Assert.Equal(0f, Find<UIHealthBar>().transform.localScale.x);
        Assert.False(hero.isAlive);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Game Over", Engine.screen);
        Assert.Contains("2) Exit", Engine.screen);
        float x = hero.transform.position.x;
        // A time scale of 0 makes each frame's deltaTime 0, so held keys move nothing.
        Type("5 left");
        Assert.Equal(x, hero.transform.position.x);
        Type("click 0", "");
        Assert.Equal(("River", 1f), (Scene, Time.timeScale));
        Find<Health>().TakeDamage(3);
        Type("", "click 1");
        Assert.Equal(("Opening", 1f), (Scene, Time.timeScale));
    }

    [Fact]
    public void PauseMenuPausesResumesAndExits()
    {
        var hero = Load("Tavern");
        // Option 0 of the pause menu, chosen twice, leaves time stopped and the hero at x 0.
        // Option 1 resumes, and option 2 quits.
        Type("Cancel", "click 0", "Cancel", "click 0", "5 right");
        Assert.Equal(0f, hero.transform.position.x);
        Type("Cancel", "click 1", "5 right");
        Assert.Equal(0.5f, hero.transform.position.x, 3);
        Type("Cancel", "click 2");
        Assert.Equal(1, quits);
    }

    [Fact]
    public void ResumeBeforeAnyPauseKeepsTimeRunning()
    {
        var hero = Load("Tavern");
        Type("Cancel", "click 1", "5 right");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.5f, hero.transform.position.x, 3);
    }

    [Fact]
    public void StonesFallAboveTheHeroEveryTimeSecondsAndGoAfterThree()
    {
        Load("Volcano");
        // After 18 frames, 1.8 s have passed, short of spawner.time 2, and no stone exists. Three
        // more frames pass 2 s and bring one between xStart and xEnd, and 29 frames later it is
        // gone.
        Type("18");
        Assert.Empty(Object.FindObjectsOfType<Stone>());
        Type("3");
        var stone = Find<Stone>().transform;
        float y = stone.position.y;
        Assert.InRange(stone.position.x, -3, 3);
        Assert.InRange(y, 4, 5);
        Type("");
        Assert.True(stone.position.y < y);
        Assert.NotEqual(0f, stone.eulerAngles.z);
        Type("29");
        Assert.DoesNotContain(stone.GetComponent<Stone>(), Object.FindObjectsOfType<Stone>());
    }

    [Fact]
    public void BigStonesComeOneInRatioPlusOne()
    {
        Load("Volcano");
        Find<StoneSpawner>().ratio = 0;
        Type("20");
        Assert.Equal("BigStone(Clone)", Find<Stone>().gameObject.name);
    }

    [Fact]
    public void LavaRisesAtItsSpeedAndKills()
    {
        var hero = Load("Volcano");
        var lava = Find<Lava>();
        float y = lava.transform.position.y;
        // Ten frames are 1 s, so speed 0.1 raises the lava by 0.1. At speed 5 each frame adds 0.5,
        // and the lava, centred at -5.9, meets the hero's box once its centre passes -4.5, on the
        // third frame.
        Type("10");
        Assert.Equal(y + 0.1f, lava.transform.position.y, 3);
        lava.speed = 5;
        Type("5");
        Assert.False(hero.isAlive);
    }

    [Fact]
    public void MusicPlaysOnInOneCopy()
    {
        Type("click 0", "");
        var music = Find<MusicClass>();
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        Type("Submit", "Submit", "");
        Find<Health>().TakeDamage(3);
        Type("", "click 1", "");
        // The Opening built by the new game adds another Music object, yet only the first one
        // remains.
        Assert.Single(GameObject.FindGameObjectsWithTag("Music"));
        Assert.Same(music, Find<MusicClass>());
        var stdout = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        music.PlayMusic();
        Console.SetOut(stdout);
        // PlayMusic on a source that is already playing writes nothing, so the sound does not
        // restart.
        Assert.Equal("", output.ToString());
        music.StopMusic();
        Assert.False(music.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void LoadingPictureShowsForThreeSeconds()
    {
        Load("Tavern");
        var picture = Find<LoadingScreen>().Laden;
        // Load already ran one frame, so after 28 more, 2.9 s have passed and the picture still
        // shows. Two more frames pass 3 s and hide it.
        Type("28");
        Assert.True(picture.activeSelf);
        Type("2");
        Assert.False(picture.activeSelf);
        Find<LoadingScreen>().LoadTheScreen();
        Assert.True(picture.activeSelf);
        Type("31");
        Assert.False(picture.activeSelf);
    }

    [Fact]
    public void HeroAnimatorFollowsInputSwordAndLife()
    {
        var hero = Load("Tavern");
        // One frame with right, down and Fire1 held gives axes of 1 and -1. Without the sword,
        // Fire1 leaves UseSword false.
        Type("right down Fire1");
        Assert.Equal((1f, -1f), (hero.animator.GetFloat("Horizontal"), hero.animator.GetFloat("Vertical")));
        Assert.False(hero.animator.GetBool("UseSword"));
        hero.foundSword();
        Type("Fire1");
        Assert.True(hero.animator.GetBool("UseSword"));
        Assert.True(hero.animator.GetBool("IsAlive"));
        Find<Health>().TakeDamage(3);
        Type("");
        Assert.False(hero.animator.GetBool("IsAlive"));
    }
}
