/// <summary>
/// Pairs a gene asset with its state, starting as Active.
/// </summary>
[System.Serializable]
public class GeneInstance
{
    public GeneSO gene;
    public GeneState state;

    public GeneInstance(GeneSO gene)
    {
        this.gene = gene;
        state = GeneState.Active;
    }
}
