// Stand-in for the Unity engine, not Unity: the UI components the game's scripts write to.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string content = "";
        public string text
        {
            get { return content; }
            set
            {
                string v = value ?? "";
                if (v == content) return;
                content = v;
                EngineHost.OnTextChanged(this);
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    /// <summary>Its value stays between minValue and maxValue (0 and 1 until set).</summary>
    public class Slider : Behaviour
    {
        float valueField;
        public float minValue = 0f;
        public float maxValue = 1f;
        public float value { get { return valueField; } set { valueField = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }
}

namespace UnityEngine.AI
{
    /// <summary>While enabled it moves its object straight toward the destination at speed units a second.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Move(float dt)
        {
            if (hasPath) transform.position = Vector3.MoveTowards(transform.position, destination, speed * dt);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scripts only name this namespace; scenes load through Application.LoadLevel.</summary>
    public static class SceneManager { }
}
