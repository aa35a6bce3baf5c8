/*
 * Checks each start-screen feature and the error paths behind it. Tests begin either from Boot or
 * from NamedPlayerAtStart, which registers a nickname through the main screen and relaunches.
 * Touch and LoadingEnd move the title screen on, and the "scenes:" line of the dump tells whether
 * the intro or the start scene is loaded. Register fills the backup registration form, and
 * server-dependent cases use ServerDown or delete local data to set up the error.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 3 to 10: what the start screen offers, and the rules and error paths they rest on.</summary>
public class StartJobsTests : GameTest
{
	/// <summary>
	/// These two commands leave the title screen: the first launch goes to the intro, and later
	/// launches go back to the start scene.
	/// </summary>
	const string Touch = "tap jStartManager.clickedButton_TouchToStart", LoadingEnd = "tap jStartManager.endLoadingAnimation";

	static jUserData User { get { return MonoSingleton<jUserData>.inst; } }

	/// <summary>A player who registered a nickname, back at the start screen after a restart.</summary>
	void NamedPlayerAtStart(string name)
	{
		// The name is registered on the server and stored locally, and the restart returns the
		// player to the start screen.
		EnterMain(name);
		Restart();
	}

	string Register(string id, string pw1, string pw2)
	{
		// Types the id and both password fields, submits, and waits a second for the server's
		// reply before reading the screen.
		return Run("tap jStartManager.clickedButton_DataBackup", "type jDataBackupManager.input_Reg_Id " + id,
			"type jDataBackupManager.input_Reg_Pw1 " + pw1, "type jDataBackupManager.input_Reg_Pw2 " + pw2,
			"tap jDataBackupManager.clickedButton_Reg", "wait 1", "show");
	}

	[Fact]
	public void Job03_TitleFlowShowsTheIntroOnceThenTheTitlePremiumPopupAndDeleteNotice()
	{
		NamedPlayerAtStart("Ann");
		// The first touch goes to the intro scene.
		Assert.Contains("scenes: scBase, scCommon, scIntro", Run(Touch, LoadingEnd, "wait 1", "show"));

		Restart();
		string title = Run(Touch, LoadingEnd, "wait 3", "show");
		Assert.Contains("scenes: scBase, scCommon, scStart", title);
		// From the second launch on, the start scene opens with the premium popup and the delete
		// notice over the buttons.
		Assert.Contains("Object_Premium(Clone) [jPremiumItemManager]", title);
		Assert.True(Find<jStartManager>().object_Buttons.activeSelf);
		Assert.NotNull(Find<DeletePopup>());
		Assert.DoesNotContain("jPremiumItemManager", Run("tap jPremiumItemManager.clickedButton_Close", "show"));

		// Tapping the delete notice closes it, and it is not shown on the next launch.
		Run("tap DeletePopup.OnClick");
		Assert.Null(Find<DeletePopup>());
		Restart();
		Run(Touch, LoadingEnd, "wait 3");
		Assert.True(Find<jStartManager>().object_Buttons.activeSelf);
		Assert.Null(Find<DeletePopup>());
	}

	[Fact]
	public void Job04_SoundEventAndGuideTogglesSwitchOffAndOn()
	{
		Assert.Contains("sound: music Start;", Boot());
		jStartManager start = Find<jStartManager>();
		Assert.True(MonoSingleton<jAudioManager>.inst.isPlaying("Start"));

		// Buttons 0 to 3 switch music, sound effects, event and guide off, in that order.
		string off = Run("tap jStartManager.clickedButton_Bgm button_OnOff0", "tap jStartManager.clickedButton_Sfx button_OnOff1",
			"tap jStartManager.clickedButton_Event button_OnOff2", "tap jStartManager.clickedButton_Guide button_OnOff3", "show");
		Assert.False(MonoSingleton<jAudioManager>.inst.isPlaying("Start"));
		Assert.Contains("sound: music -;", off);
		Assert.Contains("button_OnOff0: btn_main_sound_off", off);
		Assert.False(jUserDefine.isUsableSound_Sfx || jUserDefine.isUsableEvent || jUserDefine.isUsableGuide);
		Assert.Equal("btn_main_sound_off", start.button_OnOff[0].normalSprite);
		Assert.Equal("btn_main_event_off", start.button_OnOff[3].normalSprite);

		// Music and guide come back on, and the music button shows its "on" sprite again.
		Run("tap jStartManager.clickedButton_Bgm button_OnOff0", "tap jStartManager.clickedButton_Guide button_OnOff3");
		Assert.True(MonoSingleton<jAudioManager>.inst.isPlaying("Start"));
		Assert.True(jUserDefine.isUsableGuide);
		Assert.Equal("btn_main_sound_on", start.button_OnOff[0].normalSprite);
	}

	[Fact]
	public void Job05_LetterBoxListsThePrologueAndOneLetterPerPuzzle()
	{
		Boot();
		// With two puzzle pieces the letter box lists the prologue plus letters one and two.
		User.setPuzzle(2);

		string box = Run("tap jStartManager.clickedButton_Letter", "show");
		Assert.Contains("label_Title: 프롤로그", box);
		Assert.Contains("label_Title: 2번째 편지", box);
		Assert.DoesNotContain("3번째 편지", box);

		Assert.Contains("label_Story: 2번째 섬에 닿았다.", Run("tap jLetterManager.clickedButton_Letter object_Items2", "show"));
		// Item 0 is the prologue, and opening it plays the intro scene.
		Assert.Contains("scenes: scBase, scCommon, scIntro", Run("tap jLetterManager.clickedButton_Letter object_Items0", "wait 1", "show"));
	}

	[Fact]
	public void Job06_IntroPlaysItsMusicAndTheBackKeyReturnsToTheStart()
	{
		Boot();
		Run(Touch, LoadingEnd, "wait 1");
		Assert.True(MonoSingleton<jAudioManager>.inst.isPlaying("Intro_Main"));

		string screen = Run("key escape", "wait 3", "show");
		Assert.Contains("scenes: scBase, scCommon, scStart", screen);
		Assert.Contains("Input_Name: []", screen);
		Assert.False(MonoSingleton<jAudioManager>.inst.isPlaying("Intro_Main"));
		Assert.True(User.getShownIntro());
	}

	[Fact]
	public void Job07_EncyclopediaShowsEntriesAndMovesUpDownAndToAnItem()
	{
		Boot();
		string screen = Run("tap jStartManager.clickedButton_Encyclopedia", "show");
		Assert.Contains("label_title: 어장", screen);
		Assert.Contains("label_Desc: 잡은 물고기와 재료는", screen);

		// Down moves to the next entry.
		Assert.Contains("label_Desc: 어부는 각자 낚시를 해요.", Run("tap jEncyclopediaManager.clickedButton_Down", "show"));
		// Selects entry 05 and then moves up one, which lands on the entry whose image is
		// dictionary4.
		Run("tap item_Encyclopedia_05", "tap jEncyclopediaManager.clickedButton_Up");
		Assert.Equal("dictionary4", Find<jEncyclopediaManager>().sprite_ItemImage.spriteName);
		Assert.DoesNotContain("Object_Encyclopedia", Run("tap jEncyclopediaManager.clickedButton_Close", "show"));

		// The encyclopedia is also reached from the main screen once the tutorial is marked as
		// seen.
		User.setShownTutorial(true);
		Run("type jStartManager.Input_Name Ann", "tap jStartManager.nameFieldChanged", "tap jStartManager.clickedButton_Start", "wait 4");
		Assert.Contains("label_title: 어장", Run("tap jMainManager.clickedButton_Encyclopedia", "show"));
	}

	[Fact]
	public void Job08_CouponQuizFromTheStartPaysItsJewels()
	{
		NamedPlayerAtStart("Ann");
		int jewels = User.getJewel();

		Assert.Contains("Object_CouponQuiz(Clone) [jCouponQuizPopupManager]", Run("tap jStartManager.clickedButton_Coupon", "show"));
		// A right answer pays five jewels and closes the quiz.
		string screen = Run("type jCouponQuizPopupManager.input_Answer 황금 거북", "tap jCouponQuizPopupManager.clickedButton_Ok", "show");

		Assert.Contains("label_Ment_Normal: 정답입니다! 보석 5개를 획득하였습니다.", screen);
		Assert.DoesNotContain("Object_CouponQuiz", screen);
		Assert.Equal(jewels + 5, User.getJewel());
	}

	[Fact]
	public void Job09_AccountBackupRegistersBacksUpLogsOutAndRestores()
	{
		NamedPlayerAtStart("Ann");
		// Adds 1234 gold so the restore can be checked against that value.
		User.addGold(1234, false);

		Assert.Contains("label_Backup_Id: ann1", Register("ann1", "pw", "pw"));
		// The backup's last-time label changes from "none" once the backup succeeds.
		Assert.Contains("label_Ment_Normal: 백업에 성공하였습니다.", Run("tap jDataBackupManager.clickedButton_Backup", "wait 0.1", "show"));
		Assert.DoesNotContain("label_Backup_LastTime: 없음", Run("show"));

		// Logging out clears the local name and gold, back to the nickname field.
		string loggedOut = Run("wait 2", "tap jDataBackupManager.clickedButton_Logout", "tap jSimplePopupManager.clickedButton_Ok", "wait 2", "show");
		Assert.Contains("Input_Name: []", loggedOut);
		Assert.Equal("", User.getName());
		Assert.Equal(0L, User.getGold());

		// Restoring with the same id and password brings back the name and the 1234 gold.
		string restored = Run("tap jStartManager.clickedButton_DataRestore", "type jDataBackupManager.input_Restore_Id ann1",
			"type jDataBackupManager.input_Restore_Pw pw", "tap jDataBackupManager.clickedButton_Restore", "wait 0.1", "show");
		Assert.Contains("label_Ment_Normal: 복원에 성공하였습니다.", restored);
		Assert.DoesNotContain("Input_Name", restored);
		Assert.Equal("Ann", User.getName());
		Assert.Equal(1234L, User.getGold());
	}

	[Fact]
	public void Job10_RestoringIosPurchasesFindsNoneTermsOpenAndTheBackKeyQuits()
	{
		NamedPlayerAtStart("Ann");
		int jewels = User.getJewel();

		Run("tap jStartManager.clickedButton_IAPRestore", "wait 1");
		// The iOS restore finds nothing: jewels are unchanged and no special fisherman is marked
		// sold out.
		Assert.Equal(jewels, User.getJewel());
		Assert.False(User.isSoldOutSpecialFisherman());

		Run("tap jStartManager.OnUserMenualBtn");
		Assert.Contains("http://admin.example/provision/provision.php?lang=ko", Player.OpenedUrls);

		Assert.False(Player.HasQuit);
		// The back key on the start screen quits the app.
		Run("key escape");
		Assert.True(Player.HasQuit);
	}

	[Fact]
	public void EmptyNicknameDoesNothing()
	{
		Boot();
		// With an empty name, Start stays on the start scene and shows no popup.
		string screen = Run("tap jStartManager.nameFieldChanged", "tap jStartManager.clickedButton_Start", "wait 1", "show");

		Assert.Contains("scenes: scBase, scCommon, scStart", screen);
		Assert.DoesNotContain("Object_SimplePopup", screen);
		Assert.Equal("", User.getName());
	}

	[Fact]
	public void TakenNicknameShowsTheServersDescInTheSimplePopup()
	{
		EnterMain("Ann");
		// Deleting the local data after quitting keeps the name on the server, so registering it
		// again is refused with the server's message.
		Player.Quit();
		Directory.Delete(dataDir, true);
		Restart();

		string screen = Run("type jStartManager.Input_Name Ann", "tap jStartManager.nameFieldChanged",
			"tap jStartManager.clickedButton_Start", "wait 1", "show");
		Assert.Contains("label_Ment_Normal: 이미 사용중인 닉네임입니다.", screen);
		Assert.Contains("scenes: scBase, scCommon, scStart", screen);
		Assert.Equal("", User.getName());
	}

	[Fact]
	public void ServerDownShowsTheNetworkErrorPopup()
	{
		Boot();
		// The name registration and the restore both fail with the network error popup.
		ServerDown();

		string screen = Run("type jStartManager.Input_Name Ann", "tap jStartManager.nameFieldChanged",
			"tap jStartManager.clickedButton_Start", "wait 1", "show");
		Assert.Contains("label_Ment_Normal: 인터넷에 연결할 수 없습니다.", screen);
		Assert.Equal("", User.getName());

		screen = Run("wait 2", "tap jStartManager.clickedButton_DataRestore", "type jDataBackupManager.input_Restore_Id ann1",
			"type jDataBackupManager.input_Restore_Pw pw", "tap jDataBackupManager.clickedButton_Restore", "show");
		Assert.Contains("label_Ment_Normal: 인터넷에 연결할 수 없습니다.", screen);
	}

	[Fact]
	public void MismatchedOrEmptyPasswordsAreRefused()
	{
		NamedPlayerAtStart("Ann");

		// Mismatched passwords are refused before any account is created.
		string screen = Register("ann1", "pw", "other");
		Assert.Contains("label_Ment_Normal: 비밀번호가 일치하지 않습니다.", screen);
		Assert.DoesNotContain("label_Backup_Id", screen);

		// Clearing the second password and submitting again brings no popup and no account.
		screen = Run("wait 2", "type jDataBackupManager.input_Reg_Pw2", "tap jDataBackupManager.clickedButton_Reg", "wait 1", "show");
		Assert.DoesNotContain("Object_SimplePopup", screen);
		Assert.DoesNotContain("label_Backup_Id", screen);
	}

	[Fact]
	public void CouponQuizNeedsANicknameAndPaysEachAnswerOnce()
	{
		Boot();
		// The quiz cannot open before a nickname is registered.
		Assert.Contains("label_Ment_Normal: 닉네임을 먼저 등록해주세요.", Run("tap jStartManager.clickedButton_Coupon", "show"));

		Run("type jStartManager.Input_Name Ann", "tap jStartManager.nameFieldChanged", "tap jStartManager.clickedButton_Start", "wait 4");
		Restart();
		// The first correct answer is paid; the same answer a second time is refused, and the quiz
		// stays open.
		Run("tap jStartManager.clickedButton_Coupon", "type jCouponQuizPopupManager.input_Answer 참치", "tap jCouponQuizPopupManager.clickedButton_Ok", "wait 2");
		int jewels = User.getJewel();

		string screen = Run("tap jStartManager.clickedButton_Coupon", "type jCouponQuizPopupManager.input_Answer 참치", "tap jCouponQuizPopupManager.clickedButton_Ok", "show");
		Assert.Contains("label_Ment_Normal: 이미 사용한 쿠폰입니다.", screen);
		Assert.Contains("Object_CouponQuiz(Clone)", screen);
		// A wrong answer shows its message and pays nothing.
		screen = Run("wait 2", "type jCouponQuizPopupManager.input_Answer 정어리", "tap jCouponQuizPopupManager.clickedButton_Ok", "show");
		Assert.Contains("label_Ment_Normal: 정답이 아닙니다.", screen);
		Assert.Equal(jewels, User.getJewel());
	}
}
