/*
 * Shows a message with confirm and cancel actions. Open stores the callback, Confirm runs it and
 * then hides, and Cancel hides without running it.
 */
using TMPro;
using UnityEngine;

public class ConfirmDialogUI : MonoBehaviour
{
    public TMP_Text text;
    System.Action onConfirm;

    public void Open(string msg, System.Action confirm)
    {
        text.text = msg;
        onConfirm = confirm;
        gameObject.SetActive(true);
    }

    public void Confirm()
    {
        onConfirm?.Invoke();
        gameObject.SetActive(false);
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
    }
}
