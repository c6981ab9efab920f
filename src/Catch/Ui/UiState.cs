/*
 * Names each screen the manager can open; None has no prefab, so OpenScreen throws for it.
 */
namespace Catch.Ui
{

    public enum UiState
    {
        None = 0,
        SignIn = 1,
        NextShow = 2,
        WelcomeVideo = 3,
        Question = 4,
        FinalRound = 5,
        Profile = 6,
        Settings = 7,
        VideoFullscreen = 8
    }

}
