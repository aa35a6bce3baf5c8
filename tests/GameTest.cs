using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game from the start, in-process, as the console does: a fresh data folder,
/// the server stand-in on a free port, the engine and the game's statics as at a new launch.
/// </summary>
public abstract class GameTest : IDisposable
{
	static bool setUp;
	protected readonly string dataDir;
	protected GameServer server;

	protected GameTest()
	{
		if (!setUp) {
			GameMain.Setup();
			setUp = true;
		}
		dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("GAME_SEED", "7");
		server = GameServer.Start(0);
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
		Player.Reset();
		ResetGameStatics();
	}

	public virtual void Dispose()
	{
		Player.Reset();
		if (server != null) server.Stop();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}

	/// <summary>A new launch: every static field of the game's own classes back to its first value.</summary>
	static void ResetGameStatics()
	{
		if (statics == null) {
			statics = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type type in typeof(GameMain).Assembly.GetTypes()) {
				if (type.IsGenericTypeDefinition) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
		}
		foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, Copy(s.Value));
	}

	static List<KeyValuePair<FieldInfo, object>> statics;

	static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		if (value is ICollection && !(value is string)) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	/// <summary>Stops the server, so requests fail as with no network.</summary>
	protected void ServerDown()
	{
		server.Stop();
		server = null;
	}

	/// <summary>Runs console lines; returns what they printed.</summary>
	protected string Run(params string[] lines)
	{
		string output = string.Empty;
		foreach (string line in lines) output += Player.Command(line);
		return output;
	}

	/// <summary>Launches the game at scLogo and waits until the start screen is up.</summary>
	protected string Boot()
	{
		Player.Load("scLogo");
		return Run("wait 4", "show");
	}

	/// <summary>A new player: boots, registers the nickname and enters the main screen.</summary>
	protected string EnterMain(string name = "Tester")
	{
		Boot();
		return StartVoyage(name, 4);
	}

	/// <summary>Types and registers the nickname on the start screen; the main screen that many seconds later.</summary>
	protected string StartVoyage(string name, float wait)
	{
		return Run("type jStartManager.Input_Name " + name, "tap jStartManager.nameFieldChanged",
			"tap jStartManager.clickedButton_Start", "wait " + wait, "show");
	}

	/// <summary>
	/// A new player who has seen the first voyage's tutorial (the game's own mark; the tutorial keeps
	/// the menus off), with what arrange saves and, when asked, sea events switched off on the start
	/// screen, enters the main screen.
	/// </summary>
	protected string EnterMainTutorialSeen(string name, float wait, bool seaEventsOff = false, Action arrange = null)
	{
		Boot();
		MonoSingleton<jUserData>.inst.setShownTutorial(true);
		if (arrange != null) arrange();
		if (seaEventsOff) Run("tap jStartManager.clickedButton_Event button_Event");
		return StartVoyage(name, wait);
	}

	/// <summary>
	/// The first voyage's tutorial, from its first hint, as its fingers ask: the fish and the material
	/// bubble of the first fisherman, the fishery (sell all, upgrade, gold, material, close), steps 9
	/// and 10 pass by themselves, the transformer (row 1, close), then step 14 ends it and starts the
	/// game (the connection event's popup comes and goes). Returns the screen.
	/// </summary>
	protected string PlayTutorial()
	{
		return Run("tap defaultFisherMan/jFisherMan.clickedButton_Bubble",
			"wait 3", "tap defaultFisherMan/jFisherMan.clickedButton_Bubble",
			"wait 3", "tap jMainManager.clickedButton_Fishery",
			"wait 2", "tap jFisheryManager.clickedButton_saleAll",
			"wait 2", "tap jFisheryManager.clickedButton_Upgrade",
			"wait 2", "tap jFisheryManager.clickedButton_Upgrade_Gold",
			"wait 2", "tap jFisheryManager.clickedButton_Upgrade_Material",
			"wait 2", "tap jPopupMenuManager.clickedButton_ClosePopupMenu",
			"wait 10", "tap jMainManager.clickedButton_MatTransformer",
			"wait 2", "tap jMatTransformerItem.clickedButton_Transform",
			"wait 2", "tap jPopupMenuManager.clickedButton_ClosePopupMenu",
			"wait 10", "show");
	}

	/// <summary>The game's own code calling method (a private one too) on the active T, then a frame as after a tap: what no touch reaches.</summary>
	protected void Call<T>(string method, params object[] args) where T : Component
	{
		typeof(T).GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Find<T>(), args);
		Run("wait 0");
	}

	/// <summary>On the main screen: builds the next boat with jewels from the boat list; returns the screen.</summary>
	protected string BuildBoat()
	{
		jUserData user = MonoSingleton<jUserData>.inst;
		int next = user.getFishBoatLevel() + 1;
		user.addJewel(next * 10);
		return Run("tap jMainManager.clickedButton_FishBoat", "tap jFishBoatManager.clikcedButton_Manufacture Button_FishBoat" + next.ToString("00"),
			"tap jFishBoatManager.clikcedButton_ManufactureOk", "tap jSimplePopupManager.clickedButton_Ok",
			"tap jPopupMenuManager.clickedButton_ClosePopupMenu", "wait 1", "show");
	}

	/// <summary>Quits (the game saves) and launches again on the same data folder.</summary>
	protected string Restart()
	{
		Player.Quit();
		Player.Reset();
		ResetGameStatics();
		return Boot();
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}
}
