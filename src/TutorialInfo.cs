using UnityEngine;

/// <summary>
/// Shows the tutorial parts one after another; part n is tutorialParts[n - 1].
/// </summary>
public class TutorialInfo : MonoBehaviour
{
    [SerializeField] private GameObject[] tutorialParts;

    private int currentPart;

    public static TutorialInfo Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null) Instance = this;
        else Destroy(this);
    }

    /// <summary>
    /// Only the part after the one shown is taken; it replaces the one before.
    /// </summary>
    public void CheckTutorialPart(int part)
    {
        if (part != currentPart + 1 || part > tutorialParts.Length)
        {
            return;
        }

        if (currentPart > 0)
        {
            tutorialParts[currentPart - 1].SetActive(false);
        }

        tutorialParts[part - 1].SetActive(true);
        currentPart = part;
    }
}
