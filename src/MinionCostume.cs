/*
 * Puts a costume's sprites and particles on one of three minion sorting layers and shifts their
 * order by a base value.
 */
using UnityEngine;

public class MinionCostume : MonoBehaviour {
	public GameObject minionHolder;

	public SpriteRenderer[] sprites;
	public ParticleSystem[] particles;

	public void SetLayer(int baseLayerOrder, PositionType type){
		for(int i=0;i<sprites.Length;i++){
			int order = sprites[i].sortingOrder;
			// Adds the base to each sprite's own order, which keeps the costume's inner stacking:
			// base 100 turns order 3 into 103. Calling again adds the base again.
			sprites[i].sortingOrder =  baseLayerOrder + order;
			switch(type){
				case PositionType.BACK:
					sprites[i].sortingLayerName = MC_MINIONBACK;
					break;
				case PositionType.MID:
					sprites[i].sortingLayerName = MC_MINIONMID;
					break;
				case PositionType.FRONT:
					sprites[i].sortingLayerName = MC_MINIONFRONT;
					break;
			}
		}

		if(particles.Length > 0)
		{
			for(int i=0;i<particles.Length;i++){
				// Particles take the base value itself, not an offset.
				particles[i].GetComponent<Renderer>().sortingOrder = baseLayerOrder;

				switch(type){
				case PositionType.BACK:
					particles[i].GetComponent<Renderer>().sortingLayerName = MC_MINIONBACK;
					break;
				case PositionType.MID:
					particles[i].GetComponent<Renderer>().sortingLayerName = MC_MINIONMID;
					break;
				case PositionType.FRONT:
					particles[i].GetComponent<Renderer>().sortingLayerName = MC_MINIONFRONT;
					break;
				}
			}

		}

	}

	const string MC_MINIONBACK = "MinionBack";
	const string MC_MINIONMID = "MinionMid";
	const string MC_MINIONFRONT = "MinionFront";
}
