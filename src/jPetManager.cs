/*
 * Keeps each pet's level in ES2 under PetData_Level plus the PetType name, such as
 * PetData_LevelPetType_Dolphin, and reads a missing key as level 0. It also forwards refresh,
 * timer-zero and restart calls to the four jPet components.
 */
using UnityEngine;

public class jPetManager : MonoBehaviour {
	public static int PetData_Count = 4;
	public static int PetData_MaxLevel = 5;
	public enum PetType {
		PetType_Dolphin = 1,
		PetType_Parrot = 2,
		PetType_RubberDuck = 3,
		PetType_Mermaid = 4
	};

	private static string PetData_Level = "PetData_Level";
	
	public jPet object_Pet1;
	public jPet object_Pet2;
	public jPet object_Pet3;
	public jPet object_Pet4;

	public static int getPetLevel(PetType index) {
		if (!ES2.Exists(PetData_Level+index)) {
			return 0;
		}
		
		return ES2.Load<int>(PetData_Level+index);
	}
	public static void setPetLevel(int level, PetType index) {
		ES2.Save<int>(level, PetData_Level+index);
		
		// The premium box is refreshed only while the main scene is current.
		if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain) {
		    MonoSingleton<jMainManager>.inst.refreshPremiumBox();
		}
	}
	
	/// <summary>
	/// A missing key counts as 0, so the first call stores level 1.
	/// </summary>
	public static void addPetLevel(PetType index) {
		int curLevel = 0;
		if (ES2.Exists(PetData_Level+index)) {
			curLevel = ES2.Load<int>(PetData_Level+index);
		}
		curLevel++;
		setPetLevel(curLevel, index);
	}
	
	public void refeshPet() {
		object_Pet1.refreshPet();
		object_Pet2.refreshPet();
		object_Pet3.refreshPet();
		object_Pet4.refreshPet();
	}
	
	public void setPetTimeZero() {
		object_Pet1.setTimeZero();
		object_Pet2.setTimeZero();
		object_Pet3.setTimeZero();
		object_Pet4.setTimeZero();
	}
	public void restartTimer() {
        object_Pet1.startTimer();
        object_Pet2.startTimer();
        object_Pet3.startTimer();
        object_Pet4.startTimer();
	}
}
