/*
 * Shows one material slot: type 1 picks the white sprite set, any other type the deep set, then
 * sets the count label.
 */
using UnityEngine;

public class jOfficeMaterialBox : MonoBehaviour {
	public UISprite sprite_Material;
	public UILabel label_MaterialCount;
	public bool isSatisfied;
	
	public void setMaterial(int type, int index, string count) {
		if (type == 1) {
			sprite_Material.spriteName = ("white_material" + index);
		} else {
			sprite_Material.spriteName = ("deep_material" + index);
		}
		sprite_Material.MakePixelPerfect();
		
		label_MaterialCount.text = count;
	}
}
