// Stand-in for UnityEngine.SceneManagement: the scripts import the namespace but call nothing in it (they load levels through Application).
namespace UnityEngine.SceneManagement {
    public static class SceneManager {
    }
}
