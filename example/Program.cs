// The engine's part of the game here: it builds the scene that is loaded from blank placeholder
// objects, named after the fields they fill, and passes the player's actions, read one a line, to
// the scripts. See the README for the actions.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    // The object that the mouse pressed and holds.
    static GameObject held;

    public static void Main()
    {
        Run(Console.In);
    }

    // Starts the game in scene 1 and plays the actions of INPUT until it ends or the game quits.
    public static void Run(TextReader input)
    {
        Engine.buildScene = Build;
        Engine.quit = false;
        held = null;
        Engine.Load(1);
        Engine.Frame();
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
                Act(words, line);
        }
    }

    static void Act(string[] words, string line)
    {
        GameObject named = words.Length > 1 ? Engine.Find(words[1]) : null;
        float x = 0, y = 0;
        bool point = words.Length > 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
        switch (words[0])
        {
            case "tap" when words.Length > 1:
                Tap(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "press" when named != null:
                Input.mousePosition = Camera.main.WorldToScreenPoint(named.transform.position);
                BoxCollider box = named.GetComponent<BoxCollider>();
                held = named.activeInHierarchy && box != null && box.enabled ? named : null;
                Engine.Frame(() => Send("OnMouseDown"));
                break;
            case "move" when point || named != null:
                Vector3 from = Input.mousePosition;
                Vector3 to = Camera.main.WorldToScreenPoint(point ? new Vector3(x, y, 0) : named.transform.position);
                int frames = Frames(words.ElementAtOrDefault(point ? 3 : 2), 1);
                for (int i = 1; i <= frames; i++)
                {
                    Input.mousePosition = from + (to - from) * ((float)i / frames);
                    Engine.Frame(() => Send("OnMouseDrag"));
                }
                break;
            case "release":
                Engine.Frame(() => Send("OnMouseUp"));
                held = null;
                break;
            case "key" when words.Length > 1 && Enum.TryParse(words[1], out KeyCode key):
                Input.keyDown = key;
                Engine.Frame(() => Send("OnMouseDrag"));
                Input.keyDown = KeyCode.None;
                break;
            case "wait" when words.Length > 1:
                for (int i = Frames(words[1], 60); i > 0; i--)
                    Engine.Frame(() => Send("OnMouseDrag"));
                break;
            case "show" when named != null:
                Show(named);
                break;
            default:
                Console.WriteLine("unknown action or name: " + line);
                break;
        }
    }

    // A mouse message to the held object, while it is there.
    static void Send(string message)
    {
        if (held != null && !held.destroyed)
            held.SendMessage(message);
    }

    // COUNT times PERUNIT frames, at least one; one where COUNT is not a number.
    static int Frames(string count, float perUnit)
    {
        return float.TryParse(count, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? Math.Max(1, (int)Math.Round(n * perUnit)) : 1;
    }

    // A button: the public method of that name of the loaded scene's script that has one, with the
    // button named BUTTON where the method takes one.
    static void Tap(string methodName, string button)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        MonoBehaviour script = Engine.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).FirstOrDefault(b => b.GetType().GetMethod(methodName, flags) != null);
        if (script == null)
        {
            Console.WriteLine("no script has " + methodName);
            return;
        }
        MethodInfo method = script.GetType().GetMethod(methodName, flags);
        object[] args = new object[method.GetParameters().Length];
        if (args.Length > 0)
        {
            GameObject pressed = button == null ? null : Engine.Find(button);
            if (pressed == null)
            {
                Console.WriteLine("no button " + button);
                return;
            }
            args[0] = method.GetParameters()[0].ParameterType == typeof(GameObject) ? pressed : pressed.GetComponent<tk2dUIItem>();
        }
        Engine.Frame(() => method.Invoke(script, args));
    }

    static void Show(GameObject o)
    {
        tk2dSprite sprite = o.GetComponent<tk2dSprite>();
        BoxCollider box = o.GetComponent<BoxCollider>();
        AudioSource audio = o.GetComponent<AudioSource>();
        Console.WriteLine(o.name + ": " + (o.activeSelf ? "active" : "inactive") + ", position " + o.transform.position + ", scale " + o.transform.localScale
            + (sprite != null ? ", alpha " + sprite.color.a.ToString("0.00", CultureInfo.InvariantCulture) : "")
            + (box != null ? ", collider " + (box.enabled ? "on" : "off") : "")
            + (audio != null ? ", sound " + (audio.mute ? "muted" : "on") : ""));
        for (int i = 0; i < o.transform.childCount; i++)
        {
            GameObject child = o.transform.GetChild(i).gameObject;
            Console.WriteLine("  " + child.name + ": " + (child.activeSelf ? "active" : "inactive"));
        }
    }

    static void Build(int scene)
    {
        if (scene == 1)
            Scene<MainMenu>("Loading", "SoundOffButton", "ExitMenu").BgSound.AddComponent<AudioSource>();
        else if (scene == 2)
            Scene<SelectionHand>("Loading", "TickRight", "TickLeft", "NextButton");
        else if (scene == 3)
            PlayScene();
        else
            Console.WriteLine("no scene " + scene);
    }

    // A scene of one script, its fields filled with placeholders, those named HIDDEN hidden.
    static T Scene<T>(params string[] hidden) where T : MonoBehaviour, new()
    {
        T script = Fill(new GameObject(typeof(T).Name).AddComponent<T>());
        Hide(hidden);
        return script;
    }

    static void Hide(params string[] names)
    {
        foreach (string name in names)
            Engine.Find(name).SetActive(false);
    }

    // Fills each empty GameObject field of the script with the scene's object of the field's name,
    // made blank where there is none yet.
    static T Fill<T>(T script) where T : MonoBehaviour
    {
        foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(script) == null))
            field.SetValue(script, Engine.Find(field.Name) ?? new GameObject(field.Name));
        return script;
    }

    // Scene 3: mainScript, then the tools, each handing on to the next. Each tool's targets lie in
    // a row of their own, apart from the others'.
    static void PlayScene()
    {
        // Made first, so that its Start finds only the polish masks and end colliders, the ones
        // shown from the start.
        mainScript main = new GameObject("mainScript").AddComponent<mainScript>();
        main.NailPolishMask = Area("Polish", 4, true);
        main.tattooDepthmask = Area("Tattoo", -3, false);
        main.NailSonHand = Row("NailSonHand", "Polish", 5, 4, 1, false);
        main.NailEffects = Row("NailEffects", "Effect", 5, 5, 1, false);
        main.Rings = Row("Rings", "Ring", 5, 3, 1, false);
        main.Tattoos = Row("Tattoos", "Tattoo", 5, 3, 1, false);
        // The buttons of the polish, effect, ring and tattoo panels, named by their index.
        GameObject buttons = Make("Buttons");
        for (int i = 1; i <= 5; i++)
            Make(i.ToString(), buttons).AddComponent<tk2dUIItem>();
        main.Loading = Make("Loading", null, 0, 0, false);
        Make("LoadingBar", main.Loading);
        foreach (string panel in new[] { "NailPanel", "NailEffectpanel", "RingPanel", "TattooPanel" })
            Make(panel, null, 8, 0, false);
        nailPointer polish = Tool<nailPointer>("NailPolish", 1.65f, 0.38f, false);
        Probe(polish, "Brush", true);
        main.NailPolish = polish.gameObject;
        tattooScriptNew tattoo = Tool<tattooScriptNew>("tattooMachine", -2.023f, -1.77f, false);
        Probe(tattoo, "TattooNeedle", true);
        main.tattooMachine = tattoo.gameObject;
        Fill(main);
        Hide("Loading2", "NextScenePopup", "starPart", "CameraFrame", "CameraButton", "RingNextButton", "Nexttattoo", "ButtonafetrnailEffect");

        polish.Nexttool = main.Nexttattoo;
        polish.DepthMask = main.NailPolishMask;
        polish.MaskCollider = Engine.Find("PolishMaskCollider");
        Fill(polish);
        tattoo.Pointer = Make("TattooPointer", null, 0, -3, false);
        tattoo.Nexttool = main.CameraButton;
        tattoo.DepthMask = main.tattooDepthmask;
        tattoo.MaskCollider = Engine.Find("TattooMaskCollider");
        Fill(tattoo);

        // The sponge is out from the start; the next tools wait aside, hidden.
        SpongeScript sponge = Tool<SpongeScript>("SpongeScript", -0.6f, -4.06f, true);
        DragDirtCleaner cleaner = Tool<DragDirtCleaner>("DragDirtCleaner", 8, -3.92f, false);
        DragLazer laser = Tool<DragLazer>("DragLazer", 8, -3.91f, false);
        // The laser shows the tissue where it lies, without a slide.
        DragTissue tissue = Tool<DragTissue>("DragTissue", 0, -3.92f, false);
        ManiCureMachine manicure = Tool<ManiCureMachine>("ManiCureMachine", 8, -4.13f, false);
        TubeDrag tube = Tool<TubeDrag>("TubeDrag", 8, -3.8f, false);
        TattooMachine machine = Tool<TattooMachine>("TattooMachine", 8, -4.06f, false);

        Probe(sponge, "Foam", false);
        sponge.DepthMask = Area("Sponge", 3, false);
        sponge.MaskCollider = Engine.Find("SpongeMaskCollider");
        sponge.Hands = Make("Hands");
        Sprite("LeftHand", 1, sponge.Hands);
        Sprite("RightHand", 1, sponge.Hands);
        Sprite("SoapEffect", 1);
        sponge.PBar = Bar("SpongePBar");
        sponge.Nexttool = cleaner.gameObject;
        Fill(sponge);

        cleaner.BudAfterPick = Probe(cleaner, "BudAfterPick", false);
        cleaner.Dirt = Row("Dirt", "Dirt", 2, 5, 0, true, false);
        cleaner.Pointers = Row("DirtPointers", "DirtPointer", 2, 5, 1, true, false);
        cleaner.Pbar = Bar("Pbar");
        cleaner.NextTool = laser.gameObject;
        Fill(cleaner);

        Probe(laser, "Beam", false);
        Probe(laser, "Spark", false);
        laser.germs = Row("germs", "Germ", 1, 3, 1, true);
        laser.Gpointers = Row("Gpointers", "Gpointer", 1, 3, 1, true, false);
        laser.BaloonPart = Make("BaloonPart", null, 0, 0, false);
        laser.Pbar = cleaner.Pbar;
        laser.NextTool = tissue.gameObject;
        Fill(laser);

        tissue.TissueAfterPick = Probe(tissue, "TissueAfterPick", false);
        tissue.Water = Target(Sprite("Water", 1));
        tissue.Pointers = Row("TissuePointers", "TissuePointer", 0, 1, 1, true, false);
        tissue.Pbar = cleaner.Pbar;
        tissue.NextTool = manicure.gameObject;
        Fill(tissue);

        manicure.Pointer = Target(Make("ManicurePointer", null, 0, -1, false));
        manicure.MediCureMachine = Make("MediCureMachine", null, 0, -1, false);
        Make("MachineRunning", manicure.MediCureMachine, 0, -1, false);
        manicure.nextTool = tube.gameObject;
        Fill(manicure);

        tube.transform.localScale = new Vector3(0.7f, 0.7f, 1);
        tube.TubePointer = Target(Make("TubePointer", null, 2, -1, false));
        tube.TubeEffect = Make("TubeEffect", null, 2, -1);
        tube.TubeEffect.transform.localScale = new Vector3(0, 0, 1);
        tube.Wounds = Sprite("Wounds", 0);
        tube.NextTool = machine.gameObject;
        Fill(tube);

        Probe(machine, "MachineNeedle", true);
        machine.DepthMask = Area("Machine", -2, false);
        machine.MaskCollider = Engine.Find("MachineMaskCollider");
        machine.TubeOnhand = Sprite("TubeOnhand", 1);
        machine.Tubeeffect = tube.TubeEffect;
        machine.PBar = Bar("MachinePBar");
        machine.Nexttool = main.NailPanel;
        Fill(machine);
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        o.transform.SetParent(parent?.transform);
        o.SetActive(active);
        return o;
    }

    static GameObject Sprite(string name, float alpha, GameObject parent = null)
    {
        GameObject o = Make(name, parent);
        o.AddComponent<tk2dSprite>().color = new Color(1, 1, 1, alpha);
        return o;
    }

    // Something to touch: a box half a unit wide.
    static GameObject Target(GameObject o)
    {
        o.AddComponent<BoxCollider>();
        o.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        return o;
    }

    // NAME at height Y, with COUNT children a unit apart to touch, each a sprite of that alpha.
    static GameObject Row(string name, string child, float y, int count, float alpha, bool childrenShown, bool shown = true)
    {
        GameObject row = Make(name, null, 0, y, shown);
        for (int i = 0; i < count; i++)
        {
            GameObject o = Sprite(child + (i + 1), alpha, row);
            o.transform.position = new Vector3(i - (count - 1) / 2f, y, 0);
            o.AddComponent<MeshRenderer>();
            o.SetActive(childrenShown);
            Target(o);
        }
        return row;
    }

    // A tool's work area at height Y: its depth mask with the masks ("Mask") and the mask
    // collider, whose children are the end colliders ("Collider").
    static GameObject Area(string tool, float y, bool shown)
    {
        GameObject depthMask = Row(tool + "DepthMask", tool + "Mask", y, 5, 1, true, shown);
        GameObject maskCollider = Row(tool + "MaskCollider", tool + "End", y, 5, 1, true);
        for (int i = 0; i < 5; i++)
        {
            depthMask.transform.GetChild(i).gameObject.tag = "Mask";
            maskCollider.transform.GetChild(i).gameObject.tag = "Collider";
        }
        maskCollider.transform.SetParent(depthMask.transform);
        return depthMask;
    }

    // A progress bar: its first child is the fill.
    static GameObject Bar(string name)
    {
        GameObject bar = Make(name, null, 2.5f, 0);
        Make(name + "Fill", bar, 2.5f, 0);
        return bar;
    }

    // A tool with the components that the tools look up, and the script.
    static T Tool<T>(string name, float x, float y, bool shown) where T : MonoBehaviour, new()
    {
        GameObject tool = Make(name, null, x, y, shown);
        tool.AddComponent<BoxCollider>();
        tool.AddComponent<ScaleTo>();
        tool.AddComponent<AudioSource>();
        tool.AddComponent<MeshRenderer>();
        return tool.AddComponent<T>();
    }

    // The part of a tool that touches: a child where the tool is.
    static GameObject Probe(MonoBehaviour tool, string name, bool shown)
    {
        return Target(Make(name, tool.gameObject, tool.transform.position.x, tool.transform.position.y, shown));
    }
}
