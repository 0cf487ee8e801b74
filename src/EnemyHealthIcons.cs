/*
 * Shows health as icons: after each change, icon i stays visible only while i is below current
 * health, so 3 of 5 shows the first three.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthIcons : MonoBehaviour
{
    public EnemyHealth enemyHealth;
    public Image[] healthIcons;

    void Start()
    {
        enemyHealth.OnHealthChanged += UpdateIcons;
        UpdateIcons(enemyHealth.currentHealth, enemyHealth.maxHealth);
    }

    void OnDestroy()
    {
        enemyHealth.OnHealthChanged -= UpdateIcons;
    }

    void UpdateIcons(int current, int max)
    {
        for (int i = 0; i < healthIcons.Length; i++)
        {
            healthIcons[i].enabled = i < current;
        }
    }
}
