/*
 * Drives the host one text command at a time. Execute splits a line into words and steps
 * PlayerLoop one frame before and one frame after each input command. Input commands become NGUI
 * messages or Input state on objects that Find locates under Scenes.Root. The wait, screen and
 * quit commands skip the frame before: wait runs frames for the given seconds, screen prints what
 * Screen lists, and quit sends OnApplicationQuit and returns false to end the loop. Screen reports
 * the current page and every widget whose own alpha and whose panels' alphas are above zero.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Assets.CyneTec.Unity3D.Application;
using Boomlagoon.JSON;
using preschoolPuzzles.Scripts.Pages;
using UnityEngine;

namespace Host
{
    /// <summary>The player's input and the renderer's stand-in: an input command comes between two frames.</summary>
    public static class Commands
    {
        /// <summary>
        /// Seconds per simulated frame; Execute, the wait command and Scenes.Start all step
        /// PlayerLoop by this amount.
        /// </summary>
        public const float FrameTime = 0.02f;

        /// <summary>Runs one command line; false once the program quits.</summary>
        public static bool Execute(string line)
        {
            // RemoveEmptyEntries lets repeated spaces separate words, so a blank line gives no
            // words and returns at once without stepping a frame.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            if (words[0] != "wait" && words[0] != "screen" && words[0] != "quit")
            {
                // Input comes between frames: what the last frame created has started before it.
                PlayerLoop.Update(FrameTime);
            }
            switch (words[0])
            {
                // A click is a press followed by a release on the same object, which is looked up
                // by name twice; Release also sends the OnClick.
                case "click":
                    Find(words[1]).SendMessage("OnPress", true);
                    Release(Find(words[1]));
                    break;
                case "press":
                    Find(words[1]).SendMessage("OnPress", true);
                    break;
                case "release":
                    Release(Find(words[1]));
                    break;
                case "drag":
                    Find(words[1]).SendMessage("OnDrag", new Vector2(Number(words[2]), Number(words[3])));
                    break;
                case "touch":
                    // Any phase word other than down or move gives Ended.
                    var phase = words[2] == "down" ? TouchPhase.Began : words[2] == "move" ? TouchPhase.Moved : TouchPhase.Ended;
                    // touch INDEX PHASE X Y: the index is parsed as an integer, and the
                    // coordinates are parsed as invariant-culture floats.
                    Input.SetTouch(int.Parse(words[1]), phase, new Vector2(Number(words[3]), Number(words[4])));
                    break;
                case "key":
                    // Key names match KeyCode ignoring case, so "key escape" gives KeyCode.Escape.
                    Input.PressKey((KeyCode) Enum.Parse(typeof(KeyCode), words[1], true));
                    break;
                case "module":
                    // module NAME DIFFICULTY PUZZLE: the last two words are placed into a JSON
                    // object as the difficulty and puzzle strings, and that module of
                    // preschoolPuzzles is started.
                    ScriptableObject.CreateInstance<ModuleStarter>().StartModule("preschoolPuzzles", words[1],
                        JSONObject.Parse("{\"difficulty\": \"" + words[2] + "\", \"puzzle\": \"" + words[3] + "\"}"));
                    break;
                // wait and screen return before the trailing frame, so neither advances time
                // beyond what it asks for.
                case "wait":
                    PlayerLoop.Run(Number(words[1]), FrameTime);
                    return true;
                case "screen":
                    Console.Write(Screen());
                    return true;
                case "quit":
                    PlayerLoop.SendApplicationMessage("OnApplicationQuit");
                    return false;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    return true;
            }
            // The frame after the input lets objects react to it before the next command arrives.
            PlayerLoop.Update(FrameTime);
            return true;
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same whatever the machine's locale, where a
        /// comma-decimal locale would read it differently.
        /// </summary>
        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>NGUI sends OnClick after a release that was not a drag.</summary>
        private static void Release(GameObject go)
        {
            go.SendMessage("OnPress", false);
            go.SendMessage("OnClick");
        }

        /// <summary>An active object by name; NAME#N is the N-th (from 0) of several with that name.</summary>
        public static GameObject Find(string name)
        {
            // For "Button#2" the parts are Button and 2, so the third active object named Button
            // in hierarchy order is returned; without a # the first is returned.
            var parts = name.Split('#');
            var found = Scenes.Root.GetComponentsInChildren<Transform>(false).Select(t => t.gameObject)
                .Where(go => go.name == parts[0]).ElementAtOrDefault(parts.Length > 1 ? int.Parse(parts[1]) : 0);
            // Inactive objects are skipped, and an index past the count makes ElementAtOrDefault
            // give null; both cases end here with the requested name in the message.
            if (found == null)
            {
                throw new ArgumentException("no active object named " + name);
            }
            return found;
        }

        /// <summary>The open page and each visible widget: name, picture or text, position, size and alpha.</summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            // Before the app has created its navigation controller, the page is reported as none.
            var page = ApplicationBase.NavigationController == null ? null : ApplicationBase.NavigationController.CurrentPage;
            text.AppendLine("page: " + (page == null ? "none" : page.name));
            // A widget is listed only if its own alpha and the product of its panels' alphas are
            // both above zero, so a splash faded to zero drops out of the list.
            foreach (var widget in Scenes.Root.GetComponentsInChildren<UIWidget>(false).Where(w => w.alpha > 0 && Alpha(w) > 0))
            {
                // Sprites show their sprite name, textures their texture's name (empty when none
                // is set) and labels their quoted text; other widgets get empty brackets.
                string look = widget is UISprite sprite ? "sprite " + sprite.spriteName
                    : widget is UITexture texture ? "texture " + (texture.mainTexture == null ? "" : texture.mainTexture.name)
                    : widget is UILabel label ? "text \"" + label.text + "\"" : "";
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} [{1}] at {2} size {3}x{4} alpha {5:0.##}",
                    widget.name, look, widget.transform.position, widget.width, widget.height, widget.alpha));
            }
            return text.ToString();
        }

        private static float Alpha(Component widget)
        {
            float alpha = 1;
            // Walks from the widget up to the top of its hierarchy, multiplying in each UIPanel's
            // alpha; a 0.5 panel inside a 0.5 panel gives 0.25.
            for (var t = widget.transform; t != null; t = t.parent)
            {
                var panel = t.GetComponent<UIPanel>();
                alpha *= panel == null ? 1 : panel.alpha;
            }
            return alpha;
        }
    }
}
