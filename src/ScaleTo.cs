using UnityEngine;

/// <summary>
/// Idle pulse of a tool: while enabled, the scale swings between the scale it had at Start and a
/// somewhat larger one. The tools switch it off while held and on again when let go.
/// </summary>
public class ScaleTo : MonoBehaviour
{
    // How much larger the scale grows, and how many seconds one swing up takes.
    public float grow = 0.1f;
    public float time = 0.5f;

    Vector3 startScale;
    float elapsed;

    void Start()
    {
        startScale = transform.localScale;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.localScale = startScale * (1f + grow * Mathf.PingPong(elapsed / time, 1f));
    }
}
