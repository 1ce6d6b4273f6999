using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Experimental.Rendering.Universal;

/// <summary>
/// Does the engine's part with the stand-in in stubs/UnityEngine: builds the menu and the level in
/// code, as their scene files would, then plays a short script of input as a player would give it.
/// </summary>
public static class Example
{
    public static void Main()
    {
        Engine.Reset();
        Engine.RegisterScene("Game Select", BuildMenu);
        Engine.RegisterScene("Game 0", () => BuildLevel());
        SceneManager.LoadScene("Game Select");
        Engine.Run(0.5f);

        Debug.Log("> click New Game");
        Object.FindObjectOfType<NewGameButton>().GetComponent<Button>().onClick.Invoke();
        Engine.Run(1.5f);

        Launcher player = Object.FindObjectOfType<Launcher>();
        Debug.Log("> hold jump for half a second, with right held for its second half");
        player.OnJump(Press(InputActionPhase.Started, true));
        Engine.Run(0.25f);
        player.OnMovement(Press(InputActionPhase.Started, new Vector2(1, 0)));
        Engine.Run(0.25f);
        player.OnJump(Press(InputActionPhase.Canceled, false));
        player.OnMovement(Press(InputActionPhase.Canceled, Vector2.zero));
        Engine.Run(0.5f);

        Debug.Log("> open the pause menu and close it");
        player.OnPause(Press(InputActionPhase.Started, true));
        Engine.Run(0.5f);
        Debug.Log("Time scale while paused: " + Time.timeScale);
        player.OnPause(Press(InputActionPhase.Started, true));
        Engine.Run(0.5f);

        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Debug.Log("Player at " + player.transform.position + ", velocity " + body.velocity + ", jumps " + Object.FindObjectOfType<GameStatus>().jumps);
    }

    public static InputAction.CallbackContext Press(InputActionPhase phase, object value)
    {
        return new InputAction.CallbackContext(phase, value);
    }

    public static GameObject Obj(string name, float x, float y, Transform parent = null, int layer = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { layer = layer, tag = tag };
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>Adds a component and sets its serialized fields, given as name and value pairs.</summary>
    public static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    /// <summary>A Transition with an Animator and its clips, and a SceneLoader that uses it.</summary>
    public static SceneLoader Loader()
    {
        GameObject t = Obj("Transition", 0, 0);
        Add<AudioSource>(t);
        Animator animator = Add<Animator>(t);
        Add<Transition>(t, "entryTansition", new AnimationClip("Enter", 1), "exitTransition", new AnimationClip("Exit", 1), "clackClip", new AudioClip("clack", 0.1f));
        return Add<SceneLoader>(Obj("Scene Loader", 0, 0), "transitionAnimation", animator);
    }

    public static void BuildMenu()
    {
        SceneLoader loader = Loader();
        GameObject cont = Obj("Continue", 0, 0);
        Add<Button>(cont);
        Add<ContinueButton>(cont);
        GameObject newGame = Obj("New Game", 0, -1);
        Button button = Add<Button>(newGame);
        NewGameButton newGameButton = Add<NewGameButton>(newGame);
        button.onClick.AddListener(newGameButton.NewGame);
        button.onClick.AddListener(loader.LoadGame);
    }

    /// <summary>The level: its status, the player standing on a ground block, the camera and the UI.</summary>
    public static Launcher BuildLevel()
    {
        Add<GameStatus>(Obj("Game Status", 0, 0), "mixer", new AudioMixer());
        Loader();

        GameObject ground = Obj("Ground", 0, -1, null, 10);
        ground.transform.localScale = new Vector3(20, 1, 1);
        Add<Rigidbody2D>(ground, "bodyType", RigidbodyType2D.Static);
        Add<BoxCollider2D>(ground);

        GameObject body = Obj("Player", 0, 0, null, 8, "player");
        Add<Rigidbody2D>(body);
        Add<BoxCollider2D>(body);
        Add<PlayerInput>(body);
        Add<AudioSource>(body);
        GameObject head = Obj("Head", 0, 0, body.transform);
        Add<SpriteRenderer>(head);
        Add<Light2D>(Obj("Player Light", 0, 0, body.transform));
        Grabber left = Hand("Left Hand", -0.6f, body.transform);
        Grabber right = Hand("Right Hand", 0.6f, body.transform);
        Launcher player = Add<Launcher>(body, "player", body, "hand", left, "realHand", left.gameObject, "hand1", right,
            "realHand1", right.gameObject, "head", head,
            "thudClip", new AudioClip("thud", 0.3f), "grabClip", new AudioClip("grab", 0.2f),
            "jumpClip", new AudioClip("jump", 0.3f), "crunchClip", new AudioClip("crunch", 0.4f),
            "leftArmJoint", Add<HingeJoint2D>(left.gameObject), "leftHandJoint", Add<HingeJoint2D>(left.gameObject),
            "rightArmJoint", Add<HingeJoint2D>(right.gameObject), "rightHandJoint", Add<HingeJoint2D>(right.gameObject),
            "neutralFace", new Sprite("neutral face"), "angryFace", new Sprite("angry face"), "happyFace", new Sprite("happy face"));

        GameObject cam = Obj("Main Camera", 0, 0, null, 0, "MainCamera");
        cam.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(cam);
        Add<FollowPlayer>(cam);

        GameObject menu = Obj("Menu", 0, 0);
        Add<ControlMenu>(menu);
        Add<SetVolume>(Slider("Volume Slider", menu), "mixer", new AudioMixer());
        Add<TextSpeedSlider>(Slider("Text Speed Slider", menu));
        TextMeshProUGUI jumps = Add<TextMeshProUGUI>(Obj("Jumps Text", 0, 0, menu.transform));
        TextMeshProUGUI falls = Add<TextMeshProUGUI>(Obj("Falls Text", 0, 0, menu.transform));
        Add<UIManager>(Obj("UI Manager", 0, 0), "menu", menu, "debug", Obj("Debug Panel", 0, 0), "jumpsText", jumps, "fallsText", falls);
        return player;
    }

    static GameObject Slider(string name, GameObject panel)
    {
        GameObject g = Obj(name, 0, 0, panel.transform);
        Add<Slider>(g);
        return g;
    }

    static Grabber Hand(string name, float x, Transform body)
    {
        GameObject g = Obj(name, x, 0, body);
        Rigidbody2D rb = Add<Rigidbody2D>(g);
        BoxCollider2D collider = Add<BoxCollider2D>(g, "size", new Vector2(0.3f, 0.3f));
        HingeJoint2D grabJoint = Add<HingeJoint2D>(g, "enabled", false);
        FixedJoint2D fixedJoint = Add<FixedJoint2D>(g, "enabled", false);
        return Add<Grabber>(g, "hand", g, "rb", rb, "collider", collider, "grabJoint", grabJoint, "grabFixedJoint", fixedJoint);
    }
}
