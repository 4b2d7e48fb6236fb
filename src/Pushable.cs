using UnityEngine;

    /// <summary>
    /// Gives Character access to the Rigidbody it pushes. Awake overwrites the serialized field
    /// with this object's own Rigidbody.
    /// </summary>
    public class Pushable : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody _myRb;

        public Rigidbody MyRb {
            get {
                return _myRb;
            }
        }

        void Awake() {
            _myRb = GetComponent<Rigidbody>();
        }
    }
