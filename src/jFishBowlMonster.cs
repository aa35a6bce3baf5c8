/*
 * Drives one fish bowl monster: it wanders to random points in the bowl, orders its drawing by
 * height, and shows a gold button once a reward interval has passed. The interval's start time is
 * saved through ES2 under the monster's key as a DateTime binary, so the timer survives restarts.
 * setMonsterData, resuming from pause and collecting a reward each recompute or restart that
 * timer.
 */
using UnityEngine;

public class jFishBowlMonster : MonoBehaviour
{
	public string monsterKey;
	public int monsterIndex;

	public UIButton button_Gold;
	public UIButton button_Desc;

	public UISprite sprite_Monster;

	public SeaMonsterData monsterData;

	public GameObject object_Reward;
	public UILabel label_Reward;

	void OnEnable()
	{
		object_Reward.SetActive(false);
	}

	public void setMonsterData(SeaMonsterData data)
	{
		monsterData = data;
		sprite_Monster.spriteName = "monster" + monsterIndex;

		// The start point is random within the same box that setNewPosition uses.
		transform.localPosition = new Vector3( Random.Range(-320.0f, 320.0f), Random.Range(-90.0f, 50.0f) );

		if(ES2.Exists(monsterKey))
		{
			// Elapsed wall-clock seconds since the saved time: with a reward time of 300 and 120
			// seconds elapsed, the button appears 180 seconds later.
			int time = (int)(System.DateTime.Now - System.DateTime.FromBinary( ES2.Load<long>( monsterKey ) )).TotalSeconds;

			if ( time >= jUserData.SeaMonster_RewardTime )
			{
				showRewardButton();
			}
			else
			{
				Invoke("showRewardButton",  jUserData.SeaMonster_RewardTime - time);
			}
			
		}
		else
		{
			// The first time a key is seen, the interval starts now.
			ES2.Save( System.DateTime.Now.ToBinary(), monsterKey );
			// 기다려 보자.
			Invoke("showRewardButton", jUserData.SeaMonster_RewardTime);
		}
	}

	// 멈출때조차 시간 체크
	void OnApplicationPause( bool pause )
	{
		// Invoke timers run on game time, so on resume the remaining wait is recomputed from the
		// saved wall-clock time.
		if ( !pause )
		{
			if(IsInvoking("showRewardButton"))
			{
				CancelInvoke("showRewardButton");
			}
			
			int time = (int)(System.DateTime.Now - System.DateTime.FromBinary( ES2.Load<long>( monsterKey ) )).TotalSeconds;
			
			if ( time >= jUserData.SeaMonster_RewardTime )
			{
				showRewardButton();
			}
			else
			{
				Invoke("showRewardButton",  jUserData.SeaMonster_RewardTime - time);
			}
		}
	}

	public void showRewardButton()
	{
		button_Gold.gameObject.SetActive(true);

		// 마크 보이기
		MonoSingleton<jMainManager>.inst.object_FishBowl_BerryMark.SetActive(true);
	}

	public void hideRewardButton(long reward_)
	{
		button_Gold.gameObject.SetActive(false);

		label_Reward.text = "+" + reward_.ToString("N0");
		object_Reward.SetActive(true);
		object_Reward.GetComponent<Animation>().Play();

		// Collecting a reward restarts the interval from now.
		ES2.Save( System.DateTime.Now.ToBinary(), monsterKey );
		Invoke("showRewardButton", jUserData.SeaMonster_RewardTime);
	}

	void Start()
	{
		setNewPosition();
	}

	private void setNewPosition()
	{
		Vector3 pos = new Vector3( Random.Range(-320.0f, 320.0f), Random.Range(-90.0f, 50.0f) );
		
		// Movement speed is 50 units per second, so a point 200 units away takes 4 seconds,
		// followed by a pause of 0 to 3 seconds.
		float time_ = (Vector3.Distance( transform.localPosition, pos ) / 50.0f) ;
		
		TweenPosition.Begin( this.gameObject, time_, pos );
		TweenRotation.Begin( this.gameObject, time_, Quaternion.identity );

		Invoke("setNewPosition", time_ + Random.Range(0.0f, 3.0f));
	}

	/// <summary>
	/// y stays within -90..50, so depth runs from 441 at the bottom to 301 at the top: lower
	/// monsters draw over higher ones, and the gold button stays one above its monster.
	/// </summary>
	void LateUpdate()
	{
		// 일기장에 써놓은 어항에 물고기의 위치에 따른 depth 계산 공식
		sprite_Monster.depth = (int)(-1.0f * (this.transform.localPosition.y)) + 351;
		button_Gold.GetComponent<UISprite>().depth = (int)(-1.0f * (this.transform.localPosition.y)) + 352;
	}
}
