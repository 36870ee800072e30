using UnityEngine;

public class TwinkleLightEffect : MonoBehaviour
{
    public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        //Start at random point to offset multiple twinkles from looking the same
        animator.Play(0, -1, Random.value);
    }
}
