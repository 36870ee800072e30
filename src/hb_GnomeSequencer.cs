/*
 * Makes the found gnomes jump in a random staggered order on click. Start collects gnomes whose
 * state is Found or later; playEE reshuffles them, gives each a delay one step longer than the
 * last, and runs a timer tween over the whole span that clears isPlaying so the next click is
 * accepted.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class hb_GnomeSequencer : MonoBehaviour, IHomebaseClickToPlay
{
    public float delay = 0.05f;
    public GameObject[] Gnomes;
    private List<GameObject> FoundGnomes;

    private bool isPlaying;

    private float animationTimer;

    // Start is called before the first frame update
    private void Start()
    {
        // The found list is built only here, so later state changes are not picked up.
        checkFoundGnomes();
        FoundGnomes = shuffleGnomes(FoundGnomes);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void checkFoundGnomes()
    {
        FoundGnomes = new List<GameObject>();
        for (int i = 0; i < Gnomes.Length; i++)
        {
            if (Gnomes[i].transform.gameObject.GetComponent<hb_Gnome>().myState >= GnomeStates.Found)
            {
                FoundGnomes.Add(Gnomes[i].transform.gameObject);
            }
        }
    }

    private static List<GameObject> shuffleGnomes(List<GameObject> myList)
    {
        // Sorting by a fresh random key per element yields a random order.
        return myList.OrderBy(x => Random.value).ToList();
    }

    public void playEE()
    {
        if (!isPlaying)
        {
            isPlaying = true;
            // With delay 0.05 and three gnomes the jumps start at 0.01, 0.06 and 0.11 seconds, and
            // the timer runs 0.16 seconds.
            float sequenceDelay = 0.01f;

            animationTimer = 0;

            FoundGnomes = shuffleGnomes(FoundGnomes);

            foreach (GameObject gnome in FoundGnomes)
            {
                gnome.GetComponent<hb_Gnome>().playEE(sequenceDelay);
                sequenceDelay += delay;
            }

            DOTween.To(() => animationTimer, x => animationTimer = x, 1f, sequenceDelay).OnComplete(resetEE);
        }
    }

    public void resetEE()
    {
        isPlaying = false;
    }
}
