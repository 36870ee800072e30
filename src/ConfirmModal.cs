/*
 * Stores two callbacks given to SetupModal, runs one when the confirm or decline handler fires,
 * and then hides its own GameObject.
 */
using UnityEngine;

public class ConfirmModal : MonoBehaviour
{
    private myConfirmModalFunc confirm;
    private myConfirmModalFunc decline;

    public void SetupModal(myConfirmModalFunc onConfirm, myConfirmModalFunc onDecline)
    {
        confirm = onConfirm;
        decline = onDecline;
    }

    /// <summary>
    /// SetupModal must have run first, and the callback runs before the modal hides.
    /// </summary>
    public void onConfirm()
    {
        confirm();
        hideModal();
    }

    public void onDecline()
    {
        decline();
        hideModal();
    }

    public void showModal()
    {
        this.gameObject.SetActive(true);
    }

    public void hideModal()
    {
        this.gameObject.SetActive(false);
    }
}
