using UnityEngine;

public class SteerController : MonoBehaviour
{
    // Use this for initialization
    void Awake ()
    {
		
	}
	
	// Use this for initialization
	void Start ()
    {
		
	}
	
	void OnEnable ()
    {
		
	}
	
	void OnDisable ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
