// Stand-in for the parts of Unity's SceneManagement, Input System and Cinemachine that src/ calls.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        private readonly object value;

        public InputValue(object value)
        {
            this.value = value;
        }

        public T Get<T>() => (T)value;
    }
}

namespace Cinemachine
{
    /// <summary>A virtual camera that is on or off; nothing is rendered.</summary>
    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
    {
    }
}
