using UnityEngine;
using DG.Tweening;

// Used in CALENDAR1 P3 Perch
// Randomize the pets on the perch

public class hb_PetRandomizer : MonoBehaviour, IHomebaseClickToPlay {
  /// <summary>
  /// Each group's children are the pet variants for one slot; exactly one child per group is shown
  /// at start.
  /// </summary>
  public GameObject[] petGroup;
  public GameObject klokkestreng;
  Sequence klokkSequence;
  /// <summary>
  /// One shown pet per group, sized in RandomizePets.
  /// </summary>
  GameObject[] activePets;

  // Start is called before the first frame update
  void Start() {
    initKlokkestreng();
    RandomizePets();
  }

  void RandomizePets() {
    activePets = new GameObject[petGroup.Length];
    for (int i = 0; i < petGroup.Length; i++) {
      // Disable all children
      foreach (Transform child in petGroup[i].transform) {
        child.gameObject.SetActive(false);
      }
      // Randomly select a child and show it
      int index = Random.Range(0, petGroup[i].transform.childCount);
      GameObject KIAPet = petGroup[i].transform.GetChild(index).gameObject;
      KIAPet.SetActive(true);
      activePets[i] = KIAPet;
    }
  }

  public void playEE() {
    // Ignores clicks while the bell sequence runs, so pet clips and sounds are not restarted
    // mid-ring.
    if (!klokkSequence.IsPlaying()) {
      klokkSequence.Restart();
      klokkestreng.GetComponent<AudioSource>().Play();

      foreach (GameObject pet in activePets) {
        pet.GetComponent<FTRuntime.SwfClipController>().Play(true);
        AudioSource petAudio = pet.GetComponent<AudioSource>();
        if (petAudio != null) {
          petAudio.Play();
        }
      }
    }
  }

  public void initKlokkestreng() {
    // StopMotion(12) steps the motion at 12 frames per second; auto-kill off keeps the sequence
    // reusable for Restart.
    TweenParams parms = new TweenParams().SetEase(EaseFactory.StopMotion(12)).SetAutoKill(false);

    klokkSequence = DOTween.Sequence();

    klokkSequence
    .Append(klokkestreng.transform.DOMoveY(0f, .3f, false).SetEase(Ease.OutSine))
    .Append(klokkestreng.transform.DOMoveY(0.5f, 0.5f, false).SetEase(Ease.InOutQuad));
    klokkSequence.SetAs(parms);
    // Built paused so nothing moves until the first click.
    klokkSequence.Pause();
  }

  void OnDestroy() {
    // KillAll stops every DOTween tween in the scene, not only this object's.
    DOTween.KillAll();
  }
}
