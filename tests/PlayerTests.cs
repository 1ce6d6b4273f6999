/*
 * Drives the player through its input callbacks (jump, movement, grab, pause and debug) and checks
 * the physics, stats, UI and saved results. Launch is the shared jump routine. It resets, sets the
 * Inverse preference and builds the level, then holds jump for 0.5 s with a direction added
 * halfway and releases, returning the body's velocity. Later tests cover grabbing and latching,
 * walking, the pause menu, control hints, camera and light zones, and checkpoints through
 * SaveSystem. They also cover the ending chosen from the saved carrier talks and settings stored
 * in PlayerPrefs.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// Inverse is written before the level is built. When groundBody is false, the first
    /// Rigidbody2D found is destroyed, so the launch is made from a block with no body.
    /// </summary>
    static Vector2 Launch(Vector2 move, int inverse = 0, bool groundBody = true)
    {
        Engine.Reset();
        PlayerPrefs.SetInt("Inverse", inverse);
        Launcher player = Example.BuildLevel();
        if (!groundBody) Object.Destroy(Object.FindObjectOfType<Rigidbody2D>());
        // 0.1 s lets the player settle on the ground before jump is pressed.
        Engine.Run(0.1f);
        player.OnJump(Down());
        Engine.Run(0.25f);
        player.OnMovement(Down(move));
        Engine.Run(0.25f);
        player.OnJump(Up());
        Engine.Frame();
        return player.GetComponent<Rigidbody2D>().velocity;
    }

    /// <summary>
    /// Returns the angle in degrees, counterclockwise from +x, so 45 means up and to the right and
    /// 90 means straight up.
    /// </summary>
    static float Angle(Vector2 v) { return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg; }

    [Fact]
    public void LaunchGoesAlongTheHeldDirectionWithThePowerHeld()
    {
        Vector2 v = Launch(new Vector2(1, 0));
        // Holding right gives a launch near 45 degrees at a speed of about 5, and counts one jump.
        Assert.InRange(Angle(v), 40, 50);
        Assert.InRange(v.magnitude, 4.5f, 5.5f);
        Assert.Equal(1, Object.FindObjectOfType<GameStatus>().jumps);

        // Inverse 1 mirrors the launch to about 135 degrees. With no direction held, the launch
        // goes straight up.
        Assert.InRange(Angle(Launch(new Vector2(1, 0), 1)), 130, 140);
        Assert.InRange(Angle(Launch(Vector2.zero)), 89.9f, 90.1f);
        // A block with no body of its own launches the same way.
        Assert.InRange(Angle(Launch(new Vector2(1, 0), 0, false)), 40, 50);
    }

    [Fact]
    public void NoLaunchOffTheGroundAndAFallIsALaunchFromBelowTheLast()
    {
        Launcher player = Example.BuildLevel();
        GameStatus status = Object.FindObjectOfType<GameStatus>();
        Engine.Run(0.1f);
        player.OnJump(Down());
        // Even a short 0.1 s hold still launches.
        Engine.Run(0.1f);
        player.OnJump(Up());
        Engine.Run(0.2f);
        Assert.True(player.launching);
        Assert.Equal(0, status.falls);

        // Landed one unit lower: the body has stopped on the ground.
        Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
        rb.velocity = Vector2.zero;
        // The ground is moved to y -2, so the landing spot is below the launch point. The next
        // launch then counts a fall as well as a jump.
        GameObject.FindObjectOfType<Rigidbody2D>().transform.position = new Vector3(0, -2, 0);
        Engine.Frame();
        Assert.False(player.launching);
        player.OnJump(Down());
        Engine.Run(0.1f);
        player.OnJump(Up());
        Engine.Frame();
        Assert.Equal(2, status.jumps);
        Assert.Equal(1, status.falls);

        // In the air nothing launches.
        rb.velocity = Vector2.zero;
        Engine.Frame();
        Assert.False(player.launching);
        // At y 10 the player is in the air, so pressing and releasing jump changes neither the
        // jump count nor the velocity.
        player.transform.position = new Vector3(0, 10, 0);
        Engine.Run(0.2f);
        player.OnJump(Down());
        Engine.Run(0.1f);
        player.OnJump(Up());
        Engine.Frame();
        Assert.Equal(2, status.jumps);
        Assert.Equal(Vector2.zero, rb.velocity);
    }

    [Fact]
    public void HandsOnAWallGrabThenLatchAndLetGo()
    {
        Launcher player = Example.BuildLevel();
        Grabber[] hands = Object.FindObjectsOfType<Grabber>();
        Engine.Run(0.5f);
        // Ungrab runs first so the hands start out released.
        player.OnUngrab(Down());
        // On the ground the block below is the wall's body; in a shaft high above it there is none.
        foreach (float y in new[] { 0f, 20f })
        {
            player.transform.position = new Vector3(0, y, 0);
            GameObject wall = Box("Wall", 0, y + 0.65f, false, RigidbodyType2D.Static, 10, "Untagged", 3);
            Engine.Frame();
            Assert.False(hands[0].grabbing);

            // Grab attaches both hands through their grab joints. After 0.6 s they latch,
            // switching to fixed joints.
            player.OnGrab(Down());
            Engine.Frame();
            Assert.True(hands[0].grabbing && hands[1].grabbing);
            Assert.True(hands[0].grabJoint.enabled);
            Engine.Run(0.6f);
            Assert.True(player.latching);
            Assert.True(hands[0].grabFixedJoint.enabled && hands[1].grabFixedJoint.enabled);
            Assert.False(hands[0].grabJoint.enabled || hands[1].grabJoint.enabled);

            // Ungrab clears grabbing on both hands and on the player, and disables the fixed
            // joints, all without waiting a frame.
            player.OnUngrab(Down());
            Assert.False(hands[0].grabbing || hands[1].grabbing || player.grabbing);
            Assert.False(hands[0].grabFixedJoint.enabled || hands[1].grabFixedJoint.enabled);
            Object.Destroy(wall);
        }

        // A hand torn away during the latch wait: one hand holds, so there is no latch.
        player.transform.position = Vector3.zero;
        Box("Wall", 0, 0.65f, false, RigidbodyType2D.Static, 10, "Untagged", 3);
        Engine.Frame();
        player.OnGrab(Down());
        Engine.Frame();
        // The left hand is pulled 5 units away during the wait and loses its grab.
        hands[0].transform.position = new Vector3(-5, 0, 0);
        Engine.Run(0.6f);
        Assert.False(hands[0].grabbing);
        Assert.False(player.latching);
    }

    [Fact]
    public void OneHandThatNeverLatchesLetsGoWhenTheGrabTimerEnds()
    {
        Launcher player = Example.BuildLevel();
        Engine.Run(0.5f);
        player.OnUngrab(Down());
        // A short wall at x 0.95, which only the right hand is expected to reach.
        Box("Wall", 0.95f, 0, false, RigidbodyType2D.Static, 10, "Untagged", 0.4f);
        Engine.Frame();
        player.OnGrab(Down());
        Engine.Run(0.2f);
        Grabber right = Object.FindObjectsOfType<Grabber>()[1];
        Assert.True(right.grabbing && player.grabTimerActive);
        // The hand is still holding at 4.2 s, and by 5.2 s the grab timer has made it let go.
        Engine.Run(4);
        Assert.True(right.grabbing);
        Engine.Run(1);
        Assert.False(right.grabbing || player.grabbing);
    }

    [Fact]
    public void WalkingMovesTheBodyAndTheHands()
    {
        Launcher player = Example.BuildLevel();
        Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
        Grabber hand = Object.FindObjectOfType<Grabber>();
        Engine.Run(0.1f);
        // The hand's rest position is taken before walking, to show that walking moves it and
        // stopping puts it back.
        Vector3 rest = hand.transform.localPosition;
        player.OnMovement(Down(new Vector2(1, 0)));
        Engine.Run(0.1f);
        Assert.True(player.walking);
        // Walking sets the velocity's x to exactly 1, and releasing the input sets it back to 0.
        Assert.Equal(1, rb.velocity.x);
        Assert.NotEqual(rest, hand.transform.localPosition);

        player.OnMovement(Up(Vector2.zero));
        Engine.Frame();
        Assert.Equal(0, rb.velocity.x);
        Assert.Equal(rest, hand.transform.localPosition);

        // On ice the push is a force, so the body speeds up over frames.
        GameObject.FindObjectOfType<Rigidbody2D>().tag = "ice";
        player.OnMovement(Down(new Vector2(-1, 0)));
        Engine.Frame();
        Assert.InRange(rb.velocity.x, -0.9f, -0.1f);
    }

    [Fact]
    public void PauseShowsTheStatsAndSettingsAndStopsTimeAndDebugToggles()
    {
        // Stored settings are written before the level is built, so the pause menu sliders show
        // them.
        PlayerPrefs.SetFloat("volume", 0.7f);
        PlayerPrefs.SetFloat("textSpeed", 0.05f);
        Launcher player = Example.BuildLevel();
        Engine.Run(0.1f);
        GameStatus status = Object.FindObjectOfType<GameStatus>();
        status.AddJump();
        status.AddJump();
        status.AddFall();
        UIManager ui = Object.FindObjectOfType<UIManager>();
        GameObject menu = Get<GameObject>(ui, "menu");

        player.OnPause(Down());
        Engine.Frame();
        Assert.True(menu.activeSelf);
        // Pause stops time and fills the stats texts from GameStatus: two jumps and one fall.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("2 Jumps", Get<TextMeshProUGUI>(ui, "jumpsText").text);
        Assert.Equal("1 Falls", Get<TextMeshProUGUI>(ui, "fallsText").text);
        Assert.Equal(0.7f, Object.FindObjectOfType<SetVolume>().GetComponent<Slider>().value);
        Assert.Equal(0.05f, Object.FindObjectOfType<TextSpeedSlider>().GetComponent<Slider>().value);
        // Disabling ControlMenu brings timeScale back to 1.
        menu.GetComponent<ControlMenu>().enabled = false;
        Assert.Equal(1, Time.timeScale);

        player.OnPause(Down());
        Engine.Frame();
        Assert.False(menu.activeSelf);
        Assert.Equal(1, Time.timeScale);

        GameObject debug = Get<GameObject>(ui, "debug");
        // Debug toggles its panel on each press, with no frame needed in between.
        player.OnDebug(Down());
        Assert.True(debug.activeSelf);
        player.OnDebug(Down());
        Assert.False(debug.activeSelf);
    }

    [Fact]
    public void ControlSchemeSetsTheHintImages()
    {
        Launcher player = Example.BuildLevel();
        Sprite key = new Sprite("key"), pad = new Sprite("pad");
        Image image = HintImage(key, pad);
        Image hidden = HintImage(key, pad);
        // The inactive image misses the scheme change, yet shows the gamepad sprite as soon as it
        // is activated.
        hidden.gameObject.SetActive(false);
        Engine.Frame();
        Assert.Equal(key, image.sprite);
        player.GetComponent<PlayerInput>().currentControlScheme = "Gamepad";
        Engine.Frame();
        Assert.Equal(pad, image.sprite);
        hidden.gameObject.SetActive(true);
        Assert.Equal(pad, hidden.sprite);
        player.GetComponent<PlayerInput>().currentControlScheme = "Keyboard";
        Engine.Frame();
        Assert.Equal(key, image.sprite);
    }

    [Fact]
    public void CameraZonesAndTheF12Collapse()
    {
        Launcher player = Example.BuildLevel();
        Add<CameraTrigger>(Box("Fixed Zone", 3, 0, true), "camPos", new Vector3(5, 5, -20));
        Add<CameraTrigger>(Box("Follow Zone", 6, 0, true), "camPos", new Vector3(1, 2, -10), "follow", true, "lockX", true);
        Add<ActualDeath>(Obj("Collapse"));
        Transform cam = Camera.main.transform;
        Engine.Run(0.1f);
        // The camera starts level with the player at z -10.
        Assert.True(new Vector3(0, 0, -10) == cam.position);

        player.transform.position = new Vector3(3, 0, 0);
        Engine.Run(0.1f);
        // The fixed zone puts the camera exactly at its camPos.
        Assert.Equal(new Vector3(5, 5, -20), cam.position);

        player.transform.position = new Vector3(6, 0, 0);
        Engine.Run(0.1f);
        Assert.Equal(new Vector3(1, 2, -10), cam.position);

        // F12 runs ActualDeath. The camera pulls back to (-20,20,-70), and the ground body becomes
        // dynamic on layer 0.
        Input.PressKey(KeyCode.F12);
        Engine.Frame();
        Assert.Equal(new Vector3(-20, 20, -70), cam.position);
        Rigidbody2D ground = GameObject.FindObjectOfType<Rigidbody2D>();
        Assert.Equal(RigidbodyType2D.Dynamic, ground.bodyType);
        Assert.Equal(0, ground.gameObject.layer);
    }

    [Fact]
    public void LightZoneSetsThePlayerLight()
    {
        Launcher player = Example.BuildLevel();
        // The light zone copies playerLight into the player's Light2D intensity, and the x and y
        // of radius into its inner and outer radii.
        Add<PlayerLightSetter>(Box("Light Zone", 3, 0, true), "playerLight", 0.4f, "radius", new Vector2(1, 5));
        Engine.Frame();
        player.transform.position = new Vector3(3, 0, 0);
        Engine.Frame();
        var light = player.GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.Light2D>();
        Assert.Equal(0.4f, light.intensity);
        Assert.Equal(1, light.pointLightInnerRadius);
        Assert.Equal(5, light.pointLightOuterRadius);
    }

    [Fact]
    public void ControlDebugBrightensHeldInputs()
    {
        Launcher player = Example.BuildLevel();
        GameObject g = Obj("Controls");
        Image[] icons = { Add<Image>(Obj("z")), Add<Image>(Obj("x")), Add<Image>(Obj("c")), Add<Image>(Obj("left")), Add<Image>(Obj("right")) };
        Add<ControlDebug>(g, "z", icons[0], "x", icons[1], "c", icons[2], "left", icons[3], "right", icons[4]);
        Engine.Frame();
        player.OnJump(Down());
        player.OnGrab(Down());
        player.OnMovement(Down(new Vector2(-1, 0)));
        Engine.Frame();
        // The alphas follow the icon order z, x, c, left, right, with 0.75 for a held input and
        // 0.25 otherwise. Jump lights z, grab lights x, and moving left lights left.
        Assert.Equal(new[] { 0.75f, 0.75f, 0.25f, 0.75f, 0.25f }, System.Array.ConvertAll(icons, i => i.color.a));
        player.OnJump(Up());
        player.OnGrab(Up());
        // Once jump and grab are released, ungrab lights c and moving right lights right.
        player.OnUngrab(Down());
        player.OnMovement(Down(new Vector2(1, 0)));
        Engine.Frame();
        Assert.Equal(new[] { 0.25f, 0.25f, 0.75f, 0.25f, 0.75f }, System.Array.ConvertAll(icons, i => i.color.a));
    }

    [Fact]
    public void CheckpointBellSavesAndTheLevelContinuesFromIt()
    {
        Launcher player = Example.BuildLevel();
        CarrierScene(-5, "Hi.");
        GameObject bell = Box("Bell", 5, 0, false);
        Add<SpringJoint2D>(bell);
        AudioSource chime = Add<AudioSource>(bell, "clip", new AudioClip("chime", 1));
        Add<PhysicalBell>(bell, "springJoint", bell.GetComponent<SpringJoint2D>(), "audioSource", chime);
        Engine.Run(0.1f);
        GameStatus status = Object.FindObjectOfType<GameStatus>();
        // Progress 4 and carrier talk 0 are the state to be saved. The jump from (2,-1) is the one
        // jump that gets saved.
        status.SetProgress(4);
        status.cInted(0);
        player.transform.position = new Vector3(2, -1, 0);
        Engine.Frame();
        player.OnJump(Down());
        player.OnJump(Up());
        // Touching the bell at x 5 rings it and writes the save file.
        player.transform.position = new Vector3(5, 0, 0);
        Engine.Frame();
        Assert.True(Printed("Bell plays chime"));
        Assert.True(SaveSystem.fileExists());

        // A fresh scene loads from the save: the player is back at (2,-1), with progress 4, one
        // jump and no falls.
        Engine.Reset();
        player = Example.BuildLevel();
        DialogueManager carrier = CarrierScene(-5, "Hi.");
        Engine.Run(0.1f);
        status = Object.FindObjectOfType<GameStatus>();
        Assert.True(new Vector3(2, -1, 0) == player.transform.position);
        Assert.Equal(4, status.progress);
        Assert.Equal((1, 0), (status.jumps, status.falls));
        // A launch from where Continue put the player is no fall.
        player.OnJump(Down());
        Engine.Run(0.1f);
        player.OnJump(Up());
        Engine.Frame();
        Assert.Equal((2, 0), (status.jumps, status.falls));
        // With progress restored, the carrier dialogue starts inactive and the door starts open.
        Assert.False(carrier.gameObject.activeSelf);
        Assert.True(Object.FindObjectOfType<SwingingDoor>().open);

        LoadMenu();
        Assert.True(Object.FindObjectOfType<ContinueButton>().GetComponent<Button>().interactable);
        // NewGame deletes the save, so Continue is no longer interactable.
        Object.FindObjectOfType<NewGameButton>().NewGame();
        Assert.False(SaveSystem.fileExists());
        LoadMenu();
        Assert.False(Object.FindObjectOfType<ContinueButton>().GetComponent<Button>().interactable);
    }

    /// <summary>
    /// Registers the menu builder under Game Select, loads it through SceneManager, and runs a
    /// frame so the buttons pick up the save state.
    /// </summary>
    static void LoadMenu()
    {
        Engine.RegisterScene("Game Select", Example.BuildMenu);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game Select");
        Engine.Frame();
    }

    /// <summary>
    /// Builds a level with a termination trigger and registers a Carrier scene whose builder stores
    /// its good and bad renderers in sprites. The lambda reassigns the captured variable, so once
    /// that scene has loaded the returned array holds its renderers.
    /// </summary>
    static SpriteRenderer[] Ending(bool talked)
    {
        SpriteRenderer[] sprites = new SpriteRenderer[2];
        Engine.Reset();
        Launcher player = Example.BuildLevel();
        Add<TerminationStarter>(Box("End", 3, 0, true));
        Add<DarknessFilter>(Obj("Darkness")).gameObject.AddComponent<SpriteRenderer>();
        Engine.RegisterScene("Carrier", () =>
        {
            sprites = new[] { Add<SpriteRenderer>(Obj("Good")), Add<SpriteRenderer>(Obj("Bad")) };
            GameObject end = Obj("Ending");
            Add<SpriteRenderer>(end);
            Add<DemoTerminator>(end, "goodSprite", sprites[0], "badSprite", sprites[1], "fadeInSpeed", 1f, "fadeOutSpeed", 1f);
        });
        Engine.Frame();
        // Talking to carriers 0 and 1 is the condition the good ending is checked against.
        if (talked)
        {
            Object.FindObjectOfType<GameStatus>().cInted(0);
            Object.FindObjectOfType<GameStatus>().cInted(1);
        }
        player.transform.position = new Vector3(3, 0, 0);
        // The Carrier scene has not loaded after 13 s. By 43 s the application has quit and the
        // save has been deleted.
        Engine.Run(13);
        Assert.False(Printed("loading Carrier"));
        Engine.Run(30);
        Assert.True(Printed("[application] quit"));
        Assert.False(SaveSystem.fileExists());
        return sprites;
    }

    [Fact]
    public void EndingShowsGoodOrBadFromTheSavedCarriers()
    {
        SpriteRenderer[] sprites = Ending(true);
        // With both talks, only the good sprite is enabled. With neither, only the bad sprite is.
        Assert.True(sprites[0].enabled && !sprites[1].enabled);
        sprites = Ending(false);
        Assert.True(!sprites[0].enabled && sprites[1].enabled);
    }

    [Fact]
    public void SettingsAreStoredAndRelayed()
    {
        Example.BuildLevel();
        DialogueManager manager = CarrierScene(-5, "Hi.");
        TutorialBox box = Add<TutorialBox>(Obj("Box"), "TextCanvas", Obj("Box Canvas"));
        DialogueTeller teller = Add<DialogueTeller>(Obj("Teller"), "TextCanvas", Obj("Teller Canvas"));
        Slider volume = Add<Slider>(Obj("Volume"));
        SetVolume setVolume = Add<SetVolume>(volume.gameObject);
        // The listeners are wired up in code here, in the same way a UI event would call them.
        volume.onValueChanged.AddListener(setVolume.SetLevel);
        Slider speed = Add<Slider>(Obj("Speed"));
        TextSpeedSlider setSpeed = Add<TextSpeedSlider>(speed.gameObject);
        speed.onValueChanged.AddListener(v => setSpeed.SetDialogueSpeed());
        Toggle toggle = Add<Toggle>(Obj("Inverse"));
        InverseToggle inverse = Add<InverseToggle>(toggle.gameObject);
        toggle.onValueChanged.AddListener(v => inverse.setInverse());
        Engine.Frame();

        volume.value = 0.5f;
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("volume"));
        Get<AudioMixer>(Object.FindObjectOfType<GameStatus>(), "mixer").GetFloat("volume", out float db);
        // A slider value of 0.5 sets the mixer to about -6.02 dB, which is 20·log10(0.5).
        Assert.InRange(db, -6.1f, -6.0f);
        GameObject shown = Obj("Shown");
        Slider shownSlider = Add<Slider>(shown);
        Add<SetSlider>(shown);
        // A new SetSlider shows the stored volume.
        Assert.Equal(0.5f, shownSlider.value);

        speed.value = 0.1f;
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("textSpeed"));
        // The text speed is copied into the dialogue manager, the tutorial box and the teller
        // alike.
        Assert.Equal(0.1f, Get<float>(manager, "typeSpeed"));
        Assert.Equal(0.1f, Get<float>(box, "typeSpeed"));
        Assert.Equal(0.1f, Get<float>(teller, "typeSpeed"));

        toggle.isOn = true;
        Assert.Equal(1, PlayerPrefs.GetInt("Inverse"));
        Toggle shownToggle = Add<Toggle>(Obj("Shown Toggle"));
        Add<InverseToggle>(shownToggle.gameObject);
        // A new InverseToggle reads the stored 1 and shows its toggle as on.
        Engine.Frame();
        Assert.True(shownToggle.isOn);
    }
}
