/*
 * Drives one physics-based player body. Input code calls UpdateMyMoveDirection, PickInput and
 * ThrowInput, while trigger helpers such as Hands and PutDownSpot report what is in reach through
 * CanPick, CanPush and CanLeave. FixedUpdate turns the stored direction into impulses on the
 * Rigidbody, and LateUpdate turns the body to face that direction and picks the run or idle mesh.
 * Picking up attaches the object with a new FixedJoint and adds its mass to the body; throwing or
 * putting down removes both. Falling below y = -20 reports the death to GameplayManager once.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using UnityEngine.SceneManagement;


    public class Character : BaseBehaviour
    {

        /// <summary>
        /// Backing value for _MyState; assign through _MyState so the displayed mesh follows the
        /// state.
        /// </summary>
        private MyState _myState;
        private int _myId;
        private bool _canPush = false;
        private bool _canPick = false;
        /// <summary>
        /// True from Pick until Throw or Leave. PickInput and ThrowInput use it to choose between
        /// picking or pushing and releasing.
        /// </summary>
        private bool _carryingSmth = false;

        /// <summary>
        /// The object currently held, set in Pick and cleared to null on release.
        /// </summary>
        private Pickable _picked;
        /// <summary>
        /// The candidate object in reach, reported by Hands through CanPick; Pick moves this one
        /// over the head.
        /// </summary>
        private Pickable _toPick;
        private Pushable _toPush;

        private Vector3 _direction;
        [SerializeField, fSlider(1, 10)]
        private float _speed;
        [SerializeField, fSlider(0, 10)]
        private float _force;

        [SerializeField]
        private Transform _overHead;

        [SerializeField]
        private Transform _putDownLocation;

        [SerializeField]
        private Rigidbody _myRb;

        /// <summary>
        /// Pick replaces whatever this holds with a newly added joint, and Throw and Leave destroy
        /// it, so it names a live joint only while carrying.
        /// </summary>
        [SerializeField]
        private FixedJoint _overHeadFixJoint;


        [SerializeField]
        private MeshFilter _myMesh;

        [SerializeField]
        private ParticleSystem _onRun;

        [SerializeField]
        private Mesh _runMesh;
        [SerializeField]
        private Mesh _carryMesh;
        [SerializeField]

        private Mesh _idleMesh;

        AudioSource mySource;
        [SerializeField] private AudioClip drowningClip;

        private enum MyState {
            Run,
            Idle,
            Carry
        }

        /// <summary>
        /// The setter swaps _myMesh to the mesh for the new state each time it is assigned, even if
        /// the state did not change.
        /// </summary>
        private MyState _MyState {
            get {
                return _myState;
            }
                
            set {
                _myState = value;
                switch (_myState) {
                    case MyState.Run:
                        _myMesh.mesh = _runMesh;
                        break;
                    case MyState.Idle:
                        _myMesh.mesh = _idleMesh;
                        break;
                    case MyState.Carry:
                        _myMesh.mesh = _carryMesh;
                        break;
                
                }
                
            }
        }

        public int MyId {
            get;
            set;
        }

        /// <summary>
        /// PutDownSpot sets this to false while anything overlaps the put-down area, which blocks
        /// Leave in PickInput.
        /// </summary>
        private bool _canLeave = true;
        public bool CanLeave {
            get {
                return _canLeave;
            }

            set {

                _canLeave = value;

            }
        }

        void Start() {
            mySource = GetComponent<AudioSource>();
        }
        public void ActiveMe() {
            

        }

        public void CanPush (bool can, Pushable toPush) {
            _canPush = can;
            _toPush = toPush;
        }
        public void CanPick (bool can, Pickable toPick) {
            _canPick = can;
            _toPick = toPick;

        }

        public void UpdateMyMoveDirection (Vector2 direction) {
            _direction = direction;
        }

        /// <summary>
        /// Picking up needs something in reach and empty hands. A held object is never replaced by
        /// another one; while carrying, the load is put down when the put-down spot is free.
        /// </summary>
        public void PickInput() {
            if (_canPick && !_carryingSmth) {
                Pick();

            }
            else if (_carryingSmth && CanLeave) {
                Leave();
            }
        }

        /// <summary>
        /// Pushing needs empty hands. Push does not change _carryingSmth, so each call does at most
        /// one of push or throw.
        /// </summary>
        public void ThrowInput() {
            if (_canPush && !_carryingSmth) {
                Push();
            }

            if (_carryingSmth) {
                Throw();
            }

        }

        private void Throw() {
            // The joint goes first so the load is no longer attached to this body when the impulse
            // is applied.
            Destroy(_overHeadFixJoint);
            _picked.OnDrop();
            // A fifth of the player's current speed is added to the throw. For example, with
            // _force 8 and speed 10 the impulse strength is 8 + 2 = 10.
            float playerVelF = _myRb.velocity.magnitude * 0.2f;
            _picked.MyRb.AddForce(transform.forward * (_force + playerVelF), ForceMode.Impulse);
            _carryingSmth = false;
            // Undoes the mass added in Pick.
            _myRb.mass -= _picked.MyRb.mass;
            // transform.forward has unit length, so this is _force + playerVelF. With 8 + 2 = 10
            // the sound plays; a throw from rest with _force 8 stays silent.
            if ((transform.forward * (_force + playerVelF)).magnitude > 9)
            {
                _picked.GetComponent<Cargo>().PlayThrownAwaySound();
            }
            _picked = null;
            _MyState = MyState.Run;
        }

        void OnDrawGizmos(){

            Gizmos.DrawRay(transform.position, transform.forward);
        }

        private void Push() {
            _toPush.MyRb.AddForce(transform.forward * _force, ForceMode.Impulse);
        }

        private void Leave() {
            // The load is moved to the put-down spot while still jointed, then released there.
            _picked.transform.position = _putDownLocation.transform.position;
            Destroy(_overHeadFixJoint);
            _carryingSmth = false;
            _picked.OnDrop();
            _myRb.mass -= _picked.MyRb.mass;
            _picked = null;
            _MyState = MyState.Run;
        }
        private void Pick() {
            // The object is placed at _overHead before the joint is created, so the joint holds it
            // in that pose.
            _toPick.transform.position = _overHead.position;
            _toPick.transform.rotation = _overHead.rotation;
            _overHeadFixJoint = gameObject.AddComponent<FixedJoint>();
            _overHeadFixJoint.connectedBody = _toPick.MyRb;
            _carryingSmth = true;
            _picked = _toPick;
            _picked.OnPickUp();
            // The carried mass counts toward the body's mass, so the same impulses from PMove move
            // a loaded player less.
            _myRb.mass += _picked.MyRb.mass;
            _MyState = MyState.Carry;
            _toPick.GetComponent<Cargo>().PlayPickedUpSound();
        }

        private void PMove () {
            // Impulses are added only while speed is at or below _speed. Each physics step adds
            // the input vector itself; for example, a full stick (1, 0) adds an impulse of 1 along
            // world x.
            if (_myRb.velocity.magnitude > _speed) {
                return;
            }

            _myRb.AddForce(SwitchYZ(_direction), ForceMode.Impulse);
        }

        /// <summary>
        /// Maps 2D input onto the ground plane: input x goes to world x, input y to world z, and
        /// height is 0.
        /// </summary>
        private Vector3 SwitchYZ (Vector2 source) {
            return new Vector3(source.x, 0, source.y);
        }

        private void RotateToDirection () {
            float magnitude = _direction.magnitude;
            // Near-zero input counts as no input, so the body keeps its facing and shows idle.
            // Carry is left alone in both branches so the carry mesh stays while holding.
            if (magnitude > 0.00001f) {

                Quaternion newRotation = new Quaternion();
                newRotation.SetLookRotation(SwitchYZ(_direction), Vector3.up);
                transform.rotation = newRotation;

                if (_MyState != MyState.Run && _MyState != MyState.Carry) {

                    _MyState = MyState.Run;
                }

                _onRun.enableEmission = true;
            }
            else {
                if (_MyState != MyState.Idle && _MyState != MyState.Carry ) {
                    _MyState = MyState.Idle;
                }

                _onRun.enableEmission = false;
            }
        }

        bool IsDead = false;


        /// <summary>
        /// PMove runs before the IsDead check, so the body still moves after death. IsDead makes
        /// the report happen once, and only when a GameplayManager instance exists.
        /// </summary>
        void FixedUpdate () {
            PMove();

            if (IsDead){
                return;
            }

            if (transform.position.y < -20f && GameplayManager.Instance) {
                IsDead = true;
                GameplayManager.Instance.MarkPlayerAsDead(MyId);
            }
        }

        public void PlayDrownSound()
        {
            mySource.PlayOneShot(drowningClip, 1.0f);
        }

        void LateUpdate() {
            RotateToDirection();
        }

        /// <summary>
        /// Only the mesh fields change here. The visible mesh updates the next time _MyState is
        /// assigned.
        /// </summary>
        public void SetSkin(CharacterSkin Skin) {
            _runMesh = Skin.HandMeshRun;
            _idleMesh = Skin.HandMeshIdle;
            _carryMesh = Skin.HandMeshCarry;
            Skin.transform.SetParent(this.transform);
            Skin.transform.localPosition = Vector3.zero;
        }

    }
