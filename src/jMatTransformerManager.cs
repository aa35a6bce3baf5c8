/*
 * Holds the conversion rows and forwards refresh calls to every row: counts after materials
 * change, costs after discounts change. showAddAnimation restarts the Animation on the row at that
 * array position.
 */
using UnityEngine;

public class jMatTransformerManager : MonoBehaviour {
	
	public jMatTransformerItem[] transformerItems;
	
	public void refreshTransformer() {
		
		for( int i = 0; i < transformerItems.Length; i++ ) {
			transformerItems[i].refreshMaterialCount();
		}

	}
	
	public void refreshTransformCost() {
		for( int i = 0; i < transformerItems.Length; i++ ) {
			transformerItems[i].refreshTransformCost();
		}
	}
	
	public void showAddAnimation(int index) {
		transformerItems[index].GetComponent<Animation>().Stop();
		transformerItems[index].GetComponent<Animation>().Play();
	}
}
