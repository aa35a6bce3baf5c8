/*
 * Drives a ranking panel that registers the player with a remote ranking server, submits the
 * player's three scores and shows a paged leaderboard in an NGUI wrapped list. Each server
 * exchange is a coroutine that posts a WWWForm, unescapes the reply and passes it to a matching
 * callback, which reads the JSON "code" field. Registration stores a package index and a target
 * string through ES2, and later requests read them back; an empty stored target sends the flow to
 * registration first. A score submission leads to page 1 of the list, which then leads to a
 * request for the player's own rank. The codes V and NET, and NE on submission, trigger
 * re-initialisation, which stores fresh values and reloads the current tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;


public class jRankingManager : MonoBehaviour
{
	/// <summary>
	/// Signature for a handler that receives a raw server reply string.
	/// </summary>
	public	delegate	 void RankingCallBack(string	packet);

	public	GameObject					object_Ranking;
	public	GameObject[]				object_TabButton;
	public	UISprite[]					sprite_BoxImage;
	public	UILabel						label_BoxTitle;
	public	GameObject					object_Table;
	public	GameObject					object_Indicator;
	public	UILabel						label_IndicatorMent;
	public	UIWrapContent				wrapContent_Rank;
	public	UIScrollView				scrollView_Rank;
	/// <summary>
	/// Tab number counted from 1, with 0 meaning no tab is shown, so showTab's same-tab guard never
	/// blocks the first open. Subtracting 1 gives the index into targetDetailKey.
	/// </summary>
	private	int							currentTabIndex;
	// The last list page asked for, so a page is requested once.
	private	int							requestedPage;
	public	UILabel						label_MyRanking;
	public	GameObject					object_MyRanking;

	/// <summary>
	/// Prefix for the ES2 keys that hold the package index and target returned by registration.
	/// </summary>
	private	string						Ranking_Data		= "Ranking_Data_";

	public	static	string				rankingUrl_Reg			= "http://ranking.example/becomeRank/init/excueteRegUser.ctv";
	public	static	string				rankingUrl_Init			= "http://ranking.example/becomeRank/init/excueteInitUser.ctv";
	public	static string				rankingUrl_RankReg		= "http://ranking.example/becomeRank/rank/excueteRegRank.ctv";
	public	static	string				rankingUrl_RankList		= "http://ranking.example/becomeRank/rank/excueteRankList.ctv";
	public	static	string				rankingUrl_RankUser		= "http://ranking.example/becomeRank/rank/excueteRankUser.ctv";

	/// <summary>
	/// Rows from every page loaded so far, in server order; slot n-1 is displayed as rank n.
	/// </summary>
	public	List<jRankingData>			rankingData;

	/// <summary>
	/// Read from the AppellationData XML on the first call to getDistanceMent.
	/// </summary>
	private List<AppellationData>		Data_Appellation;

	/// <summary>
	/// Server field names for tabs 1, 2 and 3, looked up by tab number minus one.
	/// </summary>
	private	string[]					targetDetailKey = {"voyageDistance","blackPearl","salesShipCnt"};
	
	/// <summary>
	/// Hooks up the list callback and waits one second. A player with a name then gets all three
	/// scores submitted if a target is already stored, or is registered first otherwise. Coroutines
	/// are started by name so they can take one argument.
	/// </summary>
	private	IEnumerator Start()
	{
		rankingData			= new List<jRankingData>();

		// Set before any data arrives so every row the wrap content builds goes through
		// mInitializeItem.
		wrapContent_Rank.onInitializeItem	= mInitializeItem;

		yield return new WaitForSeconds(1f);

		if (MonoSingleton<jUserData>.inst.isExistName()){
			if (getRanking_Target().Length > 0){
				StartCoroutine("rankRegUserVerification",jRankingItem.RANKING_INDEX_DISTANCE);
				StartCoroutine("rankRegUserVerification",jRankingItem.RANKING_INDEX_BLACKPEARL);
				StartCoroutine("rankRegUserVerification",jRankingItem.RANKING_INDEX_SHIPSELL);
			}else{
				StartCoroutine("RegUserVerification");
			}
		}
	}

	/// <summary>
	/// Turns a total distance into an island number plus leftover km. The group is the first row
	/// whose totalDistance exceeds the value, and the previous row's total is subtracted. distance1
	/// to distance4 are then subtracted in turn while the remainder exceeds each one. Example:
	/// totals of 100 and 200, every distanceN 20, value 150 gives group 1 and remainder 50, then 30
	/// at step 1, then 10 at step 2, so island 1*5+2 = 7 with 10.0 km.
	/// </summary>
	private	string	getDistanceMent(float rankDistance){

		if (Data_Appellation		== null)	Data_Appellation	= XmlParser.Read<AppellationData>("AppellationData");

		float	reviseDistance		= 0f;
		// Fallback when the distance reaches or passes every row's totalDistance.
		int		indexGroup			= Data_Appellation.Count - 1;
		int		indexMent			= 0;

		for (int i=0; i<Data_Appellation.Count; i++){
			if (rankDistance < Data_Appellation[i].totalDistance){
				indexGroup			= i;
				break;
			}
		}
		// Makes the distance relative to the start of the chosen group.
		if (indexGroup > 0)	reviseDistance	= rankDistance - Data_Appellation[indexGroup-1].totalDistance;
		else				reviseDistance	= rankDistance;
		
		if (reviseDistance > Data_Appellation[indexGroup].distance1){
			indexMent				= 1;
			reviseDistance			-= Data_Appellation[indexGroup].distance1;
		}else{
			indexMent				= 0;
		}

		if (reviseDistance > Data_Appellation[indexGroup].distance2){
			reviseDistance			-= Data_Appellation[indexGroup].distance2;
			indexMent				= 2;
		}

		if (reviseDistance > Data_Appellation[indexGroup].distance3){
			reviseDistance			-= Data_Appellation[indexGroup].distance3;
			indexMent				= 3;
		}

		if (reviseDistance > Data_Appellation[indexGroup].distance4){
			reviseDistance			-= Data_Appellation[indexGroup].distance4;
			indexMent				= 4;
		}

		return (indexGroup*5+indexMent) + "번째 섬 " + reviseDistance.ToString("0.0") + "km";
	}

	/// <summary>
	/// Called by UIWrapContent as rows come into view. realIndex counts 0, -1, -2 and so on
	/// downward, so rankIndex = 1 - realIndex gives 1, 2, 3. For example, realIndex -4 gives rank
	/// 5, which reads data slot 4.
	/// </summary>
	public	void mInitializeItem(GameObject go, int wrapIndex, int realIndex){     
		int						rankIndex	= (realIndex * -1) + 1;

		// Rows past the loaded data keep whatever content they had.
		if (rankingData.Count >= rankIndex && rankIndex > 0){

			string			rankNick		= rankingData[rankIndex-1].nick;
			string			rankValue		= rankingData[rankIndex-1].value;

			if (currentTabIndex == jRankingItem.RANKING_INDEX_DISTANCE){
				// The distance tab shows island text; the other tabs truncate the value to an
				// integer and add thousands separators.
				go.GetComponent<jRankingItem>().setItem(currentTabIndex,rankIndex,rankNick,getDistanceMent(float.Parse(rankValue)));
			}else{
				go.GetComponent<jRankingItem>().setItem(currentTabIndex,rankIndex,rankNick,((int)float.Parse(rankValue)).ToString("N0"));
			}
		}

		// When the last loaded row is shown and the count is a multiple of 100, the next page is
		// requested. requestedPage prevents a repeat request: with 100 rows, showing row 100 asks
		// for page 2 and sets requestedPage to 2, so showing it again does nothing.
		if (rankingData.Count == rankIndex && rankIndex % 100 == 0 && (rankIndex/100) + 1 > requestedPage){
			requestedPage			= (rankIndex/100) + 1;
			StartCoroutine("rankListUserVerification", requestedPage);
		}
	}

	/// <summary>
	/// Opens the panel and records once in ES2 that it has been opened. It then shows the distance
	/// tab, or registers first when no target is stored.
	/// </summary>
	public	void showRanking(){
		object_Ranking.SetActive(true);

		if (!ES2.Exists("IS_RANKING_OPENED")){
			ES2.Save(1,"IS_RANKING_OPENED");
		}

		if (getRanking_Target().Length > 0){
			showTab(jRankingItem.RANKING_INDEX_DISTANCE);
		}else{
			StartCoroutine("RegUserVerification");
		}
	}
	/// <summary>
	/// Resets the tab and destroys this GameObject, so this manager does not outlive the panel.
	/// </summary>
	public	void closeRanking(){
		currentTabIndex				= 0;
		object_Ranking.SetActive(false);

		Destroy(this.gameObject);
	}
	public	void clickedButton_Close(){
		closeRanking();
	}

	/// <summary>
	/// Returns at once if the tab is already current. Button i is tab i+1, and its sprite switches
	/// between the _sel and _off names. Box sprites take the tab number, and the title follows the
	/// tab. The player's score for the tab is then submitted, which leads on to loading the list.
	/// </summary>
	public	void showTab(int index){
		if (currentTabIndex == index)	return;
		currentTabIndex				= index;
		
		for(int i=0; i<object_TabButton.Length; i++){
			
			if (index == (i+1)){
				object_TabButton[i].GetComponent<UIButton>().normalSprite	= "btn_rank_tab" + (i+1) + "_sel";
				object_TabButton[i].GetComponent<UISprite>().spriteName		= "btn_rank_tab" + (i+1) + "_sel";
			}else{
				object_TabButton[i].GetComponent<UIButton>().normalSprite	= "btn_rank_tab" + (i+1) + "_off";
				object_TabButton[i].GetComponent<UISprite>().spriteName		= "btn_rank_tab" + (i+1) + "_off";
			}

		}

		for(int i=0; i<sprite_BoxImage.Length; i++){
			sprite_BoxImage[i].spriteName	= "rank_tab" + currentTabIndex + "_box";
		}

		if (currentTabIndex == 1){
			label_BoxTitle.text			= "항해 기록";
		}else if(currentTabIndex == 2){
			label_BoxTitle.text			= "누적 흑진주";
		}else{
			label_BoxTitle.text			= "어선 판매 횟수";
		}

		StartCoroutine("rankRegUserVerification",currentTabIndex);
	}

	/// <summary>
	/// Reads the tab number from the last character of the button's name, so a name ending in 2
	/// opens tab 2. int.Parse throws if that character is not a digit.
	/// </summary>
	public	void clickedButton_Tab(GameObject button){

		int			index		= int.Parse(button.name.Substring(button.name.Length-1,1));
		showTab(index);
	}

	

	private	void setRanking_PackageIndex(string packageIndex){
		ES2.Save(packageIndex, Ranking_Data + "PackageIndex");
	}
	/// <summary>
	/// An empty string means no value has been stored yet.
	/// </summary>
	private	string	getRanking_PackageIndex(){
		if(ES2.Exists(Ranking_Data + "PackageIndex")){
			return ES2.Load<string>(Ranking_Data + "PackageIndex");
		}else{
			return string.Empty;
		}
	}

	private	void setRanking_Target(string target){
		ES2.Save(target, Ranking_Data + "Target");
	}
	/// <summary>
	/// An empty result is what callers treat as an unregistered player.
	/// </summary>
	private	string	getRanking_Target(){
		if(ES2.Exists(Ranking_Data + "Target")){
			return ES2.Load<string>(Ranking_Data + "Target");
		}else{
			return string.Empty;
		}
	}

	




	/// <summary>
	/// Handles the registration reply. If the reply or its code is missing, only the indicator is
	/// hidden. Code Y stores data.packageIdx and data.target. The distance tab is then shown if the
	/// panel is open, or all three scores are submitted otherwise. Any other code hides the
	/// indicator.
	/// </summary>
	private	void	regUserCallBack(string packet){
		Debug.LogError("regUserCallBack : " + packet);
		JSONObject		response	= new JSONObject(packet,-2,false,false);

		if (response == null || response.GetField("code") == null){
			object_Indicator.SetActive(false);
			Debug.LogError("Failed Result:" + packet);
			return;
		}

		string codeData				= response.GetField("code").str;
		if (codeData.Equals("Y"))
		{
			JSONObject dataJson			= response.GetField("data");

			JSONObject packageIdxJson		= dataJson.GetField("packageIdx");
			JSONObject targetJson			= dataJson.GetField("target");
			List<JSONObject> targetDetailJson	= dataJson.GetField("targetDetail").list;

			// packageIdx arrives as a JSON number and is stored as its integer string.
			int packageIndex				= (int)packageIdxJson.n;

			setRanking_PackageIndex(packageIndex.ToString());
			setRanking_Target(targetJson.str);

			for (int i=0; i<targetDetailJson.Count; i++){
				Debug.Log(targetDetailJson[i].keys[0]);
			}

			if (object_Ranking.activeSelf){
				showTab(jRankingItem.RANKING_INDEX_DISTANCE);
			}else{
				StartCoroutine("rankRegUserVerification",jRankingItem.RANKING_INDEX_DISTANCE);
				StartCoroutine("rankRegUserVerification",jRankingItem.RANKING_INDEX_BLACKPEARL);
				StartCoroutine("rankRegUserVerification",jRankingItem.RANKING_INDEX_SHIPSELL);
			}
		}else{
			object_Indicator.SetActive(false);
			
		}

	}

	/// <summary>
	/// Posts billId, nick and package name to the registration endpoint. If no user id exists, a
	/// 16-character one is generated and saved first. A network error hides the indicator and
	/// stops; otherwise the unescaped reply goes to regUserCallBack.
	/// </summary>
	private	IEnumerator RegUserVerification()
	{
		showIndicator("유저 등록중...");

		WWWForm form = new WWWForm();

		string udid			= MonoSingleton<jUserData>.inst.getUserId();
		string name			= MonoSingleton<jUserData>.inst.getName();
		
		if (udid.Length == 0){
			udid = jOfferwallManager.GetUniqueKey(16);
			MonoSingleton<jUserData>.inst.setUserId(udid);
		}

		form.AddField("billId", udid);
		form.AddField("nick", name);
		form.AddField("packageNm", jUserData.PACKAGE_NAME);

		WWW		www = new WWW(rankingUrl_Reg, form);

		yield return www;
		Debug.Log("www.error : " + www.error);
		if (www.error != null) {
			object_Indicator.SetActive(false);
			yield break;
		}

		string	test2	= Regex.Unescape(www.text);
		
		regUserCallBack(test2);
	}

	/// <summary>
	/// On code Y, stores the new package index and target, then reloads the current tab.
	/// </summary>
	private	void initUserCallBack(string packet){
		Debug.LogError("initUserCallBack : " + packet);

		JSONObject		response	= new JSONObject(packet,-2,false,false);

		if (response == null || response.GetField("code") == null){
			object_Indicator.SetActive(false);

			Debug.LogError("Failed Result:" + packet);
			return;
		}

		string codeData				= response.GetField("code").str;
		if (codeData.Equals("Y"))
		{
			JSONObject dataJson			= response.GetField("data");
			
			JSONObject packageIdxJson	= dataJson.GetField("packageIdx");
			JSONObject targetJson		= dataJson.GetField("target");
			
			
			int packageIndex			= (int)packageIdxJson.n;
			
			setRanking_PackageIndex(packageIndex.ToString());
			setRanking_Target(targetJson.str);
			
			
			// Clearing currentTabIndex before calling showTab with the old value keeps showTab's
			// same-tab guard from skipping the reload.
			int tempIndex		= currentTabIndex;
			currentTabIndex		= 0;
			showTab(tempIndex);
		}else{
			object_Indicator.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows an invalid-ranking message for one second, then posts the same fields as registration
	/// to the init endpoint and passes the reply to initUserCallBack.
	/// </summary>
	private	IEnumerator initUserVerification()
	{
		showIndicator("랭킹정보가 올바르지 않습니다.");
		yield return new WaitForSeconds(1f);
		showIndicator("유저 초기화 중...");

		WWWForm form = new WWWForm();
		
		string udid			= MonoSingleton<jUserData>.inst.getUserId();
		string name			= MonoSingleton<jUserData>.inst.getName();
		
		if (udid.Length == 0){
			udid = jOfferwallManager.GetUniqueKey(16);
			MonoSingleton<jUserData>.inst.setUserId(udid);
		}

		form.AddField("billId", udid);
		form.AddField("nick", name);
		form.AddField("packageNm", jUserData.PACKAGE_NAME);

		WWW		www = new WWW(rankingUrl_Init, form);

		yield return www;
		Debug.Log("www.error : " + www.error);
		if (www.error != null) {
			object_Indicator.SetActive(false);
			yield break;
		}

		string	test2	= Regex.Unescape(www.text);
		
		initUserCallBack(test2);
	}

	/// <summary>
	/// Acts only while the panel is visible, so submissions started from Start with the panel
	/// closed end here. Y loads page 1; NE, V and NET re-initialise the user; other codes hide the
	/// indicator.
	/// </summary>
	private	void rankRegUserCallBack(string packet){
		Debug.LogError("rankRegUserCallBack : " + packet);

		JSONObject		response	= new JSONObject(packet,-2,false,false);

		if (response == null || response.GetField("code") == null){
			object_Indicator.SetActive(false);
			Debug.LogError("Failed Result:" + packet);
			return;
		}

		if (object_Ranking.activeSelf){
			string codeData				= response.GetField("code").str;
			if (codeData.Equals("Y"))
			{
				StartCoroutine("rankListUserVerification",1);
			}else if (codeData.Equals("NE")){		// 등록값
				StartCoroutine("initUserVerification");
			}else if (codeData.Equals("V")){		// 파라미터
				StartCoroutine("initUserVerification");
			}else if (codeData.Equals("NET")){		// 키값
				StartCoroutine("initUserVerification");
			}else{
				object_Indicator.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Submits the player's value for one tab, together with the stored target and index. tabIndex
	/// must be 1 to 3 because it indexes targetDetailKey.
	/// </summary>
	private	IEnumerator rankRegUserVerification(int tabIndex = 1)
	{
		showIndicator();

		WWWForm form 			= new WWWForm();
		
		string name				= MonoSingleton<jUserData>.inst.getName();
		string target			= getRanking_Target();
		string index			= getRanking_PackageIndex();
		
		form.AddField("nick", name);
		form.AddField("target", target);
		form.AddField("targetDetail", targetDetailKey[tabIndex-1]);
		form.AddField("idx", index);

		if (tabIndex == jRankingItem.RANKING_INDEX_DISTANCE){
			form.AddField("targetVal", MonoSingleton<jUserData>.inst.getDistance().ToString("0.0"));
		}else if (tabIndex == jRankingItem.RANKING_INDEX_BLACKPEARL){
			form.AddField("targetVal", MonoSingleton<jUserData>.inst.getBlackPearl().ToString());
		}else{
			form.AddField("targetVal", MonoSingleton<jUserData>.inst.getResetCount().ToString());
		}

		WWW		www = new WWW(rankingUrl_RankReg, form);
		yield return www;
		Debug.Log("www.error : " + www.error);
		if (www.error != null) {
			object_Indicator.SetActive(false);
			yield break;
		}
		
		string	test2	= Regex.Unescape(www.text);
		
		rankRegUserCallBack(test2);
	}
	

	/// <summary>
	/// Page 1 clears the list and resets requestedPage. Each result row is appended as rank, nick
	/// and value strings. The callback then widens the list, hides the indicator, scrolls back to
	/// the top on page 1, and fetches the player's own rank.
	/// </summary>
	private	void rankListUserCallBack(string packet){
		Debug.LogError("rankListUserCallBack : " + packet);

		JSONObject		response	= new JSONObject(packet,-2,false,false);

		if (response == null || response.GetField("code") == null){
			object_Indicator.SetActive(false);

			Debug.LogError("Failed Result:" + packet);
			return;
		}

		string codeData				= response.GetField("code").str;
		if (codeData.Equals("Y"))
		{
			JSONObject dataJson			= response.GetField("data");
			JSONObject pageNoJson		= dataJson.GetField("pageNo");
			List<JSONObject> resultJson		= dataJson.GetField("result").list;

			Debug.Log("Page Number : " + pageNoJson.n);

			if ((int)pageNoJson.n == 1){
				rankingData.Clear();
				requestedPage			= 1;
			}

			Debug.Log("List Count : " + resultJson.Count);
			for (int i=0; i<resultJson.Count; i++){
				jRankingData rd				= new jRankingData();
				rd.rank						= resultJson[i].GetField("rank").str;
				rd.nick						= resultJson[i].GetField("userNick").str;
				rd.value					= resultJson[i].GetField("targetVal").str;

				rankingData.Add(rd);
			}


			// minIndex is negative because rows use negative realIndex values, and it never goes
			// above -1. For example, 150 rows give -149, which covers ranks 1 to 150.
			wrapContent_Rank.minIndex	= Mathf.Max(2,rankingData.Count) * -1 + 1;

			hideIndicator();
			if ((int)pageNoJson.n == 1){
				wrapContent_Rank.SortBasedOnScrollMovement();
				scrollView_Rank.ResetPosition();
			}

			StartCoroutine("rankUserVerification");

		}else if (codeData.Equals("V")){			// 파라미터
			StartCoroutine("initUserVerification");
		}else if (codeData.Equals("NET")){			// 키값
			StartCoroutine("initUserVerification");
		}else{
			object_Indicator.SetActive(false);
		}

	}

	/// <summary>
	/// Requests one list page for the current tab. Page 1 swaps the table for a message; later
	/// pages only turn on the indicator, so rows already loaded stay visible.
	/// </summary>
	private	IEnumerator rankListUserVerification(int pageNo = 1)
	{
		if (pageNo == 1){
			showIndicator("랭킹정보 받는중...");
		}else{
			object_Indicator.SetActive(true);
		}

		WWWForm form 			= new WWWForm();
		string target			= getRanking_Target();
		string index			= getRanking_PackageIndex();
		
		form.AddField("target", target);
		// Relies on currentTabIndex being 1 to 3, which showTab sets before any list request.
		form.AddField("targetDetail", targetDetailKey[currentTabIndex-1]);
		form.AddField("idx", index);
		form.AddField("pageNo", pageNo.ToString());

		WWW		www = new WWW(rankingUrl_RankList, form);
		yield return www;
		Debug.Log("www.error : " + www.error);
		if (www.error != null) {
			object_Indicator.SetActive(false);
			yield break;
		}

		string	test2	= Regex.Unescape(www.text);
		
		rankListUserCallBack(test2);
	}
	
	/// <summary>
	/// On code Y, shows data.result.rank with the rank suffix, or hides the my-rank box when that
	/// field is absent. V and NET re-initialise the user.
	/// </summary>
	private	void rankUserCallBack(string packet){
		Debug.LogError("rankUserCallBack : " + packet);

		JSONObject		response	= new JSONObject(packet,-2,false,false);

		if (response == null || response.GetField("code") == null){
			object_Indicator.SetActive(false);

			Debug.LogError("Failed Result:" + packet);
			return;
		}
		
		string codeData				= response.GetField("code").str;
		if (codeData.Equals("Y"))
		{
			JSONObject dataJson			= response.GetField("data");
			JSONObject resultJson		= dataJson.GetField("result");
			JSONObject rankJson			= resultJson.GetField("rank");
			
			if (rankJson == null){
				object_MyRanking.SetActive(false);
			}else{
				object_MyRanking.SetActive(true);
				label_MyRanking.text	= rankJson.str + "위";
			}


		}else if (codeData.Equals("V")){			// 파라미터
			StartCoroutine("initUserVerification");
		}else if (codeData.Equals("NET")){			// 키값
			StartCoroutine("initUserVerification");
		}else{
			object_Indicator.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Asks for the player's own rank on the current tab by nick. Unlike the other requests, it
	/// does not show the indicator first.
	/// </summary>
	private	IEnumerator rankUserVerification()
	{
		WWWForm form 			= new WWWForm();
		
		string name				= MonoSingleton<jUserData>.inst.getName();
		string target			= getRanking_Target();
		string index			= getRanking_PackageIndex();
		
		form.AddField("target", target);
		form.AddField("targetDetail", targetDetailKey[currentTabIndex-1]);
		form.AddField("idx", index);
		form.AddField("nick", name);

		WWW		www = new WWW(rankingUrl_RankUser, form);
		yield return www;
		Debug.Log("www.error : " + www.error);
		if (www.error != null) {
			object_Indicator.SetActive(false);
			yield break;
		}
		
		string	test2	= Regex.Unescape(www.text);
		
		rankUserCallBack(test2);
	}

	/// <summary>
	/// Hides the table and shows the indicator with an optional message; hideIndicator reverses
	/// both.
	/// </summary>
	private	void showIndicator(string ment = ""){
		object_Table.SetActive(false);
		object_Indicator.SetActive(true);
		label_IndicatorMent.text		= ment;
	}
	private	void hideIndicator(){
		object_Table.SetActive(true);
		object_Indicator.SetActive(false);
	}
	
}
