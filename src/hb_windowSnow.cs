using UnityEngine;
using DG.Tweening;

// Used in CALENDAR1 P7 Windows
// Plays or stops the windows snow animation

public class hb_windowSnow : MonoBehaviour, IHomebaseEEToggle {
  public bool isActive;
  public ParticleSystem mySnow; //Particle system
  public Material myMaterial; //Material
  bool isAnimating;

   /// <summary>
   /// Returns the new state, 1 for shown and 0 for hidden, for the caller to store.
   /// </summary>
   public int playEE() {
    if (!isActive) {
      showEE();
      return isActive ? 1 : 0;
    } else {
      hideEE();
      return isActive ? 1 : 0;
    }
  }

  void showEE() {
    // While a fade runs the click does nothing, and playEE returns the unchanged state.
    if (!isAnimating) {
      isAnimating = true;
      mySnow.Play(); 
      isActive = true;
      GetComponent<AudioSource>().Play();
      myMaterial.DOFade(1f, 1f).OnComplete(fadeInDone); //Fade Snow Material
    }
  }

  void hideEE() {
    if (!isAnimating) {
      isAnimating = true; 
      isActive = false; 
      myMaterial.DOFade(0f, 1f).OnComplete(fadeOutDone);
    }
  }

  /// <summary>
  /// Particles are stopped and cleared only after the material has faded, so flakes do not vanish
  /// abruptly.
  /// </summary>
  void fadeOutDone() { //Stop Playing animation after material has faded out
    mySnow.Stop();
    mySnow.Clear();
    isAnimating = false; 
  }
  void fadeInDone() {
    isAnimating = false;
  }

   /// <summary>
   /// Restores a saved state immediately with no fade or sound; any value other than 0 means shown.
   /// </summary>
   public void applyCurrentState(int apply)
  {
    if (apply == 0)
    {
      mySnow.Stop();
      mySnow.Clear();
      
      isActive = false;
      return;
    }

    mySnow.Play();

    isActive = true;
  }

}
