/*
 * Checks the menu and UI pieces. These are scene loading through the exit transition, the
 * transition's clips, button selection, a dropdown sample and the TextMeshPro input validators.
 * The power meters and tutorial sliders that the player drives are checked too. Scenes come from
 * Example.Loader or Example.BuildLevel, and Engine.Reset clears the previous scene wherever one
 * test builds more than one. Meter builds the level plus a slider carrying the meter component, so
 * the two meter tests share that setup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void SceneLoaderPlaysTheExitTransitionThenLoads()
    {
        // Each pair couples a loader method with the scene name it is expected to load.
        foreach (var (load, scene) in new (System.Action<SceneLoader>, string)[] {
            (l => l.LoadGame(), "Game 0"), (l => l.LoadWimpyMode(), "Game (Easy)"), (l => l.LoadStory(), "Opening Story"), (l => l.LoadSelect(), "Game Select") })
        {
            Engine.Reset();
            SceneLoader loader = Example.Loader();
            Engine.Frame();
            load(loader);
            Assert.True(Printed("Transition plays Exit"));
            // The exit transition lasts 1 s, as GetExitTransTime shows below. So nothing has
            // loaded at 0.9 s, and the scene has loaded by 1.1 s.
            Engine.Run(0.9f);
            Assert.False(Printed("[scene] loading"));
            Engine.Run(0.2f);
            Assert.True(Printed("[scene] loading " + scene));
        }

        // TerminateDemo and QuitGame are checked with no time run in between, so they act without
        // waiting for a transition.
        Example.Loader().TerminateDemo();
        Assert.True(Printed("[scene] loading Carrier"));
        Example.Loader().QuitGame();
        Assert.True(Printed("[application] quit"));

        Engine.Reset();
        Example.Loader();
        QuitButton quit = Add<QuitButton>(Obj("Quit"));
        Engine.Frame();
        // QuitButton returns to Game Select after the same 1 s exit transition.
        quit.Quit();
        Engine.Run(1.1f);
        Assert.True(Printed("[scene] loading Game Select"));

        // With no transition in the scene the load comes at once.
        Engine.Reset();
        Add<SceneLoader>(Obj("Plain Loader")).LoadSelect();
        Engine.Frame();
        Assert.True(Printed("[scene] loading Game Select"));
    }

    [Fact]
    public void TransitionPlaysItsClipsAndClack()
    {
        Example.Loader();
        Transition t = Object.FindObjectOfType<Transition>();
        Engine.Frame();
        Assert.True(Printed("Transition plays Enter"));
        t.PlayExitTransition();
        Assert.True(Printed("Transition plays Exit"));
        Assert.Equal(1, t.GetExitTransTime());
        t.playClack(0.5f);
        Assert.True(Printed("Transition plays clack at volume 0.5"));
    }

    [Fact]
    public void ButtonSelectorMovesBetweenInteractableButtonsAndClicks()
    {
        // The buttons stand at y 0, 50 and 100. Two presses up move the selection from 0 to 2, and
        // the marker goes to x -100 beside the chosen button at y 100.
        Button[] buttons = new Button[3];
        for (int i = 0; i < 3; i++) buttons[i] = Add<Button>(Obj("Button " + i, 0, i * 50));
        bool clicked = false;
        buttons[1].onClick.AddListener(() => clicked = true);
        Image marker = Add<Image>(Obj("Marker"));
        ButtonSelector selector = Add<ButtonSelector>(Obj("Selector"), "buttons", buttons, "selectImage", marker);
        Engine.Frame();

        selector.OnControl(Down(new Vector2(0, 1)));
        selector.OnControl(Down(new Vector2(0, 1)));
        Assert.Equal(2, selector.selectedButton);
        Assert.True(new Vector3(-100, 100, 0) == marker.transform.position);
        // Down moves the selection to 1. With button 0 made non-interactable, the next press down
        // stays on 1.
        selector.OnControl(Down(new Vector2(0, -1)));
        buttons[0].interactable = false;
        selector.OnControl(Down(new Vector2(0, -1)));
        Assert.Equal(1, selector.selectedButton);
        // Select clicks the chosen button, whose listener sets clicked.
        selector.OnSelect(Down());
        Assert.True(clicked);
    }

    [Fact]
    public void DropdownSampleShowsBothValuesOrTheError()
    {
        TMP_Dropdown windowed = Add<TMP_Dropdown>(Obj("Windowed")), resolution = Add<TMP_Dropdown>(Obj("Resolution"));
        TextMeshProUGUI text = Add<TextMeshProUGUI>(Obj("Text"));
        DropdownSample sample = Add<DropdownSample>(Obj("Sample"), "text", text, "dropdownWithoutPlaceholder", windowed, "dropdownWithPlaceholder", resolution);
        // Both values are printed on one line. A value of -1 on the placeholder dropdown counts as
        // no selection and shows the error instead.
        windowed.value = 1;
        resolution.value = 2;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n1 - 2", text.text);
        resolution.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
    }

    [Fact]
    public void ValidatorsLetThroughDigitsAndFormatPhoneNumbers()
    {
        var digits = ScriptableObject.CreateInstance<TMPro.TMP_DigitValidator>();
        string text = "1";
        int pos = 1;
        // Validate returns an accepted character, appends it and moves the caret on. For a refused
        // character it returns char 0 and leaves the text and caret unchanged.
        Assert.Equal('2', digits.Validate(ref text, ref pos, '2'));
        Assert.Equal((char)0, digits.Validate(ref text, ref pos, 'x'));
        Assert.Equal(("12", 2), (text, pos));

        var phone = ScriptableObject.CreateInstance<TMPro.TMP_PhoneNumberValidator>();
        text = "";
        // Ten digits typed one by one are formatted as (123) 456-7890, with the caret at 14, the
        // string's length. A letter is refused.
        foreach (char c in "1234567890") phone.Validate(ref text, ref pos, c);
        Assert.Equal(("(123) 456-7890", 14), (text, pos));
        Assert.Equal((char)0, phone.Validate(ref text, ref pos, 'a'));
    }

    /// <summary>
    /// Shared setup for the meter components. It builds the level and runs a frame, then puts a
    /// Slider and a T on one object, giving T the player, a max spot and a turn rate of 90 degrees
    /// per second.
    /// </summary>
    static (Launcher, Slider) Meter<T>() where T : MonoBehaviour, new()
    {
        Launcher player = Example.BuildLevel();
        Engine.Frame();
        GameObject g = Obj("Meter");
        Slider slider = Add<Slider>(g);
        Add<T>(g, "player", player.gameObject, "maxSpot", Obj("Max Spot"), "rotateSpeed", 90f);
        Engine.Frame();
        return (player, slider);
    }

    [Fact]
    public void HitSliderSweepsOnceAndEndsTheLaunchPhase()
    {
        var (player, slider) = Meter<HitSlider>();
        HitSlider hit = Object.FindObjectOfType<HitSlider>();
        // Fire1 starts the launch phase, and calling StartAiming during that phase leaves aiming
        // false.
        Input.PressButton("Fire1");
        Engine.Frame();
        Assert.True(hit.startingLaunch);
        hit.StartAiming();
        Assert.False(hit.aiming);
        // The slider sweeps up to about 1 in 0.5 s and back to 0 by 1.1 s. That ends the launch
        // phase, so aiming can then start.
        Engine.Run(0.5f);
        Assert.InRange(slider.value, 0.95f, 1);
        Engine.Run(0.6f);
        Assert.Equal(0, slider.value);
        Assert.False(hit.startingLaunch);
        hit.StartAiming();
        Assert.True(hit.aiming);

        // Two presses 0.2 s apart end both phases, and the slider stays at 0.
        Input.PressButton("Fire1");
        Engine.Run(0.2f);
        Input.PressButton("Fire1");
        Engine.Frame();
        Assert.False(hit.startingLaunch || hit.aiming);
        Engine.Run(0.3f);
        Assert.Equal(0, slider.value);
    }

    [Fact]
    public void LaunchSliderSwingsAndFireLaunches()
    {
        var (player, slider) = Meter<LaunchSlider>();
        float max = 0;
        // Over 80 frames the slider reaches 1 and then swings back to somewhere between 0.5 and
        // 0.9.
        for (int i = 0; i < 80; i++)
        {
            Engine.Frame();
            max = System.Math.Max(max, slider.value);
        }
        Assert.Equal(1, max);
        Assert.InRange(slider.value, 0.5f, 0.9f);
        Input.SetAxis("Horizontal", 1);
        Engine.Frame();
        // Right input turns the slider clockwise. One frame gives -1.5 degrees, which eulerAngles
        // reads back as 358.5 in the range 0 to 360.
        Assert.Equal(358.5f, slider.transform.eulerAngles.z, 2);
        Input.SetAxis("Fire1", 1);
        Engine.Frame();
        // Fire1 launches the player and resets the slider's rotation to 0.
        Assert.True(player.launching);
        Assert.Equal(0, slider.transform.eulerAngles.z);
    }

    [Fact]
    public void TutorialArrowAndAreaShowTheChargeAndAimWhileJumpIsHeld()
    {
        Launcher player = Example.BuildLevel();
        Slider arrowSlider = Add<Slider>(Obj("Arrow")), areaSlider = Add<Slider>(Obj("Area"));
        Add<TutorialArrow>(arrowSlider.gameObject);
        Add<TutorialArea>(areaSlider.gameObject);
        Engine.Run(0.1f);
        // Jump is held for 0.5 s, with right pressed for the last 0.25 s. Both tutorial sliders
        // should then show about half charge at an angle between 220 and 230 degrees.
        player.OnJump(Down());
        Engine.Run(0.25f);
        player.OnMovement(Down(new Vector2(1, 0)));
        Engine.Run(0.25f);
        foreach (Slider slider in new[] { arrowSlider, areaSlider })
        {
            Assert.InRange(slider.value, 0.45f, 0.55f);
            Assert.InRange(slider.transform.eulerAngles.z, 220, 230);
        }
    }
}
