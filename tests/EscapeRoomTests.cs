/*
 * Plays the escape room through EscapeRoomScene's text commands and checks object activity,
 * Animator parameters, positions, texts and the Singleton's light flags. Each test instance
 * constructs a new scene, which resets the Engine, so every test starts from the same objects and
 * frame count. Helpers chain commands: LightOne solves the lever, Dial and Type press buttons with
 * a wait after each press, and LightsOneAndTwo sets the lock code after Light1. Timings rest on
 * the fixed 0.02 s frame, where a wait of s seconds runs Math.Round(s / 0.02) frames.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;

// Each test builds the example's scene anew and plays it through the example's own commands.
public class EscapeRoomTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this initializer gives each test a fresh
    /// scene; the door test reassigns it to start over partway through.
    /// </summary>
    EscapeRoomScene scene = new EscapeRoomScene();
    static readonly Vector3 Room1 = new Vector3(0f, 1f, 0f);
    static readonly Vector3 Turned = new Vector3(0f, 90f, 0f);

    /// <summary>
    /// The commands go in as one input read in order; if the game quits, the remaining commands are
    /// skipped.
    /// </summary>
    void Do(params string[] commands) => scene.Run(new StringReader(string.Join("\n", commands)));

    static GameObject Find(string name) => EscapeRoomScene.Find(name);
    static bool On(string name) => Find(name).activeSelf;
    static Dictionary<string, object> Parameters(string name) => Find(name).GetComponent<Animator>().parameters;
    static Vector3 Position(string name) => Find(name).transform.position;
    static Vector3 Angles(string name) => Find(name).transform.eulerAngles;
    static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// The 2.5 s wait covers the moment Light1 is set, which LeverLightsTheFirstLightOnce places
    /// between 2.3 and 2.5 s after the click. The final walk steps out of the trigger.
    /// </summary>
    void LightOne() => Do("walk Lever", "click", "wait 2.5", "walk");

    void Dial(string method, int button, int times)
    {
        // The wait after each press matters because the lock takes one press at a time; a press
        // during a turn is dropped.
        for (int i = 0; i < times; i++) Do($"press NumberLock {method} {button}", "wait 0.6");
    }

    // From 1-2-3-4 down to the code 6-8-1-3.
    void LightsOneAndTwo()
    {
        LightOne();
        // Dial i gets 5 - i presses: 1 goes 9, 8, 7, 6; 2 goes 1, 9, 8; 3 goes 2, 1; 4 goes 3.
        for (int i = 1; i <= 4; i++) Dial("DownNumber", i, 5 - i);
    }

    void Type(params string[] keys)
    {
        foreach (var key in keys) Do($"press Typewriter ButtonOnTypewritterPressed {key}", "wait 0.2");
    }

    [Fact]
    public void ReadmeSessionEndsTheGame()
    {
        // README.md is read from the test output folder, and its first session block is played as
        // it stands.
        var readme = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "README.md"));
        // Singleline lets the lazy group span newlines up to the first closing fence.
        Do(Regex.Match(readme, "```session\n(.*?)```", RegexOptions.Singleline).Groups[1].Value);
        Assert.True(Singleton.instance.Light1Activated && Singleton.instance.Light2Activated && Singleton.instance.Light3Activated);
        Assert.True(On("EndDirector"));
    }

    [Fact]
    public void SecondSingletonIsDestroyed()
    {
        var first = Singleton.instance;
        var second = new GameObject("Singleton2");
        second.AddComponent<Singleton>();
        // The second Singleton's Awake destroys its own object, so it leaves Engine.Objects and
        // instance stays the first one.
        Assert.DoesNotContain(second, Engine.Objects);
        Assert.Same(first, Singleton.instance);
    }

    [Fact]
    public void ReticleGrowsInsideInteractable()
    {
        Do("walk Lever");
        Assert.True(On("LargeReticle"));
        Assert.False(On("SmallReticle"));
        Do("walk");
        Assert.False(On("LargeReticle"));
        Assert.True(On("SmallReticle"));
    }

    [Fact]
    public void LeverLightsTheFirstLightOnce()
    {
        // A click outside the lever's trigger sets no parameter at all.
        Do("click", "wait 3");
        Assert.Empty(Parameters("Lever"));
        Do("walk Lever", "click");
        Assert.Equal(true, Parameters("Lever")["LeverOn"]);
        // Light1 becomes set after 2.3 s but by 2.5 s, that is between frame 115 and frame 125
        // after the click.
        Do("wait 2.3");
        Assert.False(Singleton.instance.Light1Activated);
        Do("wait 0.2");
        Assert.True(Singleton.instance.Light1Activated);
        Assert.True(On("Light1"));
        // A second run would have the light off again 2.1 s after the click.
        Do("click", "wait 2.15");
        Assert.True(On("Light1"));
    }

    [Fact]
    public void LaddersMoveThePlayerAfterLightOne()
    {
        // Before Light1 is on, the ladder leaves the player in room 1.
        Do("walk UpLadder", "click");
        Assert.Equal(Room1, Position("Player"));
        LightOne();
        Do("walk UpLadder", "click");
        Assert.Equal(new Vector3(0f, 5f, 0f), Position("Player"));
        Do("walk DownLadder", "click");
        Assert.Equal(Room1, Position("Player"));
    }

    [Fact]
    public void PuzzleScreenOpensClosesAndZoomsNotes()
    {
        LightOne();
        Do("walk PuzzleTable", "click");
        // While the puzzle screen shows, the player object is inactive and the cursor is free;
        // Escape reverses both and locks the cursor.
        Assert.False(On("Player"));
        Assert.True(On("PuzzleInterface"));
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Do("key Escape");
        Assert.True(On("Player"));
        Assert.False(On("PuzzleInterface"));
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Do("press PuzzleTable PressNoteButtonZoom 2");
        Assert.Equal(true, Parameters("PuzzleTable")["Note2"]);
        Assert.False(On("UIBefore"));
        Assert.False(On("UINew"));
        // UINew appears only after 0.1 s, or 5 frames, not at the press.
        Do("wait 0.1");
        Assert.True(On("UINew"));
        Do("press PuzzleTable PressNoteButtonUnzoom", "wait 0.1");
        Assert.All(new[] { "Note1", "Note2", "Note3" }, note => Assert.Equal(false, Parameters("PuzzleTable")[note]));
        Assert.False(On("UINew"));
        Assert.True(On("UIBefore"));
    }

    [Fact]
    public void NumberLockCodeLightsGreenAndFreezesTheDials()
    {
        // From 1-2-3-4, with both wraps: 1 down to 9, and 9 up to 1.
        Dial("DownNumber", 1, 4);
        Dial("UpNumber", 2, 6);
        Dial("UpNumber", 3, 7);
        Dial("DownNumber", 4, 1);
        Assert.True(Singleton.instance.Light2Activated);
        Assert.True(On("LockGreenLight1") && On("LockGreenLight2"));
        Assert.False(On("LockRedLight1") || On("LockRedLight2"));
        var solved = Angles("Dial4");
        // Once solved, the dials ignore further presses.
        Dial("UpNumber", 4, 1);
        Assert.Equal(solved, Angles("Dial4"));
    }

    [Fact]
    public void NumberLockTakesOnePressAtATimeOnItsFourDials()
    {
        // The second press arrives while the first is still turning and is dropped; UpNumber turns
        // a dial by -40 on x.
        Do("press NumberLock UpNumber 1", "press NumberLock DownNumber 2", "wait 0.6");
        Assert.Equal(new Vector3(-40f, 90f, 0f), Angles("Dial1"));
        Assert.Equal(Turned, Angles("Dial2"));
        // Buttons 0 and 5 name no dial and change nothing; DownNumber then turns Dial2 by +40.
        Do("press NumberLock UpNumber 0", "press NumberLock DownNumber 5", "wait 0.6");
        Dial("DownNumber", 2, 1);
        Assert.Equal(new Vector3(40f, 90f, 0f), Angles("Dial2"));
        Assert.Equal(new Vector3(-40f, 90f, 0f), Angles("Dial1"));
        Assert.False(Singleton.instance.Light2Activated);
    }

    [Fact]
    public void DoorOpensAfterBothLightsAndLetsThePlayerThrough()
    {
        LightsOneAndTwo();
        // The door opens between 1.8 and 2.1 s after the last dial's wait ends.
        Do("wait 1.8");
        Assert.Empty(Parameters("Door"));
        Do("wait 0.3");
        Assert.Equal(true, Parameters("Door")["DoorOpen"]);
        // A click 2 s after entering the open door does not yet move the player; a click 3.5 s
        // after entering does.
        Do("walk Door", "wait 2", "click");
        Assert.Equal(Room1, Position("Player"));
        Do("wait 1.5", "click");
        Assert.Equal(new Vector3(8f, 5f, 0f), Position("Player"));

        // A player who never came to the open door stays where they are.
        scene = new EscapeRoomScene();
        LightsOneAndTwo();
        // Without a walk to the door, a later click in no trigger does not pass through it.
        Do("wait 6", "click");
        Assert.Equal(Room1, Position("Player"));
    }

    [Fact]
    public void TypewriterPhraseFlashesAndLightsTheThirdLight()
    {
        // After one frame the text shows "_" while nothing has been typed.
        Do("wait 0.02");
        Assert.Equal("_", Text("TypewriterText"));
        Type("I", "Space", "A", "M", "Space", "F", "R", "E", "E");
        Assert.Equal("I AM FREE", Text("TypewriterText"));
        Do("wait 0.5");
        Assert.Equal(Color.black, Find("TypewriterText").GetComponent<TextMeshProUGUI>().color);
        Assert.False(Singleton.instance.Light3Activated);
        // The phrase turns green and sets Light3 between 0.5 and 2.7 s after the last key.
        Do("wait 2.2");
        Assert.Equal(Color.green, Find("TypewriterText").GetComponent<TextMeshProUGUI>().color);
        Assert.True(Singleton.instance.Light3Activated);
        Assert.False(On("TypewriterRedLight"));
        Assert.True(On("TypewriterGreenLight"));
        // After success, both new letters and Backspace are ignored.
        Type("Q", "Backspace");
        Assert.Equal("I AM FREE", Text("TypewriterText"));
    }

    [Fact]
    public void TypewriterKeepsFifteenKnownKeysOneAtATime()
    {
        // "1" is not one of the known keys, so nothing is added.
        Type("1");
        Assert.Equal("_", Text("TypewriterText"));
        // Two presses in the same step: only Q is kept.
        Do("press Typewriter ButtonOnTypewritterPressed Q", "press Typewriter ButtonOnTypewritterPressed W", "wait 0.2");
        Assert.Equal("Q", Text("TypewriterText"));
        Type("Backspace");
        Assert.Equal("_", Text("TypewriterText"));
        // Sixteen presses keep fifteen letters, so the sixteenth is ignored.
        Type(Enumerable.Repeat("Q", 16).ToArray());
        Assert.Equal(new string('Q', 15), Text("TypewriterText"));
        Type("Backspace");
        Assert.Equal(new string('Q', 14), Text("TypewriterText"));
    }

    static readonly string[] LeaveLights = { "LeaveRedLight1", "LeaveRedLight2", "LeaveRedLight3", "LeaveGreenLight1", "LeaveGreenLight2", "LeaveGreenLight3" };

    [Fact]
    public void LeaveButtonWithSomeLightsShowsThemThenBlinksOff()
    {
        LightOne();
        // The second press comes during the first check and is dropped; after 0.6 s the lights
        // show green for Light1 and red for the two unlit ones.
        Do("press LeaveButton CheckForLights", "wait 1", "press LeaveButton CheckForLights", "wait 0.6");
        Assert.True(On("LeaveGreenLight1") && On("LeaveRedLight2") && On("LeaveRedLight3"));
        Assert.False(On("LeaveRedLight1") || On("LeaveGreenLight2") || On("LeaveGreenLight3"));
        // The dropped second press would have its lights on here.
        Do("wait 0.5");
        // No leave light is on 1.1 s after the check.
        Assert.DoesNotContain(LeaveLights, On);
        Do("wait 0.5");
        // All three reds are on at 1.6 s, then everything is off by 4.1 s, and the end never
        // starts.
        Assert.True(On("LeaveRedLight1") && On("LeaveRedLight2") && On("LeaveRedLight3"));
        Do("wait 2.5");
        Assert.DoesNotContain(LeaveLights, On);
        Assert.False(On("EndDirector"));
    }

    [Fact]
    public void LeaveButtonWithNoLightsKeepsTheRedOnes()
    {
        Do("press LeaveButton CheckForLights", "wait 5");
        // With no light set, after 5 s only the three red lights remain on.
        Assert.Equal(LeaveLights.Take(3), LeaveLights.Where(On));
    }

    [Fact]
    public void CircleTurnsAloneByFortyFiveDegrees()
    {
        // Only the inner circle turns, from 90 to 45 degrees; the outer one keeps its start angle.
        Do("press Circles RotateCircles 1", "wait 0.6");
        Assert.Equal(new Vector3(0f, 45f, 0f), Angles("InnerCircle"));
        Assert.Equal(Turned, Angles("OuterCircle"));
    }

    [Fact]
    public void ShakeMovesTheCameraAndPutsItBack()
    {
        var start = Position("Camera");
        // A shake can start through the message or through the Start field set as in the
        // Inspector; each time the camera moves within 0.2 s and is back at its start by 1.2 s.
        foreach (var command in new[] { "press Camera StartShaking", "set Camera Start true" })
        {
            Do(command, "wait 0.2");
            Assert.NotEqual(start, Position("Camera"));
            Do("wait 1");
            Assert.Equal(start, Position("Camera"));
        }
        // Start is false again once the field-started shake ends.
        Assert.False(Find("Camera").GetComponent<ShakeScript>().Start);
    }

    [Fact]
    public void QuitButtonEndsTheRun()
    {
        // The quit stops Run before "walk Lever" is read, so the reticle never grows.
        Do("press QuitButton QuitGameButton", "walk Lever");
        Assert.False(On("LargeReticle"));
    }

    [Fact]
    public void DropdownSampleShowsBothValuesOrAsksForAChoice()
    {
        // Set converts "1" and "2" to the dropdowns' int values before the button reads them.
        Do("set DropdownWithoutPlaceholder value 1", "set DropdownWithPlaceholder value 2", "press DropdownSample OnButtonClick");
        Assert.Equal("Selected values:\n1 - 2", Text("DropdownLabel"));
        // A value of -1 on the placeholder dropdown gives the error text instead of the values.
        Do("set DropdownWithPlaceholder value -1", "press DropdownSample OnButtonClick");
        Assert.Equal("Error: Please make a selection", Text("DropdownLabel"));
    }
}
