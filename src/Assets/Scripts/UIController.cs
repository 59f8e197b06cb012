/*
 * Connects the main menu and the three task panels to a SimulationController. Picking a task shows
 * only that task's panel and calls SetTask, which selects the info text that later start, pause
 * and reset calls write to. Start buttons parse their panel's input fields and pass the numbers to
 * StartSimulation in its fixed argument order. Pause buttons forward to the controller, and
 * main-menu buttons reset the simulation before the menu is shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public GameObject mainMenuPanel;
    public GameObject simulationPanelTask1;
    public GameObject simulationPanelTask2;
    public GameObject simulationPanelTask3;

    public Button task1Button;
    public Button task2Button;
    public Button task3Button;

    public Button startSimButtonTask1;
    public Button pauseButtonTask1;
    public Button mainMenuButtonTask1;
    public InputField heightInputTask1;
    public InputField velocityInputTask1;

    public Button startSimButtonTask2;
    public Button pauseButtonTask2;
    public Button mainMenuButtonTask2;
    public InputField heightInputTask2;
    public InputField timeInputTask2;
    public InputField accelerationInputTask2;
    public InputField angleInputTask2;

    public Button startSimButtonTask3;
    public Button pauseButtonTask3;
    public Button mainMenuButtonTask3;
    public InputField heightInputTask3;
    public InputField timeInputTask3;
    public InputField accelerationInputTask3;
    public InputField angleInputTask3;

    public SimulationController simulationController;

    /// <summary>
    /// Each lambda captures a constant task number. The pause and menu buttons of all three panels
    /// share one handler each, because the controller already tracks the current task.
    /// </summary>
    private void Start()
    {
        // Task button listeners
        task1Button.onClick.AddListener(() => ShowTaskPanel(1));
        task2Button.onClick.AddListener(() => ShowTaskPanel(2));
        task3Button.onClick.AddListener(() => ShowTaskPanel(3));

        // Task 1 button listeners
        startSimButtonTask1.onClick.AddListener(() => StartSimulation(1));
        pauseButtonTask1.onClick.AddListener(() => PauseSimulation());
        mainMenuButtonTask1.onClick.AddListener(() => ReturnToMainMenu());

        // Task 2 button listeners
        startSimButtonTask2.onClick.AddListener(() => StartSimulation(2));
        pauseButtonTask2.onClick.AddListener(() => PauseSimulation());
        mainMenuButtonTask2.onClick.AddListener(() => ReturnToMainMenu());

        // Task 3 button listeners
        startSimButtonTask3.onClick.AddListener(() => StartSimulation(3));
        pauseButtonTask3.onClick.AddListener(() => PauseSimulation());
        mainMenuButtonTask3.onClick.AddListener(() => ReturnToMainMenu());
    }

    /// <summary>
    /// Each panel is set active by comparing it with taskNumber, so 2 leaves only panel 2 on.
    /// SetTask throws for numbers outside 1 to 3, but the buttons only pass 1, 2 or 3.
    /// </summary>
    private void ShowTaskPanel(int taskNumber)
    {
        mainMenuPanel.SetActive(false);
        simulationPanelTask1.SetActive(taskNumber == 1);
        simulationPanelTask2.SetActive(taskNumber == 2);
        simulationPanelTask3.SetActive(taskNumber == 3);
        simulationController.SetTask(taskNumber);
    }

    /// <summary>
    /// float.TryParse without a format provider follows the current culture, so the decimal
    /// separator it accepts depends on system settings. The &amp;&amp; chain stops at the first
    /// field that fails, and then only an error is logged.
    /// </summary>
    private void StartSimulation(int taskNumber)
    {
        switch (taskNumber)
        {
            case 1:
                // Task 1 has no angle, acceleration or time fields, so those arguments are passed
                // as zero.
                if (
                    float.TryParse(heightInputTask1.text, out float height) &&
                    float.TryParse(velocityInputTask1.text, out float velocity)
                )
                    simulationController.StartSimulation(taskNumber, height, velocity, 0, 0, 0);
                else
                    Debug.LogError("Ошибка: неверные данные для задания 1");
                break;
            case 2:
                // Angle is parsed after acceleration but passed before it, because StartSimulation
                // takes (h, v, alpha, a, t). The velocity slot gets zero.
                if (
                    float.TryParse(heightInputTask2.text, out float heightT2) &&
                    float.TryParse(timeInputTask2.text, out float timeT2) &&
                    float.TryParse(accelerationInputTask2.text, out float accelT2) &&
                    float.TryParse(angleInputTask2.text, out float angleT2)
                )
                    simulationController.StartSimulation(taskNumber, heightT2, 0, angleT2, accelT2, timeT2);
                else
                    Debug.LogError("Ошибка: неверные данные для задания 2");
                break;
            case 3:
                // Task 3 uses the same argument layout as task 2.
                if (
                    float.TryParse(heightInputTask3.text, out float heightT3) &&
                    float.TryParse(timeInputTask3.text, out float timeT3) &&
                    float.TryParse(accelerationInputTask3.text, out float accelT3) &&
                    float.TryParse(angleInputTask3.text, out float angleT3)
                )
                    simulationController.StartSimulation(taskNumber, heightT3, 0, angleT3, accelT3, timeT3);
                else
                    Debug.LogError("Ошибка: неверные данные для задания 3");
                break;
            // None of the listeners registered in Start passes a number outside 1 to 3.
            default:
                Debug.LogError("Ошибка: неизвестный номер задания");
                break;
        }
    }

    private void PauseSimulation()
    {
        simulationController.PauseSimulation();
    }

    /// <summary>
    /// The reset runs first, clearing the object's position, Rigidbody motion and elapsed time
    /// before the panels are hidden.
    /// </summary>
    private void ReturnToMainMenu()
    {
        simulationController.ResetSimulation();
        simulationPanelTask1.SetActive(false);
        simulationPanelTask2.SetActive(false);
        simulationPanelTask3.SetActive(false);
        mainMenuPanel.SetActive(true);
    }
}
