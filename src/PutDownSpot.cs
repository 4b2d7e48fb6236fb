using UnityEngine;

    /// <summary>
    /// Counts the colliders overlapping the put-down area and keeps the Character's CanLeave false
    /// while the count is above zero. For example, two entries followed by one exit leave the count
    /// at 1, so putting down stays blocked.
    /// </summary>
    public class PutDownSpot : MonoBehaviour {
        [SerializeField]
        private Character _myBody;

        private int _entrances = 0;

        void OnTriggerEnter(Collider other) {

            _myBody.CanLeave = false;
            _entrances++;
        }

        void OnTriggerExit(Collider other) {

            _entrances--;
            if (_entrances == 0) {
                _myBody.CanLeave = true;
            }
        }

    }
