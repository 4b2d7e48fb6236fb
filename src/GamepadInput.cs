/*
 * On any key press, logs each connected joystick name together with its index.
 */
using UnityEngine;

    public class GamepadInput : MonoBehaviour
    {

        void Update()
        {
            if (Input.anyKeyDown)
            {
                string[] names = Input.GetJoystickNames();
                for (int x = 0; x < names.Length; x++)
                {
                    Debug.Log(names[x] + " " + x);
                    
                }
            }

        }
    }
