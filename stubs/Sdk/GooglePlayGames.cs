// Stand-in for the Google Play Games plugin: the game only imports its namespaces (GooglePlayGames,
// GooglePlayGames.BasicApi, GooglePlayGames.BasicApi.Events) and calls nothing in them, so one
// interface from the events API is enough to make them exist.
namespace GooglePlayGames.BasicApi.Events {
	public interface IEvent { }
}
