using TMPro;
using UnityEngine;

/// <summary>
/// A component controlling the game speed
/// </summary>
public class SpeedUp : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI arrowText;

    [SerializeField]
    private int maxSpeed;

    private int currentSpeed;

    private void Start()
    {
        currentSpeed = 1;

        arrowText.text = "1x";
    }

    /// <summary>
    /// Method for chaning the text displaying the current value of the game speed (i.e. speed of the time) and updating the speed of the timme based on this value
    /// </summary>
    public void ChangeSpeed()
    {
        arrowText.text = "";
        currentSpeed++;

        // Speed steps 1, 2 up to maxSpeed and then wraps to 1.
        if (currentSpeed > maxSpeed)
        {
            currentSpeed = 1;
        }

        arrowText.text = currentSpeed.ToString() + "x";

        Time.timeScale = currentSpeed;
    }

    /// <summary>
    /// Method for updating the speed based on the changing number of waves
    /// </summary>
    /// <param name="newSpeed"></param>
    public void UpdateSpeed(int newSpeed)
    {
        if (newSpeed > maxSpeed)
        {
            newSpeed = maxSpeed;
        }

        // The speed is set one below the target because ChangeSpeed adds one; with newSpeed 1 that
        // is 0, then 1.
        currentSpeed = newSpeed - 1;

        ChangeSpeed();
    }
}
