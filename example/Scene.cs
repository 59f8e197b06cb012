// Does the part of the Unity scene and player: builds the objects, sets the scripts' public fields,
// calls Start, runs the frames and delivers the clicks and typing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public const float FrameTime = 1f / 60f;

    public readonly SimulationController simulation;
    public readonly UIController ui;
    public readonly CameraFollow cameraFollow;
    public readonly GameObject movingObject;

    // Each control by its field name, with the panel that holds it, in the order the screen shows them.
    private readonly Dictionary<string, (Component control, GameObject panel)> controls =
        new Dictionary<string, (Component, GameObject)>();

    public Scene()
    {
        // Set before any script runs, and every frame in Wait lasts exactly this long, so one
        // second is 60 frames.
        Time.deltaTime = FrameTime;

        movingObject = new GameObject("MovingObject");
        movingObject.AddComponent<Rigidbody>();
        simulation = new GameObject("SimulationController").AddComponent<SimulationController>();
        simulation.movingObject = movingObject;

        cameraFollow = new GameObject("Camera").AddComponent<CameraFollow>();
        cameraFollow.target = movingObject.transform;
        cameraFollow.transform.position = movingObject.transform.position + cameraFollow.offset;

        ui = new GameObject("UIController").AddComponent<UIController>();
        ui.simulationController = simulation;
        GameObject[] panels =
        {
            ui.mainMenuPanel = new GameObject("mainMenuPanel"),
            ui.simulationPanelTask1 = new GameObject("simulationPanelTask1"),
            ui.simulationPanelTask2 = new GameObject("simulationPanelTask2"),
            ui.simulationPanelTask3 = new GameObject("simulationPanelTask3"),
        };
        // Only panels[0], the main menu, stays shown at start.
        for (int task = 1; task <= 3; task++)
            panels[task].SetActive(false);

        // infoTextTaskN, the input fields and the buttons: a control named ...TaskN is on that task's panel,
        // the others (task1Button, ...) are on the main menu.
        Type[] shownOrder = { typeof(Text), typeof(InputField), typeof(Button) };
        // Ordered by type so the screen lists texts, then input fields, then buttons. OrderBy is
        // stable, so within a type the GetFields order stays.
        IEnumerable<FieldInfo> fields = typeof(SimulationController).GetFields()
            .Concat(typeof(UIController).GetFields())
            .Where(field => shownOrder.Contains(field.FieldType))
            .OrderBy(field => Array.IndexOf(shownOrder, field.FieldType));
        foreach (FieldInfo field in fields)
        {
            var gameObject = new GameObject(field.Name);
            Component control = field.FieldType == typeof(Text) ? gameObject.AddComponent<Text>()
                : field.FieldType == typeof(InputField) ? gameObject.AddComponent<InputField>()
                : gameObject.AddComponent<Button>();
            field.SetValue(field.DeclaringType == typeof(UIController) ? ui : simulation, control);
            // A name containing Task picks its panel by its last character, so "infoTextTask2"
            // goes on panels[2]. Such names must end in 1, 2 or 3.
            controls[field.Name] = (control, field.Name.Contains("Task") ? panels[field.Name[^1] - '0'] : panels[0]);
        }

        // Called only after every public field is set, as Unity does before the first frame.
        Call(ui, "Start");
    }

    public void Click(string name)
    {
        Reach<Button>(name)?.onClick.Invoke();
    }

    public void Type(string name, string text)
    {
        InputField field = Reach<InputField>(name);
        if (field != null)
            field.text = text;
    }

    public void Wait(float seconds)
    {
        // Rounded to whole frames: 0.5 s is 30 frames and FrameTime is one. Under half a frame, or
        // a negative time, runs none.
        int frames = (int)Math.Round(seconds / FrameTime);
        for (int frame = 0; frame < frames; frame++)
        {
            // Update runs before LateUpdate, so the camera follows where the object is in that
            // same frame.
            Call(simulation, "Update");
            Call(cameraFollow, "LateUpdate");
        }
    }

    // What the player sees: the shown panel's controls, then where the object and the camera are.
    public string Screen()
    {
        var lines = new List<string>();
        foreach (var (name, (control, panel)) in controls.Where(entry => entry.Value.panel.activeSelf))
        {
            if (lines.Count == 0)
                lines.Add($"[{panel.name}]");
            lines.Add(control switch
            {
                Text info => $"{name}: {info.text.Replace("\n", "\n    ")}",
                InputField input => $"{name}: \"{input.text}\"",
                _ => $"{name} (button)",
            });
        }
        lines.Add($"object {movingObject.transform.position}, camera {cameraFollow.transform.position}");
        return string.Join("\n", lines);
    }

    // A control that a player can reach: it exists and its panel is shown.
    private T Reach<T>(string name) where T : Component
    {
        // A control of another type counts as missing, so clicking an input field reports no
        // Button.
        if (!controls.TryGetValue(name, out var entry) || entry.control is not T control)
            Console.WriteLine($"no {typeof(T).Name} named {name}");
        else if (!entry.panel.activeSelf)
            Console.WriteLine($"{name} is on {entry.panel.name}, which is hidden");
        else
            return control;
        return null;
    }

    // Unity calls Start, Update and LateUpdate, private as they are.
    private static void Call(MonoBehaviour behaviour, string method)
    {
        // Only non-public instance methods are searched, so a public Start, Update or LateUpdate
        // is not found.
        behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(behaviour, null);
    }
}
