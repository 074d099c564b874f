// Runs the game as the engine would: builds the assets, registers the scenes, loads "Index" and
// then carries out typed commands (frames, click, tap, drag, touch, show), one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public class Session
    {
        public readonly Assets assets;

        public Session(int seed = 1)
        {
            // Reset comes first so that a second Session in one process starts from empty engine
            // state, and the seed makes UnityEngine.Random repeat across runs.
            Engine.Reset();
            UnityEngine.Random.InitState(seed);
            assets = new Assets();
            // Assets are built before Register because each scene builder captures this instance.
            Scenes.Register(assets);
            SceneManager.LoadScene("Index");
            // Engine.Step loads a queued scene only at the end of its frame, after that frame's
            // Start and Update calls, so the Index objects get Start on the next frame.
            Engine.Step();
        }

        public void Frames(int count)
        {
            // Each Step is one 0.02 s unscaled frame, so 50 frames make one second at timeScale 1.
            for (int i = 0; i < count; i++) Engine.Step();
        }

        // A left click at world point x, y on the map: the grid's click entry.
        public void Click(float x, float y)
        {
            // This needs a camera that Camera.main finds: the Main and Test scenes make one, and
            // the Index scene makes none.
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
            // First throws if no EventTrigger is named Grid, as in the Index scene.
            EventTrigger grid = UnityEngine.Object.FindObjectsOfType<EventTrigger>().First(t => t.name == "Grid");
            var data = new PointerEventData { button = PointerEventData.InputButton.Left };
            // The events go down, then up, then click, all with the same left-button data.
            foreach (var id in new[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.PointerClick })
                grid.Send(id, data);
        }

        // A click on the active UI object of that name ("NAME#2" for the second); a Toggle flips.
        public bool Tap(string name)
        {
            string[] parts = name.Split('#');
            // Start#2 splits into Start and 2, so one match is skipped; no suffix means the first
            // match, and a suffix that is not a number makes int.Parse throw.
            int nth = parts.Length > 1 ? int.Parse(parts[1]) : 1;
            GameObject target = UnityEngine.Object.FindObjectsOfType<Transform>()
                .Select(t => t.gameObject).Where(g => g.name == parts[0] && Hit(g)).Skip(nth - 1).FirstOrDefault();
            // When nothing matches, Tap returns false and Run reports it.
            if (!target) return false;
            Toggle toggle = target.GetComponent<Toggle>();
            // The toggle flips before any trigger event is sent.
            if (toggle) toggle.isOn = !toggle.isOn;
            EventTrigger trigger = target.GetComponent<EventTrigger>();
            if (trigger)
                foreach (var id in new[] { EventTriggerType.PointerEnter, EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.PointerClick, EventTriggerType.PointerExit })
                    trigger.Send(id, new PointerEventData());
            return true;
        }

        // What the event system's raycast reaches: a shown graphic that no filter turns away.
        static bool Hit(GameObject go)
        {
            // An object with neither an EventTrigger nor a Toggle is never hit, whatever it shows.
            if (!go.GetComponent<EventTrigger>() && !go.GetComponent<Toggle>()) return false;
            Graphic graphic = go.GetComponent<Graphic>();
            // A disabled Graphic blocks the hit, while an object with no Graphic passes this
            // check.
            if (graphic && !graphic.enabled) return false;
            // Filters are asked at the current mouse position; with no filter, All returns true.
            return go.GetComponents<ICanvasRaycastFilter>().All(f => f.IsRaycastLocationValid(Input.mousePosition, Camera.main));
        }

        // Right-button drag by dx, dy screen pixels over a few frames.
        public void Drag(float dx, float dy)
        {
            Vector3 start = Input.mousePosition;
            // The right button is held from this frame through four moves, each a quarter of the
            // way: dx of 100 gives 25, 50, 75 and then 100, followed by a release, six frames in
            // all.
            Input.SetMouseButton(1, true, true);
            Engine.Step();
            for (int i = 1; i <= 4; i++)
            {
                Input.mousePosition = start + new Vector3(dx, dy, 0) * (i / 4f);
                Input.SetMouseButton(1, false, true);
                Engine.Step();
            }
            Input.SetMouseButton(1, false, false);
            Engine.Step();
        }

        // One-finger drag by dx, dy screen pixels over a few frames.
        public void Touch(float dx, float dy)
        {
            // The touch starts at a fixed (400, 300), not at the mouse position.
            var start = new Vector2(400, 300);
            Input.SetTouches(new UnityEngine.Touch { position = start, phase = TouchPhase.Began });
            Engine.Step();
            for (int i = 1; i <= 4; i++)
            {
                Input.SetTouches(new UnityEngine.Touch { position = start + new Vector2(dx, dy) * (i / 4f), phase = TouchPhase.Moved });
                Engine.Step();
            }
            Input.SetTouches(new UnityEngine.Touch { position = start + new Vector2(dx, dy), phase = TouchPhase.Ended });
            Engine.Step();
            // Touches are cleared after the Ended frame.
            Input.SetTouches();
        }

        // Every shown Text as NAME: text.
        public List<string> Show() =>
            UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled).Select(t => t.name + ": " + t.text).ToList();

        public void Run(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Blank lines and lines starting with # are skipped without an echo.
                if (word.Length == 0 || word[0].StartsWith("#")) continue;
                output.WriteLine("> " + line.Trim());
                switch (word[0])
                {
                    // A missing or malformed number throws from Parse or from the word index, and
                    // the exception leaves Run.
                    case "frames": Frames(int.Parse(word[1])); break;
                    case "click": Click(float.Parse(word[1]), float.Parse(word[2])); break;
                    // The words after tap are joined again, so a name such as Main Camera can be
                    // tapped.
                    case "tap": if (!Tap(string.Join(" ", word.Skip(1)))) output.WriteLine("nothing to tap: " + word[1]); break;
                    case "drag": Drag(float.Parse(word[1]), float.Parse(word[2])); break;
                    case "touch": Touch(float.Parse(word[1]), float.Parse(word[2])); break;
                    case "show": Show().ForEach(output.WriteLine); break;
                    default: output.WriteLine("commands: frames N, click X Y, tap NAME, drag DX DY, touch DX DY, show"); break;
                }
            }
        }
    }

    public static class Program
    {
        public static void Main()
        {
            // UTF-8 output keeps the Chinese labels readable.
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            new Session().Run(Console.In, Console.Out);
        }
    }
}
