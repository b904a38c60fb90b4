// The game's two scenes, built in code as the editor's scene files would hold them: the objects, the
// scripts from src/ and their serialized fields, set as the inspector would.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Fills Engine.scenes with factories for the menu and the level. Build creates the level's objects
/// through the Place, At, Child and Body helpers, then fills each script's fields through Set,
/// which writes them by reflection. The player flag picks the bird's scripts: either one Player
/// script, or PlayerMain with PlayerMovement and Feeding, plus the Chunks and pigeon characters
/// that need them. Objects are made before the scripts that reference them: the bird's body exists
/// before Passthrough, the GameManager before the dialogue scripts, and the exit before the cat's
/// event.
/// </summary>
public static class Level
{
    // Layers 6 to 9: ground, passthrough platforms, grabbable things, food
    static readonly LayerMask ground = 1 << 6, platforms = 1 << 7, grabbable = 1 << 8, food = 1 << 9;

    // Scene 0 is the main menu, scene 1 the level; with player, the bird carries Player.
    public static void Register(bool player)
    {
        Engine.scenes[0] = () => new GameObject("Menu").AddComponent<MainMenu>();
        Engine.scenes[1] = () => Build(player);
    }

    static void Build(bool player)
    {
        // The ground is 96 wide around x 8, so it spans x -40 to 56. With height 1 centred at y
        // -0.5, its top lies at y 0, the surface the other objects' heights are set against.
        At<BoxCollider2D>("Ground", 8, -0.5f, 96, 1).layer = 6;
        GameObject bread = Grabbable("Bread", 10);
        Grabbable("Twig", -16);

        GameObject bird = At<BoxCollider2D>("Bird", -8, 0.5f, 0.8f, 1);
        bird.tag = "Player";
        Rigidbody2D birdBody = Body(bird, false);
        Animator birdAnim = bird.AddComponent<Animator>();
        // The Feet point sits half the bird's 1-unit height below its centre, on its bottom edge,
        // and as a child it follows the bird.
        Transform feet = Child("Feet", bird, -0.5f);
        SpriteRenderer foodIcon = Child("FoodIcon", bird, 1).gameObject.AddComponent<SpriteRenderer>();
        foodIcon.enabled = false;
        GameObject bar = new GameObject("EnergyBar");
        EnergyBar energyBar = bar.AddComponent<EnergyBar>();
        energyBar.slider = bar.AddComponent<Slider>();
        // As a trigger, the patch sends OnTrigger messages and never blocks the bird; layer 9
        // matches the food mask.
        GameObject patch = At<BoxCollider2D>("FoodPatch", -2, 0.5f, 2, 1, true);
        patch.layer = 9;
        patch.tag = "Food";

        GameObject platform = At<BoxCollider2D>("Platform", 26, 3, 6, 0.5f);
        platform.layer = 7;
        // Set returns the Passthrough itself, so this line disables that script; the same platform
        // is handed to GameManager as passthroughObject.
        platform.AddComponent<Passthrough>().Set("thisObject", platform, "playerRB", birdBody).enabled = false;
        GameObject pauseMenu = new GameObject("PauseMenu");
        pauseMenu.SetActive(false);
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>().Set("playerObject", bird, "passthroughObject", platform, "PauseMenuUI", pauseMenu);
        manager.enabled = !player; // pausing freezes the bird through PlayerMovement
        GameObject dialogueBox = new GameObject("DialogueBox");
        Dialogue dialogue = dialogueBox.AddComponent<Dialogue>();
        dialogue.textComponent = dialogueBox.AddComponent<TextMeshProUGUI>();
        dialogue.textSpeed = 0.05f;
        dialogueBox.SetActive(false);

        if (player)
        {
            bird.AddComponent<Player>().Set("flightSpeed", 7f, "walkSpeed", 5f, "rb", birdBody, "anim", birdAnim, "playerFeet", feet, "groundLayer", ground, "grabLayer", grabbable, "passthroughLayer", platforms, "FoodLayer", food, "audioSource", bird.AddComponent<AudioSource>(), "energy", 30, "energyBar", energyBar);
        }
        else
        {
            // maxValue is set first because Slider clamps value to 0..maxValue: with the default
            // maximum of 1, a value of 3 would be stored as 1.
            energyBar.slider.maxValue = 10;
            energyBar.slider.value = 3;
            // PlayerMain is made before PlayerMovement and Feeding because both receive it as a
            // field.
            PlayerMain main = bird.AddComponent<PlayerMain>().Set("energy", 3f, "maxEnergy", 10f, "energyBar", energyBar, "anim", birdAnim, "playerFeet", feet, "groundLayer", ground, "passthroughLayer", platforms, "FoodLayer", food, "gameManager", manager, "foodIconSprite", foodIcon);
            bird.AddComponent<PlayerMovement>().Set("jumpingPower", 10f, "flightSpeed", 7f, "walkSpeed", 5f, "playerMain", main, "rb", birdBody, "anim", birdAnim, "playerFeet", feet, "groundLayer", ground, "passthroughLayer", platforms, "grabLayer", grabbable);
            bird.AddComponent<Feeding>().playerMain = main;

            // Chunks and the pigeon freeze the bird through GameManager, which needs PlayerMovement.
            GameObject chunks = At<BoxCollider2D>("Chunks", -5, 0.5f, 1, 1, true);
            chunks.AddComponent<MoveToPosition>().enabled = false;
            chunks.AddComponent<ChunksMain>().Set("dialogueOnContact", true, "targetPositions", new[] { new Vector3(), new Vector3(-1, 3, 0), new Vector3(6, 6, 0) }, "anim", chunks.AddComponent<Animator>(), "dialogueBoxObject", dialogueBox, "dialogueBox", dialogue, "gameManager", manager).dialogueLines = new[] { "Hello, I am Chunks.", "Follow me!" };
            // Although it is a CircleCollider2D, the pigeon is tested as a 2 by 2 box, since the
            // engine treats every collider as a box of its size.
            GameObject pigeon = At<CircleCollider2D>("Pigeon", 4, 0.5f, 2, 2, true);
            pigeon.AddComponent<StartPigeonDialogue>().Set("gameManager", manager, "dialogueBoxObject", dialogueBox, "dialogueBox", dialogue).dialogueLines = new[] { "Coo.", "Mind the cat." };
        }

        // Feeding the cat counts the exit's objective and opens the platform.
        CompleteLevel exit = At<BoxCollider2D>("Exit", 28, 3.75f).AddComponent<CompleteLevel>().Set("totalObjectives", 1);
        UnityEvent fed = new UnityEvent();
        // Listeners run in the order added, so the exit's count rises before the passthrough
        // script is enabled.
        fed.AddListener(exit.IncreaseCompletedObjectives);
        fed.AddListener(manager.EnablePassthroughObjectScript);
        GameObject cat = At<BoxCollider2D>("Cat", 20, 0.5f);
        cat.tag = "Hostile";
        cat.transform.localEulerAngles = new Vector3(0, 180, 0);
        // A kinematic body moves only by its own velocity, with no gravity and no blocking; the
        // cat's food list holds only the bread.
        cat.AddComponent<Cat>().Set("rb", Body(cat, true), "attackRange", 5f, "moveSpeed", 6f, "player", bird.transform, "anim", cat.AddComponent<Animator>(), "groundCheck", Child("GroundCheck", cat, -0.5f), "groundLayer", ground, "food", new[] { bread.transform }, "selectedEvents", fed);

        GameObject crate = At<BoxCollider2D>("Crate", 34, 0.9f);
        crate.AddComponent<ActivateRigidPlayerCollide>().Set("rb", Body(crate, true));
        At<BoxCollider2D>("Obstacle", 37, 0.5f).AddComponent<DisableColliderOnContact>();
        GameObject feed = At<BoxCollider2D>("BirdFeed", 0, 0, 0.05f, 0.05f);
        feed.AddComponent<BirdFeed>();
        Rigidbody2D feedBody = Body(feed, false);
        // Kept out of Engine.objects, the feed gets no frame calls, no physics and no name
        // lookups, yet it stays a source for Instantiate, which copies its components into a new
        // scene object.
        Engine.objects.Remove(feed); // a prefab, kept out of the scene
        GameObject spawner = Place("Spawner", 40, 4);
        // gameObject is given the feed's Rigidbody2D, not its GameObject; velocityX -2 and
        // velocityY 3 reach CreateObject by field name.
        spawner.AddComponent<CreateObject>().Set("createPos", spawner.transform, "gameObject", feedBody, "velocityX", -2f, "velocityY", 3f);
        UnityEvent touched = new UnityEvent();
        touched.AddListener(() => spawner.SendMessage("CreateObjectAtPosition"));
        At<BoxCollider2D>("Feeder", 40, 0.5f).AddComponent<WaitForPlayerContact>().Set("selectedEvents", touched);

        // With Player the bird dies on a Hostile trigger, so there the drone's collider is one.
        GameObject drone = At<BoxCollider2D>("Drone", 44, 3, 1, 1, player);
        drone.tag = "Hostile";
        drone.AddComponent<Drone>().Set("distance", 1.5f, "speed", 2f, "acc", 4f, "direction", true, "rb", Body(drone, true));
        GameObject bars = At<BoxCollider2D>("Bars", 48, 1, 0.5f, 2, true);
        bars.AddComponent<BarsChild>().Set("direction", true, "rb", Body(bars, true), "distance", 3f);
        At<BoxCollider2D>("Water", 54, 0.5f, 4, 1, true).AddComponent<Water>();
        Place("Grain", -12, 0.5f).AddComponent<Grain>();
        Place("Flyer", -12, 5).AddComponent<FlyToLocation>().targetPosition = new Vector3(-6, 8, 0);
    }

    /// <summary>
    /// The GameObject constructor itself adds the object to Engine.objects, so every placed object
    /// joins the running scene.
    /// </summary>
    static GameObject Place(string name, float x, float y)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    static GameObject Grabbable(string name, float x)
    {
        GameObject item = At<PolygonCollider2D>(name, x, 0.25f, 0.8f, 0.5f);
        item.tag = "Grabbable";
        item.layer = 8;
        item.AddComponent<GrabItem>().Set("rb", Body(item, false));
        return item;
    }

    /// <summary>
    /// Every collider type is sized the same way, by width and height; the new() constraint is what
    /// AddComponent requires.
    /// </summary>
    static GameObject At<T>(string name, float x, float y, float width = 1, float height = 1, bool trigger = false) where T : Collider2D, new()
    {
        GameObject obj = Place(name, x, y);
        T collider = obj.AddComponent<T>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return obj;
    }

    static Transform Child(string name, GameObject parent, float y)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent.transform;
        child.localPosition = new Vector3(0, y, 0);
        return child;
    }

    static Rigidbody2D Body(GameObject obj, bool kinematic)
    {
        Rigidbody2D body = obj.AddComponent<Rigidbody2D>();
        body.isKinematic = kinematic;
        return body;
    }

    // Sets serialized fields by name, private ones too.
    static T Set<T>(this T part, params object[] namesAndValues) where T : Component
    {
        // Names and values alternate, so an odd count runs past the array's end. A misspelt name
        // makes GetField return null and the call throw, and each value must fit its field's type.
        // Fields are looked up on the runtime type, where private fields of a base class are not
        // found.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            part.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(part, namesAndValues[i + 1]);
        }
        return part;
    }
}
