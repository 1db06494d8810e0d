// The start of the game outside the engine: loads the first scene (Splash) and turns typed commands into frames
// and taps, as a player would, printing the screen on `show`.
//   dotnet run --project example [-- --seed N --data DIR]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Drives one run of the game from typed commands. Each command calls the game's handlers directly,
/// then steps the engine loop, so their effects are in place before the next command is read.
/// </summary>
public class Session
{
    /// <summary>A fresh start of the game: the engine emptied, saved data read from dataDir.</summary>
    public Session(int seed, string dataDir, string firstScene = "Splash")
    {
        // The order matters. Reset comes first, so a second Session starts from an empty engine.
        // The data path and the random seed are set before any scene object exists, so saved data
        // and random draws are in place from the first frame. Install must run before LoadScene,
        // or no sceneLoaded handler would build the scene's objects.
        EngineLoop.Reset();
        Application.persistentDataPath = dataDir;
        UnityEngine.Random.InitState(seed);
        Scenes.Install();
        UnityEngine.SceneManagement.SceneManager.LoadScene(firstScene);
        // One step after loading lets the newly built objects run once before the first command.
        EngineLoop.Step();
    }

    public static void Main(string[] args)
    {
        // Without flags, the seed changes from run to run, and saved data lives in a "bubble-jump"
        // folder under the local application data folder.
        int seed = Environment.TickCount;
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bubble-jump");
        // Flags are read in pairs, for example "--seed 7 --data d" gives seed 7 and data "d".
        // Unknown flags skip their value too, and a trailing flag with no value is ignored.
        // int.Parse throws on a seed that isn't a whole number.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            else if (args[i] == "--data") data = args[i + 1];
        }
        Session session = new Session(seed, data);
        Console.WriteLine("commands: wait S | click NAME | tap NAME | show");
        string line;
        // Reads until standard input ends, when ReadLine returns null.
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(session.Run(line));
        }
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public string Run(string command)
    {
        // The split yields at most two parts, so "click Play Again" gives the name "Play Again"
        // whole. Blank input yields a single empty word, which hits the "" case.
        string[] words = command.Trim().Split(new[] { ' ' }, 2);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "":
                return string.Empty;
            case "wait":
                // Invariant culture makes "0.5" parse the same on every machine. Negative and
                // non-numeric times are rejected without stepping.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0) return "usage: wait SECONDS\n";
                Wait(seconds);
                return string.Empty;
            case "click":
                return Click(arg);
            case "tap":
                return TapObject(arg);
            case "show":
                return Show();
            default:
                return "unknown command: " + command.Trim() + " (wait S | click NAME | tap NAME | show)\n";
        }
    }

    public void Wait(float seconds)
    {
        // Rounds to the nearest whole frame, so a wait shorter than half of FrameTime steps
        // nothing.
        int frames = (int)Math.Round(seconds / EngineLoop.FrameTime);
        for (int i = 0; i < frames; i++) EngineLoop.Step();
    }

    string Click(string name)
    {
        // Pending starts are run before any lookup, so objects made since the last step are set up
        // before a tap reaches them.
        EngineLoop.RunStarts();
        // The lookup order is buttons, then toggles, then shop characters. The first object whose
        // name matches wins, so a button hides a toggle of the same name. A greyed button reports
        // that it can't be tapped and runs nothing.
        foreach (Button b in Find<Button>())
        {
            if (b.name != name) continue;
            if (!b.interactable) return name + " can't be tapped now\n";
            Handle(b.onClick.Invoke);
            EngineLoop.Step();
            return string.Empty;
        }
        foreach (Toggle t in Find<Toggle>())
        {
            if (t.name != name) continue;
            // The flip goes through isOn inside Handle, so an exception from a change listener is
            // logged instead of ending the session.
            Handle(() => t.isOn = !t.isOn);
            EngineLoop.Step();
            return string.Empty;
        }
        UIShop shop = Object.FindObjectOfType<UIShop>();
        if (shop != null)
        {
            // In the shop, a character's name is a click target, and its index in _charList is the
            // page number the scroll snaps to.
            int page = shop._charList.FindIndex(c => c.name == name);
            if (page >= 0)
            {
                // The scroll snaps to that page and tells the shop, as its page-change event does.
                Object.FindObjectOfType<UnityEngine.UI.Extensions.HorizontalScrollSnap>()._currentPage = page;
                Handle(shop.OnPageChange);
                EngineLoop.Step();
                return string.Empty;
            }
        }
        return "no button named " + name + "\n";
    }

    string TapObject(string name)
    {
        EngineLoop.RunStarts();
        // Only enabled colliders match. SendMessage calls OnMouseDown on every component of that
        // object, as a mouse press would.
        foreach (Collider2D c in Find<Collider2D>())
        {
            if (c.name != name || !c.enabled) continue;
            c.gameObject.SendMessage("OnMouseDown");
            EngineLoop.Step();
            return string.Empty;
        }
        return "nothing to tap named " + name + "\n";
    }

    /// <summary>Runs what a tap calls; an exception is logged and the game goes on, as in the engine.</summary>
    static void Handle(Action tap)
    {
        try
        {
            // Runs the handler and lets an exception surface only through EngineLoop.Report, so
            // one failing handler doesn't stop the command loop.
            tap();
        }
        catch (Exception e)
        {
            EngineLoop.Report(e);
        }
    }

    static List<T> Find<T>() where T : Object
    {
        // FindObjectsOfType returns Object[], and the cast to T[] relies on the array holding only
        // T.
        return new List<T>((T[])Object.FindObjectsOfType(typeof(T)));
    }

    /// <summary>What a player sees: the scene, texts, what can be tapped, the bubbles ahead and the pig.</summary>
    public string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        List<string> texts = new List<string>();
        foreach (Text t in Find<Text>())
        {
            // Empty labels are left out, so a screen with no text prints no "texts" line.
            if (t.text != string.Empty) texts.Add(t.name + ": " + t.text);
        }
        if (texts.Count > 0) s.AppendLine("texts: " + string.Join(" | ", texts));
        List<string> buttons = new List<string>();
        foreach (Button b in Find<Button>())
        {
            UIJumpButton jump = b.GetComponent<UIJumpButton>();
            string label = b.name;
            // A jump button is marked only when its jump type disagrees with its name. For
            // example, a button named "X" whose UIJumpButton type is Otype prints "X (jumps to
            // O)".
            if (jump != null && (jump.type == BlockType.Xtype) != (b.name == "X")) label += " (jumps to " + (jump.type == BlockType.Xtype ? "X" : "O") + ")";
            if (jump != null && !jump._active) label += " (off)";
            if (!b.interactable) label += " (greyed)";
            buttons.Add(label);
        }
        foreach (Toggle t in Find<Toggle>()) buttons.Add(t.name + (t.isOn ? " [on]" : " [off]"));
        UIShop shop = Object.FindObjectOfType<UIShop>();
        // Shop characters are listed with the buttons because Click accepts their names as its
        // third lookup.
        if (shop != null) buttons.AddRange(shop._charList.ConvertAll(c => c.name + (c.isUnlock ? "" : " (locked)")));
        if (buttons.Count > 0) s.AppendLine("click: " + string.Join(", ", buttons));
        List<string> taps = new List<string>();
        foreach (Collider2D c in Find<Collider2D>())
        {
            // Only the title bubble and the flying-pig bubble are listed, since these are the tap
            // targets the scenes give colliders meant for tapping.
            if (c.enabled && (c.GetComponent<UISplashScene>() != null || c.GetComponent<FlyPigAfterDead>() != null)) taps.Add(c.name);
        }
        if (taps.Count > 0) s.AppendLine("tap: " + string.Join(", ", taps));
        foreach (GameObject go in Find<GameObject>())
        {
            // Substring(4) drops "Hint", so "HintO" prints "hint: tap O".
            if (go.name == "HintX" || go.name == "HintO") s.AppendLine("hint: tap " + go.name.Substring(4));
            if (go.name == "ShopNotify") s.AppendLine("shop notice: enough coins to unlock a character");
        }
        Bubbles(s);
        Boss(s);
        Player pig = Object.FindObjectOfType<Player>();
        if (pig != null)
        {
            // Reads the animation from the pig's first child, which Scenes.Pig builds as its
            // "Skeleton" child.
            SkeletonAnimation skeleton = pig.transform.GetChild(0).GetComponent<SkeletonAnimation>();
            s.AppendLine("pig: " + pig.name.Replace("(Clone)", "") + " at " + pig.transform.position + ", " + skeleton.AnimationName + (skeleton.skeletonDataAsset != null ? " (" + skeleton.skeletonDataAsset.name + ")" : ""));
        }
        ProcessBarCustom bar = Object.FindObjectOfType<ProcessBarCustom>();
        if (bar != null) s.AppendLine("bubble time: " + bar.fill.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        if (Object.FindObjectOfType<CameraEffectSystem>() is CameraEffectSystem camera && camera.iconChangeInput.activeSelf) s.AppendLine("input swapped!");
        FlyPigAfterDead fly = Object.FindObjectOfType<FlyPigAfterDead>();
        if (fly != null) s.AppendLine("flying pig: " + fly.pigAnim.AnimationName + " at " + fly.pigAnim.transform.position);
        BackGroundSwitch background = Object.FindObjectOfType<BackGroundSwitch>();
        if (background != null) s.AppendLine("background: " + background.GetComponent<SkeletonAnimation>().AnimationName);
        List<string> effects = new List<string>();
        foreach (GameObject go in Find<GameObject>())
        {
            // Counts root-level clones other than the pig as effects, so "DieParticle(Clone)"
            // prints as "DieParticle".
            if (go.transform.parent == null && go.name.EndsWith("(Clone)") && go.GetComponent<Player>() == null) effects.Add(go.name.Replace("(Clone)", ""));
        }
        if (effects.Count > 0) s.AppendLine("effects: " + string.Join(", ", effects));
        SoundManager sound = Object.FindObjectOfType<SoundManager>();
        if (sound != null)
        {
            AudioSource source = sound.GetComponent<AudioSource>();
            s.AppendLine("sound: " + (source.mute ? "muted" : source.isPlaying ? source.clip.name : "-"));
        }
        // A time scale of zero is read as paused.
        if (Time.timeScale == 0) s.AppendLine("paused");
        return s.ToString();
    }

    static void Bubbles(StringBuilder s)
    {
        BlockManager blocks = Object.FindObjectOfType<BlockManager>();
        if (blocks == null) return;
        List<Coin> coins = Find<Coin>();
        List<string> row = new List<string>();
        // The list is read in order: index 0 is where the pig stands and index 1 is the next
        // bubble.
        for (int i = 0; i < blocks._blockList.Count; i++)
        {
            GameObject root = blocks._blockList[i];
            // The Block sits on the root's first child. The start bubble has none, so it prints
            // "start".
            Block block = root.transform.GetChild(0).GetComponent<Block>();
            string text = block == null ? "start" : block._type == BlockType.Xtype ? "X" : "O";
            if (block != null)
            {
                // Assumes a spike bubble also carries a SpikeSystem, as the spike prefab in Scenes
                // adds one.
                if (block.isHasSpike) text += " spike" + (block.GetComponent<SpikeSystem>().isActive ? " (out)" : " (in)");
                if (block.GetComponent<SwapTypeSystem>() != null) text += " swapping";
                if (block.isHasChangeInput) text += " rune";
                if (block.isHasWizard) text += " boss";
                if (block.isHasRotate2 || block.isHasRotate3) text += " rotating" + (HazardOnTop(root) ? " (hazard on top)" : " (top clear)");
            }
            // A coin belongs to a bubble when their x positions differ by less than 0.1.
            if (coins.Exists(c => Math.Abs(c.transform.position.x - root.transform.position.x) < 0.1f)) text += " coin";
            row.Add((i == 0 ? "here: " : i == 1 ? "next: " : "") + text);
        }
        s.AppendLine("bubbles: " + string.Join(" | ", row));
    }

    /// <summary>Whether a turning hazard is where the pig stands on this bubble.</summary>
    static bool HazardOnTop(GameObject root)
    {
        // The standing point is 0.8 above the bubble root, the same height Scenes.Pig gives the
        // pig. A hazard straight above on the 1.05 ring lies 0.25 from it, well inside 0.7.
        Vector2 top = root.transform.position + new Vector3(0, 0.8f, 0);
        foreach (ObjectRotate hazard in root.GetComponentsInChildren<ObjectRotate>())
        {
            if (Vector2.Distance(hazard.transform.position, top) < 0.7f) return true;
        }
        return false;
    }

    static void Boss(StringBuilder s)
    {
        UIBossBattle boss = Object.FindObjectOfType<UIBossBattle>();
        if (boss == null) return;
        // The boss's list prints only while its panel is active and holds entries. Each entry is
        // the sprite name of one child, for example "X O X".
        if (boss.parentPanel.activeInHierarchy && boss.parentPanel.transform.childCount > 0)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < boss.parentPanel.transform.childCount; i++) list.Add(boss.parentPanel.transform.GetChild(i).GetComponent<Image>().sprite.name);
            s.AppendLine("boss shows: " + string.Join(" ", list));
        }
        Transform slots = boss.inputPanel.transform.GetChild(0);
        // The input slots show while the boss UI plays; a lost battle stops it.
        if (slots.childCount > 0 && boss.GetComponent<Animator>().enabled)
        {
            List<string> typed = new List<string>();
            for (int i = 0; i < slots.childCount; i++)
            {
                // Each slot's first child is its "Content" image. An empty sprite prints as "_",
                // so two typed of three show as "X O _".
                Sprite content = slots.GetChild(i).GetChild(0).GetComponent<Image>().sprite;
                typed.Add(content != null ? content.name : "_");
            }
            s.AppendLine("boss battle, type the list: " + string.Join(" ", typed));
        }
    }
}
