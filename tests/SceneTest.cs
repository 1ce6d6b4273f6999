using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scene with the stand-in's host calls (the example's builders among them),
/// in a fresh engine with its own save folder.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
    }

    public void Dispose()
    {
        Directory.Delete(Application.persistentDataPath, true);
    }

    protected static InputAction.CallbackContext Down(object value = null) { return Example.Press(InputActionPhase.Started, value ?? true); }
    protected static InputAction.CallbackContext Up(object value = null) { return Example.Press(InputActionPhase.Canceled, value ?? false); }
    protected static GameObject Obj(string name, float x = 0, float y = 0, int layer = 0, string tag = "Untagged") { return Example.Obj(name, x, y, null, layer, tag); }
    protected static T Add<T>(GameObject g, params object[] fields) where T : Component, new() { return Example.Add<T>(g, fields); }

    /// <summary>Puts the player there and runs a frame, so its contacts are seen.</summary>
    protected static void MoveTo(Launcher player, float x, float y = 0)
    {
        player.transform.position = new Vector3(x, y, 0);
        Engine.Frame();
    }

    /// <summary>A control hint with its keyboard and gamepad images.</summary>
    protected static UnityEngine.UI.Image HintImage(Sprite keyboard, Sprite gamepad)
    {
        GameObject g = Obj("Hint");
        var image = Add<UnityEngine.UI.Image>(g);
        Add<Hint>(g, "hintImages", new[] { keyboard, gamepad });
        return image;
    }

    /// <summary>A box collider, a trigger or solid, with a body of the given type or none.</summary>
    protected static GameObject Box(string name, float x, float y, bool trigger, RigidbodyType2D? body = null, int layer = 0, string tag = "Untagged", float w = 1, float h = 1)
    {
        GameObject g = Obj(name, x, y, layer, tag);
        if (body.HasValue) Add<Rigidbody2D>(g, "bodyType", body.Value);
        Add<BoxCollider2D>(g, "isTrigger", trigger, "size", new Vector2(w, h));
        return g;
    }

    /// <summary>Carrier 0 with its dialogue, which opens a door and starts a platform when it ends.</summary>
    protected static DialogueManager CarrierScene(float x, params string[] sentences)
    {
        GameObject canvas = Obj("Text Canvas");
        TMPro.TextMeshProUGUI text = Add<TMPro.TextMeshProUGUI>(canvas);
        GameObject door = Obj("Door", x + 3, 0);
        Add<SwingingDoor>(door, "hinge", door.transform, "openSpeed", 90f, "closeSpeed", -90f, "openAngle", 90f);
        GameObject platform = Obj("Platform", x, 3);
        Add<Alternator>(platform, "startingPos", new Vector3(x, 3, 0), "endingPos", new Vector3(x, 6, 0), "speed", 2f, "enabled", false);
        GameObject carrier = Box("Carrier", x, 0, true);
        Add<Animator>(carrier);
        Add<AudioSource>(carrier);
        GameObject body = Obj("Carrier Body");
        body.SetActive(false);
        Add<Carrier>(carrier, "body", body);
        return Add<DialogueManager>(carrier, "DisplayText", text, "sentences", sentences, "TextCanvas", canvas, "post", "carrier0", "postObject", new[] { carrier, door, platform });
    }

    protected static T Get<T>(Component c, string field)
    {
        for (Type t = c.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(c);
        }
        throw new ArgumentException(field);
    }

    protected static bool Printed(string text) { return Engine.Printed.Any(l => l.Contains(text)); }
    protected static int Count(string text) { return Engine.Printed.Count(l => l.Contains(text)); }
}
