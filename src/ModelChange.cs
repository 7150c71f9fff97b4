using UnityEngine;

/// <summary>
/// Models switched on and off when one upgrade is taken.
/// </summary>
[System.Serializable]
public class ModelChange//set as property in TowerUpgrade
{
    [SerializeField] GameObject[] toEnable;//if the base model is already active, no need to add it here, otherwise if you wont add the base model to disable as well, it might end up in a broken state
    [SerializeField] GameObject[] toDisable;

    /// <summary>
    /// Hides the upgrade models; with ResetBaseModels it undoes ChangeModels.
    /// </summary>
    public void DisableUpgradeModels()
    {
        foreach(GameObject gameObject in toEnable)
        {
            gameObject.SetActive(false);
        }
    }

    public void ChangeModels()
    {
        foreach(GameObject gameObject in toEnable)
        {
            gameObject.SetActive(true);
        }

        foreach(GameObject gameObject in toDisable)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the base models that ChangeModels hid.
    /// </summary>
    public void ResetBaseModels()
    {
        foreach(GameObject gameObject in toDisable)
        {
            gameObject.SetActive(true);
        }
    }
}
