/*
 * Keeps a flat shadow quad at height yPosition under this object's collider center, fading the
 * shadow as the object rises above that height.
 */
using UnityEngine;

public class ShadowRaycaster : EMonoBehaviour {
    public Transform shadowTexture;
    public float yPosition;

    public float maxDistance = 1f;
    private Bounds bounds;

    private MaterialPropertyBlock block;
    private int colorID;

    private float factor;

    private Renderer shadowRenderer;

    void Start () {
        block = new MaterialPropertyBlock();
        colorID = Shader.PropertyToID("_Color");
        factor = 1 / maxDistance;
        shadowRenderer = shadowTexture.GetComponent<Renderer>();
    }

    void Update () {
        float height = Mathf.Clamp(transform.position.y - yPosition, 0f, maxDistance);
        // With maxDistance 1, a height of 0.5 gives (1 - 0.5) * 0.125 = 0.0625; at maxDistance or
        // higher, or below yPosition, alpha is 0.
        float a = yPosition <= transform.position.y ? (1-Mathf.Clamp01(height * factor)) * 0.125f : 0f;
        block.SetColor(colorID, new Color(1f, 1f, 1f, a));
        shadowRenderer.SetPropertyBlock(block);
        bounds = collider2D.bounds;
        float z = shadowTexture.position.z;
        shadowTexture.localPosition = Vector3.zero;
        shadowTexture.position = new Vector3(bounds.center.x, yPosition, z);
        shadowTexture.rotation = Quaternion.Euler(90f, 0f, 0f);
    }
}
