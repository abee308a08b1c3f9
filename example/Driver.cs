// The host's part, which Unity does for the game: loads the scene stand-in, runs the player loop
// and turns typed lines into touches: tap NAME, swipe DX DY, wait SECONDS, show.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public class Driver
{
    readonly bool RealTime;
    readonly Stopwatch Clock = Stopwatch.StartNew();

    /// <summary>Loads the scene and runs its first frame; in real time each frame takes its 1/60 s.</summary>
    public Driver(bool realTime)
    {
        RealTime = realTime;
        Scene.Load();
        Frame();
    }

    void Frame()
    {
        Player.Step();
        double ahead = Player.Frame * Time.deltaTime * 1000 - Clock.ElapsedMilliseconds;
        if (RealTime && ahead > 0)
            Thread.Sleep((int)ahead);
    }

    static GameObject Find(string name)
    {
        return Player.Objects.FirstOrDefault(o => o.name == name);
    }

    void Touch(Vector2 position, TouchPhase phase)
    {
        Input.Touches.Add(new Touch { position = position, phase = phase });
        Frame();
    }

    /// <summary>A touch on the middle of the button's rect, for one frame.</summary>
    public void Tap(string name)
    {
        if (!Scene.Buttons.Contains(name))
            throw new ArgumentException("no button " + name);
        Rect rect = ((GUITexture)Find(name).GetComponent(typeof(GUITexture))).GetScreenRect();
        Touch(new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2), TouchPhase.Began);
    }

    /// <summary>A touch that begins low in the middle, moves by (dx, dy) over five frames, then ends.</summary>
    public void Swipe(float dx, float dy)
    {
        Vector2 start = new Vector2(240, 40);
        Touch(start, TouchPhase.Began);
        for (int i = 1; i <= 5; i++)
            Touch(start + new Vector2(dx, dy) * (i / 5f), TouchPhase.Moved);
        Touch(start + new Vector2(dx, dy), TouchPhase.Ended);
    }

    public void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            Frame();
    }

    /// <summary>Every active text with what it says, then the active buttons.</summary>
    public string Show()
    {
        List<string> lines = new List<string>();
        foreach (GameObject o in Player.Objects.Where(o => o.activeInHierarchy))
        {
            GUIText text = o.GetComponent<GUIText>();
            TextMesh mesh = o.GetComponent<TextMesh>();
            string said = text != null && text.enabled ? text.text : mesh != null ? mesh.text : "";
            if (said != "")
                lines.Add(o.name + ": " + said.Replace("\n", " | "));
        }
        lines.Add("buttons: " + string.Join(" ", Scene.Buttons.Where(b => Find(b).activeInHierarchy)));
        return string.Join("\n", lines);
    }

    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        if (words[0] == "tap" && words.Length == 2)
            Tap(words[1]);
        else if (words[0] == "swipe" && words.Length == 3)
            Swipe(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        else if (words[0] == "wait" && words.Length == 2)
            Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
        else if (words[0] == "show")
            Console.WriteLine(Show());
        else
            Console.WriteLine("commands: tap NAME, swipe DX DY, wait SECONDS, show");
    }

    static void Main()
    {
        Driver driver = new Driver(true);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                driver.Run(line);
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
