/*
 * Builds a fixed scene of GameObjects and scripts, wires each script's fields by hand, and then
 * turns typed text commands into engine frames, trigger events, messages and field edits. The
 * constructor resets the Engine first, so each new EscapeRoomScene replaces the objects of the one
 * before it, and Find looks objects up by name in Engine.Objects. Run reads lines and Do
 * dispatches on the first word. Walk keeps the single trigger the player stands in, so entering a
 * new one first sends an exit for the old one. Set and Show reach fields by reflection, and Format
 * prints their values.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// The engine's part of the escape room: builds the scene from the scripts, sets their fields as the
/// scene sets them, and runs the frames for the commands a player types.
/// </summary>
public class EscapeRoomScene
{
    /// <summary>
    /// Private instance fields are included, so Set and Show also reach fields that carry
    /// SerializeField.
    /// </summary>
    const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// The interactable whose trigger the player is inside, or null; Walk uses it to send
    /// OnTriggerExit before the next OnTriggerEnter.
    /// </summary>
    GameObject standingIn;

    static void Main() => new EscapeRoomScene().Run(Console.In);

    public EscapeRoomScene()
    {
        // This must run before any object is made: it destroys the previous scene's objects and
        // restarts the frame count and cursor, so Find cannot return a stale object that has the
        // same name.
        Engine.Reset();
        new GameObject("Singleton").AddComponent<Singleton>();

        // Room 1's spot; DownLadder is given this value and the tests compare the player's
        // position against the same value.
        var room1 = new Vector3(0f, 1f, 0f);
        // The tag and Collider let Walk raise trigger events between the player and an
        // interactable.
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = room1;
        player.AddComponent<Collider>();
        // The small reticle starts active and the large one inactive;
        // ReticleGrowsInsideInteractable expects them to swap while the player stands in a
        // trigger.
        var reticle = player.AddComponent<PlayerInteractSript>();
        reticle.SmallRetical = new GameObject("SmallReticle");
        reticle.LargeRetical = Off("LargeReticle");

        var lever = Interactable("Lever").AddComponent<LeverFunc>();
        lever.LeverAnim = lever.gameObject.AddComponent<Animator>();
        lever.LightToTurnOn = Off("Light1");

        var upLadder = Interactable("UpLadder").AddComponent<UpLadder>();
        upLadder.Room2Position = new Vector3(0f, 5f, 0f);
        upLadder.Player = player;
        var downLadder = Interactable("DownLadder").AddComponent<DownLadder>();
        downLadder.Room1Position = room1;
        downLadder.Player = player;

        var door = Interactable("Door").AddComponent<DoorScript>();
        door.NextRoomPosition = new Vector3(8f, 5f, 0f);
        door.Player = player;
        door.anim = door.gameObject.AddComponent<Animator>();

        var table = Interactable("PuzzleTable").AddComponent<TurnOnPuzzleInterface>();
        table.Player = player;
        table.PuzzleInterface = Off("PuzzleInterface");
        table.Anim = table.gameObject.AddComponent<Animator>();
        table.UIBefore = new GameObject("UIBefore");
        table.UINew = Off("UINew");

        var numberLock = new GameObject("NumberLock").AddComponent<NumbersLockPuzzle>();
        // Each dial starts at 90 degrees about y; the tests expect one press to add -40 or 40 on
        // x.
        numberLock.Dails = new[] { Turned("Dial1"), Turned("Dial2"), Turned("Dial3"), Turned("Dial4") };
        numberLock.GreenLight = new[] { Off("LockGreenLight1"), Off("LockGreenLight2") };
        // The red lights start on and the green ones start off, the reverse of their state once
        // the code is solved.
        numberLock.RedLight = new[] { new GameObject("LockRedLight1"), new GameObject("LockRedLight2") };

        var typewriter = new GameObject("Typewriter").AddComponent<TypewriterScript>();
        typewriter.Anim = typewriter.gameObject.AddComponent<Animator>();
        typewriter.DisplayTextUI = new GameObject("TypewriterText").AddComponent<TextMeshProUGUI>();
        // The tests expect "_" after the first frame, not this empty text.
        typewriter.DisplayText = "";
        typewriter.GreenLight = Off("TypewriterGreenLight");
        typewriter.RedLight = new GameObject("TypewriterRedLight");

        var leave = new GameObject("LeaveButton").AddComponent<LeaveScript>();
        leave.anim = leave.gameObject.AddComponent<Animator>();
        leave.RedLight1 = Off("LeaveRedLight1");
        leave.RedLight2 = Off("LeaveRedLight2");
        leave.RedLight3 = Off("LeaveRedLight3");
        leave.GreenLight1 = Off("LeaveGreenLight1");
        leave.GreenLight2 = Off("LeaveGreenLight2");
        leave.GreenLight3 = Off("LeaveGreenLight3");
        leave.EndDirector = Off("EndDirector");

        new GameObject("Circles").AddComponent<RotateCircle>().InnerOuterCircles = new[] { Turned("InnerCircle"), Turned("OuterCircle") };

        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0f, 1.7f, 0f);
        // The curve falls linearly from 0.3 at time 0 to 0 at time 1; for example, Evaluate(0.5)
        // gives Lerp(0.3, 0, 0.5) = 0.15.
        camera.AddComponent<ShakeScript>().Curve = new AnimationCurve(new Keyframe(0f, 0.3f), new Keyframe(1f, 0f));

        new GameObject("QuitButton").AddComponent<QuitGameButtonFunc>();

        var dropdownSample = new GameObject("DropdownSample");
        dropdownSample.AddComponent<DropdownSample>();
        // Set is used instead of plain assignment because it finds the field by name through
        // AllFields, whatever its access.
        Set(dropdownSample, "text", new GameObject("DropdownLabel").AddComponent<TextMeshProUGUI>());
        Set(dropdownSample, "dropdownWithoutPlaceholder", new GameObject("DropdownWithoutPlaceholder").AddComponent<TMP_Dropdown>());
        var withPlaceholder = new GameObject("DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
        // -1 means the placeholder shows; DropdownSampleShowsBothValuesOrAsksForAChoice expects an
        // error text while the value is -1.
        withPlaceholder.value = -1;
        Set(dropdownSample, "dropdownWithPlaceholder", withPlaceholder);
    }

    /// <summary>
    /// Starts inactive, so Engine.Frame runs neither Start nor Update on its scripts until
    /// something calls SetActive(true).
    /// </summary>
    static GameObject Off(string name)
    {
        var light = new GameObject(name);
        light.SetActive(false);
        return light;
    }

    /// <summary>
    /// Walk refuses any target without a Collider, so every object the player can step into is made
    /// here.
    /// </summary>
    static GameObject Interactable(string name)
    {
        var trigger = new GameObject(name) { tag = "Interactable" };
        trigger.AddComponent<Collider>();
        return trigger;
    }

    // Dials and circles stand at the angle their scripts start from.
    static GameObject Turned(string name)
    {
        var dial = new GameObject(name);
        dial.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        return dial;
    }

    /// <summary>
    /// With duplicate names the first one made wins; an unknown name throws ArgumentException,
    /// which Run catches and prints.
    /// </summary>
    public static GameObject Find(string name) =>
        Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException($"unknown object: {name}");

    /// <summary>Reads commands, one a line, until the input ends or the game quits.</summary>
    public void Run(TextReader input)
    {
        string line;
        // isPlaying is checked before ReadLine, so lines after a quit are never read;
        // QuitButtonEndsTheRun relies on this.
        while (Application.isPlaying && (line = input.ReadLine()) != null)
        {
            try
            {
                // Dropping empty entries makes repeated spaces harmless, and a blank line gives an
                // empty array, which Do ignores.
                Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is ArgumentException or FormatException or InvalidCastException or OverflowException)
            {
                // Only bad names, unparsable numbers and failed conversions are reported here, and
                // reading goes on with the next line; any other exception leaves Run.
                Console.WriteLine(e.Message);
            }
        }
    }

    void Do(string[] words)
    {
        switch (words.FirstOrDefault())
        {
            case null: break;
            case "walk": Walk(words.Length > 1 ? Find(words[1]) : null); break;
            case "click": Engine.Frame(click: true); break;
            // The key name must parse as a KeyCode, for example "Escape"; otherwise the line falls
            // through to the unknown-command message.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key): Engine.Frame(key: key); break;
            // The argument is optional: without it ElementAtOrDefault gives null and SendMessage
            // calls the method with no arguments. No frame runs.
            case "press" when words.Length is 3 or 4:
                if (!Find(words[1]).SendMessage(words[2], words.ElementAtOrDefault(3)))
                    Console.WriteLine($"{words[1]} has no method {words[2]}");
                break;
            case "set" when words.Length == 4: Set(Find(words[1]), words[2], words[3]); break;
            // Invariant culture makes "0.6" parse the same everywhere; Engine.Wait then runs
            // Math.Round(0.6 / 0.02) = 30 frames.
            case "wait" when words.Length == 2: Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "show": foreach (var o in words.Length > 1 ? new[] { Find(words[1]) } : Engine.Objects.ToArray()) Show(o); break;
            default: Console.WriteLine($"unknown command: {string.Join(' ', words)}"); break;
        }
    }

    void Walk(GameObject target)
    {
        // A null target is allowed and means stepping out of the current trigger without entering
        // another.
        if (target != null && target.GetComponent<Collider>() == null) throw new ArgumentException($"{target.name} has no trigger");
        var player = Find("Player");
        // The exit is sent before the enter, so the scripts never see the player inside two
        // triggers at once.
        if (standingIn != null) Engine.Trigger(player, standingIn, false);
        standingIn = target;
        if (target != null) Engine.Trigger(player, target, true);
    }

    // An edit in the Inspector or a choice in a control: a field of any of the object's components.
    static void Set(GameObject target, string name, object value)
    {
        foreach (var component in target.GetComponents<Component>())
        {
            var field = component.GetType().GetField(name, AllFields);
            if (field == null) continue;
            // Typed values arrive as strings and are converted to the field's type, so "true"
            // becomes a bool and "-1" an int; a failed conversion throws an exception that Run
            // catches. Objects passed by the constructor are stored as they are.
            field.SetValue(component, value is string text ? Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture) : value);
            return;
        }
        // No component has that field, so nothing was changed.
        throw new ArgumentException($"{target.name} has no field {name}");
    }

    static void Show(GameObject target)
    {
        Console.WriteLine($"{target.name} active={target.activeSelf} tag={target.tag} position={target.transform.position} rotation={target.transform.eulerAngles}");
        foreach (var component in target.GetComponents<Component>())
            Console.WriteLine("  " + component.GetType().Name + string.Concat(component.GetType().GetFields(AllFields)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)))
                .Select(f => $" {f.Name}={Format(f.GetValue(component))}")));
    }

    /// <summary>
    /// The case order matters: string and IDictionary are also IEnumerable, so they must come
    /// before it. Animator parameters {LeverOn: true} print as {LeverOn=True}, because bool is not
    /// IFormattable and falls through to ToString.
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        UnityEngine.Object o => o.name,
        string text => $"\"{text}\"",
        IDictionary map => "{" + string.Join(", ", map.Keys.Cast<object>().Select(k => $"{k}={Format(map[k])}")) + "}",
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
        IFormattable number => number.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString(),
    };
}
