/*
 * Rebuilds the gene card list each time the panel is enabled. Existing children under content are
 * destroyed, then one card is created for each entry in geneController.ActiveGenes.
 */
using UnityEngine;

public class GenePanelUI : MonoBehaviour
{
    public GeneController geneController;

    public Transform content;
    public GeneCardUI cardPrefab;

    private void OnEnable()
    {
        Build();
    }

    private void Build()
    {
        // ❌ очистка
        foreach (Transform child in content)
            Destroy(child.gameObject);

        // ✅ генерация только ACTIVE
        foreach (var instance in geneController.ActiveGenes)
        {
            var card = Instantiate(cardPrefab, content);
            card.Setup(instance.gene, instance);
        }
    }
}
