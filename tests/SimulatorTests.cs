/*
 * Builds a fresh Scene for every test and drives it only through its public clicks, typing and
 * frame steps. It then checks the panels' active flags, the scripts' info text, the moving
 * object's position and the camera's transform. Launch does the common start in a fixed order: the
 * task button first, then each input, then the start button, since Scene reaches an input only
 * while its task panel is shown. Figure pulls a number after a label out of the info text, so the
 * timing test can allow for frame steps and rounding, while the others match exact rounded
 * strings.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each test plays the scene as a user would: clicks, typing and frames, then reads what the scene holds.
public class SimulatorTests
{
    /// <summary>
    /// The gravity that the expected flight time in the task 1 test is worked out with.
    /// </summary>
    private const float G = 9.81f;

    // Chooses the task, types "field=value" into its input fields and clicks start.
    private static Scene Launch(int task, params string[] inputs)
    {
        // Makes numbers formatted on this thread use a dot, which Figure's pattern and the exact
        // strings such as "2.87" expect.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var scene = new Scene();
        scene.Click($"task{task}Button");
        foreach (string input in inputs)
        {
            // "height=" splits into "height" and "", so an empty text is typed; anything after a
            // second '=' is dropped.
            string[] parts = input.Split('=');
            // For example, "height=20" in task 1 types "20" into heightInputTask1.
            scene.Type($"{parts[0]}InputTask{task}", parts[1]);
        }
        scene.Click($"startSimButtonTask{task}");
        return scene;
    }

    private static string Info(Scene scene, int task) => task switch
    {
        1 => scene.simulation.infoTextTask1.text,
        2 => scene.simulation.infoTextTask2.text,
        _ => scene.simulation.infoTextTask3.text,
    };

    /// <summary>
    /// With no match, the group is "", and float.Parse throws, so a missing label fails the test.
    /// </summary>
    private static float Figure(string info, string label) =>
        float.Parse(Regex.Match(info, label + @": (-?[\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    private static Vector3 Position(Scene scene) => scene.movingObject.transform.position;

    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    public void ChoosingATaskShowsItsPanelAlone(int task)
    {
        var scene = new Scene();
        scene.Click($"task{task}Button");

        Assert.False(scene.ui.mainMenuPanel.activeSelf);
        Assert.Equal(task == 1, scene.ui.simulationPanelTask1.activeSelf);
        Assert.False(scene.ui.simulationPanelTask2.activeSelf);
        Assert.Equal(task == 3, scene.ui.simulationPanelTask3.activeSelf);
        // Only choosing a task writes no result yet.
        Assert.Equal("", Info(scene, task));
    }

    [Fact]
    public void Task1FallsToTheGroundAtFlightTimeAndDistance()
    {
        var scene = Launch(1, "height=20", "velocity=5");
        scene.Wait(3);

        string info = Info(scene, 1);
        // With height 20 and speed 5: (−5 + √417.4) / 9.81 ≈ 1.57 s.
        float flightTime = (-5 + MathF.Sqrt(25 + 2 * G * 20)) / G;
        Assert.StartsWith("Задание 1", info);
        // Landing is seen on the first frame at or below the ground; the figures are rounded to 0.01.
        float time = Figure(info, "Время полёта");
        float distance = Figure(info, "Дальность");
        Assert.InRange(time, flightTime - 0.005f, flightTime + Scene.FrameTime + 0.005f);
        Assert.InRange(distance, 5 * flightTime - 0.005f, 5 * (flightTime + Scene.FrameTime) + 0.005f);
        // The object's x is expected to match the reported distance within the rounding.
        Assert.Equal(distance, Position(scene).x, 0.005f);
        // Exactly 0: the object is expected to be put on the ground, not left below it.
        Assert.Equal(0, Position(scene).y);
    }

    [Fact]
    public void Task2ReportsFlightTimeAndDistance()
    {
        var scene = Launch(2, "height=10", "time=0", "acceleration=15", "angle=45");
        // 4 / (1/60) rounds to 240 frames, more than the 2.87 s flight.
        scene.Wait(4);

        Assert.Contains("Время полёта: 2.87 с", Info(scene, 2));
        Assert.Contains("Дальность: 30.46 м", Info(scene, 2));
    }

    [Fact]
    public void Task3ReportsFlightTimeDistanceAndSpeeds()
    {
        var scene = Launch(3, "height=20", "time=0", "acceleration=5", "angle=30");
        scene.Wait(4);

        string info = Info(scene, 3);
        Assert.StartsWith("Задание 3", info);
        Assert.Contains("Время полёта: 2.34 с", info);
        Assert.Contains("Дальность: 11.85 м", info);
        Assert.Contains("Скорость приземления: 19.87 м/с", info);
        Assert.Contains("Средняя скорость: 5.06 м/с", info);
    }

    [Fact]
    public void PauseStopsTheObjectInMidFlight()
    {
        var scene = Launch(1, "height=20", "velocity=5");
        // 30 frames, well before landing, so the object is still above the ground.
        scene.Wait(0.5f);
        scene.Click("pauseButtonTask1");
        Vector3 paused = Position(scene);
        scene.Wait(1);

        Assert.EndsWith("\nСимуляция на паузе.", Info(scene, 1));
        Assert.True(paused.y > 0);
        // Compares the fields exactly, so the position must not move at all over the next 60
        // frames.
        Assert.Equal(paused, Position(scene));
    }

    [Fact]
    public void MainMenuButtonResetsTheRun()
    {
        var scene = Launch(2, "height=10", "time=0", "acceleration=15", "angle=45");
        scene.Wait(1);
        scene.Click("mainMenuButtonTask2");
        scene.Wait(1);

        Assert.True(scene.ui.mainMenuPanel.activeSelf);
        Assert.False(scene.ui.simulationPanelTask1.activeSelf);
        Assert.False(scene.ui.simulationPanelTask2.activeSelf);
        Assert.False(scene.ui.simulationPanelTask3.activeSelf);
        Assert.Equal("Симуляция сброшена.", Info(scene, 2));
        // Exactly the origin once the run is reset.
        Assert.Equal(Vector3.zero, Position(scene));
    }

    [Fact]
    public void CameraMovesTowardTheObjectAndFacesIt()
    {
        var scene = Launch(1, "height=20", "velocity=5");
        scene.Wait(0.5f);
        Vector3 before = scene.cameraFollow.transform.position;
        // One frame time rounds to exactly one frame: one Update, then one LateUpdate.
        scene.Wait(Scene.FrameTime);

        Vector3 camera = scene.cameraFollow.transform.position;
        // Exact equality, so the camera step must give the same floats as this Lerp toward the
        // object plus (0, 5, −10) with t = 0.125.
        Assert.Equal(Vector3.Lerp(before, Position(scene) + new Vector3(0, 5, -10), 0.125f), camera);
        // The camera is expected to face the object's position after its own move.
        Assert.Equal((Position(scene) - camera).normalized, scene.cameraFollow.transform.forward);
    }

    [Fact]
    public void Task3ThatNeverComesDownIsAnError()
    {
        var scene = Launch(3, "height=20", "time=0", "acceleration=20", "angle=90");
        scene.Wait(1);

        Assert.Equal("Ошибка: объект не достигает земли (ay >= 0)", Info(scene, 3));
        Assert.Equal(new Vector3(0, 20, 0), Position(scene));
    }

    [Theory]
    [InlineData(1, new[] { "height=", "velocity=5" })]
    [InlineData(2, new[] { "height=10", "time=0", "acceleration=15", "angle=abc" })]
    public void WrongInputDoesNotStart(int task, string[] inputs)
    {
        TextWriter errorLog = Console.Error;
        var written = new StringWriter();
        // Captures what the scripts log through Debug.LogError. Restoring it in finally keeps
        // later tests writing to the real error stream even when an assertion fails.
        Console.SetError(written);
        try
        {
            var scene = Launch(task, inputs);
            scene.Wait(1);

            Assert.Equal("", Info(scene, task));
            Assert.Equal(Vector3.zero, Position(scene));
        }
        finally
        {
            Console.SetError(errorLog);
        }
        // Runs only after the earlier assertions passed and the stream was restored.
        Assert.Contains($"Ошибка: неверные данные для задания {task}", written.ToString());
    }
}
