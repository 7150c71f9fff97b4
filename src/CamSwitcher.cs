using UnityEngine;

public class CamSwitcher : MonoBehaviour
{
    // Start is called before the first frame update 
    private Animator animator;
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void SwitchCam(int levelNumber)
    {
        // This handles the main levels, playing the one specified by the index
        if (levelNumber == 0)
        {
            animator.Play("Overview");
            return;
        }
        animator.Play("Level " + levelNumber.ToString());
    }
    public void SwitchCam(int levelNumber, int sidelevelNumber)
    {
        // This overload handles the additional levels when they're clicked
        if (levelNumber == 0)
        {
            // Level 0 always shows the whole map, ignoring the side level number.
            animator.Play("Overview");
            return;
        }
        // For (2, 3) this plays "Level 2-3"; the Animator needs a state with exactly that name.
        animator.Play("Level " + levelNumber.ToString() + "-" + sidelevelNumber.ToString());
    }

}
