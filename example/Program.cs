// The start: plays the Unity player's part over the stand-in in stubs/: loads the scenes that Scenes builds and
// turns typed commands into the input Unity would deliver, then prints what a screen would show.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps one scene's objects at a time and turns each typed line into calls on them, followed by a
/// printed status.
/// </summary>
static class Program
{
    /// <summary>
    /// Read once from the command line in Main and passed to every Level build, so the spider's
    /// wiring stays the same for the whole run.
    /// </summary>
    static bool controllerMode;
    static MenuButtons menu;
    static Level level;

    static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        controllerMode = args.Contains("--controller");
        // Each scene callback clears the other scene's field, so whichever scene loaded last is
        // the only one Run and Show can see.
        UnityHost.RegisterScene("Menu", () => { level = null; menu = Scenes.Menu(); });
        UnityHost.RegisterScene("Level", () => { menu = null; level = Scenes.Level(controllerMode); });
        SceneManager.LoadScene("Menu");
        UnityHost.Frame();
        Show();

        string line;
        // The loop stops on end of input or once UnityHost.QuitRequested is set; each command is
        // echoed, run, and then followed by a fresh Show.
        while (!UnityHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries turns "move  1   0" into ["move","1","0"], and turns a blank or
            // space-only line into zero words, which is skipped with no echo and no Show.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + string.Join(' ', words));
            Run(words);
            Show();
        }
    }

    /// <summary>
    /// Case labels are tried in order, so the order is significant: "open" with a menu comes before
    /// the plain "open" or "quit" message, and the level == null case stops every later word before
    /// any case touches level. Cases that return skip the closing Frame, and cases that break run
    /// one frame.
    /// </summary>
    static void Run(string[] words)
    {
        // Invariant culture makes "0.5" parse the same on any locale; a missing or non-numeric
        // argument throws here.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // Both are null on the menu. Scenes.Spider adds AlienInput only in controller mode, so
        // outside it alienInput is null, while AlienSpiderInput is added in both modes.
        var input = level?.spider.GetComponent<AlienSpiderInput>();
        var alienInput = level?.spider.GetComponent<AlienInput>();

        switch (words[0])
        {
            case "wait": UnityHost.Frame(int.Parse(words[1])); return;
            case "look": return;
            // The guard uses Unity's object-to-bool test, which is false for null or destroyed
            // objects.
            case "open" when menu: menu.OpenScene(words[1]); break;
            case "quit" when menu: menu.ExitGame(); break;
            case "open" or "quit": Console.WriteLine("No menu here."); return;
            case var _ when level == null: Console.WriteLine("The menu takes: open NAME, quit."); return;
            // Acts only while the end panel is active; otherwise the next case answers and returns
            // without a frame.
            case "exit" when level.checker.endLevelPanel.activeSelf: level.checker.ExitGame(); break;
            case "exit": Console.WriteLine("The end panel is not shown."); return;
            case "move":
                var move = new Vector2(Number(1), Number(2));
                // A zero vector is sent as Canceled and any other as Performed: "move 0 1" sends
                // Performed with (0,1), and "move 0 0" sends Canceled with (0,0).
                var context = UnityHost.Context(move.x == 0 && move.y == 0 ? InputActionPhase.Canceled : InputActionPhase.Performed, move);
                // Dash, aim and fire below always go to AlienSpiderInput, even in controller mode.
                if (controllerMode) alienInput.OnMove(context); else input.OnMove(context);
                break;
            case "jump" when controllerMode: alienInput.OnJump(UnityHost.Context(InputActionPhase.Started)); break;
            case "jump": input.OnJump(UnityHost.Context(InputActionPhase.Started)); break;
            case "attack" when controllerMode: alienInput.OnAttack(UnityHost.Context(InputActionPhase.Started)); break;
            case "attack": input.OnAttack(UnityHost.Context(InputActionPhase.Started)); break;
            case "dash": input.OnDash(UnityHost.Context(InputActionPhase.Performed)); break;
            // "aim" and "fire" split one press and release of OnAltAttack into Started and
            // Canceled, so "wait N" between them holds the button for N frames.
            case "aim": input.OnAltAttack(UnityHost.Context(InputActionPhase.Started)); break;
            case "fire": input.OnAltAttack(UnityHost.Context(InputActionPhase.Canceled)); break;
            case "key": UnityHost.PressKey(Enum.Parse<KeyCode>(words[1], true)); break;
            case "zoom":
                // The zoom action holds V only across the single Frame call, then reads 0 again;
                // the return skips the closing frame.
                UnityHost.SetValue(level.zoom, Number(1));
                UnityHost.Frame();
                UnityHost.SetValue(level.zoom, 0f);
                return;
            case "drag":
                UnityHost.Frame(); // the card shows, and wakes, a frame after the panel opens
                // FirstOrDefault gives null when the holder has no child card, which the next line
                // reports together with a closed panel.
                Transform card = level.geneUI.newGeneHolder.Cast<Transform>().FirstOrDefault();
                if (!level.geneUI.panel.activeSelf || card == null) { Console.WriteLine("No new gene to drag."); return; }
                // Slots are numbered from 1 for the user, so "drag 1" targets slots[0]; 0 or a
                // number past the slot count throws.
                GeneSlot slot = level.geneUI.slots[int.Parse(words[1]) - 1];
                UnityHost.Drag(card.gameObject, slot.gameObject, new Vector2(100f, 100f), new Vector2(10f, 10f));
                break;
            // When the dialog is hidden, "yes" and "no" match no later case and fall to the help
            // text.
            case "yes" when level.geneUI.confirmDialog.gameObject.activeSelf: level.geneUI.confirmDialog.Confirm(); break;
            case "no" when level.geneUI.confirmDialog.gameObject.activeSelf: level.geneUI.confirmDialog.Cancel(); break;
            case "panel": level.genePanel.gameObject.SetActive(!level.genePanel.gameObject.activeSelf); break;
            case "night":
                var night = level.spider.GetComponent<NightVisionGene>();
                // on is true unless the gene is both active and enabled, and active is forced
                // true, so only enabled flips; from the start state (enabled false) the first
                // "night" enables it and the second disables it.
                bool on = !(night.active && night.enabled);
                night.active = true;
                night.enabled = on;
                break;
            default:
                Console.WriteLine("Commands: wait N, move X Y, jump, attack, dash, aim, fire, key K, zoom V, drag N, yes, no, " +
                                  "panel, night, open NAME, quit, exit, look");
                return;
        }
        UnityHost.Frame();
    }

    static void Show()
    {
        // Prints the quit line, then the menu prompt, then the level status, stopping at the first
        // that applies; nothing is printed when no scene is loaded.
        if (UnityHost.QuitRequested) { Console.WriteLine("The game quits."); return; }
        if (menu) { Console.WriteLine("MENU: open NAME, quit"); return; }
        if (level == null) return;

        GameObject spider = level.spider;
        var stats = spider.GetComponent<PlayerStats>();
        var health = spider.GetComponent<Health>();
        var evolution = spider.GetComponent<EvolutionSystem>();
        // The status says "clings" whenever the Rigidbody has gravity turned off.
        bool clings = !spider.GetComponent<Rigidbody>().useGravity;
        // Each set flag appends ", name", so with no perks the line ends right after the food
        // count.
        string perks = (stats.canWallRun ? ", walls" : "") + (stats.canDash ? ", dash" : "") +
                       (stats.hasAcidSpit ? ", acid" : "") + (stats.hasSensePrey ? ", sense prey" : "");
        Console.WriteLine($"spider {spider.transform.position} {(clings ? "clings" : "in the air")}, health {health.currentHealth}/{health.maxHealth}, " +
                          $"hunger {spider.GetComponent<PlayerHunger>().hunger:0.0}, {evolution.currentStage} ({evolution.evolutionPoints} food){perks}");
        // Newlines become " | " and outer spaces and bars are trimmed, so "A\nB\n" prints "A | B".
        Console.WriteLine("  HUD: " + level.hud.text.text.Replace("\n", " | ").Trim(' ', '|'));
        Console.WriteLine($"  camera distance {level.cameraBody.CameraDistance:0.0}, level of {level.generator.transform.Cast<Transform>().Count()} cubes");
        // The array keeps entries for destroyed enemies; Unity's bool test is false for them, so
        // they print as gone.
        foreach (EnemyHealth e in level.enemies)
            Console.WriteLine(e ? $"  {e.name}: health {e.currentHealth}/{e.maxHealth} at {e.transform.position}, " +
                                  $"icons {e.GetComponent<EnemyHealthIcons>().healthIcons.Count(i => i.enabled)}, colour {e.GetComponent<Renderer>().material.color}"
                                : "  (an enemy is gone)");
        // Pickups with no gene are skipped, which hides the gene-less template that Scenes.Level
        // places below the floor.
        foreach (GenePickup p in UnityEngine.Object.FindObjectsOfType<GenePickup>().Where(p => p.gene))
            Console.WriteLine($"  gene pickup {p.gene.geneName} at {p.transform.position}");
        foreach (FoodPickup f in UnityEngine.Object.FindObjectsOfType<FoodPickup>())
            Console.WriteLine($"  food ({f.evolutionAmount} evolution, {f.hungerRestore} hunger) at {f.transform.position}");
        if (level.hint.panel.activeSelf) Console.WriteLine("  hint: " + level.hint.text.text);
        GeneUIManager ui = level.geneUI;
        if (ui.panel.activeSelf)
            Console.WriteLine("  replace panel: slots " + string.Join(", ", ui.slots.Select((s, i) => $"{i + 1} {(s.currentGene == null ? "empty" : s.currentGene.gene.geneName)}")) +
                              "; new gene " + string.Join(", ", ui.newGeneHolder.Cast<Transform>().Select(t => t.GetComponent<GeneCardUI>().gene.geneName)));
        if (ui.confirmDialog.gameObject.activeSelf) Console.WriteLine("  dialog: " + ui.confirmDialog.text.text + " (yes / no)");
        if (level.genePanel.gameObject.activeSelf)
            Console.WriteLine("  gene panel: " + string.Join(", ", level.genePanel.content.Cast<Transform>().Select(t => t.GetComponent<GeneCardUI>().title.text)));
        if (level.checker.endLevelPanel.activeSelf) Console.WriteLine($"  END PANEL shown, cursor {Cursor.lockState} (exit)");
    }
}
