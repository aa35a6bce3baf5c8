/*
 * Runs the first-play tutorial as a chain of fourteen steps, each a coroutine that records its
 * number in stepIndex, waits, then shows a speech popup, a fish bubble or the pointing finger at a
 * fixed local position. showTutorial starts step 1; each later step starts only when the matching
 * public stepN_clear is called, which hides the finger, sometimes the popup too, and starts the
 * next coroutine by name. Steps 9 and 10 clear themselves after three seconds. isTutorial stays
 * true from showTutorial until step 14 finishes or destroyTutorial runs.
 */
using UnityEngine;
using System.Collections;

public class jTutorialManager : MonoSingleton<jTutorialManager>
{
    public GameObject object_Tutorial;
    public GameObject object_Finger;
    public bool isTutorial;
    /// <summary>
    /// Number of the step whose coroutine was last started, from 1 to 14; it keeps its last value
    /// after the tutorial ends.
    /// </summary>
    public int stepIndex;


    public void showTutorial()
    {
        isTutorial = true;
        // Besides the local isTutorial, the static jUserDefine.showTutorial flag is raised;
        // nothing in this class lowers it again.
        jUserDefine.showTutorial = true;
        object_Tutorial.SetActive(true);
        // The finger starts hidden and appears only after a step's delays have passed.
        object_Finger.SetActive(false);
        // Coroutines are started by method name, so renaming any stepN method breaks the chain at
        // run time without a compile error.
        StartCoroutine("step1");
    }

    public void destroyTutorial()
    {
        isTutorial = false;
        // Only the tutorial object is destroyed; stepIndex keeps its value.
        Destroy(object_Tutorial);
    }

    void setFingerPosition(Vector3 position)
    {
        object_Finger.transform.localPosition = position;
    }

    void showFinger()
    {
        object_Finger.SetActive(true);
    }

    void hideFinger()
    {
        object_Finger.SetActive(false);
    }

    IEnumerator step1()
    {
        stepIndex = 1;

        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("말풍선을 터치해서 물고기를 낚으세요.", 
            jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);

        yield return new WaitForSeconds(0.6f);
        // The first bubble holds a normal fish, and the finger is then placed on it at (-2, -36).
        MonoSingleton<jMainManager>.inst.fisherManManager.defaultFisherMan.showBubbleWith(jFisherMan.Item_Type.Item_Type_NormalFish, 1, 96);
        yield return new WaitForSeconds(0.6f);
        setFingerPosition(new Vector3(-2, -36));
        showFinger();
    }

    public void step1_clear()
    {
        hideFinger();

        StartCoroutine("step2");
    }

    IEnumerator step2()
    {
        stepIndex = 2;

        yield return new WaitForSeconds(1.2f);
        // Step 2 repeats the bubble-and-finger pattern with a material item at the same finger
        // position, and its hint popup comes last, after the finger is shown.
        MonoSingleton<jMainManager>.inst.fisherManManager.defaultFisherMan.showBubbleWith(jFisherMan.Item_Type.Item_Type_Material, 1, 4);
        yield return new WaitForSeconds(0.8f);
        setFingerPosition(new Vector3(-2, -36));
        showFinger();
        yield return new WaitForSeconds(0.8f);
        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("고기는 자동으로 낚이지만 터치하면 더 빨리 낚을 수 있어요.",
            jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
    }
    
    public void step2_clear()
    {
        hideFinger();

        StartCoroutine("step3");
    }

    IEnumerator step3()
    {
        stepIndex = 3;

        yield return new WaitForSeconds(1f);
        // The fishery bounce animation is played with false before the popup and the finger at
        // (-280, 200).
        MonoSingleton<jMainManager>.inst.playFisheryBounceAnimation(false);
        yield return new WaitForSeconds(0.4f);
        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("어장이 꽉 찼어요!\n어장이 꽉차면 어장을 업그레이드 하거나 판매해서 돈을 버세요!",
            jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
        yield return new WaitForSeconds(0.8f);
        setFingerPosition(new Vector3(-280, 200));
        showFinger();
    }

    public void step3_clear()
    {
        // This clear also hides the drip popup, so step 3's hint does not stay over step 4.
        MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
        hideFinger();
        
        StartCoroutine("step4");
    }

    IEnumerator step4()
    {
        stepIndex = 4;
        
        yield return new WaitForSeconds(1f);
        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("획득한 물고기는 어장에서 판매해서 베리를 얻으세요!",
            jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
        
        setFingerPosition(new Vector3(200, 121));
        showFinger();
    }

    public void step4_clear()
    {
        MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
        hideFinger();
        
        StartCoroutine("step5");
    }

    IEnumerator step5()
    {
        stepIndex = 5;
        
        yield return new WaitForSeconds(1f);
        setFingerPosition(new Vector3(-184, -176));
        showFinger();
    }

    public void step5_clear()
    {
        hideFinger();

        StartCoroutine("step6");
    }

    IEnumerator step6()
    {
        stepIndex = 6;

        yield return new WaitForSeconds(1f);
        setFingerPosition(new Vector3(-236, -118));
        showFinger();
    }

    public void step6_clear()
    {
        hideFinger();

        StartCoroutine("step7");
    }

    IEnumerator step7()
    {
        stepIndex = 7;
        
        yield return new WaitForSeconds(1f);
        setFingerPosition(new Vector3(-236, -184));
        showFinger();
    }

    public void step7_clear()
    {
        // Unlike the other clears, this one shows a popup itself, so the hint appears during step
        // 8's one-second delay before the finger.
        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("이렇게 베리를 벌어 어선, 어업을 업그레이드하세요!",
                jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);

        hideFinger();
        StartCoroutine("step8");
    }

    IEnumerator step8()
    {
        stepIndex = 8;

        yield return new WaitForSeconds(1f);
        setFingerPosition(new Vector3(346, 110));
        showFinger();
    }

    public void step8_clear()
    {
        hideFinger();
        StartCoroutine("step9");
    }

    IEnumerator step9()
    {
        stepIndex = 9;
        
        yield return new WaitForSeconds(1f);
        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("어선을 업그레이드하면 배의 속도와 낚시의 속도가 상승합니다.",
            jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
        yield return new WaitForSeconds(0.8f);
        setFingerPosition(new Vector3(-150, 208));
        showFinger();

        // Step 9 waits three seconds with the finger shown and then calls its own clear, so it
        // moves on without player input.
        yield return new WaitForSeconds(3f);
        step9_clear();
    }

    public void step9_clear()
    {
        MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
        hideFinger();
        StartCoroutine("step10");
    }

    IEnumerator step10()
    {
        stepIndex = 10;
        
        yield return new WaitForSeconds(1f);
        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("어업을 업그레이드하면 더 많은 물고기를 잡을 수 있습니다.",
            jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);

        setFingerPosition(new Vector3(-30, 208));
        showFinger();
        yield return new WaitForSeconds(3f);
        step10_clear();
    }

    public void step10_clear()
    {
        MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
        hideFinger();

        StartCoroutine("step11");
    }

    IEnumerator step11()
    {
        stepIndex = 11;

        yield return new WaitForSeconds(1f);
        setFingerPosition(new Vector3(350, 0));
        showFinger();
    }

    public void step11_clear()
    {
        hideFinger();
        StartCoroutine("step12");
    }

    IEnumerator step12()
    {
        stepIndex = 12;
        
        yield return new WaitForSeconds(1f);
        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("부족한 재료는 변환기에서 다음 단계로 변환할 수 있어요.",
            jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);

        yield return new WaitForSeconds(0.4f);
        setFingerPosition(new Vector3(288, 64));
        showFinger();
    }

    public void step12_clear()
    {
        hideFinger();
        MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
        StartCoroutine("step13");
    }

    IEnumerator step13()
    {
        stepIndex = 13;
        
        yield return new WaitForSeconds(1f);
        // Step 13 points at the same position as step 8.
        setFingerPosition(new Vector3(346, 110));
        showFinger();
    }

    public void step13_clear()
    {
        hideFinger();

        StartCoroutine("step14");
    }

    IEnumerator step14()
    {
        stepIndex = 14;
        
        yield return new WaitForSeconds(1f);
        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("이렇게 고기를 낚고 팔고 업그레이드해서 어부왕에 도전하세요!",
            jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);

        // The shown-tutorial flag is set in user data before the closing three-second pause rather
        // than after it.
        MonoSingleton<jUserData>.inst.setShownTutorial(true);

        yield return new WaitForSeconds(3f);
        MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
        // After the closing message, jMainManager's initGame coroutine is started on that manager
        // by name and the Main music begins.
        MonoSingleton<jMainManager>.inst.StartCoroutine("initGame");
        MonoSingleton<jAudioManager>.inst.playBgm("Main");

        // This last popup passes an explicit 4-second duration, unlike every other popup here.
        MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("게임 중 궁금한 점이 있다면 상단 메뉴에 '백과사전'을 참고하세요.",
                        jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short, 4f);

        isTutorial = false;
    }
}
