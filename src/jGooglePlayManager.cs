/*
 * An empty MonoSingleton component that declares no members of its own.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Events;

public class jGooglePlayManager : MonoSingleton<jGooglePlayManager> {

}
