/*
 * Drives a four-tab premium shop popup. showUsableTab opens the first tab that still has something
 * to sell. showTab restyles the tab buttons, hides the other tab panels and shows either the
 * chosen panel or the shared sold-out panel. Tab 1 offers the first special fisherman not yet
 * owned, filled in by setPremiumPopup1, and tabs 2 to 4 cover pets, captain packages and the gosu
 * package. The static helpers store package purchase flags through ES2 under string keys, and the
 * purchase buttons pass a store key to BecomeInappManager.
 */
using UnityEngine;

public class jPremiumItemManager : MonoBehaviour
{
    /// <summary>
    /// Both arrays are indexed by tab number minus one and are read for TabCount entries.
    /// </summary>
    public GameObject[] object_TabButtons;
    public GameObject[] object_TabObjects;
    public GameObject object_SoldOut;

    /// <summary>
    /// Currently shown tab, 1 to 4; clicking that tab again does nothing.
    /// </summary>
    public int premiumTabIndex = 0;
    public UILabel label_Tab1_Desc;
    public UISprite sprite_Tab1_Jewel;
    public UILabel label_Tab1_Jewel;
    public UISprite sprite_Tab1_Fisherman;
    public UISprite sprite_Tab1_Aura;
    public UILabel label_Tab1_FishermanName;
    public UILabel label_Tab1_FishermanDesc;
    public UILabel label_Tab1_Price;

    int TabCount = 4;
    public static string PACKAGE_CAPTAIN = "PACKAGE_CAPTAIN";
    public static string PACKAGE_GOSU = "PACKAGE_GOSU";
    /// <summary>
    /// Price text for tab 1, indexed by special fisherman number minus one.
    /// </summary>
    string[] Tab1_Price = { "3,000원", "10,000원", "20,000원", "30,000원", "50,000원" };

    /// <summary>
    /// Special fisherman number chosen by setPremiumPopup1 and used by the tab 1 purchase button.
    /// </summary>
    int currentIndex;
    /// <summary>
    /// Reads the flag stored under the key plus index, such as PACKAGE_CAPTAIN2; a missing key
    /// counts as not purchased.
    /// </summary>
    public static bool isPurchased_Captain(int index)
    {
        bool retVal = false;
        if (ES2.Exists(PACKAGE_CAPTAIN + index))
            retVal = ES2.Load<bool>(PACKAGE_CAPTAIN + index);

        return retVal;
    }

    /// <summary>
    /// A missing key counts as not purchased.
    /// </summary>
    public static bool isPurchased_GosuPackage()
    {
        bool retVal = false;
        if (ES2.Exists(PACKAGE_GOSU))
            retVal = ES2.Load<bool>(PACKAGE_GOSU);

        return retVal;
    }

    /// <summary>
    /// Index 0, the default, marks captain packages 1, 2 and 3 at once; any other value marks only
    /// that one.
    /// </summary>
    public static void setPurchase_CaptainPackage(int index = 0)
    {
        if (index == 0)
        {
            ES2.Save<bool>(true, PACKAGE_CAPTAIN + "1");
            ES2.Save<bool>(true, PACKAGE_CAPTAIN + "2");
            ES2.Save<bool>(true, PACKAGE_CAPTAIN + "3");
        }
        else
        {
            ES2.Save<bool>(true, PACKAGE_CAPTAIN + index);
        }
    }

    public static void setPurchase_GosuPackage()
    {
        ES2.Save<bool>(true, PACKAGE_GOSU);
    }

    /// <summary>
    /// Fills tab 1 with the first special fisherman not yet owned. Numbers are 1-based: flags true,
    /// true, false give index 3, and premium_Jewel, SpecialFisherMan_Name, Tab1_Price and the XML
    /// list are then all read at position 2.
    /// </summary>
    void setPremiumPopup1()
    {
        int index = 0;

        bool[] purchaseList = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
        for (int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
        {
            if (purchaseList[i] == false)
            {
                index = i + 1;
                break;
            }
        }

        currentIndex = index;
        label_Tab1_Desc.text = string.Format("[00ffc4]{0}보석[-]과 [ffd040]대어부 {1}[-]를", MonoSingleton<jCommonManager>.inst.premium_Jewel[index - 1], jUserData.SpecialFisherMan_Name[index - 1]);
        label_Tab1_Price.text = Tab1_Price[index - 1];

        // Jewel art by fisherman number: 1 and 2 use jewel1 and jewel2, 3 and 4 use jewel4 and
        // jewel5, and any other number uses jewel6.
        switch (index)
        {
            case 1:
                sprite_Tab1_Jewel.spriteName = "p21_item_jewel1";
                break;
            case 2:
                sprite_Tab1_Jewel.spriteName = "p21_item_jewel2";
                break;
            case 3:
                sprite_Tab1_Jewel.spriteName = "p21_item_jewel4";
                break;
            case 4:
                sprite_Tab1_Jewel.spriteName = "p21_item_jewel5";
                break;
            default:
                sprite_Tab1_Jewel.spriteName = "p21_item_jewel6";
                break;
        }
        // MakePixelPerfect resizes the sprite to its new image's native size after the spriteName
        // change.
        sprite_Tab1_Jewel.MakePixelPerfect();
        label_Tab1_Jewel.text = string.Format("보석 {0}개", MonoSingleton<jCommonManager>.inst.premium_Jewel[index - 1]);
        System.Collections.Generic.List<SpecialFisherManData> specialFisherManDataList = XmlParser.Read<SpecialFisherManData>("SpecialFisherManData");
        SpecialFisherManData data = specialFisherManDataList[index - 1];
        // Fisherman and aura sprite names are built from the number, for example special_3 and
        // bg_special_c3.
        sprite_Tab1_Fisherman.spriteName = "special_" + index;
        sprite_Tab1_Fisherman.MakePixelPerfect();
        sprite_Tab1_Aura.spriteName = "bg_special_c" + index;
        sprite_Tab1_Aura.MakePixelPerfect();
        label_Tab1_FishermanName.text = data.name;
        label_Tab1_FishermanDesc.text = data.desc;
    }

    /// <summary>
    /// Priority order is special fisherman, pets, captain packages, then gosu package; when all of
    /// them are sold, tab 1 opens and shows the sold-out panel.
    /// </summary>
    public void showUsableTab()
    {
        if (MonoSingleton<jUserData>.inst.isSoldOutSpecialFisherman() == false)
        {
            showTab(1);
            return;
        }
        {
            // Multiplying the four pet levels gives 0 when any of them is at level 0; levels 2, 1,
            // 3, 1 give 6 and skip this tab.
            int level = 1;
            level *= jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin);
            level *= jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot);
            level *= jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck);
            level *= jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid);

            if (level == 0)
            {
                showTab(2);
                return;
            }
        }

        {
            // Tab 3 only opens when none of captain packages 1 to 3 is stored as purchased; buying
            // any one of them skips it.
            bool isSold_01 = isPurchased_Captain(1);
            bool isSold_02 = isPurchased_Captain(2);
            bool isSold_03 = isPurchased_Captain(3);
            if (isSold_01 == false && isSold_02 == false && isSold_03 == false)
            {
                showTab(3);
                return;
            }
        }

        if (isPurchased_GosuPackage() == false)
        {
            showTab(4);
            return;
        }

        showTab(1);
    }

    /// <summary>
    /// The selected button gets the _sel sprite and white text; the others get the plain sprite and
    /// dark red text (40/256 red), and their panels are hidden. The selected panel is left for the
    /// switch below, which shows it or the shared object_SoldOut.
    /// </summary>
    public void showTab(int tabIndex)
    {
        premiumTabIndex = tabIndex;

        for (int i = 0; i < TabCount; i++)
        {
            if (tabIndex == i + 1)
            {
                object_TabButtons[i].GetComponentInChildren<UISprite>().spriteName = "btn_premium_tap_sel";
                object_TabButtons[i].GetComponentInChildren<UIButton>().normalSprite = "btn_premium_tap_sel";
                object_TabButtons[i].GetComponentInChildren<UILabel>().color = Color.white;
            }
            else
            {
                object_TabButtons[i].GetComponentInChildren<UISprite>().spriteName = "btn_premium_tap";
                object_TabButtons[i].GetComponentInChildren<UIButton>().normalSprite = "btn_premium_tap";
                object_TabButtons[i].GetComponentInChildren<UILabel>().color = new Color(40f / 256f, 0, 0);

                object_TabObjects[i].SetActive(false);
            }
        }

        // Each case repeats the check from showUsableTab, so a tab picked by hand still shows sold
        // out when it has nothing left. An index outside 1 to 4 hides every panel and leaves
        // object_SoldOut as it was.
        switch (tabIndex)
        {
            case 1: // 대어부...
                {
                    if (MonoSingleton<jUserData>.inst.isSoldOutSpecialFisherman())
                    {
                        object_SoldOut.SetActive(true);
                        object_TabObjects[tabIndex - 1].SetActive(false);
                    }
                    else
                    {
                        object_SoldOut.SetActive(false);
                        object_TabObjects[tabIndex - 1].SetActive(true);
                        setPremiumPopup1();
                    }
                }
                break;

            case 2:
                {
                    int level = 1;
                    level *= jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin);
                    level *= jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot);
                    level *= jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck);
                    level *= jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid);

                    if (level == 0)
                    {
                        object_SoldOut.SetActive(false);
                        object_TabObjects[tabIndex - 1].SetActive(true);
                    }
                    else
                    {
                        object_SoldOut.SetActive(true);
                        object_TabObjects[tabIndex - 1].SetActive(false);
                    }
                }
                break;

            case 3:
                {
                    bool isSold_01 = isPurchased_Captain(1);
                    bool isSold_02 = isPurchased_Captain(2);
                    bool isSold_03 = isPurchased_Captain(3);
                    if (isSold_01 == false && isSold_02 == false && isSold_03 == false)
                    {
                        object_SoldOut.SetActive(false);
                        object_TabObjects[tabIndex - 1].SetActive(true);
                    }
                    else
                    {
                        object_SoldOut.SetActive(true);
                        object_TabObjects[tabIndex - 1].SetActive(false);
                    }
                }
                break;

            case 4:
                {
                    if (isPurchased_GosuPackage() == false)
                    {
                        object_SoldOut.SetActive(false);
                        object_TabObjects[tabIndex - 1].SetActive(true);
                    }
                    else
                    {
                        object_SoldOut.SetActive(true);
                        object_TabObjects[tabIndex - 1].SetActive(false);
                    }
                }
                break;
        }
    }

    public void clickedButton_TabButton(GameObject button)
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        // The tab number is the last character of the button's name, so Tab3 gives 3; a name that
        // doesn't end in a digit makes Int32.Parse throw.
        int index = System.Int32.Parse(button.name.Substring(button.name.Length - 1, 1));

        if (premiumTabIndex != index)
            showTab(index);
    }


    // PurchaseTab
    // 1타입
    public void clickedButton_PurchaseTab_1(GameObject button)
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        // Uses currentIndex from the last setPremiumPopup1 run, so tab 1 must have been filled
        // first; the key is read at currentIndex minus one.
        BecomeInappManager.Instance.InappPurchase(jUserData.IAP_KEY_PREMIUM_SPECIAL[currentIndex - 1]);
    }

    // 2타입
    public void clickedButton_PurchaseTab_2(GameObject button)
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        // The last digit of the button name picks the pet product, so a name ending in 2 reads
        // IAP_KEY_PREMIUM_PET[1].
        int index = System.Int32.Parse(button.name.Substring(button.name.Length - 1, 1));

        BecomeInappManager.Instance.InappPurchase(jUserData.IAP_KEY_PREMIUM_PET[index - 1]);

    }

    // 3타입
    public void clickedButton_PurchaseTab_3(GameObject button)
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        // Same naming rule as the pet buttons: the last digit picks the captain key.
        int index = System.Int32.Parse(button.name.Substring(button.name.Length - 1, 1));
        BecomeInappManager.Instance.InappPurchase(jUserData.IAP_KEY_PREMIUM_CAPTAIN[index - 1]);
    }

    // 4타입
    public void clickedButton_PurchaseTab_4(GameObject button)
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();

        // Same naming rule: the last digit picks the gosu key.
        int index = System.Int32.Parse(button.name.Substring(button.name.Length - 1, 1));

        BecomeInappManager.Instance.InappPurchase(jUserData.IAP_KEY_PREMIUM_GOSU[index - 1]);
    }



    public void clickedButton_Close()
    {
        MonoSingleton<jAudioManager>.inst.playButtonSfx();
        closePremiumShop();
    }

    /// <summary>
    /// Destroying the GameObject removes the whole popup; clickedButton_Close only adds the click
    /// sound first.
    /// </summary>
    public void closePremiumShop()
    {
        Destroy(gameObject);
    }
}
