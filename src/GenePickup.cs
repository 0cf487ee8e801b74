/*
 * Offers a gene when a Player-tagged object with a GeneController enters the trigger, and a hint
 * is shown. Pressing E while inside opens the gene UI for that controller, hides the hint and
 * destroys the pickup.
 */
using UnityEngine;

public class GenePickup : MonoBehaviour
{
    public GeneSO gene;

    private bool canPick;
    private GeneController controller;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        controller = other.GetComponent<GeneController>();
        // A Player without a GeneController leaves canPick false, so no hint appears.
        if (controller == null)
            return;

        canPick = true;
        PickupHintUI.Instance.Show("Нажмите [E] чтобы подобрать ген");
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        canPick = false;
        controller = null;
        PickupHintUI.Instance.Hide();
    }

    private void Update()
    {
        if (!canPick || controller == null)
            return;

        if (Input.GetKeyDown(KeyCode.E))
        {
            GeneUIManager.Instance.Open(gene, controller);

            PickupHintUI.Instance.Hide();
            Destroy(gameObject);
        }
    }
}
