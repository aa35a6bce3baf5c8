/*
 * Three static counters keep item counts in int arrays, each saved through ES2 under its own key
 * and read with one-based indices. Saving differs by class. For fish and materials, add and set
 * only change memory while minus saves at once. Special materials save on every change.
 * jUserDefine holds process-wide runtime flags and settings as plain statics, and this class has
 * no code that saves them.
 */
using UnityEngine;

#region UserData_Fish
public class jUserData_Fish : MonoBehaviour
{
    static string UserData_Fish_Count_New = @"UserData_Fish_Count_New";
    
    /// <summary>
    /// Sized by jUserData.Fish_Index_Max; fish numbers run from 1 to that maximum.
    /// </summary>
    static int[] fishCount = new int[jUserData.Fish_Index_Max];
    
    public static void saveFish()
    {
        ES2.Save(fishCount, UserData_Fish_Count_New);
    }
    
    public static void loadFish()
    {
        // With nothing saved, the in-memory array is left as it is.
        if( ES2.Exists(UserData_Fish_Count_New) == false ){
            return;
        }
        
        fishCount = ES2.LoadArray<int>(UserData_Fish_Count_New);
        
        // Migrates a shorter saved array: the leading entries stay in place and the last three
        // move to the new end. Example with 10 saved and a maximum of 12: entries 0 to 6 are
        // copied, 9, 8 and 7 go to 11, 10 and 9, and slots 7 and 8 start at 0.
        if( fishCount.Length < jUserData.Fish_Index_Max ){
            int[] tempArr = new int[jUserData.Fish_Index_Max];
            for (int i = 0; i < fishCount.Length-3; ++i)
            {
                tempArr[i] = fishCount[i];
            }
            
            for (int i = 0; i < 3; ++i)
            {
                tempArr[tempArr.Length-1 - i] = fishCount[fishCount.Length-1 - i];
            }
            
            fishCount = tempArr;
        }
    }
    
    /// <summary>
    /// Does not save; callers must call saveFish afterwards to keep the change.
    /// </summary>
    public static void addFish(int index, int count)
    {
        fishCount[index - 1] += count;
    }
    
    public static void minusFish(int index, int count)
    {
        // The count is clamped at zero and then saved right away.
        fishCount[index - 1] -= count;
        
        if( fishCount[index - 1] < 0 ){
            fishCount[index - 1] = 0;
        }
        
        saveFish();
    }
    
    public static int getFishCount(int index)
    {
        return fishCount[index - 1];
    }
    
    public static void setFish(int index, int count)
    {
        fishCount[index - 1] = count;
    }
    
    public static void resetFish()
    {
        // Deletes the saved key and zeroes the memory, so a later loadFish finds nothing and keeps
        // the zeros.
        ES2.Delete(UserData_Fish_Count_New);
        
        fishCount = new int[jUserData.Fish_Index_Max];
    }
}
#endregion

#region UserData_Material
public class jUserData_Material : MonoBehaviour
{
    static string UserData_Material_Count_New = @"UserData_Material_Count_New";
    
    /// <summary>
    /// Fourteen slots, addressed as materials 1 to 14.
    /// </summary>
    static int[] materialCount = new int[14];
    
    public static void saveMaterial()
    {
        ES2.Save(materialCount, UserData_Material_Count_New);
    }
    
    public static void loadMaterial()
    {
        if( ES2.Exists(UserData_Material_Count_New) == false ){
            return;
        }
        
        // The loaded array replaces the field as it is; its length is not checked against 14.
        materialCount = ES2.LoadArray<int>(UserData_Material_Count_New);
    }
    
    public static void addMaterial(int index, int count)
    {
        // Like addFish, this only changes memory until saveMaterial runs.
        materialCount[index - 1] += count;
    }
    
    public static void minusMaterial(int index, int count)
    {
        materialCount[index - 1] -= count;  
        
        if( materialCount[index - 1] < 0 ){
            materialCount[index - 1] = 0;
        }
        
        saveMaterial();
    }
    
    public static int getMaterialCount(int index)
    {
        // Index 0 or below returns 0 instead of indexing; the other methods have no such guard.
        if( index > 0 ){
            return materialCount[index - 1];
        }
        
        return 0;
    }
    
    public static void setMaterial(int index, int count)
    {
        materialCount[index - 1] = count;
    }
    
    public static void resetMaterial()
    {
        ES2.Delete(UserData_Material_Count_New);
        
        materialCount = new int[14];                
    }
}
#endregion

#region UserData_SpecialMaterial
public class jUserData_SpecialMaterial : MonoBehaviour
{
    static string UserData_SpecialMaterialCount_WhiteSea = @"UserData_SpecialMaterialCount_WhiteSea";
    static string UserData_SpecialMaterialCount_DeepSea = @"UserData_SpecialMaterialCount_DeepSea";
    
    /// <summary>
    /// Two six-slot arrays, one per sea, always saved together by saveSpecialMaterial.
    /// </summary>
    static int[] specialMaterialCount_WhiteSea = new int[6];
    static int[] specialMaterialCount_DeepSea = new int[6];
    
    public static void saveSpecialMaterial()
    {
        ES2.Save(specialMaterialCount_WhiteSea, UserData_SpecialMaterialCount_WhiteSea);
        ES2.Save(specialMaterialCount_DeepSea, UserData_SpecialMaterialCount_DeepSea);
    }
    
    public static void loadSpecialMaterial()
    {
        // Each sea loads independently, so a missing key keeps that sea's current array.
        if( ES2.Exists(UserData_SpecialMaterialCount_WhiteSea) == true ){
            specialMaterialCount_WhiteSea = ES2.LoadArray<int>(UserData_SpecialMaterialCount_WhiteSea);
        }
        
        if( ES2.Exists(UserData_SpecialMaterialCount_DeepSea) == true ){
            specialMaterialCount_DeepSea = ES2.LoadArray<int>(UserData_SpecialMaterialCount_DeepSea);
        }
    }
    
    public static void addSpecialMaterial_WhiteSea(int index, int count)
    {
        // Every add, minus and set saves both arrays at once.
        specialMaterialCount_WhiteSea[index - 1] += count;
        
        saveSpecialMaterial();
    }
    
    public static void addSpecialMaterial_DeepSea(int index, int count)
    {
        specialMaterialCount_DeepSea[index - 1] += count;
        
        saveSpecialMaterial();
    }
    
    public static void minusSpecialMaterial_WhiteSea(int index, int count)
    {
        specialMaterialCount_WhiteSea[index - 1] -= count;  
        
        if( specialMaterialCount_WhiteSea[index - 1] < 0 ){
            specialMaterialCount_WhiteSea[index - 1] = 0;
        }
        
        saveSpecialMaterial();
    }
    
    public static void minusSpecialMaterial_DeepSea(int index, int count)
    {
        specialMaterialCount_DeepSea[index - 1] -= count;   
        
        if( specialMaterialCount_DeepSea[index - 1] < 0 ){
            specialMaterialCount_DeepSea[index - 1] = 0;
        }
        
        saveSpecialMaterial();
    }
    
    public static int getSpecialMaterialCount_WhiteSea(int index)
    {
        if( index > 0 ){
            return specialMaterialCount_WhiteSea[index - 1];
        }
        
        return 0;
    }
    
    public static int getSpecialMaterialCount_DeepSea(int index)
    {
        if( index > 0 ){
            return specialMaterialCount_DeepSea[index - 1];
        }
        
        return 0;
    }
    
    public static void setSpecialMaterial_WhiteSea(int index, int count)
    {
        specialMaterialCount_WhiteSea[index - 1] = count;
        
        saveSpecialMaterial();
    }
    
    public static void setSpecialMaterial_DeepSea(int index, int count)
    {
        specialMaterialCount_DeepSea[index - 1] = count;
        
        saveSpecialMaterial();
    }
    
    public static void resetSpecialMaterial()
    {
        ES2.Delete(UserData_SpecialMaterialCount_WhiteSea);
        ES2.Delete(UserData_SpecialMaterialCount_DeepSea);
        
        specialMaterialCount_WhiteSea = new int[6];     
        specialMaterialCount_DeepSea = new int[6];      
    }
}
#endregion

#region jUserDefine
/// <summary>
/// Shared runtime state as plain static fields; the values below are the defaults after a fresh
/// start.
/// </summary>
public class jUserDefine
{
    public enum SeaState
    {
        SeaState_None,
        SeaState_Blue,
        SeaState_White,
        SeaState_Deep
    }
    
    public static bool isShowLoading = false;
    
    public static int backgroundIndex = 1;
    
    public static bool isUsableSound_Bgm = true;
    public static bool isUsableSound_Sfx = true;
    public static bool isUsableEvent = true;
    public static bool isUsableGuide = true;
    public static bool isUsableSPM = true;
    
    public static long currentGambleBerry = 0L;
    
    public static bool isPlayingEvent = false;
    public static bool isWatingArriveIsland = false;
    public static bool showTutorial = false;
    public static int checkFishCount = 0;
    public static bool isNetworkDisconnected = false;
    public static bool isFeverTime = false;
    public static bool isFightingSeaMonser = false;
    
    public static bool isPurchasedCaptain1 = false;
    public static bool isPurchasedCaptain2 = false;
    public static bool isPurchasedCaptain3 = false;
    
    public static bool isIAPRestore = false;
    
    public static float ghostShopItemValue_Fishery = 1f;
    public static float ghostShopItemValue_Treasure = 1f;
    public static int ghostShopItemValue_Material = 1;
    
    public static int[] OfficeItemLevel = null;
    
    /// <summary>
    /// Starts as SeaState_None until code elsewhere sets a sea.
    /// </summary>
    public static SeaState currentSeaState = SeaState.SeaState_None;
}
#endregion
