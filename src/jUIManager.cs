/*
 * Tracks the current scene as an enum and swaps scenes additively. gotoScene only sets cur_scene.
 * Update sees that it differs from old_scene, records the name of the root object tagged SCENE,
 * and starts a coroutine that loads the new scene and then destroys that old root. Escape or
 * Backspace calls goBack, whose effect depends on the current scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IgaworksUnityAOS;

public class jUIManager : MonoSingleton<jUIManager> {
    public enum SCENELIST
    {
        none,
        scBase,     // 프로젝트에서 사용하려는 기본 형태
        scCommon,
        scStart,
        scMain,
		scIntro,
    }

	/// <summary>
	/// Lags behind cur_scene; the difference between the two is what triggers a load in Update.
	/// </summary>
	private SCENELIST old_scene = SCENELIST.none;
	public SCENELIST cur_scene = SCENELIST.none;
	/// <summary>
	/// Set during every swap except the first load; goBack ignores back presses until addScene
	/// clears it.
	/// </summary>
	public bool isSceneChange =false;

	private void InputBackPress()
	{
		if (Input.GetKeyDown( KeyCode.Escape ) || Input.GetKeyDown( KeyCode.Backspace ) )
		{
			goBack();
		}
	}

	public void goBack()
    {
        if(jDialogueManager.inst.isActive) {
            return;
        }
        if(inst.isSceneChange)
        {
            return;
        }
		if(jCommonManager.inst.isActiveEventShop())
		{
			jCommonManager.inst.hideEventShop();
			return;
		}
        // 돌아갈 뷰가 없으면 어플 종료
        if(cur_scene == jUIManager.SCENELIST.scStart)
        {
            IgaworksUnityPluginAOS.Common.endSession();
            Application.Quit();
        }
        else if(cur_scene == jUIManager.SCENELIST.scMain)
        {
			jMainManager.inst.showBackButtonPopup();
        } else if(cur_scene == jUIManager.SCENELIST.scIntro ) {
            jIntroManager.inst.endIntro();
        }
    }

    public static void gotoScene(jUIManager.SCENELIST next)
    {
        if(jUIManager.inst != null)
        {
            jUIManager.inst.cur_scene = next;
        }
    }


	/// <summary>
	/// Loads scCommon before requesting scStart; Update then carries out the scStart load.
	/// </summary>
	IEnumerator Start () {
		AsyncOperation async = Application.LoadLevelAdditiveAsync(SCENELIST.scCommon.ToString());
		yield return async;

		gotoScene(SCENELIST.scStart);
        SA_Singleton<BecomeInappManager>.Instance.Init();	
	}



	void Update()
    {
		InputBackPress();


        if (old_scene != cur_scene) {
            string oldSceneName = string.Empty;
            if (old_scene != SCENELIST.none)
            {
                isSceneChange = true;
                GameObject[] gos = GameObject.FindGameObjectsWithTag("SCENE");
                // If several objects carry the tag, only the last one's name is kept.
                foreach (GameObject go in gos)
                {
                    oldSceneName = go.name;
                }
            }
			StartCoroutine(addScene(cur_scene, oldSceneName));

			old_scene = cur_scene;
		}
	}

	IEnumerator addScene(SCENELIST scene_, string oldSceneName) {
		AsyncOperation async = Application.LoadLevelAdditiveAsync(cur_scene.ToString());
		yield return async;

        // Only tagged objects named like the recorded old root are destroyed, so the first load,
        // which records no name, removes nothing.
        if (old_scene != SCENELIST.none && oldSceneName != string.Empty) {
		    GameObject[] gos_DestroyTarget = GameObject.FindGameObjectsWithTag("SCENE");
		    foreach(GameObject go in gos_DestroyTarget)
		    {
				Debug.LogError(go.name);
				if (go.name.Equals(oldSceneName))
		        	GameObject.Destroy(go);
    		}
        }

        old_scene = cur_scene;
        if(isSceneChange)
        {
            isSceneChange = false;
        }
	}
}
