//[Comment] : UnityNPlugin

using System;
using TnkAd;

public class jTnkHandler : TnkAd.EventHandler {
	public override void onReturnQueryPoint(int point) {
		//==========================================================
		//queryPoint개수만큼 ==> 포인트 제공
		//==========================================================
		UnityEngine.Debug.Log("##### onReturnQueryPoint " + point);
		if(point > 0)
		{
			//오퍼월 보상 지급
			addJewel(point);
			
			//지급
			TnkAd.Plugin.Instance.purchaseItem(point, "tnkPoint", "tnkHandler");
		}
	}
	
	public override void onReturnPurchaseItem(Int64 curPoint, Int64 seqId) {
		//==========================================================
		//포인트 지급 완료
		//클라이언트에서 지급한 경우에는 호출되지 않음
		//==========================================================
		UnityEngine.Debug.Log("##### onReturnPurchaseItem point = " + curPoint);
		UnityEngine.Debug.Log("##### onReturnPurchaseItem seqId = ");
	}
	
	public override void onClose(int type) {
		UnityEngine.Debug.Log("##### onClose seqId = ");
	}

	public override void onFailure(int errCode) {
		UnityEngine.Debug.Log("##### onFailure seqId = ");
	}
	
	public override void onLoad() {
		UnityEngine.Debug.Log("##### onLoad seqId = ");
	}
	
	public override void onShow() {
		UnityEngine.Debug.Log("##### onShow seqId = ");
	}

	private void addJewel(int jewel)
	{
		MonoSingleton<jUserData>.inst.addJewel(jewel);
		
		if(MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
		{
			MonoSingleton<jMainManager>.inst.refreshData_Jewel();
		}
	}
}
