/*
 * Tests the game by booting a scene and feeding text commands to Program.Execute, then checking
 * object positions, component flags and private fields. Commands press and release keys, advance
 * frames with "run n", click, place named objects and send messages to named objects. Each test
 * calls Start first, so the pause flag and loaded scene come from that test rather than the one
 * before it. The other helpers are built on Do and Program.Find and are shared by every test.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, each loading the level through the example's scenes and playing it with its commands.
// The engine's state is global, so these run one at a time.
public class JobTests
{
    /// <summary>
    /// The flag reaches Level.Register before Engine.Boot loads the scene, and only the last test
    /// passes true; it then reads a Player component from the bird instead of PlayerMain. The
    /// static pause flag is cleared because it would otherwise survive from an earlier test's
    /// escape press.
    /// </summary>
    static void Start(int scene, bool player = false)
    {
        Level.Register(player);
        GameManager.gameIsPaused = false;
        Engine.Boot(scene);
    }

    /// <summary>
    /// Commands run in the order given, and an empty call does nothing; frames only advance through
    /// "run" commands, so a key pressed here is held until a later "up".
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Execute(command);
        }
    }

    /// <summary>
    /// The object is looked up again on every call, so after a level reload the component of the
    /// new object is returned.
    /// </summary>
    static T Get<T>(string name) => Program.Find(name).GetComponent<T>();

    static Vector3 At(string name) => Program.Find(name).transform.position;

    /// <summary>
    /// Only private or protected instance fields are searched. The value comes back boxed, so
    /// Assert.Equal compares it as an object, which matches only if the field's type agrees with
    /// the expected literal.
    /// </summary>
    static object Field(object part, string name) => part.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(part);

    // Clicks through a dialogue of two lines: finish, next, finish, close.
    static void ClickThrough() => Do("click", "run 1", "click", "run 1", "click", "run 1", "click", "run 1");

    /// <summary>
    /// Samples the bird's height after each single frame and keeps the largest. Starting at
    /// float.MinValue lets the first sample always replace it; zero frames returns float.MinValue.
    /// </summary>
    static float Highest(int frames)
    {
        float highest = float.MinValue;
        for (int i = 0; i < frames; i++)
        {
            Do("run 1");
            highest = System.Math.Max(highest, At("Bird").y);
        }
        return highest;
    }

    [Fact]
    public void MainMenuPlaysTheLevelAndQuits()
    {
        Start(0);
        Do("send Menu PlayGame", "run 1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Program.Find("Bird"));
        // PlayGame has already moved to scene 1, so the menu is booted again before testing quit.
        Start(0);
        Do("send Menu QuitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void BirdWalksFlapsAndGlides()
    {
        Start(1);
        PlayerMain main = Get<PlayerMain>("Bird");
        Rigidbody2D body = Get<Rigidbody2D>("Bird");
        Do("key d", "run 10", "up d");
        // Walking right moves the bird past x -7.5 and turns it to 180 degrees; walking left turns
        // it back to 0.
        Assert.True(At("Bird").x > -7.5f);
        Assert.Equal(180, Program.Find("Bird").transform.localEulerAngles.y);
        Do("key a", "run 10", "up a");
        Assert.Equal(0, Program.Find("Bird").transform.localEulerAngles.y);

        // The first flap leaves 3 energy. The loop's three flaps bring it to 2, 1 and 0, each
        // setting vertical speed to exactly 10. A fifth flap at 0 energy cannot reach 10.
        Do("key space", "run 2", "up space", "run 1");
        Assert.Equal(3, main.GetEnergy());
        Assert.True(body.velocity.y > 0 && body.velocity.y < 5);
        for (int energy = 2; energy >= 0; energy--)
        {
            Do("run 5", "key space", "run 1", "up space");
            Assert.Equal(energy, main.GetEnergy());
            Assert.Equal(10, body.velocity.y);
        }
        Do("run 5", "key space", "run 1", "up space");
        Assert.Equal(0, main.GetEnergy());
        Assert.True(body.velocity.y < 10);

        // The last horizontal key was a, so the glide goes left at -1.2 while sinking by less than
        // 0.3 per second.
        Do("run 100", "key space", "run 60", "key left shift", "run 5");
        Assert.True(body.velocity.y < 0 && body.velocity.y > -0.3f);
        Assert.Equal(-1.2f, body.velocity.x);
        Assert.True(Get<Animator>("Bird").bools["Gliding"]);
    }

    [Fact]
    public void FeedingOnThePatchFillsEnergyAndTheBar()
    {
        Start(1);
        // The food patch is near x -2. Twenty frames of feeding fill energy to 10, and the slider
        // shows the same value. At x -8 the icon is hidden again.
        Do("place Bird -2 0.5", "run 1");
        Assert.True(Get<SpriteRenderer>("FoodIcon").enabled);
        Do("key f", "run 20", "up f", "run 1");
        Assert.Equal(10, Get<PlayerMain>("Bird").GetEnergy());
        Assert.Equal(10, Get<Slider>("EnergyBar").value);
        Do("place Bird -8 0.5", "run 1");
        Assert.False(Get<SpriteRenderer>("FoodIcon").enabled);
    }

    [Fact]
    public void BirdCarriesTheBreadAndDropsIt()
    {
        Start(1);
        Rigidbody2D bread = Get<Rigidbody2D>("Bread");
        // The grab comes on a hop, after the ground contact has ended.
        Do("place Bird 9.2 0.5", "run 2", "key space", "run 1", "up space", "key left ctrl", "run 1", "up left ctrl", "key space", "run 10");
        // While carried, the bread is kinematic with its collider off and sits exactly 0.5 below
        // the bird.
        Assert.True(bread.isKinematic);
        Assert.False(Get<PolygonCollider2D>("Bread").enabled);
        Assert.True(At("Bread").y > 1);
        Assert.Equal(At("Bird").y - 0.5f, At("Bread").y, 3);
        // Touching the twig while carrying keeps the bread.
        Do("up space", "place Bird -16.8 0.5", "run 2");
        Assert.Equal(At("Bird").y - 0.5f, At("Bread").y, 3);
        Assert.Equal(-16, At("Twig").x);
        // A second ctrl press drops it. After 150 frames it has landed at y 0.25 and been made
        // kinematic again.
        Do("key left ctrl", "run 1", "up left ctrl");
        Assert.False(bread.isKinematic);
        Assert.True(Get<PolygonCollider2D>("Bread").enabled);
        Do("run 150");
        Assert.True(bread.isKinematic);
        Assert.Equal(0.25f, At("Bread").y, 2);
    }

    [Fact]
    public void CrateFallsAndFreezesAndTheObstacleLetsThrough()
    {
        Start(1);
        Do("place Bird 33 0.5", "key d", "run 10", "up d");
        // Walking into the crate sets its moved flag. Thirty frames later it rests kinematic at y
        // 0.5, and walking on switches off the obstacle's collider so the bird passes x 37.
        Assert.True(Get<ActivateRigidPlayerCollide>("Crate").moved);
        Do("run 30");
        Assert.True(Get<Rigidbody2D>("Crate").isKinematic);
        Assert.Equal(0.5f, At("Crate").y, 2);
        Do("place Bird 36 0.5", "key d", "run 20");
        Assert.False(Get<BoxCollider2D>("Obstacle").enabled);
        Assert.True(At("Bird").x > 37);
    }

    [Fact]
    public void DroneKillsTheBirdAndTheMenuLoadsTwoSecondsLater()
    {
        Start(1);
        // Within 5 frames at the drone the bird loses movement, and pressing d no longer turns it.
        // Scene 1 is still loaded 95 frames in, and the menu is loaded by 110.
        Do("place Bird 44 4", "run 5");
        Assert.False(Get<PlayerMovement>("Bird").enabled);
        Do("key d", "run 90");
        Assert.Equal(0, Program.Find("Bird").transform.localEulerAngles.y);
        Assert.Equal(1, Application.loadedLevel);
        Do("run 15");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void WaterAndBarsReloadTheLevelAndTheyMove()
    {
        Start(1);
        GameObject bird = Program.Find("Bird");
        // The water near x 54 and the bars near x 48 each reload the level, which creates a new
        // Bird object back at x -8.
        Do("place Bird 54 0.5", "run 1");
        Assert.NotSame(bird, Program.Find("Bird"));
        Assert.Equal(-8, At("Bird").x);
        bird = Program.Find("Bird");
        Do("place Bird 48 0.5", "run 1");
        Assert.NotSame(bird, Program.Find("Bird"));

        Do("run 20");
        // The bars move right at 4, then left at -4. Meanwhile the drone rises above 4.2 and later
        // drops below 3.5.
        Assert.Equal(4, Get<Rigidbody2D>("Bars").velocity.x);
        Do("run 20");
        Assert.Equal(-4, Get<Rigidbody2D>("Bars").velocity.x);
        Assert.True(At("Bars").x > 50.9f);
        Do("run 10");
        Assert.True(At("Drone").y > 4.2f);
        Do("run 70");
        Assert.True(At("Drone").y < 3.5f);
    }

    [Fact]
    public void CatLeapsReturnsHomeAndGoesForTheBread()
    {
        Start(1);
        Rigidbody2D cat = Get<Rigidbody2D>("Cat");
        // The bird near x 16 sets the cat leaping left and up with a dynamic body. With the bird
        // far off, the cat first passes x 12, then settles still at home near x 20.
        Do("place Bird 16 0.5", "run 1");
        Assert.True(cat.velocity.x < 0 && cat.velocity.y > 0 && !cat.isKinematic);
        Do("place Bird -30 0.5", "run 100");
        Assert.True(At("Cat").x < 12);
        Do("run 600");
        Assert.Equal(20, At("Cat").x, 0);
        Assert.InRange(At("Cat").y, 0.5f, 0.8f);
        Assert.Equal(0, cat.velocity.x + cat.velocity.y);

        // Bread placed at 15.5 draws the cat there, where it stops. That enables the platform's
        // passthrough, and 50 frames later the exit counts one objective.
        Do("place Bread 15.5 0.25", "run 100");
        Assert.InRange(At("Cat").x, 15.5f, 16.1f);
        Assert.Equal(0, cat.velocity.x);
        Assert.True(Get<Passthrough>("Platform").enabled);
        Do("run 50");
        Assert.Equal(1, Field(Get<CompleteLevel>("Exit"), "completeObjectives"));
    }

    [Fact]
    public void ChunksTalksAtEachStopAndLeavesAtTheLast()
    {
        Start(1);
        // Forty frames of walking right reach Chunks' first stop. After its lines it flies to (-1,
        // 3, 0) and talks again, and after the second dialogue it is destroyed and the bird can
        // move.
        Do("key d", "run 40", "up d");
        Assert.False(Get<PlayerMovement>("Bird").enabled);
        Assert.True(Program.Find("DialogueBox").activeSelf);
        ClickThrough();
        Do("run 1");
        Assert.True(Get<Animator>("Chunks").bools["Flying"]);
        Do("run 60");
        Assert.Equal(new Vector3(-1, 3, 0), At("Chunks"));
        Assert.True(Program.Find("DialogueBox").activeSelf);
        Assert.False(Get<PlayerMovement>("Bird").enabled);
        ClickThrough();
        Do("run 80");
        Assert.Null(Program.Find("Chunks"));
        Assert.True(Get<PlayerMovement>("Bird").enabled);
    }

    [Fact]
    public void PigeonFreezesTheBirdUntilItsLinesClose()
    {
        Start(1);
        Do("place Bird 2.5 0.5", "key d", "run 5", "up d");
        Assert.False(Get<PlayerMovement>("Bird").enabled);
        Assert.True(Program.Find("DialogueBox").activeSelf);
        // The pigeon's collider is off while its lines show, and movement returns one frame after
        // the box closes.
        Assert.False(Get<CircleCollider2D>("Pigeon").enabled);
        ClickThrough();
        Do("run 1");
        Assert.True(Get<PlayerMovement>("Bird").enabled);
    }

    [Fact]
    public void DialogueTypesLettersShowsTheLineOnClickAndCloses()
    {
        Start(1);
        TextMeshProUGUI text = Get<TextMeshProUGUI>("DialogueBox");
        Do("place Bird 2.5 0.5", "key d", "run 5", "up d");
        int shown = text.text.Length;
        // Three frames type one more letter. StartsWith takes the expected start first, so this
        // checks that the typed text is a prefix of "Coo.".
        Do("run 3");
        Assert.Equal(shown + 1, text.text.Length);
        Assert.StartsWith(text.text, "Coo.");
        Do("click", "run 1");
        Assert.Equal("Coo.", text.text);
        // The second click moves on to the next line, which starts empty. Ten frames later a click
        // shows it whole, and one more click closes the box.
        Do("click", "run 1");
        Assert.Equal("", text.text);
        Do("run 10", "click", "run 1");
        Assert.Equal("Mind the cat.", text.text);
        Do("click", "run 1");
        Assert.False(Program.Find("DialogueBox").activeSelf);
    }

    [Fact]
    public void EscapePausesAndResumesAndThePauseMenuLeaves()
    {
        Start(1);
        Do("key escape", "up escape", "run 1");
        Assert.True(Program.Find("PauseMenu").activeSelf);
        // While paused, time scale is 0 and a held d does not move the bird. Resuming restores
        // scale 1 and movement.
        Assert.Equal(0, Time.timeScale);
        Vector3 before = At("Bird");
        Do("key d", "run 10", "up d");
        Assert.Equal(before, At("Bird"));
        Do("key escape", "up escape", "run 1");
        Assert.False(Program.Find("PauseMenu").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<PlayerMovement>("Bird").enabled);

        // Leaving through the pause menu and playing again must give a moving bird, so neither the
        // pause nor the time scale carries over.
        Do("key escape", "up escape", "run 1", "send GameManager GoToMainMenu", "run 1");
        Assert.Equal(0, Application.loadedLevel);
        Do("send Menu PlayGame", "run 1", "key d", "run 10", "up d");
        Assert.True(At("Bird").x > -7.5f);
        Do("key escape", "up escape", "run 1", "send GameManager QuitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PlatformOpensOnlyAfterTheCatsEvent()
    {
        Start(1);
        Do("place Bird 26 0.5", "key space");
        // Before the event, the highest point reached from x 26 stays between 2 and 2.3. Once
        // passthrough is enabled the bird rises through to rest at 3.75, and holding s drops it
        // back to 0.5.
        Assert.InRange(Highest(60), 2, 2.3f);
        Do("up space", "send GameManager EnablePassthroughObjectScript", "run 1");
        Do("key space", "run 100", "up space", "run 5");
        Assert.Equal(3.75f, At("Bird").y, 2);
        Do("key s", "run 60", "up s");
        Assert.Equal(0.5f, At("Bird").y, 2);
    }

    [Fact]
    public void ExitLoadsTheMenuOnlyOnceTheObjectiveIsCounted()
    {
        Start(1);
        Do("place Bird 27 3.75", "key d", "run 10", "up d");
        Assert.Equal(1, Application.loadedLevel);
        // The bird is placed at 26 again so that walking right enters the exit anew, now with one
        // objective counted.
        Do("send Exit IncreaseCompletedObjectives", "place Bird 26 3.75", "run 1", "key d", "run 20");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void FeederSpawnsFeedThatGoesAndGrainGoesLater()
    {
        Start(1);
        // At x 39.1 a feed clone appears at (40, 4, 0) with scale x 10 and velocity (-2, 3). It
        // still exists after 141 frames and is gone by 152. The delayed grain removal lands
        // between 240 and 255 frames.
        Do("place Bird 39.1 0.5", "run 1");
        GameObject feed = Program.Find("BirdFeed(Clone)");
        Assert.Equal(new Vector3(40, 4, 0), feed.transform.position);
        Assert.Equal(10, feed.transform.localScale.x);
        Assert.Equal(new Vector2(-2, 3), feed.GetComponent<Rigidbody2D>().velocity);
        Do("run 140");
        Assert.NotNull(Program.Find("BirdFeed(Clone)"));
        Do("run 11");
        Assert.Null(Program.Find("BirdFeed(Clone)"));

        Do("send Grain DestroyObjectDelayed", "run 240");
        Assert.NotNull(Program.Find("Grain"));
        Do("run 15");
        Assert.Null(Program.Find("Grain"));
    }

    [Fact]
    public void FlyerReachesItsTarget()
    {
        Start(1);
        Do("run 60");
        Assert.Equal(new Vector3(-6, 8, 0), At("Flyer"));
    }

    [Fact]
    public void PlayerBirdFlapsFeedsGrabsAndDies()
    {
        Start(1, player: true);
        Player player = Get<Player>("Bird");
        AudioSource audio = Get<AudioSource>("Bird");
        // This bird counts energy in tens: 30 after the first flap, then 20, 10 and 0, and still 0
        // after a flap with none. Only the four flaps that had energy play the sound.
        Do("run 1", "key space", "run 1", "up space");
        Assert.Equal(30, Field(player, "energy"));
        for (int energy = 20; energy >= 0; energy -= 10)
        {
            Do("run 5", "key space", "run 1", "up space");
            Assert.Equal(energy, Field(player, "energy"));
        }
        Do("run 5", "key space", "run 1", "up space");
        Assert.Equal(0, Field(player, "energy"));
        Assert.Equal(4, audio.plays);

        Do("run 500", "place Bird -2 0.5", "key f", "run 10", "up f");
        Assert.Equal(10, Field(player, "energy"));
        Assert.Equal(10, Get<Slider>("EnergyBar").value);

        Rigidbody2D bread = Get<Rigidbody2D>("Bread");
        // Shift both grabs and drops the bread, which lands at 0.25.
        Do("place Bird 9.2 0.5", "run 2", "key left shift", "up left shift", "run 1");
        Assert.True(bread.isKinematic);
        Assert.False(Get<PolygonCollider2D>("Bread").enabled);
        Do("place Bird -16.8 0.5", "run 2", "key space", "run 20", "up space", "key left shift", "up left shift", "run 1");
        Assert.False(bread.isKinematic);
        Assert.True(Get<PolygonCollider2D>("Bread").enabled);
        Do("run 150");
        Assert.Equal(0.25f, At("Bread").y, 2);

        // Touching the drone fires the Death trigger, and d afterwards no longer turns the bird.
        Do("place Bird 44 3", "run 1");
        Assert.Contains("Death", Get<Animator>("Bird").triggers);
        Do("key d", "run 5");
        Assert.Equal(0, Program.Find("Bird").transform.localEulerAngles.y);
    }
}
