using UnityEngine;


    /// <summary>
    /// Polls keyboard or controller input each frame. The "Fire" button goes to PickInput, and the
    /// Horizontal and Vertical axes are logged and passed on as the move direction.
    /// </summary>
    public class TempInput : MonoBehaviour
    {
        private bool _pick = false;

        [SerializeField]
        private Character _player;

        private Vector2 _input;


        void Start()
        {

        }

        void Update()
        {
            if (Input.GetButtonDown("Fire")) { 

                _player.PickInput();
            }

            _input.x = Input.GetAxis("Horizontal");
            _input.y = Input.GetAxis("Vertical");
            Debug.Log("input = " + _input.ToString());
            _player.UpdateMyMoveDirection(_input);
        }
    }
