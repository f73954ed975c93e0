using UnityEngine;

public class AwakeAndDeleteSomething : MonoBehaviour
{
    public string name;

	// Use this for initialization
	void Start ()
    {
        // Runs once at start and destroys only the first active object found with this name.
        Destroy(GameObject.Find(name));
        
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
