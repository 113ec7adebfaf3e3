// Stand-in for the Unity engine's navigation (UnityEngine.AI), UI (UnityEngine.UI) and scene loading
// (UnityEngine.SceneManagement), with only the members that the game's scripts and the start call.
using System;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        internal int scene;
    }
}

namespace UnityEngine.AI
{
    // Walks its transform straight toward its destination at its speed.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, height = 2;
        private Vector3 destination;

        public float remainingDistance => Vector3.Distance(transform.position, destination);

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Move(float step) => transform.position = Vector3.MoveTowards(transform.position, destination, speed * step);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scenes of the build, by index, as the start registers them.
        public static Action[] scenes = new Action[0];
        private static AsyncOperation loading;

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            scenes[sceneBuildIndex]();
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.transform.parent && g.activeSelf)
                    Engine.Toggle(g, true);
            }
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => loading = new AsyncOperation { scene = sceneBuildIndex };

        internal static void Advance()
        {
            if (loading == null)
                return;
            loading.progress += 0.25f;
            if (loading.progress < 1)
                return;
            loading.isDone = true;
            int scene = loading.scene;
            loading = null;
            LoadScene(scene);
        }
    }
}
