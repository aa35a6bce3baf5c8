/*
 * Decides whether each upgrade badge should show by comparing the next upgrade's discounted gold
 * and material cost with what the player owns. setUpgradeReq loads the five upgrade tables once,
 * takes for each category the entry at the player's current level as the next requirement or marks
 * the category as maxed, and then calls refreshUpgradeReq. refreshUpgradeReq can be called again
 * alone when gold or materials change, as long as setUpgradeReq has run since the last level
 * change. Badges 0 and 1 cover fishery and fish boat; badge 2 stands for fisherman, net and bait
 * together.
 */
using UnityEngine;
using System.Collections.Generic;

public class jUpgradeBadgeManager : MonoBehaviour
{
    public GameObject[] object_UpgradeBadge;

    /// <summary>
    /// Upgrade tables, fetched on the first setUpgradeReq and reused on later calls.
    /// </summary>
    List<UpgradeData> upgradeData_Fishery;
    List<UpgradeData> upgradeData_FishBoat;
    List<UpgradeData> upgradeData_FisherMan;
    List<UpgradeData> upgradeData_FishNet;
    List<UpgradeData> upgradeData_Bait;
    
    /// <summary>
    /// Slots 0 to 4 are fishery, fish boat, fisherman, fish net and bait; isMax marks a slot with
    /// no next level, and req_Data holds the next level's requirement only while isMax is false.
    /// </summary>
    public bool[] isMax = new bool[5];
    UpgradeData[] req_Data = new UpgradeData[5];

    public void setUpgradeReq()
    {
        if (upgradeData_Fishery == null)
            upgradeData_Fishery = jUpgradeDataManager.getUpgradeData_Fishery();
        if (upgradeData_FishBoat == null)
            upgradeData_FishBoat = jUpgradeDataManager.getUpgradeData_FishBoat();
        if (upgradeData_FisherMan == null)
            upgradeData_FisherMan = jUpgradeDataManager.getUpgradeData_FisherMan();
        if (upgradeData_FishNet == null)
            upgradeData_FishNet = jUpgradeDataManager.getUpgradeData_FishNet();
        if (upgradeData_Bait == null)
            upgradeData_Bait = jUpgradeDataManager.getUpgradeData_Bait();

        int lv_Fishery = MonoSingleton<jUserData>.inst.getFisheryLevel();
        int lv_FishBoat = MonoSingleton<jUserData>.inst.getFishBoatLevel();
        int lv_Fisherman = MonoSingleton<jUserData>.inst.getFisherManLevel();
        int lv_FishNet = MonoSingleton<jUserData>.inst.getFishNetLevel();
        int lv_Bait = MonoSingleton<jUserData>.inst.getBaitLevel();

        // A level is used directly as the index of its next upgrade: level 3 in a 10-entry table
        // reads entry 3, while level 10 or more marks the slot as max and leaves its old req_Data
        // entry untouched.
        if(lv_Fishery < upgradeData_Fishery.Count)
        {
            req_Data[0] = upgradeData_Fishery[lv_Fishery];
            isMax[0] = false;
        }
        else
        {
            isMax[0] = true;
        }

        if (lv_FishBoat < upgradeData_FishBoat.Count)
        {
            req_Data[1] = upgradeData_FishBoat[lv_FishBoat];
            isMax[1] = false;
        }
        else
        {
            isMax[1] = true;
        }

        if (lv_Fisherman < upgradeData_FisherMan.Count)
        {
            req_Data[2] = upgradeData_FisherMan[lv_Fisherman];
            isMax[2] = false;
        }
        else
        {
            isMax[2] = true;
        }

        if (lv_FishNet < upgradeData_FishNet.Count)
        {
            req_Data[3] = upgradeData_FishNet[lv_FishNet];
            isMax[3] = false;
        }
        else
        {
            isMax[3] = true;
        }

        if (lv_Bait < upgradeData_Bait.Count)
        {
            req_Data[4] = upgradeData_Bait[lv_Bait];
            isMax[4] = false;
        }
        else
        {
            isMax[4] = true;
        }

        refreshUpgradeReq();
    }

    public void refreshUpgradeReq()
    {
        // Ghost shop values 10 and 11 act as percent discounts, the first on gold and the second
        // on material counts.
        int discountRate = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
        int discountRate2 = MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);

        if (isMax[0])
        {
            object_UpgradeBadge[0].SetActive(false);
        }
        else
        {
            // Gold cost uses integer math, so fractions drop: 1000 at 15 percent gives 850 and 999
            // at 15 percent gives 849. Material cost is rounded to nearest: 7 at 10 percent is
            // 6.3, so 6.
            long price = req_Data[0].requireGold * (100 - discountRate) / 100;
            int price2 = Mathf.RoundToInt(req_Data[0].materialCount * (100 - discountRate2) / 100f);

            // The badge shows only when both gold and the material at materialIndex cover the
            // discounted costs; equal amounts are enough.
            if (price > MonoSingleton<jUserData>.inst.getGold()
                || price2 > MonoSingleton<jUserData>.inst.getMaterialCount(req_Data[0].materialIndex))
            {
                object_UpgradeBadge[0].SetActive(false);
            }
            else
            {
                // The alert sound plays only when the badge turns on from hidden, so repeated
                // refreshes while it stays affordable are silent.
                if (!object_UpgradeBadge[0].activeSelf)
                {
                    MonoSingleton<jAudioManager>.inst.playSfx("alert");
                }
                object_UpgradeBadge[0].SetActive(true);
            }
        }

        if (isMax[1])
        {
            object_UpgradeBadge[1].SetActive(false);
        }
        else
        {
            long price = req_Data[1].requireGold * (100 - discountRate) / 100;
            int price2 = Mathf.RoundToInt(req_Data[1].materialCount * (100 - discountRate2) / 100f);

            if (price > MonoSingleton<jUserData>.inst.getGold()
                || price2 > MonoSingleton<jUserData>.inst.getMaterialCount(req_Data[1].materialIndex))
            {
                object_UpgradeBadge[1].SetActive(false);
            }
            else
            {
                if (!object_UpgradeBadge[1].activeSelf)
                {
                    MonoSingleton<jAudioManager>.inst.playSfx("alert");
                }
                object_UpgradeBadge[1].SetActive(true);
            }
        }

        // failYet becomes true if any of fisherman, net or bait is affordable; maxed slots are
        // skipped and cannot set it.
        bool failYet = false;
        if (isMax[2])
        {

        }
        else
        {
            long price = req_Data[2].requireGold * (100 - discountRate) / 100;
            int price2 = Mathf.RoundToInt(req_Data[2].materialCount * (100 - discountRate2) / 100f);

            if (price > MonoSingleton<jUserData>.inst.getGold()
            || price2 > MonoSingleton<jUserData>.inst.getMaterialCount(req_Data[2].materialIndex))
            {
            }
            else
            {
                failYet = true;
            }
        }
        if (isMax[3])
        {

        }
        else
        {
            long price = req_Data[3].requireGold * (100 - discountRate) / 100;
            int price2 = Mathf.RoundToInt(req_Data[3].materialCount * (100 - discountRate2) / 100f);

            if (price > MonoSingleton<jUserData>.inst.getGold()
            || price2 > MonoSingleton<jUserData>.inst.getMaterialCount(req_Data[3].materialIndex))
            {
            }
            else
            {
                failYet = true;
            }
        }

        if (isMax[4])
        {

        }
        else
        {
            long price = req_Data[4].requireGold * (100 - discountRate) / 100;
            int price2 = Mathf.RoundToInt(req_Data[4].materialCount * (100 - discountRate2) / 100f);

            if (price > MonoSingleton<jUserData>.inst.getGold()
            || price2 > MonoSingleton<jUserData>.inst.getMaterialCount(req_Data[4].materialIndex))
            {
            }
            else
            {
                failYet = true;
            }
        }

        // The shared badge 2 follows failYet, with the same hidden-to-shown alert rule as badges 0
        // and 1.
        if(failYet)
        {
            if(!object_UpgradeBadge[2].activeSelf)
                MonoSingleton<jAudioManager>.inst.playSfx("alert");
            object_UpgradeBadge[2].SetActive(true);
        }
        else
        {
            object_UpgradeBadge[2].SetActive(false);
        }
    }
}
