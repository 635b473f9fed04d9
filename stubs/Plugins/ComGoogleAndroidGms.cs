// Stand-in for the Google Play services Java bindings that the game's plug-in files name but nothing calls: empty.
namespace Com.Google.Android.Gms.Common.Api {
    public class PendingResult<R> {
    }

    public class GoogleApiClient {
    }

    public class Status {
    }
}

namespace Com.Google.Android.Gms.Games.Stats {
    public interface PlayerStats {
    }

    public class Stats_LoadPlayerStatsResultObject {
    }
}
