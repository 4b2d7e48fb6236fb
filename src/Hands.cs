/*
 * Tracks every Pickable and Pushable collider inside this trigger and reports the current target
 * of each kind to the Character. A collider with both components lands in both lists. On entry the
 * newest object becomes the target.
 */
using System.Collections.Generic;
using UnityEngine;

    public class Hands : MonoBehaviour
    {

        [SerializeField]
        private Character _myBody;
        List<Pickable> _pickables = new List<Pickable>();
        List<Pushable> _pushables = new List<Pushable>();


        void OnTriggerEnter(Collider other) {
            Pickable pickable = other.transform.GetComponent<Pickable>();
            if (pickable != null) {


                _myBody.CanPick(true, pickable);

                // If one object enters more than once, it is listed more than once; List.Remove in
                // OnTriggerExit removes one entry per exit.
                _pickables.Add(pickable);
            }

            Pushable pushable = other.transform.GetComponent<Pushable>();
            if (pushable != null) {
                _myBody.CanPush(true, pushable);

                _pushables.Add(pushable);
            }
        }

        void OnTriggerExit(Collider other) {
            Pickable pickable = other.transform.GetComponent<Pickable>();
            if (pickable != null) {

                // The target is cleared only when nothing of that kind is left in reach; else the
                // most recently entered one still in reach becomes the target.
                _pickables.Remove(pickable);
                if (_pickables.Count == 0)
                    _myBody.CanPick(false, null);
                else
                    _myBody.CanPick(true, _pickables[_pickables.Count - 1]);
            }

            Pushable pushable = other.transform.GetComponent<Pushable>();
            if (pushable != null) {
                
                _pushables.Remove(pushable);
                if (_pushables.Count == 0)
                    _myBody.CanPush(false, null);
                else
                    _myBody.CanPush(true, _pushables[_pushables.Count - 1]);
                
            }
        }
    }
