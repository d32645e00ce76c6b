/*
 * Base behaviour that gives subclasses shortcuts to the local scale and position, turns user input
 * on or off through the object's BoxCollider, and stops every Storyboard on the object. A subclass
 * that overrides Awake must call base.Awake; otherwise the collider field stays unset and the
 * input property fails.
 */
using Assets.CyneTec.Unity3D.Animations;
using UnityEngine;
using Storyboard = Assets.CyneTec.Unity3D.Animations.Storyboard;

namespace Assets.CyneTec.Unity3D.Input
{
    public class PlayableMonoBehaviour : MonoBehaviour
    {
        private BoxCollider _boxCollider;
        /// <summary>
        /// Enabling or disabling the collider turns touch and click input for this object on or
        /// off.
        /// </summary>
        public bool IsUserInteractionEnabled
        {
            get { return _boxCollider.enabled; }
            set { _boxCollider.enabled = value; }
        }
        public BoxCollider BoxCollider { get { return _boxCollider; } }

        public Vector3 Scale
        {
            get { return gameObject.transform.localScale; }
            set { gameObject.transform.localScale = value; }
        }
        public Vector3 Position
        {
            get { return gameObject.transform.localPosition; }
            set { gameObject.transform.localPosition = value; }
        }
        public void StopAllAnimations()
        {
            // Only Storyboards on this GameObject are stopped, not those on its children.
            var storyboards = gameObject.GetComponents<Storyboard>();
            foreach (var storyboard in storyboards)
            {
                storyboard.Stop();
            }
        }
        public virtual void Awake()
        {
            // Fetched once; a collider added later is not picked up.
            _boxCollider = gameObject.GetComponent<BoxCollider>();
        }

        public virtual void Start()
        {

        }

        public virtual void Update()
        {

        }
    }
}
