/*
 * Exercises the level's scripted objects (moving platforms, breaking blocks, chains, doors,
 * triggers, sounds, lights and critters), each in a scene built through the SceneTest helpers.
 * Each test places objects with Obj, Box and Add, sets their serialized fields by name, and then
 * advances simulated time with Engine.Frame and Engine.Run. It then checks positions, renderer
 * state, and printed messages through Printed and Count. Tests that need the player call Level
 * first. Level stores the built Launcher in a static field that the later MoveTo calls drive, so
 * the order of the Run calls decides when each check happens.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Set only by Level. A test that never calls Level leaves whatever an earlier test stored
    /// here.
    /// </summary>
    static Launcher player;

    /// <summary>
    /// Builds the example level and runs one frame, so its components have started before the test
    /// adds its own objects.
    /// </summary>
    static void Level()
    {
        player = Example.BuildLevel();
        Engine.Frame();
    }

    /// <summary>
    /// A straight line from (0,0) to (1,1), so reading the curve at normalized time t returns t.
    /// Eased motions become uniform, which keeps the expected angles and volumes easy to work out.
    /// </summary>
    static AnimationCurve Linear() { return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)); }

    [Fact]
    public void AlternatorGoesToItsEndWaitsAndComesBack()
    {
        GameObject g = Obj("Platform");
        Add<Alternator>(g, "startingPos", new Vector3(0, 0, 0), "endingPos", new Vector3(2, 0, 0), "speed", 4f, "waitTime", 0.5f);
        // Each leg is 2 units at speed 4, which is 0.5 s of travel, and waitTime adds 0.5 s
        // pauses. The checks at 1.2, 2.4 and 3.2 s are spaced to land while the platform rests at
        // an end, not in the middle of a leg.
        Engine.Run(1.2f);
        Assert.Equal(new Vector3(2, 0, 0), g.transform.position);
        Engine.Run(1.2f);
        Assert.Equal(Vector3.zero, g.transform.position);
        Engine.Run(0.8f);
        Assert.Equal(new Vector3(2, 0, 0), g.transform.position);
    }

    [Fact]
    public void TransporterGoesWhereItsCallersSend()
    {
        Level();
        GameObject platform = Obj("Transporter");
        // The platform is parented to a track at x 20, so the listed positions are local. Position
        // 0 is (20,0,0) in world space and position 1 is (20,5,0).
        platform.transform.parent = Obj("Track", 20, 0).transform;
        Transporter t = Add<Transporter>(platform, "positions", new[] { Vector3.zero, new Vector3(0, 5, 0) }, "waitTime", 0.5f);
        Add<TransportCaller>(Box("Up", 3, 0, true), "transporter", t, "callPosition", 1);
        Add<TransportCaller>(Box("Other", 6, 0, true), "transporter", t, "callPosition", -1);
        // One frame lets the transporter settle on its first position before any caller is
        // touched.
        Engine.Frame();
        Assert.Equal(new Vector3(20, 0, 0), platform.transform.position);
        // The first call with -1 goes to the position it is not at.
        MoveTo(player, 6);
        // At 0.4 s the platform has not left yet, since it is still inside the 0.5 s wait. By 1.2
        // s it has reached the top.
        Engine.Run(0.4f);
        Assert.Equal(new Vector3(20, 0, 0), platform.transform.position);
        Engine.Run(0.8f);
        Assert.True(new Vector3(20, 5, 0) == platform.transform.position);
        // The Up caller asks for position 1, where the platform already is. The Starting transport
        // count therefore stays at the single message from the first trip.
        MoveTo(player, 3);
        Engine.Run(1);
        Assert.Equal(1, Count("Starting transport"));
        // The -1 caller now sends the platform back to position 0.
        MoveTo(player, 6);
        Engine.Run(1.5f);
        Assert.True(new Vector3(20, 0, 0) == platform.transform.position);
    }

    [Fact]
    public void BreakingBlockCracksVanishesAndFadesBack()
    {
        Level();
        Sprite[] phases = { new Sprite("whole"), new Sprite("crack 1"), new Sprite("crack 2"), new Sprite("crack 3") };
        GameObject g = Box("Block", 3, 0, false);
        SpriteRenderer sr = Add<SpriteRenderer>(g);
        BreakingBlock block = Add<BreakingBlock>(g, "phases", phases, "breakSpeed", 0.5f, "respawnTime", 1f);
        Engine.Frame();
        MoveTo(player, 3);
        // With breakSpeed 0.5, each crack phase lasts about 0.5 s, so 1.6 s of standing on the
        // block reaches the last of the four sprites. Another 0.5 s turns off both the sprite and
        // the collider.
        Engine.Run(1.6f);
        Assert.Equal(phases[3], sr.sprite);
        Engine.Run(0.5f);
        Assert.False(sr.enabled || g.GetComponent<BoxCollider2D>().enabled);
        // After respawnTime, the block is back on its first sprite but partly transparent, with
        // alpha between 0.05 and 0.5. It is fully opaque one second later.
        Engine.Run(1.2f);
        Assert.True(sr.enabled && g.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(phases[0], sr.sprite);
        Assert.InRange(sr.color.a, 0.05f, 0.5f);
        Engine.Run(1);
        Assert.Equal(1, sr.color.a, 1);

        // TriggerBreak starts the same sequence with no player on the block. At 0.6 s it is just
        // past the first 0.5 s phase.
        block.TriggerBreak();
        Engine.Run(0.6f);
        Assert.Equal(phases[1], sr.sprite);
    }

    [Fact]
    public void ChainsBreakOneByOne()
    {
        GameObject[] chains = { Obj("Chain 0"), Obj("Chain 1") };
        Add<BreakChainsOnContact>(Box("Lock", 0, 0, true), "chains", chains);
        // A dynamic box placed on the lock trigger starts the chain breaks.
        Box("Ball", 0, 0, false, RigidbodyType2D.Dynamic);
        Engine.Run(0.6f);
        // A destroyed Unity object converts to false through UnityEngine.Object's bool operator.
        // Here the first chain is gone while the second still exists, and the second is gone
        // within the next 0.5 s.
        Assert.True(!chains[0] && chains[1]);
        Engine.Run(0.5f);
        Assert.False(chains[1]);
    }

    [Fact]
    public void SwingingDoorTurnsAboutItsHingeAndStays()
    {
        // The door sits 1 unit to the right of a hinge at the origin and already stands at the
        // closed angle of 10 degrees.
        GameObject door = Obj("Door", 1, 0);
        door.transform.eulerAngles = new Vector3(0, 0, 10);
        SwingingDoor sd = Add<SwingingDoor>(door, "hinge", Obj("Hinge").transform, "openSpeed", 90f, "closeSpeed", -90f, "openAngle", 100f, "closedAngle", 10f);
        Engine.Frame();
        sd.OpenDoor();
        // At 90 degrees per second, the swing from 10 to 100 degrees takes 1 s, so after 2 s the
        // door has finished and stays put. Turning (1,0) by 90 degrees about the origin gives
        // (0,1), which is why x ends near 0.
        Engine.Run(2);
        Assert.Equal(100, door.transform.eulerAngles.z, 3);
        Assert.InRange(door.transform.position.x, -0.1f, 0.1f);
        // closeSpeed is negative, so closing turns the door the other way, back to 10 degrees.
        sd.CloseDoor();
        Engine.Run(2);
        Assert.Equal(10, door.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void LockerDoorIsLightOnlyWhileItsKeyIsPressed()
    {
        GameObject door = Obj("Locker");
        Rigidbody2D rb = Add<Rigidbody2D>(door);
        LockerDoor locker = Add<LockerDoor>(door);
        Add<LockedDoorKey>(Box("Key", 0, 0, true), "door", locker);
        Engine.Frame();
        // The lock state is read through the body's mass: 9999 while locked, and 0.1 once the key
        // trigger holds a dynamic body.
        Assert.Equal(9999, rb.mass);
        GameObject weight = Box("Weight", 0, 0, false, RigidbodyType2D.Dynamic);
        Engine.Frame();
        Assert.Equal(0.1f, rb.mass);
        // The weight leaves the key, but 1.5 s is short of the lock delay, so the door is still
        // unlocked.
        weight.transform.position = new Vector3(5, 0, 0);
        Engine.Run(1.5f);
        // Back on the key before the lock: it stays unlocked, and locks 2 s after it is left again.
        weight.transform.position = Vector3.zero;
        Engine.Run(1);
        Assert.Equal(0.1f, rb.mass);
        weight.transform.position = new Vector3(5, 0, 0);
        Engine.Run(1.5f);
        Assert.Equal(0.1f, rb.mass);
        // The weight has now been off the key for 2.1 s in total, which passes the delay. locked
        // turns true and the mass goes back to 9999.
        Engine.Run(0.6f);
        Assert.True(locker.locked);
        Assert.Equal(9999, rb.mass);
    }

    [Fact]
    public void RotatorsTurnByTheirDegrees()
    {
        GameObject r = Obj("Rotator");
        // Each step is a 0.5 s wait followed by a 0.5 s turn. So 1.1 s shows one quarter turn and
        // 2.2 s shows two.
        Add<Rotator>(r, "rotateDegrees", 90f, "waitTime", 0.5f, "rotationTime", 0.5f, "rotateCurve", Linear());
        Engine.Run(1.1f);
        Assert.Equal(90, r.transform.eulerAngles.z, 3);
        Engine.Run(1.1f);
        Assert.Equal(180, r.transform.eulerAngles.z, 3);

        GameObject g = Box("Turner", 5, 5, true);
        Add<RotateOnCollision>(g, "rotateDegrees", 45f, "rotationTimes", 2, "rotateCurve", Linear());
        GameObject other = Box("Crate", 0, 0, false, RigidbodyType2D.Dynamic);
        // The crate enters twice on each of layers 0 and 9: a short exit 0.5 s in, then a 2 s stay
        // after re-entering. Across all four entries the turner ends at 90 degrees, which is two
        // turns of 45 degrees, matching rotationTimes 2.
        foreach (int layer in new[] { 0, 9 })
        {
            other.layer = layer;
            other.transform.position = new Vector3(5, 5, 0);
            Engine.Run(0.5f);
            other.transform.position = Vector3.zero;
            Engine.Run(0.1f);
            other.transform.position = new Vector3(5, 5, 0);
            Engine.Run(2);
            other.transform.position = Vector3.zero;
            Engine.Frame();
        }
        Assert.Equal(90, g.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void VoidTeleportsUpToItsRepeatsUntilRearmed()
    {
        Level();
        // The camera target is set 3 above the player. The later check expects this offset to
        // survive the teleports.
        Object.FindObjectOfType<FollowPlayer>().SetTarget(new Vector3(0, 3, -10), false, false);
        Add<TeleportOnTrigger>(Box("Void", 3, 0, true, null, 0, "Untagged", 0.1f, 1), "teleportPos", new Vector3(0, 20, 0), "repeatTimes", 2);
        Add<VoidResetter>(Box("Reset", 6, 0, true), "tele", Object.FindObjectOfType<TeleportOnTrigger>());
        Engine.Run(0.1f);
        // The first two entries teleport the player to y 20 at once. The third leaves the player
        // at y 0 because repeatTimes 2 is used up.
        foreach (float expected in new[] { 20f, 20f, 0f })
        {
            MoveTo(player, 3);
            Assert.Equal(expected, player.transform.position.y);
            Engine.Frame();
        }
        Assert.Equal(3, Camera.main.transform.position.y - player.transform.position.y, 3);
        // Passing through the reset box rearms the void, so the next entry teleports again.
        MoveTo(player, 6);
        MoveTo(player, 3);
        Assert.Equal(20, player.transform.position.y);
    }

    [Fact]
    public void WindPushesOnlyThePlayer()
    {
        Level();
        // A crate also sits inside the updraft. Its velocity staying zero shows that only the
        // player is pushed.
        GameObject crate = Box("Crate", -30, 0, false, RigidbodyType2D.Dynamic);
        Add<Updraft>(Box("Updraft", -30, 0, true, null, 0, "Untagged", 4, 4), "windForce", 600f);
        Add<WindArea>(Box("Wind", 30, 0, true, null, 0, "Untagged", 4, 4), "windForce", 600f);
        MoveTo(player, -30);
        Engine.Frame();
        Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
        // The updraft pushes straight up and the WindArea pushes straight along x. The player's
        // velocity is zeroed between the two checks so each push is seen on its own.
        Assert.True(rb.velocity.y > 0 && rb.velocity.x == 0);
        Assert.Equal(Vector2.zero, crate.GetComponent<Rigidbody2D>().velocity);
        rb.velocity = Vector2.zero;
        MoveTo(player, 30);
        Engine.Frame();
        Assert.True(rb.velocity.x > 0 && rb.velocity.y == 0);

        // An alternating area with minWindForce -5 and windStallTime 1. The checks expect
        // windForce 5 after 0.6 s and -5 after a further 2.1 s.
        WindArea alternating = Add<WindArea>(Obj("Alternating"), "minWindForce", -5f, "alternator", true, "windStallTime", 1f);
        Engine.Run(0.6f);
        Assert.Equal(5, alternating.windForce);
        Engine.Run(2.1f);
        Assert.Equal(-5, alternating.windForce);
    }

    [Fact]
    public void ShredderDestroysWhatHitsIt()
    {
        Add<ParticleShredder>(Box("Shredder", 0, 0, false));
        Add<ParticleShredder>(Box("Trigger Shredder", 5, 0, true));
        GameObject particle = Box("Particle", 0, 0, false, RigidbodyType2D.Dynamic);
        GameObject drop = Box("Drop", 5, 0, false, RigidbodyType2D.Dynamic);
        // Both the solid shredder and the trigger shredder destroy a dynamic body within a single
        // frame, and destroyed objects convert to false.
        Engine.Frame();
        Assert.False(particle || drop);
    }

    [Fact]
    public void BellsRingTheirChimes()
    {
        // The AudioSource is added after the Bell. Count totals every chime played so far, so each
        // check is cumulative across the runs.
        Add<Bell>(Obj("Bell"), "clip", new AudioClip("chime", 1), "betweenRingTime", 0.1f, "timeBetweenRings", 2f, "numOfRings", 11).gameObject.AddComponent<AudioSource>();
        Engine.Run(1.5f);
        Assert.Equal(11, Count("chime"));
        Engine.Run(2);
        Assert.Equal(23, Count("chime"));
        Engine.Run(2);
        Assert.Equal(24, Count("chime"));

        // A second scene: a physical bell with a 5 by 5 trigger centred at x 5, covering x 2.5 to
        // 7.5.
        Engine.Reset();
        Level();
        GameObject bell = Box("Physical Bell", 5, 0, false);
        Add<BoxCollider2D>(bell, "isTrigger", true, "size", new Vector2(5, 5));
        Add<PhysicalBell>(bell, "springJoint", Add<SpringJoint2D>(bell), "audioSource", Add<AudioSource>(bell, "clip", new AudioClip("dong", 1)));
        // x 3.2 is still inside the trigger, so only moves from outside to inside ring the bell:
        // the first move, and the move from 0 back to 5. That gives two dongs.
        foreach (float x in new[] { 5f, 3.2f, 5f, 0f, 5f }) MoveTo(player, x);
        Assert.Equal(2, Count("dong"));
    }

    [Fact]
    public void NoteTriggersPlayTheirNotes()
    {
        Level();
        GameObject g = Obj("Music");
        Add<AudioSource>(g);
        MusicManager music = Add<MusicManager>(g);
        // The notes array is read from the manager and filled with numbered clips, so the printed
        // index shows which note played.
        AudioClip[] notes = Get<AudioClip[]>(music, "notes");
        for (int i = 0; i < notes.Length; i++) notes[i] = new AudioClip("note " + i, 1);
        Add<NoteTrigger>(Box("G", 3, 0, true), "note", "G");
        Add<NoteTrigger>(Box("C#", 6, 0, true), "note", "C#");
        MoveTo(player, 3);
        MoveTo(player, 6);
        // G is expected to play index 5 and C# index 2 of the filled array.
        Assert.True(Printed("Music plays note 5"));
        Assert.True(Printed("Music plays note 2"));
    }

    [Fact]
    public void ProximityAndHeightSetVolumeAndAlpha()
    {
        Level();
        GameObject g = Box("Speaker", 5, 0, true);
        AudioSource source = Add<AudioSource>(g);
        Add<ProximityAudio>(g, "distance", 4f, "maxVolume", 1f, "audioCurve", Linear());
        GameObject sign = Box("Sign", -5, 0, true);
        SpriteRenderer sr = Add<SpriteRenderer>(sign);
        Add<ProximityShow>(sign, "distance", 4f);
        AudioSource wind = Add<AudioSource>(Obj("Wind"));
        Add<IncreaseVolumeWithHeight>(wind.gameObject, "audioSource", wind, "maxHeight", 10f);
        GameObject eyes = Obj("Eyes");
        Add<TrackPlayer>(Obj("Face"), "eyes", eyes, "eyeRadius", 0.5f);
        // At 2.5 units from the speaker, the linear curve gives volume 0.5. The wind stays silent
        // at height 0.
        MoveTo(player, 2.5f);
        Assert.Equal(0.5f, source.volume, 3);
        Assert.Equal(0, wind.volume);
        MoveTo(player, -2.5f);
        // Moving 1 unit closer to the sign, from 2.5 to 1.5 units away, raises its alpha from 0.5
        // to 0.75.
        Assert.Equal(0.5f, sr.color.a, 3);
        MoveTo(player, -3.5f);
        Assert.Equal(0.75f, sr.color.a, 3);
        // A height of 5 out of maxHeight 10 gives a wind volume of 0.5.
        MoveTo(player, 0, 5);
        Assert.Equal(0.5f, wind.volume, 3);
        MoveTo(player, 5, 0);
        Engine.Run(1);
        // With the player to the right, the eyes move right but stay within the 0.5 radius.
        Assert.InRange(eyes.transform.position.x, 0.2f, 0.26f);
    }

    [Fact]
    public void LightsFlickerPulseAndScale()
    {
        Sprite[] lamps = { new Sprite("lamp on"), new Sprite("lamp off") };
        GameObject lamp = Obj("Lamp");
        SpriteRenderer sr = Add<SpriteRenderer>(lamp);
        Add<AudioSource>(lamp);
        var light2D = Add<UnityEngine.Experimental.Rendering.Universal.Light2D>(Obj("Lamp Light"));
        Add<Lamp>(lamp, "lamps", lamps, "flickerWaitMin", 0.5f, "flickerWaitMax", 0.5f, "lights", new[] { light2D }, "pulseCurve", Linear());
        Light light = Add<Light>(Obj("Glow"));
        Add<Pulse>(light.gameObject, "light", light, "minWaitTime", 2f, "maxWaitTime", 2f, "pulseInSpeed", 2f, "pulseOutSpeed", 1f);
        GameObject pulser = Obj("Pulser");
        Add<ScalePulser>(pulser, "pulserTransform", pulser.transform, "pulseOutSpeed", 2f, "pulseBackSpeed", 1f);
        bool flickered = false, restored = false;
        // The loop runs forty single frames. flickered records a frame showing the off sprite with
        // a dimmed light, and restored counts only after a flicker has been seen. Both being true
        // shows the lamp went off and then came back, in that order.
        for (int i = 0; i < 40; i++)
        {
            Engine.Frame();
            restored |= flickered && sr.sprite == lamps[0] && light2D.intensity == 1;
            flickered |= sr.sprite == lamps[1] && light2D.intensity < 1;
        }
        Assert.True(flickered && restored);
        // Grown to 2 in half a second, then shrinking at half that speed.
        Assert.InRange(pulser.transform.localScale.x, 1.78f, 1.9f);
        // The pulse uses fixed 2 s waits. The glow is expected near 3 at 2.45 s after the loop,
        // and back near 1 after a further 2.4 s.
        Engine.Run(2.45f);
        Assert.InRange(light.intensity, 2.8f, 3.05f);
        Engine.Run(2.4f);
        Assert.InRange(light.intensity, 0.95f, 1.05f);
    }

    [Fact]
    public void CrittersReactToThePlayer()
    {
        Level();
        GameObject popper = Box("Popper", 3, 0, true);
        Add<AudioSource>(popper);
        Add<Popper>(popper, "animator", Add<Animator>(popper), "enterAnimName", "Pop In", "exitAnimName", "Pop Out");
        GameObject brush = Box("Brush", 6, 0, true);
        Add<Animation>(brush);
        Add<Brush>(brush);
        GameObject shermy = Obj("Shermy");
        Add<Animator>(shermy);
        Sherman sherman = Add<Sherman>(shermy);
        Engine.Frame();
        // Entering the popper's trigger cross-fades to the enter animation. Leaving it, by moving
        // on to the brush, cross-fades to the exit animation while the brush plays Sway.
        MoveTo(player, 3);
        Assert.True(Printed("Popper cross-fades to Pop In"));
        MoveTo(player, 6);
        Assert.True(Printed("Popper cross-fades to Pop Out"));
        Assert.True(Printed("Brush plays Sway"));
        // A second Scurry straight after the first adds no ShermyScurryUp, so only one is counted.
        sherman.Scurry();
        sherman.Scurry();
        Assert.Equal(1, Count("ShermyScurryUp"));
    }

    [Fact]
    public void FadesAndRenderersAtPlay()
    {
        SpriteRenderer filter = Add<SpriteRenderer>(Obj("Darkness"));
        filter.gameObject.AddComponent<DarknessFilter>();
        TextMeshProUGUI text = Add<TextMeshProUGUI>(Obj("Title"));
        Add<InstantFadeOut>(text.gameObject, "FadeText", text);
        SpriteRenderer hidden = Add<SpriteRenderer>(Obj("Hidden"), "enabled", false);
        Add<enabledOnPlay>(Obj("Enabler"), "enableObject", hidden);
        // After one frame, enabledOnPlay has switched the hidden renderer on, and the darkness
        // starts fully opaque.
        Engine.Frame();
        Assert.True(hidden.enabled);
        Assert.Equal(1, filter.color.a, 2);
        // The darkness reaches half alpha at 2 s and is gone by 4.2 s. The title's red channel is
        // halfway through its fade at 2 s, and the text ends opaque black.
        Engine.Run(2);
        Assert.Equal(0.5f, filter.color.a, 1);
        Assert.InRange(text.color.r, 0.4f, 0.6f);
        Engine.Run(2.2f);
        Assert.True(filter.color.a <= 0);
        Assert.Equal(new Color(0, 0, 0, 1), text.color);
    }

    [Fact]
    public void ProgressIsSetOnceAndCarriersEndTheDemo()
    {
        Level();
        Add<ProgressTrigger>(Box("Progress", 3, 0, true), "progress", 3);
        GameStatus status = Object.FindObjectOfType<GameStatus>();
        // The first entry sets progress to 3. After SetProgress(7), a second entry leaves progress
        // at 7.
        MoveTo(player, 3);
        Assert.Equal(3, status.progress);
        status.SetProgress(7);
        MoveTo(player, 0);
        MoveTo(player, 3);
        Assert.Equal(7, status.progress);

        // A carrier scene at x -5. EndDemo is expected to load the Carrier scene at once.
        Carrier carrier = CarrierScene(-5, "Hi.").GetComponent<Carrier>();
        Engine.Set(carrier, "enterClip", new AudioClip("hello", 1));
        Engine.Frame();
        carrier.PlayEnterClip();
        Assert.True(Printed("Carrier plays hello"));
        carrier.EndDemo();
        Assert.True(Printed("[scene] loading Carrier"));
    }
}
