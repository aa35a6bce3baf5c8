#region using

using System.Collections.Generic;

using UnityEngine;

#endregion

public class jCommonManager : MonoSingleton<jCommonManager>
{
	#region 기본 정보

	public Transform transform_Parent;

	public int[] IAP_Jewel = new int[] { 60, 210, 660, 1120, 1600, 2400 };
	public int[] premium_Jewel = new int[] { 20, 120, 240, 420, 700 };

	public int premium_PetJewel = 1120;
	public int premium_CaptainJewel = 1120;

	public int[] premium_GosuJewel = new int[] { 660, 1120, 2400 };
	public int[] premium_GosuBlackPearl = new int[] { 10000, 30000, 70000 };
	#endregion

	#region 기본 정보
	public void showEncyclopedia()
	{
		GameObject m_popup = Instantiate(Resources.Load("CommonScene/Object_Encyclopedia", typeof(GameObject))) as GameObject;
		m_popup.transform.parent = transform_Parent;
		m_popup.transform.localScale = Vector3.one;
		m_popup.transform.localPosition = Vector3.zero;
		m_popup.GetComponent<jEncyclopediaManager>().showEncyclopedia();
	}
	public void closeEncyclopedia()
	{
		jEncyclopediaManager insEncyclopedia = FindObjectOfType(typeof(jEncyclopediaManager)) as jEncyclopediaManager;
		if(insEncyclopedia != null)
		{
			insEncyclopedia.hideEncyclopedia();
		}
	}

	public void showCouponQuiz()
	{
		GameObject m_popup = Instantiate(Resources.Load("CommonScene/Object_CouponQuiz", typeof(GameObject))) as GameObject;
		m_popup.transform.parent = transform_Parent;
		m_popup.transform.localScale = Vector3.one;
		m_popup.transform.localPosition = Vector3.zero;
	
		if(jUIManager.inst.cur_scene == jUIManager.SCENELIST.scMain)
			jMainManager.inst.eventPlay();
	}
	public void closeCouponQuiz()
	{
		jCouponQuizPopupManager insCouponQuiz = FindObjectOfType(typeof(jCouponQuizPopupManager)) as jCouponQuizPopupManager;
		if(insCouponQuiz != null)
		{
			insCouponQuiz.hideCouponQuiz();
		}
	}	
	#endregion

	#region 간략 팝업
	public void showSimplePopup(string ment, float closeDelay=2.0f, jSimplePopupManager.PopupType type = jSimplePopupManager.PopupType.PopupType_Normal, jSimplePopupManager.POPUP_CALLBACK callback = null, string pram = "")
	{
		GameObject m_popup = (GameObject)Instantiate(Resources.Load("CommonScene/Object_SimplePopup", typeof(GameObject)));
		m_popup.transform.parent = transform_Parent;
		m_popup.transform.localScale = Vector3.one;
		m_popup.transform.localPosition = Vector3.zero;
		m_popup.GetComponent<jSimplePopupManager>().showSimplePopup(ment, closeDelay, type, callback, pram);
	}

	public void closeSimplePopup()
	{
		jSimplePopupManager insSimplePopupManager = FindObjectOfType(typeof(jSimplePopupManager)) as jSimplePopupManager;
		if(insSimplePopupManager != null)
		{
			insSimplePopupManager.hideSimplePopup();
		}
	}
	#endregion

	#region 업적

	public void showAchievementTable()
	{
		List<AchievementData> list = jAchievementManager.inst.getAchievementData();
		
		if(list != null)
		{
			GameObject m_popup = (GameObject)Instantiate(Resources.Load("CommonScene/Object_AchievementTable", typeof(GameObject)));
			m_popup.transform.parent = transform_Parent;
			m_popup.transform.localScale = Vector3.one;
			m_popup.transform.localPosition = Vector3.zero;
			m_popup.GetComponent<jAchievementTable>().showAchievementTable(list);		
		}
	}

	public void showAchievementShare(AchievementData data, int index)
	{
		GameObject m_popup = (GameObject)Instantiate(Resources.Load("CommonScene/Object_AchievementShare", typeof(GameObject)));
		m_popup.transform.parent = transform_Parent;
		m_popup.transform.localScale = Vector3.one;
		m_popup.transform.localPosition = Vector3.zero;
		m_popup.GetComponent<jAchievementShare>().showAchievementShare(data, index);		
	}

	public void hideAchievement()
	{
		jAchievementTable insTable = FindObjectOfType(typeof(jAchievementTable)) as jAchievementTable;

		if(insTable != null)
		{
			Destroy(insTable.gameObject);
		}

		jAchievementShare insShare = FindObjectOfType(typeof(jAchievementShare)) as jAchievementShare;
		
		if(insShare != null)
		{
			Destroy(insShare.gameObject);
		}
	}
	#endregion

	#region 상점 아이템

	public void showEventShop(int index1 = 1, int index2 = 1)
	{
		jEventManager insEventManager = FindObjectOfType(typeof(jEventManager)) as jEventManager;

		if(insEventManager == null)
		{
			GameObject m_popup = (GameObject)Instantiate(Resources.Load("CommonScene/Object_EventShop", typeof(GameObject)));
			m_popup.transform.parent = transform_Parent;
			m_popup.transform.localScale = Vector3.one;
			m_popup.transform.localPosition = Vector3.zero;
			insEventManager = m_popup.GetComponent<jEventManager>();
		}

		insEventManager.showEventShop(index1);

		if(index1 == 1)
			insEventManager.showPremiumTab(index2);
	}
	public void hideEventShop()
	{
		jEventManager insEventManager = FindObjectOfType(typeof(jEventManager)) as jEventManager;

		if(insEventManager != null)
		{
			insEventManager.hideEventShop();
		}
	}

	public bool isActiveEventShop()
	{
		jEventManager insEventManager = FindObjectOfType(typeof(jEventManager)) as jEventManager;
		
		if(insEventManager != null)
		{
			return true;
		}
		return false;
	}
	#endregion

	#region 프리미엄 상점
	public void showPremiumShop(int index)
	{
		jPremiumItemManager insItemManager = FindObjectOfType(typeof(jPremiumItemManager)) as jPremiumItemManager;
		if(insItemManager == null)
		{
			GameObject m_popup = (GameObject)Instantiate(Resources.Load("CommonScene/Object_Premium", typeof(GameObject)));
			m_popup.transform.parent = transform_Parent;
			m_popup.transform.localScale = Vector3.one;
			m_popup.transform.localPosition = Vector3.zero;
			insItemManager = m_popup.GetComponent<jPremiumItemManager>();
		}

		insItemManager.showTab(index);
	}
	public void closePremiumShop()
	{
		jPremiumItemManager insItemManager = FindObjectOfType(typeof(jPremiumItemManager)) as jPremiumItemManager;
		if(insItemManager != null)
		{
			insItemManager.closePremiumShop();
		}
	}
	#endregion

	#region Core
	public void purchaseSucceed(string productId)
	{
		if(productId == jUserData.IAP_KEY_JEWEL[0])//유료화 60
		{
			jUserData.inst.addJewel(IAP_Jewel[0]);
		}
		else if(productId == jUserData.IAP_KEY_JEWEL[1])//유료화 210
		{
			jUserData.inst.addJewel(IAP_Jewel[1]);
		}
		else if(productId == jUserData.IAP_KEY_JEWEL[2])//유료화 660
		{
			jUserData.inst.addJewel(IAP_Jewel[2]);
		}
		else if(productId == jUserData.IAP_KEY_JEWEL[3])//유료화 1120
		{
			jUserData.inst.addJewel(IAP_Jewel[3]);
		}
		else if(productId == jUserData.IAP_KEY_JEWEL[4])//유료화 1600
		{
			jUserData.inst.addJewel(IAP_Jewel[4]);
		}
		else if(productId == jUserData.IAP_KEY_JEWEL[5])//유료화 2400
		{
			jUserData.inst.addJewel(IAP_Jewel[5]);
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_SPECIAL[0])//스페셜 낚시꾼 1
		{
			jUserData.inst.setSpecialFisherman_New(1);
			jUserData.inst.addJewel(premium_Jewel[0]);
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_SPECIAL[1])//스페셜 낚시꾼 2
		{
			jUserData.inst.setSpecialFisherman_New(2);
			jUserData.inst.addJewel(premium_Jewel[1]);
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_SPECIAL[2])//스페셜 낚시꾼 3
		{
			jUserData.inst.setSpecialFisherman_New(3);
			jUserData.inst.addJewel(premium_Jewel[2]);
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_SPECIAL[3])//스페셜 낚시꾼 4
		{
			jUserData.inst.setSpecialFisherman_New(4);
			jUserData.inst.addJewel(premium_Jewel[3]);
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_SPECIAL[4])//스페셜 낚시꾼 5
		{
			jUserData.inst.setSpecialFisherman_New(5);
			jUserData.inst.addJewel(premium_Jewel[4]);
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_PET[0])//정식 4마리 펫
		{
			if(jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin) == 0)
			{
				jPetManager.addPetLevel(jPetManager.PetType.PetType_Dolphin);
			}
			if(jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot) == 0)
			{
				jPetManager.addPetLevel(jPetManager.PetType.PetType_Parrot);
			}
			if(jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck) == 0)
			{
				jPetManager.addPetLevel(jPetManager.PetType.PetType_RubberDuck);
			}
			if(jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid) == 0)
			{
				jPetManager.addPetLevel(jPetManager.PetType.PetType_Mermaid);
			}
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_PET[1])//체험펫
		{
			if(jPetManager.getPetLevel(jPetManager.PetType.PetType_Dolphin) == 0)
			{
				jPetManager.addPetLevel(jPetManager.PetType.PetType_Dolphin);
			}
			if(jPetManager.getPetLevel(jPetManager.PetType.PetType_Parrot) == 0)
			{
				jPetManager.addPetLevel(jPetManager.PetType.PetType_Parrot);
			}
			if(jPetManager.getPetLevel(jPetManager.PetType.PetType_RubberDuck) == 0)
			{
				jPetManager.addPetLevel(jPetManager.PetType.PetType_RubberDuck);
			}
			if( jPetManager.getPetLevel(jPetManager.PetType.PetType_Mermaid) == 0) 
			{
				jPetManager.addPetLevel(jPetManager.PetType.PetType_Mermaid);
			}
			
			if(!jUserDefine.isIAPRestore)
			{
				jUserData.inst.addJewel(premium_PetJewel);
			}
		}
		else if(productId == jUserData.IAP_KEY_SUPER)//슈퍼낚시꾼
		{
			jUserData.inst.setSpecialFisherman_New(1);
			jUserData.inst.setSpecialFisherman_New(2);
			jUserData.inst.setSpecialFisherman_New(3);
			jUserData.inst.setSpecialFisherman_New(4);
			jUserData.inst.setSpecialFisherman_New(5);
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_CAPTAIN[0])//함장 아쿠아리움
		{
			jPremiumItemManager.setPurchase_CaptainPackage(0);
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_CAPTAIN[1])//무료 함장 아쿠아리움
		{
			jPremiumItemManager.setPurchase_CaptainPackage(0);
			if(!jUserDefine.isIAPRestore)
			{
				jUserData.inst.addJewel(premium_CaptainJewel);
			}
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_GOSU[0])//고수 팔레트 0
		{
			jPremiumItemManager.setPurchase_GosuPackage();
			jUserData.inst.addJewel(premium_GosuJewel[0]);
			jUserData.inst.addBlackPearl(premium_GosuBlackPearl[0]);
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_GOSU[1])//고수 팔레트 1
		{
			jPremiumItemManager.setPurchase_GosuPackage();
			jUserData.inst.addJewel(premium_GosuJewel[1]);
			jUserData.inst.addBlackPearl(premium_GosuBlackPearl[1]);
		}
		else if(productId == jUserData.IAP_KEY_PREMIUM_GOSU[2])//고수 팔레트 2
		{
			jPremiumItemManager.setPurchase_GosuPackage();
			jUserData.inst.addJewel(premium_GosuJewel[2]);
			jUserData.inst.addBlackPearl(premium_GosuBlackPearl[2]);
		}
			
		if(jUIManager.inst.cur_scene == jUIManager.SCENELIST.scMain)
		{
			//낚시꾼 구매시
			if(productId == jUserData.IAP_KEY_PREMIUM_SPECIAL[0])
			{
				jMainManager.inst.lotteryManager.showSpecialFisherManMent_Event(1);
				hideEventShop();
			}
			else if(productId == jUserData.IAP_KEY_PREMIUM_SPECIAL[1])
			{
				jMainManager.inst.lotteryManager.showSpecialFisherManMent_Event(2);
				hideEventShop();
			}
			else if(productId == jUserData.IAP_KEY_PREMIUM_SPECIAL[2])
			{
				jMainManager.inst.lotteryManager.showSpecialFisherManMent_Event(3);
				hideEventShop();
			}
			else if(productId == jUserData.IAP_KEY_PREMIUM_SPECIAL[3])
			{
				jMainManager.inst.lotteryManager.showSpecialFisherManMent_Event(4);
				hideEventShop();
			}
			else if(productId == jUserData.IAP_KEY_PREMIUM_SPECIAL[4])
			{
				jMainManager.inst.lotteryManager.showSpecialFisherManMent_Event(5);
				hideEventShop();
			}
			else if(productId == jUserData.IAP_KEY_PREMIUM_PET[0]) //정식펫 4마리
			{
				jMainManager.inst.petManager.refeshPet();
				hideEventShop();
			}
			else if(productId == jUserData.IAP_KEY_PREMIUM_PET[1]) //체험펫 
			{
				jMainManager.inst.petManager.refeshPet();
				hideEventShop();
			}
			else if(productId == jUserData.IAP_KEY_SUPER) // 슈퍼 낚시꾼
			{
				jMainManager.inst.refreshFisherMan(true);
			}
			else if(productId == jUserData.IAP_KEY_PREMIUM_CAPTAIN[0]) // 함장 아쿠아리움
			{
				jMainManager.inst.refreshCaptain();
				hideEventShop();
			}
			else if(productId == jUserData.IAP_KEY_PREMIUM_CAPTAIN[1]) // 무료 함장 아쿠아리움
			{
				jMainManager.inst.refreshCaptain();
				hideEventShop();
			}
			else if(productId == jUserData.IAP_KEY_PREMIUM_GOSU[0])//고수 팔레트 0
			{
				hideEventShop();
			}
			else if(productId == jUserData.IAP_KEY_PREMIUM_GOSU[1])//고수 팔레트 1
			{
				hideEventShop();
			}
			else if(productId == jUserData.IAP_KEY_PREMIUM_GOSU[2])//고수 팔레트 2
			{
				hideEventShop();
			}
			
			jMainManager.inst.refreshData_Jewel();
		}
		else if(jUIManager.inst.cur_scene == jUIManager.SCENELIST.scStart)
		{
			closePremiumShop();
		}

#if UNITY_IOS || UNITY_ANDROID
		BecomeOfferwallAds.Instance.sendBuy(productId);
#endif
	}


	private void purchaseSucceedEvent(BecomeInappManager.Product product)
	{
		Debug.Log("[B21Plugin] purchaseSucceedEvent : "+product.product_id);
		purchaseSucceed(product.product_id);
	}

    #region 오퍼월
    void OnEnable()
    {
		BecomeInappManager.PurchaseSucceedEvent += purchaseSucceedEvent;
#if UNITY_IOS || UNITY_ANDROID
		BecomeOfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;
#endif
    }
    void OnDisable()
    {
		BecomeInappManager.PurchaseSucceedEvent -= purchaseSucceedEvent;
#if UNITY_IOS || UNITY_ANDROID
		BecomeOfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
#endif   
    }

    void OfferwallSuccess(int point)
    {
        Debug.Log("give point : " + point);
        addJewel(point);
    }

    void addJewel(int jewel)
    {
        jUserData.inst.addJewel(jewel);
        if (jUIManager.inst.cur_scene == jUIManager.SCENELIST.scMain)
        {

            jMainManager.inst.refreshData_Jewel();
        }
    }

    #endregion
   
	#endregion
}
