using UnityEngine;

/// <summary>
/// 經過 lifeTime 秒後銷毀自己
/// </summary>
public class DestorySelf : MonoBehaviour
{
    public float lifeTime = 1f;

    private void Start()
    {
        Destroy(gameObject, lifeTime);
    }
}
