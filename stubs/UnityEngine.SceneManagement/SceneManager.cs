// Stand-in for UnityEngine.SceneManagement: the active scene and scene loading, through Application's level calls.
namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager {
        public static Scene GetActiveScene() {
            return new Scene { buildIndex = Application.loadedLevel };
        }

        public static void LoadScene(int sceneBuildIndex) {
            Application.LoadLevel(sceneBuildIndex);
        }
    }
}
