/*
 * Writes render queue values onto the materials of this object's Renderer or SpriteRenderer. It
 * applies them once at Start when finalize is set, or on every Update otherwise.
 */
using UnityEngine;
 
[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[]{3000};
 
    public bool isSprite = false;
    
    public bool finalize = false;
    
    public bool shared = true;
    
    void Start () {
        if (finalize) Apply();
    }
    protected void Update() {
        if (!finalize) Apply();
    }
    
    public void ForceApply()
    {
        Apply();
    }
 
    private void Apply()
    {
        Material[] materials;
        
        if (!isSprite )
        {
            // With shared set, the material assets themselves are edited; the materials property
            // instead gives per-renderer copies.
            materials = shared ? GetComponent<Renderer>().sharedMaterials : GetComponent<Renderer>().materials;
        } else
        {
            materials = shared ? GetComponent<SpriteRenderer>().sharedMaterials : GetComponent<SpriteRenderer>().materials;
        }
        
        // Entry i goes to material slot i; surplus entries on either side are ignored, and null
        // slots are skipped.
        for (int i = 0; i < materials.Length && i < m_queues.Length; ++i) 
        {
            if (materials[i] != null) materials[i].renderQueue = m_queues[i];
        }
    }
}
