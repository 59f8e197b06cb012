using System;
using UnityEngine;
using UnityEngine.UI;

public class SimulationController : MonoBehaviour
{
    public GameObject movingObject;
    public Text infoTextTask1;
    public Text infoTextTask2;
    public Text infoTextTask3;

    private Text currentInfoText;
    private int currentTask;
    private bool isSimulating = false;
    private float elapsedTime = 0f;

    // Входные данные
    private float height;
    private float velocity;
    private float angle; // альфа
    private float acceleration;
    private float initialTime;
    public float horizontalSpeed = 5f; // Пример для горизонтального смещения в задании 1

    // Начальные координаты
    private float startHeight;

    /// <summary>
    /// Call this before StartSimulation, because currentInfoText is assigned only here. currentTask
    /// is stored before the switch, so an unknown number still replaces it and then throws. Update
    /// later logs that number and stops.
    /// </summary>
    public void SetTask(int taskNumber)
    {
        currentTask = taskNumber;
        currentInfoText = taskNumber switch
        {
            1 => infoTextTask1,
            2 => infoTextTask2,
            3 => infoTextTask3,
            _ => throw new ArgumentException("Неизвестный номер задания")
        };
        currentInfoText.text = "";
    }

    /// <summary>
    /// The simulation that runs is chosen by currentTask from the last SetTask call.
    /// </summary>
    public void StartSimulation(int taskNumber, float h, float v, float alpha, float a, float t)
    {
        height = h;
        velocity = v;
        angle = alpha;
        acceleration = a;
        initialTime = t;

        Rigidbody rb = movingObject.GetComponent<Rigidbody>();
        if (rb != null)
        {
            // Kinematic mode keeps physics from moving the object while the formulas set its
            // position each frame. Task 3 switches it off on landing.
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }

        isSimulating = true;
        elapsedTime = 0f;

        // Начальная точка симуляции
        movingObject.transform.position = new Vector3(0, height, 0);
        currentInfoText.text = "Симуляция запущена...";
    }

    private void Update()
    {
        if (!isSimulating)
            return;

        elapsedTime += Time.deltaTime;

        switch (currentTask)
        {
            case 1:
                SimulateTask1();
                break;

            case 2:
                SimulateTask2();
                break;

            case 3:
                SimulateTask3();
                break;

            default:
                Debug.LogError("Неизвестное задание");
                isSimulating = false;
                break;
        }
    }

    // Симуляция для задания 1
    private void SimulateTask1()
    {
        float g = 9.81f; // Ускорение свободного падения
        // The entered speed points downward. For example, with h=20 and v=5, at t=1 the height is
        // 20-5-4.905 ≈ 10.1 m.
        float vz0 = -velocity; // Скорость вдоль оси Z
        float z = height + vz0 * elapsedTime - 0.5f * g * elapsedTime * elapsedTime;
        float x = horizontalSpeed * elapsedTime; // Горизонтальное смещение

        movingObject.transform.position = new Vector3(x, z, 0);

        // Landing is found on the first frame at or below the ground, so the reported time can
        // overshoot by up to one frame.
        if (z <= 0)
        {
            movingObject.transform.position = new Vector3(x, 0, 0);
            currentInfoText.text = $"Задание 1:\nВремя полёта: {elapsedTime:F2} с\nДальность: {x:F2} м";
            isSimulating = false;
        }
    }

    // Симуляция для задания 2
    private void SimulateTask2()
    {
        float g = 9.81f; // Ускорение свободного падения
        float radAngle = angle * Mathf.Deg2Rad; // Перевод градусов в радианы

        // The launch speed comes from the acceleration input.
        float vz0 = acceleration * Mathf.Sin(radAngle); // Начальная скорость по Z
        float vx0 = acceleration * Mathf.Cos(radAngle); // Начальная скорость по X

        // Вычисляем время полета до приземления
        float flightTime = (vz0 + Mathf.Sqrt(vz0 * vz0 + 2 * g * height)) / g;

        if (elapsedTime >= flightTime)
        {
            // Объект приземлился
            float finalDistance = vx0 * flightTime; // Дальность по X (вдоль земли)
            float finalVerticalVelocity = vz0 - g * flightTime; // Скорость по Z в момент приземления
            float finalSpeed = Mathf.Sqrt(vx0 * vx0 + finalVerticalVelocity * finalVerticalVelocity);
            // Horizontal speed is constant, so this always equals |vx0|.
            float averageSpeed = finalDistance / flightTime;

            // Обновляем информацию с форматированием единиц измерения
            currentInfoText.text = $"Задание 2:\n" +
                                   $"Время полёта: {flightTime:F2} с\n" +
                                   $"Дальность: {Mathf.Abs(finalDistance):F2} м\n" +
                                   $"Скорость приземления: {finalSpeed:F2} м/с\n" +
                                   $"Средняя скорость: {Mathf.Abs(averageSpeed):F2} м/с";

            movingObject.transform.position = new Vector3(finalDistance, 0, 0); // Фиксируем позицию на земле
            isSimulating = false;
        }
        else
        {
            // Объект в полете
            float x = vx0 * elapsedTime; // Горизонтальное смещение (вдоль оси X)
            float z = height + vz0 * elapsedTime - 0.5f * g * elapsedTime * elapsedTime; // Вертикальное смещение (вдоль оси Z)
            movingObject.transform.position = new Vector3(x, z >= 0 ? z : 0, 0); // Не даем объекту упасть ниже земли
        }
    }

    // Симуляция для задания 3
    private void SimulateTask3()
    {
        float g = 9.81f; // Ускорение свободного падения
        float radAngle = angle * Mathf.Deg2Rad; // Перевод градусов в радианы

        // Горизонтальное и вертикальное ускорения
        float ax = acceleration * Mathf.Cos(radAngle); // Горизонтальное ускорение
        // The object starts at rest, so both axes use only the t²/2 term.
        float ay = acceleration * Mathf.Sin(radAngle) - g; // Вертикальное ускорение с учетом силы тяжести

        // Проверка, что объект достигает земли
        if (ay >= 0)
        {
            currentInfoText.text = "Ошибка: объект не достигает земли (ay >= 0)";
            isSimulating = false;
            return;
        }

        // Получаем Rigidbody от объекта
        Rigidbody rb = movingObject.GetComponent<Rigidbody>();
        if (rb == null)
        {
            currentInfoText.text = "Ошибка: у объекта нет Rigidbody";
            isSimulating = false;
            return;
        }

        // Время полета по вертикали до падения на землю
        float totalFlightTime = Mathf.Sqrt(-2 * height / ay);

        // Если объект всё ещё в кинематическом режиме, обновляем его позицию
        if (rb.isKinematic)
        {
            if (elapsedTime <= totalFlightTime)
            {
                float x = 0.5f * ax * elapsedTime * elapsedTime; // Горизонтальное смещение
                float z = height + 0.5f * ay * elapsedTime * elapsedTime; // Вертикальное смещение
                movingObject.transform.position = new Vector3(x, z >= 0 ? z : 0, 0);
            }
            else
            {
                // Если объект приземлился, переключаем из кинематического режима
                rb.isKinematic = false;

                // Финальные вычисления
                float finalHorizontalVelocity = ax * totalFlightTime;
                float finalVerticalVelocity = ay * totalFlightTime; // Вертикальная составляющая

                // Средняя скорость и скорость приземления
                float finalDistance = Mathf.Abs(0.5f * ax * totalFlightTime * totalFlightTime);
                float finalSpeed = Mathf.Sqrt(finalHorizontalVelocity * finalHorizontalVelocity +
                                              finalVerticalVelocity * finalVerticalVelocity);
                float averageSpeed = finalDistance / totalFlightTime;

                // Устанавливаем скорость объекта
                rb.velocity = new Vector3(finalHorizontalVelocity, 0, 0);

                // Добавляем вращение
                float rotationSpeed = 10f; // Скорость вращения
                rb.angularVelocity = new Vector3(0, 0, Mathf.Sign(finalHorizontalVelocity) * rotationSpeed);

                // Вывод информации
                currentInfoText.text = $"Задание 3:\n" +
                                       $"Время полёта: {totalFlightTime:F2} с\n" +
                                       $"Дальность: {finalDistance:F2} м\n" +
                                       $"Скорость приземления: {finalSpeed:F2} м/с\n" +
                                       $"Средняя скорость: {averageSpeed:F2} м/с";
            }
        }
    }

    public void PauseSimulation()
    {
        // This does not resume anything. A new start resets elapsedTime to zero. A task 3 object
        // that has already been released keeps moving under physics.
        if (isSimulating)
        {
            isSimulating = false;
            currentInfoText.text += "\nСимуляция на паузе.";
        }
    }

    /// <summary>
    /// Kinematic mode is restored so the next run is not fought by leftover physics.
    /// </summary>
    public void ResetSimulation()
    {
        isSimulating = false;
        Rigidbody rb = movingObject.GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
        movingObject.transform.position = Vector3.zero;
        currentInfoText.text = "Симуляция сброшена.";
        elapsedTime = 0f;
    }
}
