using UnityEngine;

// Used in CALENDAR1 P11 Winter Wonderland
public class main_KissingElves : MonoBehaviour, IMainsceneClickToPlay
{
  public Animator myAnimator;
  bool isAnimating;
  // Start is called before the first frame update
  void Start()
  {
    myAnimator.StopPlayback();
  }
  public void playEE()
  {
    // Blocks retriggering while the kissing state is playing on layer 0.
    if(!myAnimator.GetCurrentAnimatorStateInfo(0).IsName("kissingelves")){
      myAnimator.SetTrigger("PlayEE");
    }
  }
}
