// A stand-in for the Unity engine: scene objects and their components, with no rendering or physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        private readonly List<Component> components = new List<Component>();

        public string name;
        public Transform transform { get; } = new Transform();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Unlike Unity, which runs a new script's Awake inside AddComponent, this stub only
        /// attaches the component; the scene calls Start itself.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 forward { get; private set; } = new Vector3(0, 0, 1);

        public void LookAt(Transform target)
        {
            forward = (target.position - position).normalized;
        }
    }

    // Plain values: no physics engine moves the object.
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }
}
