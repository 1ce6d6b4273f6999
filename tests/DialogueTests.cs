using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class DialogueTests : SceneTest
{
    /// <summary>
    /// Each dialogue script gets its own canvas object, so a test can check both the typed text and
    /// whether that canvas is shown.
    /// </summary>
    static TextMeshProUGUI Text(out GameObject canvas)
    {
        canvas = Obj("Canvas");
        return Add<TextMeshProUGUI>(canvas);
    }

    [Fact]
    public void DialogueManagerTypesEachSentenceOnJumpThenPostsOnce()
    {
        Launcher player = Example.BuildLevel();
        DialogueManager dm = CarrierScene(3, "Hello.", "Bye.");
        // The dialogue sits at x 3 with two sentences, and reaching it takes control from the
        // player before any time passes.
        MoveTo(player, 3);
        Assert.False(player.controlable);
        Engine.Run(0.05f);
        // Jump while "Hello." is still typing: it stops, and "Bye." types alone at a fifth of the delay.
        player.OnJump(Down());
        Engine.Run(0.05f);
        // Only 0.1 s has passed in all, yet the whole of "Bye." is expected on screen.
        Assert.Equal("Bye.", dm.DisplayText.text);
        // A jump once the last sentence is shown ends the dialogue, and control, flag 0, the open
        // door and the enabled Alternator are all expected to hold with no time advanced.
        player.OnJump(Down());
        Assert.True(player.controlable);
        Assert.True(Object.FindObjectOfType<GameStatus>().GetCInted(0));
        Assert.True(Object.FindObjectOfType<SwingingDoor>().open);
        Assert.True(Object.FindObjectOfType<Alternator>().enabled);

        // Leaving and coming back leaves control with the player, so the dialogue does not run a
        // second time.
        MoveTo(player, 0);
        MoveTo(player, 3);
        Assert.True(player.controlable);
    }

    [Fact]
    public void DialogueProgresserPicksItsStateByProgress()
    {
        Example.BuildLevel();
        GameStatus status = Object.FindObjectOfType<GameStatus>();
        var states = new DialogueProgresser.ProgressStates[3];
        for (int i = 0; i < 3; i++) states[i] = new DialogueProgresser.ProgressStates { sentences = new[] { "s" + i + "a", "s" + i + "b" } };
        GameObject g = Box("Progresser", 3, 0, true);
        Add<AudioSource>(g, "clip", new AudioClip("blip", 0.05f));
        TextMeshProUGUI text = Text(out GameObject canvas);
        DialogueProgresser dp = Add<DialogueProgresser>(g, "DisplayText", text, "TextCanvas", canvas, "states", states, "initialProgress", 3, "waitTime", 1f);
        // With initialProgress 3 and progress 5, the expected lines come from the last state, s2.
        status.SetProgress(5);
        Engine.Frame();
        MoveTo(Object.FindObjectOfType<Launcher>(), 3);
        // The first line is shown by 1.2 s, each further second moves on one sentence, and the
        // second after the last hides the canvas and clears the text.
        Engine.Run(1.2f);
        Assert.True(canvas.activeSelf);
        Assert.Equal("s2a", text.text);
        Engine.Run(1);
        Assert.Equal("s2b", text.text);
        Engine.Run(1);
        Assert.False(canvas.activeSelf);
        Assert.Equal("", text.text);

        // Progress 1, below the states, expects the first state, and 9, far above them, the last;
        // Run(2) lets each dialogue end before the next case.
        foreach (var (progress, line) in new[] { (1, "s0a"), (9, "s2a") })
        {
            status.SetProgress(progress);
            dp.StartDialogue();
            Engine.Run(1.2f);
            Assert.Equal(line, text.text);
            Engine.Run(2);
        }
    }

    [Fact]
    public void DialogueRepeaterShowsALineThenHidesAndRepeats()
    {
        Launcher player = Example.BuildLevel();
        TextMeshProUGUI text = Text(out GameObject canvas);
        DialogueRepeater dr = Add<DialogueRepeater>(Box("Repeater", 3, 0, true), "DisplayText", text, "TextCanvas", canvas, "sentences", new[] { "one", "two" }, "waitTime", 1f);
        for (int entry = 0; entry < 2; entry++)
        {
            MoveTo(player, 3);
            // At 0.8 s nothing is shown yet and by 1.2 s a line is; Contains accepts either
            // sentence, so the check does not depend on which one appears.
            Engine.Run(0.8f);
            Assert.False(canvas.activeSelf);
            Engine.Run(0.4f);
            Assert.Contains(text.text, dr.sentences);
            Engine.Run(1);
            Assert.False(canvas.activeSelf);
            Assert.Equal("", text.text);
            MoveTo(player, 0);
        }
    }

    [Fact]
    public void TellerStartsOnInteractionAndAgainOnlyAfterItsUntriggerer()
    {
        Launcher player = Example.BuildLevel();
        GameStatus status = Object.FindObjectOfType<GameStatus>();
        GameObject g = Box("Teller", 3, 0, true);
        Add<AudioSource>(g);
        Canvas prompt = Add<Canvas>(Obj("Prompt"));
        Add<InteractableObject>(g, "InteractUI", prompt, "dialogueTeller", true);
        TextMeshProUGUI text = Text(out GameObject canvas);
        DialogueTeller teller = Add<DialogueTeller>(g, "DisplayText", text, "TextCanvas", canvas, "sentences", new[] { "Hey.", "Go." });
        GameObject zone = Box("Untriggerer", 6, 0, true);
        // The zone becomes a child of the teller but keeps its world x of 6, since setting parent
        // keeps the world position.
        zone.transform.parent = g.transform;
        Add<Untriggerer>(zone);
        Engine.Frame();

        // Before the tutorial is completed, the prompt stays off even in range.
        MoveTo(player, 3);
        Assert.False(prompt.enabled);
        MoveTo(player, 0);
        status.CompleteTutorial();
        MoveTo(player, 3);
        Assert.True(prompt.enabled);
        // Interact starts the dialogue and takes control; each jump after 0.2 s moves on, and the
        // jump on the last line ends it and hides the canvas.
        player.Interact(Down());
        Assert.False(player.controlable);
        Engine.Run(0.2f);
        Assert.Equal("Hey.", text.text);
        player.OnJump(Down());
        Engine.Run(0.2f);
        Assert.Equal("Go.", text.text);
        player.OnJump(Down());
        Assert.True(player.controlable);
        Assert.False(canvas.activeSelf);

        // After one telling the prompt stays off on re-entry; passing through the untriggerer at 6
        // and back re-arms it.
        MoveTo(player, 0);
        MoveTo(player, 3);
        Assert.False(prompt.enabled);
        MoveTo(player, 6);
        MoveTo(player, 3);
        Assert.True(prompt.enabled);
        player.Interact(Down());
        Assert.True(teller.triggered);
    }

    [Fact]
    public void ItemsAreObtainedAndLightSwitchesPowerTheLights()
    {
        Launcher player = Example.BuildLevel();
        InventoryManager inventory = Add<InventoryManager>(Obj("Inventory"));
        GameObject item = Box("Item", 3, 0, true);
        Add<AudioSource>(item, "clip", new AudioClip("pickup", 0.5f));
        Add<Animation>(item);
        Add<InteractableObject>(item, "hasUI", false, "obtainableItem", true, "itemID", 7);

        GameObject lamp = Obj("Lamp", 9, 5);
        Add<SpriteRenderer>(lamp);
        var light = Add<UnityEngine.Experimental.Rendering.Universal.Light2D>(Obj("Lamp Light", 9, 5));
        PoweredLight powered = Add<PoweredLight>(lamp, "lampLight", light, "lamps", new[] { new Sprite("on"), new Sprite("off") });
        GameObject shermy = Obj("Shermy");
        Add<Animator>(shermy);
        GameObject sw = Box("Switch", 6, 0, true);
        Add<SpriteRenderer>(sw);
        Add<AudioSource>(sw);
        Add<InteractableObject>(sw, "hasUI", false, "lightSwitch", true);
        Add<LightPowerer>(sw, "switches", new[] { new Sprite("up"), new Sprite("down") }, "intensity", 1f, "lights", new System.Collections.Generic.List<PoweredLight> { powered },
            "aSLooped", Add<AudioSource>(sw), "triggersShermy", true, "shermy", Add<Sherman>(shermy));
        Engine.Frame();

        MoveTo(player, 3);
        player.Interact(Down());
        Assert.True(inventory.ContainsItem(7));
        // The pickup clip lasts 0.5 s; Assert.False(item) relies on Object's bool conversion
        // turning false once the item is destroyed.
        Engine.Run(0.6f);
        Assert.False(item);

        MoveTo(player, 6);
        player.Interact(Down());
        Engine.Run(1.2f);
        // The intensity is compared to one decimal place, so any value that rounds to 1.0 passes.
        Assert.Equal(1, light.intensity, 1);
        Assert.True(Printed("Shermy plays ShermyScurryUp"));
        // Leaving the switch's spot is expected to turn the light off at once.
        MoveTo(player, 0);
        Assert.Equal(0, light.intensity);
    }

    [Fact]
    public void TutorialBoxesTypeInTurnAndTheFinaleCompletesTheTutorial()
    {
        Launcher player = Example.BuildLevel();
        GameStatus status = Object.FindObjectOfType<GameStatus>();
        TextMeshProUGUI[] texts = new TextMeshProUGUI[3];
        GameObject[] canvases = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            texts[i] = Text(out canvases[i]);
            // Boxes sit at x 3, 6 and 9, and only the middle one (i == 1) is the finale.
            GameObject box = Box("Box" + i, 3 * (i + 1), 0, true);
            Add<AudioSource>(box);
            Add<TutorialBox>(box, "DisplayText", texts[i], "sentence", "Tip " + i, "TextCanvas", canvases[i], "tutorialFinale", i == 1);
        }
        Engine.Frame();
        MoveTo(player, 3);
        Engine.Run(0.3f);
        Assert.Equal("Tip 0", texts[0].text);
        Assert.False(status.tutorialCompleted);
        // Moving on hides the first box's canvas at once, and the second box, the finale,
        // completes the tutorial.
        MoveTo(player, 6);
        Assert.False(canvases[0].activeSelf);
        Engine.Run(0.3f);
        Assert.Equal("Tip 1", texts[1].text);
        Assert.True(status.tutorialCompleted);
        // Once the tutorial is complete, the third box shows nothing.
        MoveTo(player, 9);
        Assert.False(canvases[2].activeSelf);
        Assert.Equal("", texts[2].text);
    }

    static (StoryDialogueManager, Image, TextMeshProUGUI, Sprite[]) Story()
    {
        Example.Loader();
        GameObject g = Obj("Story");
        Add<AudioSource>(g);
        Add<PlayerInput>(g);
        Image frame = Add<Image>(Obj("Frame"));
        TextMeshProUGUI text = Text(out GameObject canvas);
        Sprite[] frames = { new Sprite("frame 0"), new Sprite("frame 1") };
        var story = Add<StoryDialogueManager>(g, "DisplayText", text, "sentences", new[] { "Once.", "Then." }, "frame", frame, "frames", frames, "TextCanvas", canvas);
        return (story, frame, text, frames);
    }

    [Fact]
    public void StoryTypesEachSentenceOverItsFrameThenLoadsTheMenu()
    {
        Sprite key = new Sprite("key"), pad = new Sprite("pad");
        Image hintImage = HintImage(key, pad);
        var (story, frame, text, frames) = Story();
        Engine.Frame();
        Assert.Equal(key, hintImage.sprite);
        // The frame starts black and by 1.3 s shows frame 0 with red near 1.
        Assert.Equal(Color.black, frame.color);
        Engine.Run(1.3f);
        Assert.Equal("Once.", text.text);
        Assert.Equal(frames[0], frame.sprite);
        Assert.InRange(frame.color.r, 0.95f, 1);
        // Frame 1 is expected by 3.5 s and "Then." by 3.7 s, with the load of Game Select only by
        // 6.9 s.
        Engine.Run(2.2f);
        Assert.Equal(frames[1], frame.sprite);
        Engine.Run(0.2f);
        Assert.Equal("Then.", text.text);
        Assert.False(Printed("loading Game Select"));
        Engine.Run(3.2f);
        Assert.True(Printed("loading Game Select"));

        // Reset clears the first scene so a fresh story can check that Skip loads the menu within
        // 1.1 s.
        Engine.Reset();
        story = Story().Item1;
        Engine.Frame();
        story.Skip();
        Engine.Run(1.1f);
        Assert.True(Printed("loading Game Select"));
    }

    [Fact]
    public void CreditsTypeEachNameThenLoadTheMenu()
    {
        Example.Loader();
        GameObject g = Obj("Credits");
        Add<AudioSource>(g);
        TextMeshProUGUI[] texts = { Add<TextMeshProUGUI>(Obj("Name 0")), Add<TextMeshProUGUI>(Obj("Name 1")) };
        Add<CreditManager>(g, "names", new[] { "Ann", "Bo" }, "TWClips", new[] { new AudioClip("ann", 1), new AudioClip("bo", 1) },
            "typeSpeed", new[] { 0.1f, 0.1f }, "waitTime", new[] { 0.5f, 0.5f }, "displayText", texts);
        // By 0.5 s the first name is complete and the second not begun; by 1.5 s the second is
        // shown, and by 3 s the menu load is printed.
        Engine.Run(0.5f);
        Assert.Equal("Ann", texts[0].text);
        Assert.Equal("", texts[1].text);
        Engine.Run(1);
        Assert.Equal("Bo", texts[1].text);
        Engine.Run(1.5f);
        Assert.True(Printed("loading Game Select"));
    }
}
