/*
 * Holds a pending swap of an old gene for a new one while the panel is shown; confirming hands it
 * to the controller, and cancelling just hides it.
 */
using UnityEngine;

public class ConfirmReplaceUI : MonoBehaviour
{
    private GeneInstance oldGene;
    private GeneSO newGene;
    private GeneController controller;

    public void Open(GeneInstance oldG, GeneSO newG, GeneController c)
    {
        oldGene = oldG;
        newGene = newG;
        controller = c;
        gameObject.SetActive(true);
    }

    public void Confirm()
    {
        // Relies on the values stored by the latest Open call, so Open must run before Confirm.
        controller.ReplaceGene(oldGene, newGene);
        Close();
    }

    public void Cancel()
    {
        Close();
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }
}
