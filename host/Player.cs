using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// What a finger and an eye do: press the button or toggle of an active object, let time pass,
// read the screen's texts, gauges and toggles.
public static class Player
{
    public static bool Tap(string name)
    {
        var target = GameObject.Find(name);
        string refusal = target == null ? "no active object named " + name
            : target.GetComponent<Selectable>() is Selectable s ? (!s.enabled ? name + " is disabled" : !s.interactable ? name + " is not interactable" : null)
            : name + " has no button";
        if (refusal != null) { System.Console.WriteLine("tap refused: " + refusal); return false; }
        if (target.GetComponent<Button>() is Button b) b.onClick.Invoke();
        else { var t = target.GetComponent<Toggle>(); t.isOn = !t.isOn; }
        EngineLoop.Advance(EngineLoop.FrameTime);
        return true;
    }

    public static void Wait(float seconds) => EngineLoop.Advance(seconds);

    // Each active text with its text, each active filled gauge with its fill, each active toggle on or off.
    public static string Look()
    {
        var sb = new StringBuilder();
        foreach (var c in Object.FindObjectsOfType<MonoBehaviour>())
        {
            string label = (c.transform.parent != null ? c.transform.parent.name + "/" : "") + c.name + ": ";
            if (c is Text t && t.enabled && t.text.Length > 0) sb.AppendLine(label + t.text.Replace("\n", " | "));
            if (c is TextMeshPro m && m.text.Length > 0) sb.AppendLine(label + m.text);
            if (c is Image i && i.enabled && i.type == Image.Type.Filled) sb.AppendLine(label + Mathf.RoundToInt(i.fillAmount * 100) + "%");
            if (c is Toggle g) sb.AppendLine(label + (g.isOn ? "on" : "off"));
        }
        return sb.ToString();
    }
}
