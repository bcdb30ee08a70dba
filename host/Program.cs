// Stand-in for the Unity player: starts the game and turns typed commands into frames and input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Game.start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // the loop ends at end of input, on a quit command, or once the game itself asks to
            // quit, and quitting always goes through Player.quit.
            if (!run(line.Trim()) || Player.quitRequested) { break; }
        }
        Player.quit();
        return 0;
    }

    // one command; false when it asks to quit
    public static bool run(string line)
    {
        // blank lines and lines starting with '#' count as comments and leave the state unchanged.
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) { return true; }
        try
        {
            // a missing argument throws IndexOutOfRangeException and a badly written number throws
            // FormatException; both are caught below and reported without stopping the loop.
            switch (w[0])
            {
                case "click":
                    // "click" with no name leaves the switch and gets the unknown command message.
                    if (w.Length < 2) { break; }
                    // the words after "click" are joined again, so "click Pause Restart" looks for
                    // "Pause Restart".
                    string name = string.Join(" ", w, 1, w.Length - 1);
                    if (!click(name)) { Console.WriteLine("error: nothing active named '" + name + "'"); }
                    // one frame runs even when nothing was clicked, so time moves forward as it
                    // does for the other input commands.
                    Player.frame();
                    return true;
                case "frames": Player.frames(int.Parse(w[1], CultureInfo.InvariantCulture)); return true;
                case "wait": Player.wait(num(w[1])); return true;
                case "axis": Player.setAxis(w[1], num(w[2])); Player.frame(); return true;
                case "tilt": Player.setTilt(num(w[1])); Player.frame(); return true;
                case "mouse": Player.setMouse(num(w[1]), num(w[2]), w[3] == "down"); Player.frame(); return true;
                case "show": Console.Write(Screen.show()); return true;
                case "tree": Console.Write(Screen.tree()); return true;
                case "quit": return false;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("error: bad arguments in '" + line + "'");
            return true;
        }
        Console.WriteLine("error: unknown command '" + line + "' (click NAME, frames N, wait SECONDS, axis Horizontal|Vertical V, tilt X, mouse X Y down|up, show, tree, quit)");
        return true;
    }

    // "NAME" clicks the first active object of that name; "NAME#N" the N-th (hierarchy order)
    public static bool click(string name)
    {
        int hash = name.LastIndexOf('#');
        int n;
        // with no '#', a leading '#' (hash 0) or a non-number after it, the whole text is the
        // name, e.g. "Menu#x" is clicked as it is.
        if (hash < 1 || !int.TryParse(name.Substring(hash + 1), out n)) { return Player.click(name); }
        string real = name.Substring(0, hash);
        // "Menu#2" gives real "Menu" and n 2, the second match; n 0 or below, or a count past the
        // end, gives null.
        GameObject target = Screen.active().FindAll(go => go.name == real).ElementAtOrDefault(n - 1);
        if (target == null) { return false; }
        // for the click the object gets a name the other matches don't share, and finally restores
        // it even if the click throws.
        target.name = real + "#click";
        try { return Player.click(target.name); }
        finally { target.name = real; }
    }

    static float num(string s)
    {
        // invariant culture, so "0.5" is read the same in every locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
