using SolitaireEngine;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns the player's press, drag and release on the cards into SolitaireComponent's calls: a drop
/// on a stack moves and builds, a tap on the stock deals, a tap on a card plays it or picks it.
/// The pointer reaches the cards at their place on screen; presses wait while the camera's
/// Physics2DRaycaster is off, as SolitaireComponent turns it off while cards animate.
/// </summary>
[RequireComponent(typeof(SolitaireComponent))]
public class DragDropCardsComponent : MonoBehaviour {
    /// <summary>
    /// The card being dragged.
    /// </summary>
    public static GameObject DraggedInstance;

    /// <summary>
    /// How far, in world units, the pointer moves before a press becomes a drag.
    /// </summary>
    public float dragThreshold = 0.15f;

    SolitaireComponent solitaire;
    CardComponent pressed;
    SolStack pressedStack;
    Vector3 pressPoint;
    Vector3 grabOffset;

    void Awake() {
        solitaire = GetComponent<SolitaireComponent>();
    }

    void OnDisable() {
        DraggedInstance = null;
        CardComponent.SelectedInstance = null;
    }

    Camera BoardCamera() {
        Camera c = transform.parent ? transform.parent.GetComponent<Camera>() : null;
        return c ? c : Camera.main;
    }

    void Update() {
        Camera cam = BoardCamera();
        if (solitaire.game == null || cam == null) {
            return;
        }
        Vector3 point = cam.ScreenToWorldPoint(Input.mousePosition);
        point.z = 0f;

        if (Input.GetMouseButtonDown(0)) {
            Physics2DRaycaster raycaster = cam.GetComponent<Physics2DRaycaster>();
            if (raycaster == null || raycaster.enabled) {
                pressPoint = point;
                pressed = CardAt(point, null, 0);
                pressedStack = pressed ? pressed.stack : StackAt(point, null, 0);
            }
        } else if (Input.GetMouseButton(0) && pressed) {
            if (DraggedInstance == null && CanDrag(pressed) && Vector3.Distance(point, pressPoint) > dragThreshold) {
                DraggedInstance = pressed.gameObject;
                CardComponent.SelectedInstance = null;
                grabOffset = pressed.transform.position - pressPoint;
            }
            if (DraggedInstance != null) {
                DraggedInstance.transform.position = point + grabOffset;
            }
        } else if (Input.GetMouseButtonUp(0)) {
            if (DraggedInstance != null) {
                Drop(point);
            } else if (pressedStack != null) {
                Tap();
            } else {
                CardComponent.SelectedInstance = null;
            }
            pressed = null;
            pressedStack = null;
        }
    }

    bool CanDrag(CardComponent c) {
        return !(c.stack is Talon) && solitaire.game.CanMove(c.stack, c.cardIndex);
    }

    void Drop(Vector3 point) {
        CardComponent dragged = DraggedInstance.GetComponent<CardComponent>();
        DraggedInstance = null;
        SolStack target = StackAt(point, dragged.stack, dragged.cardIndex);
        if (target != null && target != dragged.stack && solitaire.MoveAndBuild(dragged.stack, dragged.cardIndex, target)) {
            SoundEffectsComponent.PlayEffect(SoundEffect.MoveCard);
            solitaire.TriggerAutoPlay();
        } else {
            // Refused: the cards go back to their places.
            solitaire.UpdateSprites();
        }
    }

    void Tap() {
        CardComponent selected = CardComponent.SelectedInstance;
        CardComponent.SelectedInstance = null;
        if (pressedStack is Talon) {
            if (solitaire.ReshuffleAndDeal()) {
                solitaire.TriggerAutoPlay();
            }
            return;
        }
        if (selected != null && selected.stack != pressedStack && solitaire.MoveAndBuild(selected.stack, selected.cardIndex, pressedStack)) {
            SoundEffectsComponent.PlayEffect(SoundEffect.MoveCard);
            solitaire.TriggerAutoPlay();
            return;
        }
        if (pressed == null || !pressed.card.open) {
            return;
        }
        if (solitaire.game.OnClickCard(pressedStack)) {
            SoundEffectsComponent.PlayEffect(SoundEffect.MoveCard);
            solitaire.UpdateSprites();
            solitaire.TriggerAutoPlay();
        } else if (solitaire.game.enablePointerUpCardSelection && SolitaireComponent.solitaireName != SolitaireGame.TRIPEAKS && selected != pressed && CanDrag(pressed)) {
            // TriPeaks has no move from a picked card, so a card the pile refuses is not picked.
            CardComponent.SelectedInstance = pressed;
        }
    }

    /// <summary>
    /// The topmost shown card under the point, leaving out one stack's cards from an index on (the
    /// dragged ones).
    /// </summary>
    CardComponent CardAt(Vector3 point, SolStack leaveOut, int fromIndex) {
        CardComponent best = null;
        int bestOrder = int.MinValue;
        foreach (SolStack stack in solitaire.game.stacks) {
            for (int i = 0; i < stack.Count; i++) {
                GameObject go = stack[i].gameObject as GameObject;
                if (!go || (stack == leaveOut && i >= fromIndex)) {
                    continue;
                }
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                if (sr.enabled && sr.sortingOrder > bestOrder && Holds(sr, point)) {
                    best = go.GetComponent<CardComponent>();
                    bestOrder = sr.sortingOrder;
                }
            }
        }
        return best;
    }

    /// <summary>
    /// The stack under the point: the one of the topmost card there, else the one whose place
    /// holds the point.
    /// </summary>
    SolStack StackAt(Vector3 point, SolStack leaveOut, int fromIndex) {
        CardComponent card = CardAt(point, leaveOut, fromIndex);
        if (card != null) {
            return card.stack;
        }
        foreach (SolStack stack in solitaire.game.stacks) {
            GameObject go = stack.gameObject as GameObject;
            if (go && stack != leaveOut && Holds(go.GetComponent<SpriteRenderer>(), point)) {
                return stack;
            }
        }
        return null;
    }

    static bool Holds(SpriteRenderer sr, Vector3 point) {
        Bounds b = sr.bounds;
        return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
    }
}
