using UnityEngine;

/// <summary>
/// Flies forward, damages the first health it hits other than its owner's, then vanishes.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float speed = 15f;
    public int damage = 1;
    public float lifeTime = 3f;

    GameObject owner;

    public void SetOwner(GameObject shooter) => owner = shooter;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == owner)
            return;

        if (other.TryGetComponent(out EnemyHealth enemy))
            enemy.TakeDamage(damage);
        else if (other.TryGetComponent(out Health health))
            health.TakeDamage(damage);

        Destroy(gameObject);
    }
}
