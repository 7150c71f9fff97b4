/*
 * ChangeStyle turns on the effects entry at the given index and turns off every other entry in the
 * array.
 */
using UnityEngine;

public class EffectStyler : MonoBehaviour
{
    [SerializeField]
    private GameObject[] effects;

    public void ChangeStyle(int index)
    {
        foreach (GameObject effect in effects)
        {
            if (effect == effects[index])
            {
                effect.SetActive(true); 
            }
            else
            {
                effect.SetActive(false);
            }
        }
    }
}
