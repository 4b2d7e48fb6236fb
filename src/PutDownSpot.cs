using UnityEngine;

    public class PutDownSpot : MonoBehaviour {
        [SerializeField]
        private Character _myBody;

        /// <summary>
        /// Counts overlapping colliders. Leaving is allowed again only when the count is back to 0.
        /// </summary>
        private int _entrence = 0;

        void OnTriggerEnter(Collider other) {

            _myBody.CanLeave = false;
            _entrence++;
        }

        void OnTriggerExit(Collider other) {

            _entrence--;
            if (_entrence == 0) {
                _myBody.CanLeave = true;
            }
        }

    }
