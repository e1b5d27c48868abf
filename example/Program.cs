// The start: plays the Unity engine's part over the stand-in in stubs/UnityEngine. It lays out the scenes as the
// scene files would hold them, runs the frames, the ball's roll and the pinsetter's clips, and turns the player's
// tokens into the calls that the engine and the scene's buttons make. The game itself is the scripts under src/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Seconds that each simulated frame adds to Time.time; Run counts its frames in these steps,
    /// so Run(FrameTime) is exactly one frame and Run(2.5f) is about 125.
    /// </summary>
    const float FrameTime = 0.02f;
    /// <summary>
    /// Bowl writes this rotation onto each pin it knocks over: a quarter turn about the x axis,
    /// which tips the pin onto its side.
    /// </summary>
    static readonly Quaternion Fallen = new Quaternion(0.7071f, 0f, 0f, 0.7071f);

    /// <summary>
    /// Name of the scene last laid out. Run builds SceneManager.activeScene whenever it differs
    /// from this, so each load is built once, and null makes the first load get built.
    /// </summary>
    static string shown;
    static SceneLoader sceneLoader;
    static EndGameButton endGameButton;
    static Text endScoreText;
    static Ball ball;
    static DragLaunch dragLaunch;
    static PinSetter pinSetter;
    static Animator animator;
    static Text pinAmountText, scoreText, bowlText;
    static Dictionary<string, Material> textures;

    public static void Main(string[] args) => Play(args, Console.Out);

    /// <summary>
    /// Each call starts a fresh world, so tests can call it again. It then takes the tokens in
    /// order and writes one screen line for each accepted token.
    /// </summary>
    public static void Play(IEnumerable<string> tokens, TextWriter screen)
    {
        Engine.Clear();
        // If shown kept its old value, a call after one that ended in StartScene would see no
        // change of scene and would never build the new start button.
        shown = null;
        SceneManager.LoadScene("StartScene");
        // This one frame builds StartScene and gives its components their Start calls before the
        // first token is read.
        Run(FrameTime);
        foreach (string token in tokens)
        {
            if (!Take(token))
            {
                // A refused token leaves the scene as it was and prints nothing, so screen lines
                // match accepted tokens only.
                Console.Error.WriteLine("can't take " + token + " in " + shown);
                continue;
            }
            screen.WriteLine(Screen());
            // No tokens are read after quit, so a token that follows "quit" is neither taken nor
            // reported.
            if (Application.quitRequested)
                return;
        }
    }

    // Sets a [SerializeField] field, as the engine's scene loader does
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .SetValue(target, value);

    /// <summary>
    /// Turns a token into the call that a button or the mouse would make in the shown scene. It
    /// returns false, with no frame run, when the token doesn't apply there.
    /// </summary>
    static bool Take(string token)
    {
        string[] parts = token.Split('=');
        // Scene buttons are checked first, and outside GameScene every other token is refused. In
        // GameScene, "ball=" accepts only Blue, Marble or Sun and "speed=" any float. A number is
        // accepted only from zero up to the pins still standing, so with 7 standing "8" is
        // refused. "short" launches the ball but stops it halfway.
        if (shown == "StartScene" && token == "start")
            sceneLoader.LoadGameScene();
        else if (shown == "EndScene" && token == "restart")
            endGameButton.Restart();
        else if (shown == "EndScene" && token == "quit")
            endGameButton.Quit();
        else if (shown != "GameScene")
            return false;
        else if (token == "left")
            ball.MoveStartLeft();
        else if (token == "right")
            ball.MoveStartRight();
        else if (parts[0] == "ball" && parts.Length == 2 && textures.ContainsKey(parts[1]))
            ball.ChangeTexture(textures[parts[1]]);
        else if (parts[0] == "speed" && parts.Length == 2 && float.TryParse(parts[1], out float speed))
            pinSetter.ChangeAnimSpeed(speed);
        else if (token == "short")
            Bowl(0, true);
        else if (token == "reset")
            ball.Reset("ResetButton");
        else if (int.TryParse(token, out int pins) && pins >= 0 && pins <= Object.FindObjectsOfType<Pins>().Count(pin => pin.IsStanding()))
            Bowl(pins, false);
        else
            return false;
        // One frame after the call lets a newly loaded scene be laid out and Update run before
        // Screen reads the texts.
        Run(FrameTime);
        return true;
    }

    /// <summary>
    /// Builds one line for the shown scene, such as "GameScene pins 10, Score: 0, bowl 0, ball x 0
    /// Blue light off, speed 1"; any other scene gives just its name.
    /// </summary>
    static string Screen()
    {
        if (shown == "GameScene")
            return "GameScene pins " + pinAmountText.text + ", " + scoreText.text + ", bowl " + bowlText.text
                + ", ball x " + ball.transform.position.x + " " + ball.GetComponent<MeshRenderer>().material.name
                + " light " + (ball.GetComponent<Light>().enabled ? "on" : "off") + ", speed " + animator.speed;
        if (shown == "EndScene")
            return "EndScene " + endScoreText.text;
        return shown;
    }

    // Frames, with the ball rolling on the lane, until the time is up or done says so
    static void Run(float seconds, Func<bool> done = null)
    {
        // done is checked before each frame, so a condition that is already true runs no frame at
        // all.
        for (float time = 0f; time < seconds && !(done?.Invoke() ?? false); time += FrameTime)
        {
            // A scene loaded by a token or during the previous frame is built before this frame
            // runs, so its components get Start in this same frame.
            if (SceneManager.activeScene != shown)
                LayOut(SceneManager.activeScene);
            if (shown == "GameScene")
            {
                // Nothing else moves bodies here, so the ball moves by its velocity's x and z each
                // frame and keeps its height; a z velocity of -1000 moves it -20 in z per frame.
                Vector3 velocity = ball.GetComponent<Rigidbody>().velocity;
                ball.transform.position += new Vector3(velocity.x, 0f, velocity.z) * FrameTime;
            }
            Engine.Frame(FrameTime);
        }
    }

    // The mouse drags; a launched ball rolls to the pins and knocks pins of them over, or stops short
    static void Bowl(int pins, bool stopShort)
    {
        Rigidbody body = ball.GetComponent<Rigidbody>();
        // The drag runs from mouse y 0 to y 300, with about 13 frames between DragStart and
        // DragEnd.
        Input.mousePosition = new Vector3(0f, 0f, 0f);
        dragLaunch.DragStart();
        Run(0.25f);
        Input.mousePosition = new Vector3(0f, 300f, 0f);
        dragLaunch.DragEnd();
        // DragLaunch left the ball still, for instance because it had already been launched, so
        // there is nothing to roll or count.
        if (body.velocity == new Vector3(0f, 0f, 0f))
            return; // Not launched

        // The ball rolls toward smaller z and stops at the pins' z, or at half of it for a short
        // roll, or after 10 seconds.
        float stopPoint = stopShort ? pinSetter.pinsPos.z / 2 : pinSetter.pinsPos.z;
        Run(10f, () => ball.transform.position.z <= stopPoint);
        // Zeroing the velocity keeps later frames from carrying the ball past its stop point.
        body.velocity = new Vector3(0f, 0f, 0f);
        if (stopShort)
            return;

        // PinSetter gets the trigger message that the ball's collision would send. After that, the
        // first standing pins are tipped over, as many as the token asked for.
        pinSetter.gameObject.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        foreach (Pins pin in Object.FindObjectsOfType<Pins>().Where(pin => pin.IsStanding()).Take(pins))
            pin.transform.rotation = Fallen;
        // Frames run until DragLaunch.start is false or the scene has changed, for at most 10
        // seconds; a move to EndScene after the last bowl ends the bowl here.
        Run(10f, () => !dragLaunch.start || shown != "GameScene");
        if (shown != "GameScene")
            return;

        // The clip of the trigger set plays its events
        GameObject clip = animator.gameObject;
        // Remove both checks for a trigger and clears it, so each clip plays once, and reset is
        // tried only if tidy is not set. For tidy, an exit goes to each fallen pin's collider
        // between RaisePins and LowerPins. For reset, every pin gets the exit before RenewPins and
        // LowerPins.
        if (animator.triggers.Remove("tidyTrigger"))
        {
            clip.SendMessage("RaisePins");
            foreach (Pins pin in Object.FindObjectsOfType<Pins>().Where(pin => !pin.IsStanding()))
                clip.SendMessage("OnTriggerExit", pin.transform.children[0].GetComponent<Collider>());
            clip.SendMessage("LowerPins");
        }
        else if (animator.triggers.Remove("resetTrigger"))
        {
            foreach (Pins pin in Object.FindObjectsOfType<Pins>())
                clip.SendMessage("OnTriggerExit", pin.transform.children[0].GetComponent<Collider>());
            clip.SendMessage("RenewPins");
            clip.SendMessage("LowerPins");
        }
        Run(2.5f);
    }

    /// <summary>
    /// Builds the objects and fields that the scene file would supply. shown is set first, so Run
    /// builds each load only once.
    /// </summary>
    static void LayOut(string scene)
    {
        shown = scene;
        if (scene == "StartScene")
            sceneLoader = new GameObject("Start Button").AddComponent<SceneLoader>();
        else if (scene == "EndScene")
        {
            GameObject scoreTextObject = new GameObject("Score Text");
            endScoreText = scoreTextObject.AddComponent<Text>();
            Set(scoreTextObject.AddComponent<ScoreText>(), "textColor", new[] { Color.red, Color.green, Color.red });
            endGameButton = new GameObject("Restart and Quit Buttons").AddComponent<EndGameButton>();
            Set(endGameButton, "startScene", "StartScene");
        }
        else if (scene == "GameScene")
            LayOutGameScene();
    }

    /// <summary>
    /// AddComponent calls Awake at once, before Set fills these fields, so scripts see the fields
    /// only from Start on, and Start comes in the next frame.
    /// </summary>
    static void LayOutGameScene()
    {
        // New materials are made on each layout, keyed by the names that "ball=" tokens use; the
        // ball starts out Blue.
        textures = new[] { "Blue", "Marble", "Sun" }.ToDictionary(name => name, name => new Material { name = name });
        GameObject ballObject = new GameObject("Ball");
        ballObject.transform.position = new Vector3(0f, 70f, 0f);
        ballObject.AddComponent<Rigidbody>();
        ballObject.AddComponent<Light>();
        ballObject.AddComponent<AudioSource>();
        ballObject.AddComponent<MeshRenderer>().material = textures["Blue"];
        ballObject.AddComponent<Collider>();
        ball = ballObject.AddComponent<Ball>();
        dragLaunch = ballObject.AddComponent<DragLaunch>();

        CameraControl cameraControl = new GameObject("Main Camera").AddComponent<CameraControl>();
        Set(cameraControl, "ball", ball);
        Set(cameraControl, "cameraStopPoint", 100f);

        pinAmountText = NewText("Pin Amount", "10");
        scoreText = NewText("Score", "Score: 0");
        bowlText = NewText("Bowl Number", "0");
        // DragLaunch's pin text is a public field, so it is assigned directly rather than through
        // Set.
        dragLaunch.pinAmountText = pinAmountText;

        GameObject pinSetterObject = new GameObject("PinSetter");
        animator = pinSetterObject.AddComponent<Animator>();
        pinSetter = pinSetterObject.AddComponent<PinSetter>();
        Set(pinSetter, "ScoreText", scoreText);
        Set(pinSetter, "pinAmountText", pinAmountText);
        Set(pinSetter, "bowlText", bowlText);
        GameObject pinsPrefab = PinsPrefab(pinSetter.pinsPos);
        Set(pinSetter, "pinsPrefab", pinsPrefab);
        // The live pins are a clone of the prefab, placed 40 below pinsPos, and FindObjectsOfType
        // finds only the clone's ten pins.
        Set(pinSetter, "currentPins", Object.Instantiate(pinsPrefab, pinSetter.pinsPos - new Vector3(0f, 40f, 0f), Quaternion.identity));

        new GameObject("Score").AddComponent<Score>();

        PlanetPathing planet = new GameObject("Planet").AddComponent<PlanetPathing>();
        Set(planet, "pathStart", NewWaypoint(-500f, 400f));
        Set(planet, "pathMid1", NewWaypoint(-200f, 500f));
        Set(planet, "pathMid2", NewWaypoint(200f, 500f));
        Set(planet, "pathEnd", NewWaypoint(500f, 400f));
        Set(planet, "speed", 0.01f);
    }

    // Ten pins in their triangle, each with a child collider tagged "Pin"
    static GameObject PinsPrefab(Vector3 position)
    {
        GameObject set = new GameObject("Pins");
        set.transform.position = position;
        // Rows of one to four pins give 1 + 2 + 3 + 4 = 10 pins. In row 3, places 0 to 3 sit at x
        // -18, -6, 6 and 18 from the set, and each row lies 10 lower in z.
        for (int row = 0; row < 4; row++)
        {
            for (int place = 0; place <= row; place++)
            {
                GameObject pin = new GameObject("Pin");
                pin.transform.parent = set.transform;
                pin.transform.position = position + new Vector3((2 * place - row) * 6f, 0f, -row * 10f);
                pin.AddComponent<Rigidbody>();
                pin.AddComponent<Pins>();
                GameObject pinCollider = new GameObject("Pin Collider") { tag = "Pin" };
                pinCollider.transform.parent = pin.transform;
                pinCollider.AddComponent<Collider>();
            }
        }
        // Taking the set out of the live scene means its pins are never found or updated; only
        // clones made by Instantiate are.
        Engine.Prefab(set);
        return set;
    }

    static Text NewText(string name, string text)
    {
        Text textComponent = new GameObject(name).AddComponent<Text>();
        textComponent.text = text;
        return textComponent;
    }

    static Transform NewWaypoint(float x, float y)
    {
        GameObject waypoint = new GameObject("Waypoint");
        // All four planet waypoints share z -2000 and differ in x and y.
        waypoint.transform.position = new Vector3(x, y, -2000f);
        return waypoint.transform;
    }
}
