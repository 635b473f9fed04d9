// Stand-in for the Google Play Games plug-in types that the game's plug-in files name but nothing calls: empty.
namespace GooglePlayGames.BasicApi {
    public struct PlayGamesClientConfiguration {
    }

    public enum CommonStatusCodes {
    }

    public enum ResponseStatus {
    }

    public class PlayerStats {
    }
}

namespace GooglePlayGames.BasicApi.Events {
    public interface IEvent {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer {
    public class Invitation {
    }
}

namespace GooglePlayGames.Native.PInvoke {
    public class PlatformConfiguration {
    }

    public class TokenClient {
    }
}
