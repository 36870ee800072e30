using UnityEngine;

/// <summary>
/// Maps a card index (Card.GetIndex, 52 the back, 53 the placeholder, 54 the design) to its place in the
/// sprite array Resources.LoadAll gives for a face sheet. LoadAll gives the sprites in name order, so each
/// sprite's number is read from its name: cardFace_0 ... cardFace_54.
/// </summary>
public class Cardset {
    int[] places = new int[55];

    public Cardset() {
        // Until a sheet is loaded every index is its own place.
        for (int i = 0; i < places.Length; i++) {
            places[i] = i;
        }
    }

    public void LoadIndices(string cardFace) {
        Sprite[] sprites = Resources.LoadAll<Sprite>("Images/TriPeaks/cardsets/" + cardFace);
        for (int i = 0; i < sprites.Length; i++) {
            string name = sprites[i].name;
            int n;
            if (int.TryParse(name.Substring(name.LastIndexOf('_') + 1), out n) && n >= 0 && n < places.Length) {
                places[n] = i;
            }
        }
    }

    public int this[int index] {
        get {
            return places[index];
        }
    }
}
