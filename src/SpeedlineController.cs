/*
 * Animates layered speed-line renderers. Start assigns stacked sorting orders, hides every layer
 * and deactivates the object. Each frame, the base layer takes color and the other layers follow
 * its alpha while their textures scroll at rates that grow with their index.
 */
using UnityEngine;

public class SpeedlineController : EMonoBehaviour {

    public Renderer[] layers;
    private MaterialPropertyBlock[] mpb;
    public float speed;
    public Color color {get;set;}

    public string sortingLayerName;
    public int orderInLayer;
    void Start()
    {
        for(int i = 0; i < layers.Length; i++)
        {
            layers[i].sortingLayerName = sortingLayerName;
            layers[i].sortingOrder = orderInLayer + i;
            layers[i].material.color = Color.white.SetA(0);
        }
        transform.localScale = new Vector3(6,6,1);
        gameObject.SetActive(false);
    }

    void Update()
    {
        layers[0].material.color = color;
        for(int i = 1; i <layers.Length; i++)
        {
            layers[i].material.color = Color.white.SetA(color.a);
			// The vertical offset wraps into 0..1; layer i scrolls at speed*5*i per second,
			// starting at i*0.33 so the layers stay out of step.
			layers[i].material.mainTextureOffset = new Vector2(i * 0.25f, Mathf.Repeat(i * 0.33f + speed * Time.time * 5 * i, 1));
        }
    }
}
