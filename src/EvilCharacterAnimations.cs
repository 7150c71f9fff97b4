/*
 * Plays the villain's reactions: NextWave whenever the spawn manager's wave changes, Lose once the
 * final wave has no enemies left, and Win once the player has no lives left.
 */
using UnityEngine;

public class EvilCharacterAnimations : MonoBehaviour
{
    private int currentWave;

    private Animator ani;
    private bool once;
    // Start is called before the first frame update
    void Start()
    {
        ani = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (once)
            return;

        if(currentWave != SpawnManager.Instance.CurrentWave)
        {
            currentWave = (int)SpawnManager.Instance.CurrentWave;
            ani.SetTrigger("NextWave");
        }

        if(SpawnManager.Instance.CurrentEnemies.Count == 0 && currentWave == SpawnManager.Instance.MaxWave)
        {
            ani.SetTrigger("Lose");
            // Either ending stops all later checks.
            once = true;
        }
        if(PlayerManager.Instance.LifeAmount <= 0)
        {
            ani.SetTrigger("Win");
            once = true;
        }

    }
}
